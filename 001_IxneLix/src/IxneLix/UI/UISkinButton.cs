/*
 * Switches a button's normal and pressed pictures to the chosen theme: the inherited image swap
 * runs first, then the pressed sprite is set on the button.
 */
using UnityEngine.UI;
using UnityEngine;

namespace IxneLix.UI
{
    [RequireComponent(typeof(Button))]
    public class UISkinButton : UISkinImage
    {
        private Button _Button;

        public Sprite SimplePressedSprite;
        public Sprite HardPressedSprite;


        public override void SetSkin(eSkinType skinType)
        {
            base.SetSkin(skinType);

            if (_Button == null)
            {
                _Button = GetComponent<Button>();
            }

            switch (skinType)
            {
                case eSkinType.Simple:
                    // A fresh SpriteState holds only the pressed sprite, so any highlighted,
                    // selected or disabled sprites are left empty.
                    _Button.spriteState = new SpriteState() { pressedSprite = SimplePressedSprite };
                    break;

                case eSkinType.Hard:
                    _Button.spriteState = new SpriteState() { pressedSprite = HardPressedSprite };
                    break;
            }
        }
    }
}
