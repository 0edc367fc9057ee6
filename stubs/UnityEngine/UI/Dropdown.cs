// Stand-in for Unity's Dropdown: a list of options and the chosen index (no pop-up list is shown; the
// host chooses by setting value). Setting a new value shows its text in captionText and invokes
// onValueChanged.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;
        private Text m_CaptionText;
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        public Text captionText
        {
            get { return m_CaptionText; }
            set
            {
                m_CaptionText = value;
                RefreshShownValue();
            }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        private void RefreshShownValue()
        {
            if (m_CaptionText != null)
            {
                // An option whose text is null puts null in the caption in this stub, where Unity
                // writes an empty string.
                m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : "";
            }
        }
    }
}
