/*
 * Sets the text outline's colour to match the chosen theme, caching the Outline component on the
 * first SetSkin call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    [RequireComponent(typeof(Outline))]
    public class UISkinOutlineColor : UISkinBase
    {
        private Outline _Outline;

        /// <summary>
        /// Both colours default to white, so a theme colour left unset turns the outline white.
        /// </summary>
        public Color SimpleColor = Color.white;
        public Color HardColor = Color.white;


        public override void SetSkin(eSkinType skinType)
        {
            if (_Outline == null)
            {
                _Outline = GetComponent<Outline>();
            }

            // Any other skin value keeps the current colour.
            switch (skinType)
            {
                case eSkinType.Simple:
                    _Outline.effectColor = SimpleColor;
                    break;

                case eSkinType.Hard:
                    _Outline.effectColor = HardColor;
                    break;
            }
        }
    }
}
