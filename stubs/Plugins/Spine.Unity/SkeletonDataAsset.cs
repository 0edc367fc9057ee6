// Stand-in for Spine-Unity's SkeletonDataAsset: the asset a skeleton component is made from. The art is missing,
// so the asset holds only the names a view gives it: its animations (each empty and zero-length; one named
// "animation" when none is given), its skins (besides "default") and its bones (besides "root").
using System;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public string[] animationNames;
        public string[] skinNames;
        public string[] boneNames;

        [NonSerialized]
        private SkeletonData _skeletonData;
        [NonSerialized]
        private AnimationStateData _stateData;

        private static SkeletonDataAsset _blank;

        // The asset used by a skeleton component that names none.
        internal static SkeletonDataAsset Blank
        {
            get
            {
                if (_blank == null)
                {
                    _blank = CreateInstance<SkeletonDataAsset>();
                    _blank.name = "blank";
                }
                return _blank;
            }
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_skeletonData == null)
            {
                SkeletonData data = new SkeletonData();
                data.name = name;
                data.bones.Add(new BoneData("root"));
                Add(boneNames, n => data.bones.Add(new BoneData(n)));
                data.defaultSkin = new Skin("default");
                data.skins.Add(data.defaultSkin);
                Add(skinNames, n => data.skins.Add(new Skin(n)));
                Add(animationNames, n => data.animations.Add(new Spine.Animation(n, 0f)));
                if (data.animations.Count == 0)
                {
                    data.animations.Add(new Spine.Animation("animation", 0f));
                }
                _skeletonData = data;
            }
            return _skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (_stateData == null)
            {
                _stateData = new AnimationStateData(GetSkeletonData(false));
            }
            return _stateData;
        }

        private static void Add(string[] names, Action<string> add)
        {
            if (names == null)
            {
                return;
            }
            for (int i = 0; i < names.Length; i++)
            {
                if (!string.IsNullOrEmpty(names[i]) && names[i] != "root" && names[i] != "default")
                {
                    add(names[i]);
                }
            }
        }
    }
}
