// Stand-in for Unity's Shadow and Outline text effects: they keep their colour (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    public class Outline : Shadow
    {
    }
}
