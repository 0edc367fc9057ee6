// Stand-in for Unity's GraphicRaycaster: put on a Canvas object, it finds the graphics of that canvas
// under a pointer: active, raycastTarget, the screen point inside their RectTransform (through the
// canvas's worldCamera, or none for an overlay canvas), accepted by Image.IsRaycastLocationValid and inside
// every enabled RectMask2D above them.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return null;
                }
                return canvas.worldCamera;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }
            Camera cam = eventCamera;
            Vector2 point = eventData.position;
            // Hits are appended in hierarchy order here, while Unity's raycaster sorts its hits by
            // depth, front-most first, before appending them.
            foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
            {
                if (!graphic.raycastTarget || !graphic.isActiveAndEnabled || graphic.rectTransform == null
                    || NearestRaycaster(graphic.transform) != this
                    || !RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, point, cam))
                {
                    continue;
                }
                Image image = graphic as Image;
                // Only an Image's own test and RectMask2D clipping are applied here, while Unity
                // also honours CanvasGroup.blocksRaycasts and other ICanvasRaycastFilter
                // components up the hierarchy.
                if ((image != null && !image.IsRaycastLocationValid(point, cam)) || Clipped(graphic.transform, point, cam))
                {
                    continue;
                }
                RaycastResult result = new RaycastResult();
                result.gameObject = graphic.gameObject;
                result.module = this;
                result.sortingOrder = canvas.sortingOrder;
                result.drawPath = DrawPath(graphic.transform);
                resultAppendList.Add(result);
            }
        }

        private static GraphicRaycaster NearestRaycaster(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster>();
                if (raycaster != null)
                {
                    return raycaster;
                }
            }
            return null;
        }

        private static bool Clipped(Transform t, Vector2 point, Camera cam)
        {
            for (; t != null; t = t.parent)
            {
                RectMask2D mask = t.GetComponent<RectMask2D>();
                if (mask != null && mask.isActiveAndEnabled
                    && !RectTransformUtility.RectangleContainsScreenPoint((RectTransform)t, point, cam))
                {
                    return true;
                }
            }
            return false;
        }

        private static int[] DrawPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t != null; t = t.parent)
            {
                path.Insert(0, t.GetSiblingIndex());
            }
            return path.ToArray();
        }
    }
}
