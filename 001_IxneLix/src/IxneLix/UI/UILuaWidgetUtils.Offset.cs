/*
 * The part of UILuaWidgetUtils that GetWorldPosition walks with: a UI element's offset in its
 * parent, and whether the walk goes on to a parent that is a UI element too.
 */
using UnityEngine;

namespace IxneLix.UI
{
    public partial class UILuaWidgetUtils
    {
        public static bool GetParentOffset(RectTransform rt, ref Vector3 offset)
        {
            if (rt == null)
            {
                offset = Vector3.zero;
                return false;
            }
            offset = rt.localPosition;
            return rt.parent is RectTransform;
        }
    }
}
