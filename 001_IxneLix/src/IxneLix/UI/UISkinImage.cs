/*
 * Shows the theme's sprite on the attached Image; the Image is looked up on the first SetSkin call
 * and cached for later calls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    [RequireComponent(typeof(Image))]
    public class UISkinImage : UISkinBase
    {
        private Image _Image;

        public Sprite SimpleSprite;
        public Sprite HardSprite;


        public override void SetSkin(eSkinType skinType)
        {
            if (_Image == null)
            {
                _Image = GetComponent<Image>();
            }

            // A skin value other than Simple or Hard matches no case and leaves the current sprite
            // unchanged.
            switch (skinType)
            {
                case eSkinType.Simple:
                    _Image.sprite = SimpleSprite;
                    break;

                case eSkinType.Hard:
                    _Image.sprite = HardSprite;
                    break;
            }
        }
    }
}
