// Stand-in for Unity's RectMask2D: clips its children to its rectangle; here only for pointers (a child
// outside the mask's rectangle is not hit, see GraphicRaycaster).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
    }
}
