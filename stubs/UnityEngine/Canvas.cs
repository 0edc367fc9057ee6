// Stand-in for Unity's Canvas: the root of a UI tree. Only its settings are kept (nothing is drawn); a root
// canvas's RectTransform covers the screen.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float scaleFactor { get; set; } = 1f;

        // The topmost canvas above this one (this one when no canvas lies above it).
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                        root = c;
                }
                return root;
            }
        }
    }
}

namespace UnityEngine
{
    // Stand-in for Unity's CanvasGroup: alpha and interaction flags for a UI subtree (kept, read by the UI code).
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    // Stand-in for Unity's CanvasRenderer: the drawing part of a UI element; it keeps colour and alpha only.
    public sealed class CanvasRenderer : Component
    {
        Color color = Color.white;

        public void SetColor(Color c)
        {
            color = c;
        }

        public Color GetColor()
        {
            return color;
        }

        public void SetAlpha(float alpha)
        {
            color.a = alpha;
        }

        public void Clear()
        {
        }
    }

    // Stand-in for Unity's ICanvasRaycastFilter: a UI element's own test of whether a screen point hits it.
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    // Stand-in for Unity's UIVertex: one vertex of a UI mesh (meshes are built but not drawn).
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
    }
}
