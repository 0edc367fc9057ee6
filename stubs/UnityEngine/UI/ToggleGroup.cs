// Stand-in for Unity's ToggleGroup: its members are the active toggles whose group is this one.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            // Finds members by scanning all Toggles, whereas Unity's group keeps a list of
            // registered toggles and throws for a toggle outside it.
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other != toggle && other.group == this && other.IsActive())
                {
                    other.isOn = false;
                }
            }
        }

        internal bool AnyTogglesOn()
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other.group == this && other.IsActive() && other.isOn)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
