/*
 * Recolors the required Text component to SimpleColor or HardColor when SetSkin chooses a skin;
 * both colors default to white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    [RequireComponent(typeof(Text))]
    public class UISkinTextColor : UISkinBase
    {
        private Text _Text;
        public Color SimpleColor = Color.white;
        public Color HardColor = Color.white;

        void Awake()
        {
            
        }

        public override void SetSkin(eSkinType skinType)
        {
            // The Text is fetched here on first use and cached, so SetSkin works even when it is
            // called before this component's Awake.
            if (_Text == null)
            {
                _Text = GetComponent<Text>();
            }

            switch (skinType)
            {
                case eSkinType.Simple:
                    _Text.color = SimpleColor;
                    break;
                case eSkinType.Hard:
                    _Text.color = HardColor;
                    break;
            }
        }
    } //class UISkinTextColor
} //namespace IxneLix.UI
