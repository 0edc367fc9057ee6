/*
 * Wraps one pooled Spine skeleton: LoadRes asks SpineResMgr for the object stored under a key, and
 * OnSpineLoaded parents that object under this GameObject, finds its SkeletonAnimation, attaches
 * any stored event and complete handlers and then runs the queued load callbacks. Play, Stop,
 * skin, order and transform calls act on the loaded object and do nothing, or return null or
 * false, until it exists. A Play request made before loading is remembered through m_Playing and
 * replayed when the load arrives. SpineManager hands instances out and counts them by spineType.
 * Clear, called on recycle or destroy, returns the loaded object to SpineResMgr's cache, removes
 * the instance from the counters and resets the fields so the instance can be reused for another
 * key. SetAutoRemove arms a timer that Update polls to hand the instance back to SpineManager.
 */
using System.Collections.Generic;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Type = System.Type;
using Spine;
using Spine.Unity;
using DG.Tweening;

/// <summary>
/// 公用的spine动画的组件，用来个各种各样的角色，技能播放动画
/// </summary>

namespace IxneLix.Common
{
    public class SpineInstance : MonoBehaviour
    {
        /// <summary>
        /// LoadRes sets this key and OnSpineLoaded compares each incoming load against it. Clear
        /// resets it to empty, so a load that finishes after recycling no longer matches.
        /// </summary>
        public          string          m_SpineKey              = string.Empty;     //spine的key,从中加载出动画

        protected       GameObject      m_Root;         
        protected       Transform       m_RootTran;
        /// <summary>
        /// Applied to the loaded object and its children in OnSpineLoaded, and to the whole
        /// hierarchy by the layer setter; Clear resets it to 0.
        /// </summary>
        protected       int             m_Layer;                                    //gameobject的layer.决定显示在float on前面

        protected       bool            m_AutoRemove;
        /// <summary>
        /// An absolute Time.time value set by SetAutoRemove and compared in Update.
        /// </summary>
        protected       float           m_RemoveTime;

        /// <summary>
        /// The track entry returned by the last Play or DelyPlay; Stop nulls it, and StartTime,
        /// IsPlayingAnimation and IsEnd read it.
        /// </summary>
        protected       TrackEntry      m_Current;                                  //当前的spine的track索引

        protected       GameObject      m_SpineObj;                                 //资源加载之后的真正数据
        protected       bool            m_Loaded;                                   //资源是否加载完毕
        protected       bool            m_Failed;                                   //资源加载是否失败
        /// <summary>
        /// Set by every Play call, even before the object is loaded, so OnSpineLoaded can start
        /// playback once the object arrives.
        /// </summary>
        protected       bool            m_Playing;                                  //是否正在播放动画

        protected       ESpineType      mSpineType;                                 //spine的类型

        protected       Spine.Animation[]              mSpineAnimations;            //所有的动画数据，从m_SpineObj中获取出来
        protected      SkeletonAnimation                mMainSpineAnima;            //主要播放动画的spine组件，声音，特效，动画都赖这个组件实现

        protected       Spine.AnimationState  mState;                               //播放动画的状态
        protected       SpineComplete   mSpineCompleteFun;                          //spine加载完成回调
        /// <summary>
        /// Duration returns m_Duration when SetDuration has set m_UseLogicDuration, the animation's
        /// own length otherwise, and this default when nothing is loaded.
        /// </summary>
        protected       float           m_Default_Duration = 5;                     //动画播放时间
        protected       bool            m_UseLogicDuration;                         //是不是使用逻辑时间，否则使用动画时间
        protected       float           m_Duration;

        protected       bool            m_IsLoop;
        public delegate void            SpineLoadedComplete(SpineInstance spineSystem); //spine加载完成回调
        protected       float           m_StartTime;                                //当前动画开始时间
        /// <summary>
        /// Callbacks waiting for the load; each one runs once and is then dropped, see
        /// LoadsuccessCallBack.
        /// </summary>
        private List<SpineLoadedComplete> OnSpineLoadedCompletes = new List<SpineLoadedComplete>();

        /// <summary>
        /// The handlers are kept here as well as on the AnimationState so they can be attached
        /// after a later load and detached before being replaced.
        /// </summary>
        private Spine.AnimationState.TrackEntryEventDelegate eventCallback;//动画播放时的回调
        private Spine.AnimationState.TrackEntryDelegate completeCallback;//动画播放完成的回调
     

        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves lazily to this component's own GameObject.
        /// </summary>
        protected GameObject root
        {
            get
            {
                if (m_Root == null)
                {
                    m_Root = gameObject;
                }

                return m_Root;
            }
        }

        /// <summary>
        /// spine类型
        /// </summary>
        public ESpineType spineType
        {
            get
            {
                return mSpineType;
            }
            set
            {
                mSpineType = value;
            }
        }
       
        /// <summary>
        /// 改变gameobject的层次 
        /// </summary>
        public int layer
        {
            set
            {
                // Skips the hierarchy walk when the layer is unchanged. LoadRes writes m_Layer
                // directly without this walk, so a later call with that same value also returns
                // here.
                if ( m_Layer == value )
                {
                    return;
                }
                m_Layer = value;
                ObjectCommon.SetObjectAndChildrenLayer(gameObject, m_Layer);
            }
        }

        public Transform rootTran
        {
            get
            {
                if ( m_RootTran == null && root != null)
                {
                    m_RootTran = root.transform;
                }
                return m_RootTran;
            }
        }

        /// <summary>
        /// Example: called at Time.time 10 with durtion 2, the instance goes back to SpineManager
        /// on the first frame where Time.time exceeds 12. unFollow detaches it from its parent so
        /// it stays where it is instead of moving with that parent.
        /// </summary>
        public void SetAutoRemove(float durtion,bool unFollow)
        {
            m_AutoRemove = true;
            m_RemoveTime = Time.time + durtion;
            if ( unFollow )
            {
                rootTran.parent = null;
            }
        }
        /// <summary>
        /// 是否加载失败
        /// </summary>
        public bool loadFailed
        {
            get
            {
                return m_Failed;
            }
        }

        /// <summary>
        /// Reflects only a failed load; an instance that has not finished loading is not empty.
        /// </summary>
        public bool empty
        {
            get
            {
                return loadFailed;
            }
        }

        /// <summary>
        /// 动画的数据，用来生成动画
        /// </summary>
        public SkeletonData AnimaData
        {
            get
            {
                if (mMainSpineAnima != null )
                {
                    return mMainSpineAnima.Skeleton.Data;
                }
                return null;
            }
        }

        public SkeletonAnimation SpineAnimation
        {
            get
            {
                return mMainSpineAnima;
            }
        }

        public Spine.Animation GetAnimationByName(string p_name)
        {
            if (mMainSpineAnima == null) return null;
            return mMainSpineAnima.skeleton.data.FindAnimation(p_name);
        }

        /// <summary>
        /// 动画
        /// </summary>
        /// <returns></returns>
        public Spine.Animation[] SpineAnimations
        {
            get
            {
                // Cached on the first read after loading; Clear drops the cache so a reused
                // instance reads its new skeleton.
                if (mSpineAnimations == null && m_SpineObj != null )
                {
                    mSpineAnimations = AnimaData.animations.Items;
                }
                return mSpineAnimations;
            }
        }

        /// <summary>
        /// 动画播放的状态
        /// </summary>
        public Spine.AnimationState AnimaState
        {
            get
            {
                // Refreshed from the SkeletonAnimation on each read. When mMainSpineAnima is null,
                // the last stored state is returned, and Clear sets that to null.
                if (mMainSpineAnima != null)
                {
                    mState = mMainSpineAnima.state;
                }
                return mState;
            }
        }

        /// <summary>
        /// 得到动画播放的时间 
        /// </summary>
        /// <param name="p_index"></param>
        /// <returns></returns>
        public float Duration(int p_index)
        {
            // Example: after SetDuration(false, 3) this returns 3 for any p_index. Without it, a
            // loaded skeleton gives the length of the animation at p_index, and an unloaded one
            // gives 5.
            if (m_UseLogicDuration )
            {
                return m_Duration;
            }

            if (mMainSpineAnima != null)
            {
                return AnimaData.animations.Items[p_index].Duration;
            }
            return m_Default_Duration;
        }

        public GameObject SpineObj
        {
            get
            {
                return m_SpineObj;
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="p_isloop"></param>
        public void Play(bool p_isloop = true)
        {
            // Plays the skeleton's first animation. OnSpineLoaded calls this with loop true to
            // resume a Play that was issued before loading.
            Play(0, SpineAnimations != null ? SpineAnimations[0] : null, p_isloop);
        }

        public void Play(string p_name,bool p_isloop = true)
        {
            Spine.Animation animation = GetAnimationByName(p_name);
            if (animation == null)
            {
                Debug.LogError("Animation:" + p_name);
                return;
            }
            Play(0, animation, p_isloop);
        }

        public void Play(int p_index, bool p_isloop = true)
        {
            Play(0, SpineAnimations != null ? SpineAnimations[p_index] : null, p_isloop);
        }

        public void Play(int p_index, Spine.Animation p_anima, bool p_isloop = true)
        {
            // The start time and the playing flag are recorded before the load checks, so a call
            // made before loading still counts as a request that OnSpineLoaded honours.
            m_StartTime = Time.time;
            m_Playing = true;
            if (m_SpineObj == null)
            {
                return;
            }
            if (SpineAnimations == null)
            {
                return;
            }

            if (mMainSpineAnima != null)
            {
                // Stop clears all tracks and resets the setup pose, so no previous animation mixes
                // into the new one.
                Stop();
                m_Current = AnimaState.SetAnimation(p_index, p_anima, p_isloop);
                // Updating with zero time and applying at once poses the skeleton on the new
                // animation's first frame now, not at the next frame's update.
                mMainSpineAnima.state.Update(0);
                mMainSpineAnima.skeleton.Update(0);
                mMainSpineAnima.state.Apply(mMainSpineAnima.skeleton);
            }
        }

        /// <summary>
        /// 延时播放
        /// </summary>
        /// <param name="p_index"></param>
        /// <param name="p_anima"></param>
        /// <param name="p_delay"></param>
        /// <param name="p_isloop"></param>
        public void DelyPlay(int p_index, Spine.Animation p_anima, float p_delay, bool p_isloop = true)
        {
            // AddAnimation queues the entry behind whatever is already on the track, with p_delay
            // passed to the runtime as its delay. Unlike Play, this leaves m_Playing and
            // m_StartTime alone and needs AnimaState, which is null until the object is loaded.
            m_Current = AnimaState.AddAnimation(p_index, p_anima, p_isloop, p_delay);
        }

        /// <summary>
        /// 延时播放
        /// </summary>
        /// <param name="p_index"></param>
        /// <param name="p_anima"></param>
        /// <param name="p_delay"></param>
        /// <param name="p_isloop"></param>
        public void DelyPlay(int p_index, string p_name, float p_delay, bool p_isloop = true)
        {
            m_Current = AnimaState.AddAnimation(p_index, p_name, p_isloop, p_delay);
        }

        /// <summary>
        /// 让动画时间的速度如何，时间变快还是变慢
        /// </summary>
        /// <param name="trackIndex"></param>
        /// <param name="animName"></param>
        /// <param name="loop"></param>
        /// <param name="scaleTime"></param>
        public void Play(int trackIndex, string animName, bool loop, float scaleTime)
        {
            Spine.Animation animation = GetAnimationByName(animName);
            if (animation != null)
            {
                Play(trackIndex, animation, loop);
                // scaleTime is the wanted play time in seconds: an animation 2 s long with
                // scaleTime 0.5 gets TimeScale 4.
                m_Current.TimeScale = animation.duration / scaleTime;
            }
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        public void Stop()
        {
            // Cleared even when nothing is loaded, which cancels a Play that is waiting for the
            // load.
            m_Playing = false;
            if (m_SpineObj == null)
            {
                return;
            }
            ClearAnimationSetupPose();
            if (m_Current != null)
            {
                m_Current = null;
            }
        }

        private void ClearAnimationSetupPose()
        {
            if (mMainSpineAnima == null)
            {
                return;
            }
            if (mMainSpineAnima.AnimationState == null)
            {
                return;
            }
            // Clearing tracks alone leaves the bones in their last pose; SetToSetupPose returns
            // them to the skeleton's default pose.
            mMainSpineAnima.AnimationState.ClearTracks();
            mMainSpineAnima.Skeleton.SetToSetupPose();
        }
        
        /// <summary>
        /// 设置父gameobject
        /// </summary>
        /// <param name="p_root"></param>
        public void SetParent(Transform p_root)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.SetParent(p_root);
        }

        /// <summary>
        /// 设置跟随的物体坐标
        /// </summary>
        /// <param name="target"></param>
        public void SetPostion(Vector3 pos)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.position = pos;
        }

        /// <summary>
        /// 设置跟随的物体坐标
        /// </summary>
        /// <param name="target"></param>
        public void SetLocalPostion(Vector3 pos)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.localPosition = pos;
        }

        /// <summary>
        /// 设置跟随的物体大小
        /// </summary>
        /// <param name="p_scal"></param>
        public void SetScale(Vector3 p_scal)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.localScale = p_scal;
        }

        /// <summary>
        /// 设置旋转
        /// </summary>
        /// <param name="p_rotation"></param>
        public void SetRotation(Quaternion p_rotation)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.rotation = p_rotation;
        }

        /// <summary>
        /// 设置旋转
        /// </summary>
        /// <param name="p_rotation"></param>
        public void SetLocalRotation(Quaternion p_rotation)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.localRotation = p_rotation;
        }
        /// <summary>
        /// 获取根节点出色
        /// </summary>
        /// <returns></returns>
        public Transform GetTransform()
        {
            if (rootTran == null)
            {
                return null;
            }
            return rootTran;
        }

        public void LookAtTarget(Vector3 worldPosTarget, bool onlyParent)
        {
            if (m_SpineObj != null && m_SpineObj.transform != null)
            {
                m_SpineObj.transform.LookAt(worldPosTarget);
            }
        }

        /// <summary>
        /// 设置目标点 ，* 看向某个位置
        /// </summary>
        public void SetTarget(Vector3 target)
        {
        }

        /// <summary>
        /// 释放
        /// </summary>
        private void OnDestroy()
        {
            // Destroying the GameObject while SpineResMgr.s_playing is true still returns the
            // loaded object to the cache and removes this instance from the manager's counters.
            Clear();
        }
        
        /// <summary>
        /// 清空数据
        /// </summary>
        internal void Clear(bool recycleObj = true)
        {
            // Tweens on the root are killed before the early return, so a recycled or destroyed
            // instance keeps no running tween.
            rootTran.DOKill();
            
            m_AutoRemove = false;
            m_RemoveTime = 0;

            // When SpineResMgr.s_playing is false, only the tweens and the timer are reset; the
            // loaded object, counters, callbacks and other fields stay as they are.
            if ( SpineResMgr.s_playing == false)
            {
                return;
            }
            Stop();
            //停止动作还有事件之后，进行对象的回收操作
            OnSpineLoadedCompletes.Clear();

            // This must run before m_Failed is reset further down, because the manager picks which
            // counter to remove from by loadFailed and spineType.
            MonoBehaviourSingle<SpineManager>.GetInstance().RemoveFromSpineCounter(this);

            // With recycleObj false, the loaded object is neither cached nor released here.
            if (recycleObj && m_SpineObj != null)
            {
                MonoBehaviourSingle<SpineResMgr>.GetInstance().AddCache(m_SpineKey, m_SpineObj);
                m_SpineObj = null;
            }
            // Detaching must happen while mMainSpineAnima is still set, because AnimaState is read
            // through it and it is nulled just below.
            SetEventCallback(null);
            SetCompleteCallBack(null);
            m_Loaded = false;
            m_SpineKey = string.Empty;
            m_Layer = 0;
            mSpineAnimations = null;
            mMainSpineAnima = null;
            mState = null;
            m_Playing = false;
            m_Failed = false;
            mSpineCompleteFun = null;
            m_UseLogicDuration = false;
            m_Duration = 0;
            m_IsLoop = false;
        }
        /// <summary>
        /// 加载资源的存储key
        /// </summary>
        /// <param name="key"></param>
        internal void LoadRes(string key, int layer = 0)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            // The key is stored before the request so OnSpineLoaded can reject a result meant for
            // an earlier key.
            m_SpineKey = key;
            m_Layer = layer;
            if (root == null)
            {
                return;
            }
            root.name = key;

            // OnSpineLoaded is handed to SpineResMgr as the completion callback, and the delegate
            // is kept in mSpineCompleteFun until Clear.
            mSpineCompleteFun = OnSpineLoaded;
            MonoBehaviourSingle<SpineResMgr>.GetInstance().LoadRes(key, mSpineCompleteFun);
        } 

        /// <summary>
        /// 资源加载之后的回调
        /// </summary>
        /// <param name="key"></param>
        /// <param name="asset"></param>
        /// <returns></returns>
        protected bool OnSpineLoaded(string key, GameObject gObj)
        {
            // A result for another key, for an empty key or for an inactive instance is unwanted,
            // for example after Clear has reset the key on recycle, so the object goes straight
            // back to the cache.
            if (string.IsNullOrEmpty(key) || string.Equals(key, m_SpineKey) == false || gameObject.activeSelf == false)
            {
                //没有使用的数据失败了，不能调用LoadFailedCallBack，否则对象池里面会有数据
                MonoBehaviourSingle<SpineResMgr>.GetInstance().AddCache(key, gObj);
                return false;
            }

            // m_Loaded is set for both outcomes. A null object marks the instance as failed and
            // moves it to the manager's failed counter.
            m_Loaded = true;
            if (gObj == null)
            {
                m_Failed = true;
                MonoBehaviourSingle<SpineManager>.GetInstance().ChangeCounterToFake(this);
                return false;
            }

            if (gObj == null || rootTran == null)
            {
                return false;
            }

            m_SpineObj = gObj;

            Transform objTran = m_SpineObj.transform;
            // Zeroing the local transform puts the loaded object exactly on this root, whatever
            // transform it had in the cache.
            objTran.SetParent(rootTran);
            objTran.localPosition = Vector3.zero;
            objTran.localScale = Vector3.one;
            objTran.localEulerAngles = Vector3.zero;

            //需要设置加载接触之后的层次
            ObjectCommon.SetObjectAndChildrenLayer(objTran.gameObject, m_Layer);
            // The SkeletonAnimation may sit on the root of the loaded object or on a child.
            mMainSpineAnima = m_SpineObj.GetComponent<SkeletonAnimation>();
            if (mMainSpineAnima == null)
            {
                mMainSpineAnima = m_SpineObj.GetComponentInChildren<SkeletonAnimation>();
            }
            // Handlers set through SetEventCallback or SetCompleteCallBack before loading could
            // not be attached then, so they are attached now.
            if (AnimaState != null)
            {
                if (eventCallback != null)
                {
                    AnimaState.Event += eventCallback;
                }
                if (completeCallback != null)
                {
                    AnimaState.Complete += completeCallback;
                }
            }

            // Replays a pending Play, always as the first animation looping, whatever arguments
            // the earlier call had.
            if (m_Playing)
            {
                Play(true);
            }
            LoadsuccessCallBack();

            return true;
        }
        /// <summary>
        /// spine加载成功之后，回调的接口，从不同的方法都可以得到spine的加载情况，注册多个回调
        /// </summary>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public bool AddLoadedCallBack(SpineLoadedComplete callBack)
        {
            if (callBack == null)
            {
                return false;
            }
            // If the object is already loaded, LoadsuccessCallBack runs the new callback, with any
            // others still queued, at once; otherwise it waits for OnSpineLoaded.
            OnSpineLoadedCompletes.Add(callBack);
            LoadsuccessCallBack();
            return true;
        }

        /// <summary>
        /// 回调接口执行
        /// </summary>
        /// <returns></returns>
        protected bool LoadsuccessCallBack()
        {
            if (m_SpineObj != null && OnSpineLoadedCompletes.Count > 0)
            {
                // Copying and clearing first makes each callback run only once. A callback that
                // calls AddLoadedCallBack is run by that nested call instead of changing the list
                // being looped over.
                List<SpineLoadedComplete> complete = new List<SpineLoadedComplete>(OnSpineLoadedCompletes);
                OnSpineLoadedCompletes.Clear();
                for (int i = 0; i < complete.Count; i++)
                {
                    complete[i](this);
                }
            }
            return true;
        }

        private void Update()
        {
            if (m_AutoRemove == false)
            {
                return;
            }
            if (Time.time > m_RemoveTime)
            {
                // The flag is cleared before AddCache so the timer cannot fire again; Clear inside
                // AddCache also resets it.
                m_AutoRemove = false;
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(this);
            }
        }

        public float StartTime
        {
            get
            {
                // While a track entry exists, this returns the entry's AnimationStart; otherwise
                // it returns the Time.time recorded by the last Play call.
                if (m_Current != null)
                {
                    m_StartTime = m_Current.AnimationStart;
                }
                return m_StartTime;
            }
        }

        public bool IsPlayingAnimation()
        {
            // A current entry with TimeScale 0 or below counts as not playing.
            return (m_Current != null) && (m_Current.TimeScale > 0);
        }


        /// <summary>
        /// 是否动画播放完成
        /// </summary>
        /// <returns></returns>
        public bool IsEnd()
        {
            // A looping logic duration never ends here, so the caller decides when to remove the
            // instance.
            if (m_UseLogicDuration && m_IsLoop)
            {
                return false;
            }

            if (m_Current == null)
            {
                return false;
            }

            if (m_Current.AnimationTime >= m_Current.AnimationEnd)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置动画播放完成之后，需要逻辑层计算加载消失
        /// </summary>
        public void SetDuration(bool loop, float duration)
        {
            // After this call, Duration returns duration for every index, and with loop true IsEnd
            // always returns false.
            m_UseLogicDuration = true;
            m_Duration = duration;
            m_IsLoop = loop;
        }

        public bool HasSkin(string skinName)
        {
            if (m_SpineObj != null)
            {
                if (SpineAnimation != null)
                {
                    // Skins are looked up by name in the skeleton data; no skin is reported before
                    // loading.
                    if (SpineAnimation.skeleton.Data.FindSkin(skinName) == null)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置动画的皮肤
        /// </summary>
        /// <param name="skinName"></param>
        /// <returns></returns>
        public bool SetSkin(string skinName)
        {
            if (m_SpineObj != null)
            {
                if (SpineAnimation != null)
                {

                    var skin = SpineAnimation.skeleton.Data.FindSkin(skinName);
                    // An unknown name leaves the current skin unchanged and returns false.
                    if ( skin != null)
                    {
                        SpineAnimation.skeleton.SetSkin(skin);
                        return true;
                    }
                }
            }
            return false;
        }

        public string GetCurrentSkinName()
        {
            if (m_SpineObj != null)
            {
                // Unlike the other skin methods, this looks for the SkeletonAnimation only on
                // m_SpineObj itself, not on its children.
                SkeletonAnimation smAnimation = m_SpineObj.GetComponent<SkeletonAnimation>();
                if (smAnimation != null)
                {
                    Skeleton skeleton = smAnimation.skeleton;
                    if (skeleton != null)
                    {
                        Spine.Skin skin = skeleton.Skin ?? skeleton.Data.DefaultSkin;
                        if (skin != null)
                            return skin.Name;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 设置spine的层次
        /// </summary>
        /// <param name="sortorder"></param>
        /// <returns></returns>
        public bool SetOrder(int sortorder)
        {
            if (m_SpineObj != null)
            {
                // Only the Renderer on the loaded object's root is changed. The error is logged
                // both when nothing is loaded and when that Renderer is missing.
                Renderer renderer = m_SpineObj.GetComponent<Renderer>();
                if (renderer != null)
                {
                    renderer.sortingOrder = sortorder;
                    return true;
                }
            }
            Debug.LogError("failed to set order ,because the spineObje is null::");
            return false;
        }

        /// <summary>
        /// 设置事件的回调 ，播放动画的时候，附带回调
        /// </summary>
        /// <param name="eventCallback"></param>
        public void SetEventCallback(Spine.AnimationState.TrackEntryEventDelegate eventCallback)
        {
            // The old handler is removed before the new one is stored, so replacing a handler
            // never leaves both attached, and passing null only detaches. Before loading, the
            // handler is only stored, and OnSpineLoaded attaches it.
            if (this.eventCallback != null && AnimaState != null)
            {
                AnimaState.Event -= this.eventCallback;
            }
            this.eventCallback = eventCallback;
            if (this.eventCallback != null && AnimaState != null)
            {
                AnimaState.Event += this.eventCallback;
            }
        }
        /// <summary>
        /// 设置动画播放结束的回调
        /// </summary>
        /// <param name="endCallback"></param>
        public void SetCompleteCallBack(Spine.AnimationState.TrackEntryDelegate endCallback)
        {
            // Same detach, store and attach order as SetEventCallback, applied to the Complete
            // event.
            if (this.completeCallback != null && AnimaState != null)
            {
                AnimaState.Complete -= this.completeCallback;
            }
            this.completeCallback = endCallback;
            if (this.completeCallback != null && AnimaState != null)
            {
                AnimaState.Complete += this.completeCallback;
            }
        }
    }
}
