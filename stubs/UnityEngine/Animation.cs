// Stand-in for Unity's animation types: AnimationClip (a named length; the key frames are art and are missing),
// Animation (plays clips by name over time, no pose is changed), Animator and RuntimeAnimatorController (the
// state played and the parameters set are kept; there is no state machine), AnimationCurve (key frames
// evaluated by linear interpolation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        // Poses the object at a time of the clip; the key frames are missing art, so no value changes.
        public void SampleAnimation(GameObject go, float time)
        {
        }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        string queued;
        float playStart;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationClip GetClip(string name)
        {
            AnimationClip c;
            return clips.TryGetValue(name, out c) ? c : null;
        }

        public void AddClip(AnimationClip c, string newName)
        {
            clips[newName] = c;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null && clip != null && clip.name == animation)
            {
                c = clip;
            }
            if (c == null)
            {
                return false;
            }
            playing = animation;
            playStart = Time.time;
            return true;
        }

        /// <summary>
        /// Only one clip waits here, so a second call replaces the first; Unity keeps every queued
        /// clip in order.
        /// </summary>
        public bool PlayQueued(string animation)
        {
            if (isPlaying)
            {
                queued = animation;
                return true;
            }
            return Play(animation);
        }

        public void RemoveClip(string clipName)
        {
            clips.Remove(clipName);
        }

        public void Rewind()
        {
            playStart = Time.time;
        }

        // Applies the current pose at once; there is no pose data (missing art).
        public void Sample()
        {
        }

        public void Stop()
        {
            playing = null;
            queued = null;
        }

        public void Stop(string name)
        {
            if (playing == name)
            {
                Stop();
            }
        }

        public bool isPlaying
        {
            get
            {
                if (playing == null)
                {
                    return false;
                }
                AnimationClip c = GetClip(playing) ?? clip;
                WrapMode mode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || Time.time - playStart < c.length)
                {
                    return true;
                }
                if (queued != null)
                {
                    string next = queued;
                    float end = playStart + c.length;
                    queued = null;
                    if (Play(next))
                    {
                        playStart = end;
                        return isPlaying;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            return playing == name && isPlaying;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string currentState;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        // The clip of the current state: the controller's clip named like the state.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // layerIndex is ignored here, and a clip is found only when its name equals the state
            // name; Unity returns the clips of the state's motion whatever they are named.
            if (runtimeAnimatorController != null)
            {
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                {
                    if (c != null && c.name == currentState)
                    {
                        return new AnimatorClipInfo[] { new AnimatorClipInfo { clip = c } };
                    }
                }
            }
            return new AnimatorClipInfo[0];
        }

        /// <summary>
        /// Unlike Unity, which starts the state at normalizedTime on the given layer, this stub
        /// ignores both and only records the state name.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        /// <summary>
        /// Unity interpolates between keys along their tangents and applies the curve's wrap modes;
        /// this stub interpolates linearly and holds the first or last value outside the keys.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    return Mathf.Lerp(a.value, b.value, Mathf.InverseLerp(a.time, b.time, time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
