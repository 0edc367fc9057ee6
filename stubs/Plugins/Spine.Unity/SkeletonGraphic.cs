// Stand-in for Spine-Unity's SkeletonGraphic: a skeleton shown as a UI element, with its AnimationState advanced
// by each frame's Update (unless frozen). Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1f;
        public bool freeze;

        [NonSerialized]
        private Skeleton _skeleton;
        [NonSerialized]
        private AnimationState _state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return _skeleton;
            }
        }

        public SkeletonData SkeletonData
        {
            get { return Skeleton.data; }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize();
                return _state;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        /// <summary>
        /// With no asset set it falls back on the shared blank asset, where Spine-Unity leaves the
        /// graphic uninitialized; unlike Spine-Unity it also plays no starting animation.
        /// </summary>
        private void Initialize()
        {
            if (_skeleton != null)
            {
                return;
            }
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = SkeletonDataAsset.Blank;
            }
            _skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
            {
                _skeleton.SetSkin(initialSkinName);
            }
            _state = new AnimationState(skeletonDataAsset.GetAnimationStateData());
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
            Initialize();
            deltaTime *= timeScale;
            _skeleton.Update(deltaTime);
            _state.Update(deltaTime);
            _state.Apply(_skeleton);
        }

        public void LateUpdate()
        {
        }
    }
}
