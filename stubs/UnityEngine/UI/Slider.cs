// Stand-in for Unity's Slider: a value kept between minValue and maxValue (the fill is not drawn).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue);
            }
        }

        public virtual float value
        {
            get { return m_Value; }
            // Clamps as Unity's Slider does, but without the wholeNumbers rounding or the
            // onValueChanged event that Unity raises.
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }
}
