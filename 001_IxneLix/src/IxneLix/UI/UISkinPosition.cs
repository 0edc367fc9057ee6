/*
 * Sets the attached RectTransform's anchored position to SimplePosition or HardPosition whenever
 * SetSkin picks a skin. The RectTransform is looked up on the first call rather than in Awake, so
 * SetSkin works even before this component has initialized.
 */
using UnityEngine;

namespace IxneLix.UI
{

    [RequireComponent(typeof(RectTransform))]
	public class UISkinPosition : UISkinBase
	{
        private RectTransform _RectTransform;
        public Vector2 SimplePosition;
        public Vector2 HardPosition;

        public override void SetSkin(eSkinType skinType)
        {
            if (_RectTransform == null)
            {
                _RectTransform = GetComponent<RectTransform>();
            }
            switch (skinType)
            {
                case eSkinType.Simple:
                    _RectTransform.anchoredPosition = SimplePosition;
                    break;
                case eSkinType.Hard:
                    _RectTransform.anchoredPosition = HardPosition;
                    break;
            }
        }
	}

} //namespace IxneLix.UI
