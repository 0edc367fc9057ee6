// Stand-in for Unity's RectTransformUtility: screen points against UI rectangles. UI world space is screen space
// here (a root Canvas covers the screen in pixels), so the camera argument is not needed for UI rectangles.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return RectangleContainsScreenPoint(rect, screenPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }

        // The bounds of the child's corners in the root's local space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform rt = child as RectTransform;
            if (rt == null)
            {
                Vector3 p = root.InverseTransformPoint(child.position);
                return new Bounds(p, Vector3.zero);
            }
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Vector3 min = root.InverseTransformPoint(corners[0]);
            Vector3 max = min;
            foreach (Vector3 c in corners)
            {
                Vector3 l = root.InverseTransformPoint(c);
                min = Vector3.Min(min, l);
                max = Vector3.Max(max, l);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
