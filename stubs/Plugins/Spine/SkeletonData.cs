// Stand-in for Spine's skeleton data (SkeletonData, Animation, Skin, BoneData, EventData, Event): the setup
// that skeletons are made from. The art is missing, so animations hold no timelines (nothing moves) and keep
// only their name and length.
namespace Spine
{
    public class SkeletonData
    {
        public string name;
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public ExposedList<Skin> skins = new ExposedList<Skin>();
        public Skin defaultSkin;
        public ExposedList<Animation> animations = new ExposedList<Animation>();

        public string Name
        {
            get { return name; }
        }

        public Skin DefaultSkin
        {
            get { return defaultSkin; }
        }

        /// <summary>
        /// A null name is not rejected here and matches only an animation named null, where Spine
        /// throws ArgumentNullException; FindSkin below behaves the same way.
        /// </summary>
        public Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations.Items[i].name == animationName)
                {
                    return animations.Items[i];
                }
            }
            return null;
        }

        public Skin FindSkin(string skinName)
        {
            for (int i = 0; i < skins.Count; i++)
            {
                if (skins.Items[i].name == skinName)
                {
                    return skins.Items[i];
                }
            }
            return null;
        }
    }

    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }

    public class Skin
    {
        public string name;

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    public class BoneData
    {
        public string name;
        public float x;
        public float y;

        public BoneData(string name)
        {
            this.name = name;
        }
    }

    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        public EventData data;
        public float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }
    }
}
