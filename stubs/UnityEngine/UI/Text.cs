// Stand-in for Unity's Text: a Graphic holding a string with its font, size and alignment (not drawn; the
// host's screen dump reads text).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        private Font m_Font;
        private int m_FontSize = 14;
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }
    }
}
