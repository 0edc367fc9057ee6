// Stand-in for Spine's Skeleton and Bone: one posed instance of a skeleton's data, with its skin, colour, flips
// and bones (which stay in their setup pose, since the animations are empty).
using System;

namespace Spine
{
    public class Skeleton
    {
        public SkeletonData data;
        public ExposedList<Bone> bones = new ExposedList<Bone>();
        public bool flipX;
        public bool flipY;
        public float time;

        private Skin _skin;
        private float _r = 1f;
        private float _g = 1f;
        private float _b = 1f;
        private float _a = 1f;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            for (int i = 0; i < data.bones.Count; i++)
            {
                bones.Add(new Bone(data.bones.Items[i]));
            }
            // A new skeleton starts here with the data's default skin; in Spine the skin stays
            // null until SetSkin, and the default skin only serves as the fallback when
            // attachments are looked up.
            _skin = data.defaultSkin;
        }

        public SkeletonData Data
        {
            get { return data; }
        }

        public Skin Skin
        {
            get { return _skin; }
        }

        public float R
        {
            get { return _r; }
            set { _r = value; }
        }

        public float G
        {
            get { return _g; }
            set { _g = value; }
        }

        public float B
        {
            get { return _b; }
            set { _b = value; }
        }

        public float A
        {
            get { return _a; }
            set { _a = value; }
        }

        public void SetSkin(string skinName)
        {
            Skin skin = data.FindSkin(skinName);
            if (skin == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            SetSkin(skin);
        }

        /// <summary>
        /// Only the field changes here, while Spine's SetSkin also swaps the slots' attachments to
        /// those of the new skin.
        /// </summary>
        public void SetSkin(Skin newSkin)
        {
            _skin = newSkin;
        }

        public void SetToSetupPose()
        {
            for (int i = 0; i < bones.Count; i++)
            {
                bones.Items[i].SetToSetupPose();
            }
        }

        public Bone FindBone(string boneName)
        {
            for (int i = 0; i < bones.Count; i++)
            {
                if (bones.Items[i].data.name == boneName)
                {
                    return bones.Items[i];
                }
            }
            return null;
        }

        public void Update(float delta)
        {
            time += delta;
        }
    }

    public class Bone
    {
        public BoneData data;
        public float x;
        public float y;

        public Bone(BoneData data)
        {
            this.data = data;
            SetToSetupPose();
        }

        // Position in the skeleton's space (bones have no parents' transforms to add here).
        public float WorldX
        {
            get { return x; }
        }

        public float WorldY
        {
            get { return y; }
        }

        public void SetToSetupPose()
        {
            x = data.x;
            y = data.y;
        }
    }
}
