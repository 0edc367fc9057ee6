/*
 * Changes the required Text component's font size to SimpleFontSize or HardFontSize on SetSkin,
 * caching the Text on first use. Skin values other than Simple and Hard change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    [RequireComponent(typeof(Text))]
    public class UISkinTextFontSize : UISkinBase
    {
        private Text _Text;
        public int SimpleFontSize;
        public int HardFontSize;

        public override void SetSkin(eSkinType skinType)
        {
            if (_Text == null)
            {
                _Text = GetComponent<Text>();
            }

            switch (skinType)
            {
                case eSkinType.Simple:
                    _Text.fontSize = SimpleFontSize;
                    break;
                case eSkinType.Hard:
                    _Text.fontSize = HardFontSize;
                    break;
            }
        }
    } //class UISkinTextFontSize
} //namespace IxneLix.UI
