// Stand-in for Spine-Unity's SkeletonAnimation: a SkeletonRenderer with an AnimationState that each frame's
// Update advances by Time.deltaTime (times timeScale), unless frozen.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;
        public bool freeze;

        [NonSerialized]
        public AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>
        /// Unlike Spine-Unity's, this Initialize starts no initial animation, so every track stays
        /// empty until code calls SetAnimation or AddAnimation.
        /// </summary>
        public override void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite)
            {
                return;
            }
            base.Initialize(overwrite);
            state = new AnimationState(skeletonDataAsset.GetAnimationStateData());
        }

        private void Update()
        {
            if (!freeze)
            {
                Update(Time.deltaTime);
            }
        }

        public void Update(float deltaTime)
        {
            Initialize(false);
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
        }
    }
}
