/*
 * A scrollbar whose Draging flag is set when a drag begins and cleared when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICenterEffectBar : Scrollbar, IEndDragHandler
{
    public bool Draging = false;
    public override void OnBeginDrag(PointerEventData eventData)
    {
        Draging = true;
        base.OnBeginDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Draging = false;
    }
}
