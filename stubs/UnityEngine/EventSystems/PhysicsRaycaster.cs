// Stand-in for Unity's PhysicsRaycaster: put on a camera, it finds the 3D colliders under a pointer
// through that camera (nearest first), so scene objects receive pointer events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get { return GetComponent<Camera>(); }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            if (cam == null)
            {
                return;
            }
            Ray ray = cam.ScreenPointToRay(eventData.position);
            RaycastHit[] hits = Physics.RaycastAll(ray, cam.farClipPlane);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            foreach (RaycastHit hit in hits)
            {
                RaycastResult result = new RaycastResult();
                result.gameObject = hit.collider.gameObject;
                result.module = this;
                result.distance = hit.distance;
                resultAppendList.Add(result);
            }
        }
    }
}
