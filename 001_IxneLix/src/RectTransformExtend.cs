/*
 * The RectTransform of a UI component, as its transform.
 */
using UnityEngine;

public static class RectTransformExtend
{
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
