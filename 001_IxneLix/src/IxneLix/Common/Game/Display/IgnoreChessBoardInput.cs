/*
 * Lets touches pass through a UI graphic wherever they land over a board cell, so board input
 * still gets them. It casts a ray through GeneralInput.Inst.Camera and reports a hit on a
 * DisplayCell as invalid; setting ignore to false turns the filter off.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class IgnoreChessBoardInput : MonoBehaviour, UnityEngine.ICanvasRaycastFilter
    {
        public bool ignore = true;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!ignore)
            {
                return true;
            }

            Ray ray = GeneralInput.Inst.Camera.ScreenPointToRay(sp);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider != null && hitInfo.collider.transform.parent != null)
                {
                    DisplayCell cellCompoent = hitInfo.collider.transform.parent.GetComponent<DisplayCell>();
                    if (cellCompoent != null)
                    {
                        // Returning false makes the UI raycaster skip this graphic at this point.
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
