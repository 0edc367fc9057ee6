// Stand-in for Spine-Unity's BoneFollower: each LateUpdate moves its object to a bone of a skeleton component
// (and turns it with the skeleton when followBoneRotation is set).
using UnityEngine;

namespace Spine.Unity
{
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;
        public string boneName;
        public bool followZPosition = true;
        public bool followBoneRotation = true;
        public bool followLocalScale;
        public bool followSkeletonFlip = true;

        private Bone _bone;

        public bool SetBone(string name)
        {
            _bone = skeletonRenderer != null ? skeletonRenderer.Skeleton.FindBone(name) : null;
            if (_bone == null)
            {
                Debug.LogError("Bone not found: " + name);
                return false;
            }
            boneName = name;
            return true;
        }

        /// <summary>
        /// Follows only after SetBone succeeds, unlike Spine-Unity, which resolves boneName itself;
        /// the bone's own rotation, followLocalScale and followSkeletonFlip are ignored here.
        /// </summary>
        private void LateUpdate()
        {
            if (skeletonRenderer == null || _bone == null)
            {
                return;
            }
            Transform skeletonTransform = skeletonRenderer.transform;
            Vector3 p = skeletonTransform.TransformPoint(new Vector3(_bone.WorldX, _bone.WorldY, 0f));
            if (!followZPosition)
            {
                p.z = transform.position.z;
            }
            transform.position = p;
            if (followBoneRotation)
            {
                transform.rotation = skeletonTransform.rotation;
            }
        }
    }
}
