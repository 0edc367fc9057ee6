/*
 * Drives a Spine animation through the game object's SpineInstance and, separately, Unity
 * Animation clips on its SpineObj. While the Spine data is not yet loaded, DoAnim and StopAnim
 * only edit a single cached request. The loaded callback registered in the constructor later plays
 * that request, so only the latest one survives. Spine events are forwarded by name to the handler
 * given with the most recently played animation. Destroy unhooks that forwarding and removes any
 * Animation component this class added.
 */
using System;
using UnityEngine;
using Spine;
using IxneLix.Common.Utility;
using Spine.Unity;

namespace IxneLix.Common.Game.Display
{
    public class AnimController
    {
        /// <summary>
        /// Pending play request kept while the data loads. Valid marks whether the request still
        /// applies, which lets a struct stand for "no request".
        /// </summary>
        private struct Cached
        {
            public string AnimName;
            public bool Loop;
            public Action<string> EvtHandle;
            public bool Valid;
        }
        
        public AnimController(GameObject obj)
        {
            _evtHandle = null;
            _loaded = false;
            _spineInstance = obj.GetComponent<SpineInstance>();
            _spineInstance.SetEventCallback(HandleEvent);
            if (_spineInstance.AnimaData == null)
            {
                // Runs once the data arrives. It replays the last cached DoAnim, or only marks the
                // object loaded if StopAnim cleared the request or none was made.
                _spineInstance.AddLoadedCallBack((pi) =>
                {
                    _loaded = true;
                    if (_cached.Valid)
                    {
                        pi.Stop();
                        // An empty name still stops whatever was playing but starts nothing, the
                        // same as in DoAnim.
                        if (!string.IsNullOrEmpty(_cached.AnimName))
                        {
                            _evtHandle = _cached.EvtHandle;
                            pi.Play(_cached.AnimName, _cached.Loop);
                        }
                        _cached.Valid = false;
                    }
                });
            }
            else
            {
                _loaded = true;
            }
        }

        private SpineInstance _spineInstance;
        private Action<string> _evtHandle;

        private bool _loaded;
        private Cached _cached = new Cached() {Valid = false};
        private string _animName;

        public string AnimName => _animName;

        /// <summary>
        /// Returns false without an instance or before loading, and true when there is no animation
        /// state. Otherwise it returns true only if the current entry on every track reports
        /// IsComplete.
        /// </summary>
        public bool Finished
        {
            get
            {
                if (_spineInstance == null)
                    return false;
                if (!_loaded)
                    return false;
                var animState = _spineInstance.AnimaState;
                if (animState == null)
                    return true;
                if (animState.Tracks.Count > 0)
                {
                    for (int i = 0, c = animState.Tracks.Count; i < c; i++)
                    {
                        var entry = animState.GetCurrent(i);
                        if (!entry.IsComplete)
                            return false;
                    }
                }
            
                return true;
            }
        }
        
        /// <summary>
        /// The name is recorded even before loading, so AnimName reports the request at once. A
        /// second call before loading overwrites the cached request, including its handler.
        /// </summary>
        public void DoAnim(string animName, bool loop, Action<string> evtHandle = null)
        {
            if (_spineInstance == null)
                return;
            _animName = animName;
            if (_spineInstance.AnimaData == null)
            {
                _cached.Valid = true;
                _cached.AnimName = animName;
                _cached.Loop = loop;
                _cached.EvtHandle = evtHandle;
            }
            else
            {
                _spineInstance.Stop();
                if (!string.IsNullOrEmpty(animName))
                {
                    _evtHandle = evtHandle;
                    _spineInstance.Play(animName, loop);
                }
            }
        }

        /// <summary>
        /// Poses the skeleton at the start of animName without leaving it playing. The animation is
        /// set on track 0, advanced by zero time, applied in LateUpdate, and then the tracks are
        /// cleared. It changes neither AnimName nor the cached request.
        /// </summary>
        public void SampleAnim(string animName)
        {
            if( _spineInstance == null  ||  _spineInstance.SpineAnimation == null )
            {
                return;
            }
            _spineInstance.AnimaState.SetAnimation(0, animName, false);
            _spineInstance.SpineAnimation.Update(0);
            _spineInstance.SpineAnimation.LateUpdate();
            _spineInstance.AnimaState.ClearTracks();
        }

        /// <summary>
        /// Before loading, this only drops the cached request, so nothing plays when the data
        /// arrives.
        /// </summary>
        public void StopAnim()
        {
            if (_spineInstance == null)
                return;
            _animName = null;
            if (_spineInstance.AnimaData == null)
            {
                _cached.Valid = false;
            }
            else
            {
                _spineInstance.Stop();
            }
        }


        private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            _evtHandle?.Invoke(e.data.name);
        }

        private UnityEngine.Animation _Animation;

        /// <summary>
        /// Adds an Animation component to SpineObj on first use and reuses it afterwards; returns
        /// null if there is no SpineObj.
        /// </summary>
        private UnityEngine.Animation GetAnimation()
        {
            if (_Animation != null)
                return _Animation;
            
            if (_spineInstance == null || _spineInstance.SpineObj == null)
                return null;

            _Animation = _spineInstance.SpineObj.AddComponent<UnityEngine.Animation>();
            return _Animation;
        }
        
        public void DoUnityAnim(string animName)
        {
            StopUnityAnim();

            var animation = GetAnimation();
            if (animation == null)
                return;

            // Each clip is copied into the component once, looked up by name in GameConfig's
            // AnimationDicts. An unknown name leaves the object stopped with its transform reset.
            if (animation.GetClip(animName) == null)
            {
                AnimationClip clip;
                if (!GameConfig.Instance.AnimationDicts.TryGetValue(animName, out clip))
                {
                    return;
                }
                
                animation.AddClip(clip, animName);
            }
            
            animation.Play(animName);
        }

        /// <summary>
        /// After stopping, SpineObj's local position, scale and rotation are reset, because a clip
        /// may have moved it and stopping does not restore that pose.
        /// </summary>
        public void StopUnityAnim()
        {
            if(_Animation != null)
            {
                _Animation.Stop();
                if (_spineInstance.SpineObj != null)
                {
                    _spineInstance.SpineObj.transform.localPosition = Vector3.zero;
                    _spineInstance.SpineObj.transform.localScale = Vector3.one;
                    _spineInstance.SpineObj.transform.localRotation = Quaternion.identity;
                }
            }
        }

        public void Destroy()
        {
            if (this._spineInstance != null)
            {
                var state = _spineInstance.AnimaState;
                if (state != null)
                {
                    // Unhooks HandleEvent, so Spine events after Destroy no longer reach the
                    // stored handler.
                    state.Event -= HandleEvent;
                }

                StopUnityAnim();
                if (_Animation != null)
                {
                    GameObject.Destroy(_Animation);
                }
            }
        }
    }
}
