// Stand-in for TextMeshPro's UI text (TMP_Text, TextMeshProUGUI): a Graphic that keeps its text. Nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [UnityEngine.SerializeField]
        protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
