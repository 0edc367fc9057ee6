/*
 * Shows or hides its own GameObject according to SimpleVisible or HardVisible when SetSkin runs.
 * Because it toggles itself, whatever calls SetSkin must still reach it while it is inactive.
 */
using UnityEngine;

namespace IxneLix.UI
{

	public class UISkinVisible : UISkinBase
	{
        public bool SimpleVisible;
        public bool HardVisible;

        public override void SetSkin(eSkinType skinType)
        {
            switch (skinType)
            {
                case eSkinType.Simple:
                    gameObject.SetActive(SimpleVisible);
                    break;
                case eSkinType.Hard:
                    gameObject.SetActive(HardVisible);
                    break;
            }
        }
	}

} //namespace IxneLix.UI
