// Stand-in for Unity's RaycastResult: one object under a pointer and the raycaster that found it.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        // UI hits: the canvas sorting order and the sibling indices from the hierarchy root down to
        // the hit object (the later one draws on top). 3D hits: drawPath is null, distance is set.
        internal int sortingOrder;
        internal int[] drawPath;
        internal float distance;
    }
}
