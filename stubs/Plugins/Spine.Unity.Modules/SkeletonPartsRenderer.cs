// Stand-in for Spine-Unity's SkeletonPartsRenderer (Modules): the object that draws one part of a separated
// skeleton. Nothing is drawn; it carries the part's renderer.
using UnityEngine;

namespace Spine.Unity.Modules
{
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class SkeletonPartsRenderer : MonoBehaviour
    {
    }
}
