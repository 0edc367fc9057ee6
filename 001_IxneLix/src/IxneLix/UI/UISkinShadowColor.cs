/*
 * Switches the required Shadow effect's color between SimpleColor and HardColor when SetSkin is
 * called. The Shadow is fetched on the first call and cached, and a skin value other than Simple
 * or Hard leaves the current color untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    [RequireComponent(typeof(Shadow))]
    public class UISkinShadowColor : UISkinBase
    {
        private Shadow _Shadow;
        public Color SimpleColor = Color.white;
        public Color HardColor = Color.white;

        public override void SetSkin(eSkinType skinType)
        {
            if (_Shadow == null)
            {
                _Shadow = GetComponent<Shadow>();
            }

            switch (skinType)
            {
                case eSkinType.Simple:
                    _Shadow.effectColor = SimpleColor;
                    break;
                case eSkinType.Hard:
                    _Shadow.effectColor = HardColor;
                    break;
            }
        }
    } //class UISkinShadowColor
} //namespace IxneLix.UI
