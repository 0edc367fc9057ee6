// Stand-in for Spine-Unity's SkeletonExtensions: Unity-colour helpers on a Skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.A = color.a;
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
        }
    }
}
