// Stand-in for Spine-Unity's SkeletonRenderSeparator (Modules): splits a skeleton's drawing over several part
// renderers (set up in the view). Nothing is drawn; it keeps the list of parts.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity.Modules
{
    public class SkeletonRenderSeparator : MonoBehaviour
    {
        public List<SkeletonPartsRenderer> partsRenderers = new List<SkeletonPartsRenderer>();
    }
}
