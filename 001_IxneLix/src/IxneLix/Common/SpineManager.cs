/*
 * Hands out SpineInstance components from a pool, parents them under a shared persistent root and
 * starts their load. Every handed-out instance is tracked by ESpineType in two counters: one for
 * loaded or loading instances and one for failed loads. Instances leave the counters through
 * SpineInstance.Clear, which calls RemoveFromSpineCounter, and a load that fails later is moved
 * across by ChangeCounterToFake. AddCache recycles an instance at once or, given a duration, arms
 * the instance's own auto-remove timer, while ClearType and ClearAll recycle everything of a type.
 * Update advances the pool each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;

/// <summary>
/// 游戏特效管理类  
/// </summary> 
namespace IxneLix.Common
{
    public class SpineManager : MonoBehaviourSingle<SpineManager>
    {
        public  enum        ESpineState
        {
            /// <summary>
            /// Counted in m_SpineCounter.
            /// </summary>
            State_Real   ,      //真实的Spine动画播放
            /// <summary>
            /// Counted in m_SpineFailedCounter.
            /// </summary>
            State_Failed ,      //失败的Spine动画播放，也就是加载失败
            /// <summary>
            /// Used only to sum both counters in GetSpineCount.
            /// </summary>
            State_All           //播放和加载失败的Spine动画               
        }

        protected           Transform                   m_ActiveSpineRootTran;              //正在运行的特效

        private             CommonCounter<ESpineType, SpineInstance>   m_SpineCounter = new CommonCounter<ESpineType, SpineInstance>();               //spine的计数器，播放成功的Spine计数器
        private             CommonCounter<ESpineType, SpineInstance>   m_SpineFailedCounter = new CommonCounter<ESpineType, SpineInstance>();        //spine的计数器：播放失败的Spine计数器

        protected   MonoBehaviourPool<SpineInstance>    mSpinePool = new MonoBehaviourPool<SpineInstance>();                 //对象池

        /// <summary>
        /// 根节点播放特效对象
        /// </summary>
        protected   Transform       activeRootTran
        {
            get
            {
                // Created on first use at -10000 on every axis and kept across scene loads, so
                // instances parented here survive scene changes.
                if ( m_ActiveSpineRootTran == null )
                {
                    GameObject actRoot = new GameObject("Spine_Active");
                    actRoot.transform.localPosition = new Vector3(-10000, -10000, -10000);
                    DontDestroyOnLoad(actRoot);

                    m_ActiveSpineRootTran = actRoot.transform;
                }
                return m_ActiveSpineRootTran;
            }
        }

        protected override void OnInit()
        {
            
        }

        public override void OnUpdate(float deltaTime)
        {
           
        }

        public override void OnReConnect()
        {

        }

        public override void Clear()
        {
        }

        /// <summary>
        /// 加入到cache
        /// </summary>
        /// <param name="parInstance"></param>
        public void AddCache(SpineInstance spineInstance)
        {
            if (spineInstance == null)
            {
                return;
            }

            //必须清空之后，进行回收计数器的清楚，以及添加Cache
            spineInstance.Clear();
            // Without a pool, the instance is destroyed, and its OnDestroy then calls Clear again
            // on already-reset fields.
            if (mSpinePool == null)
            {
                GameObject.Destroy(spineInstance.gameObject);
                return;
            }
            mSpinePool.AddToCache(spineInstance);
        }

        /// <summary>
        /// Does not recycle now; the instance's Update hands it to the single-argument AddCache
        /// once durtion seconds have passed.
        /// </summary>
        public void AddCache(SpineInstance parInstance, float durtion, bool unFollow = true)
        {
            if (parInstance == null)
            {
                return;
            }
            //延迟加入cache
            parInstance.SetAutoRemove(durtion, unFollow);
        }

        /// <summary>
        /// 清空所有的类型
        /// </summary>
        public void ClearAll()
        {
            // Casts each integer from 0 through 14 to ESpineType and clears that type.
            for ( int i = 0; i <= 14; i++ )
            {
                ClearType((ESpineType)i);
            }
        }
        /// <summary>
        /// 根据类型清空spine
        /// </summary>
        /// <param name="type"></param>
        public void ClearType(ESpineType type)
        {
            // GetSpineList builds a new list. This matters because each AddCache removes the
            // instance from the counter lists, which the loop would otherwise be reading.
            List<SpineInstance> instList = GetSpineList(type);

            if ( instList == null || instList.Count < 1 )
            {
                return;
            }

            for ( int i = 0; i < instList.Count; i++ )
            {
                AddCache(instList[i]);
            }
        }
        /// <summary>
        /// 根据名字，类型获取spine的对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public SpineInstance GetSpineInstance(string name, ESpineType type, Vector3 pos)
        {
            var result = GetSpineInstance(name, type);
            if (result != null)
            {
                result.SetPostion(pos);
            }
            return result;
        }
        /// <summary>
        /// 根据名字，类型获取spine的对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public SpineInstance GetSpineInstance(string name, ESpineType type, int gameObjectLayer = 0)
        {
            if (mSpinePool == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            SpineInstance newIns = mSpinePool.GetMonoBehaviour();
            if (newIns == null)
            {
                return null;
            }

            // The pooled object is moved under the shared root at its origin and activated before
            // loading, because OnSpineLoaded rejects results for an inactive object.
            newIns.gameObject.transform.parent = activeRootTran;
            newIns.gameObject.transform.localPosition = Vector3.zero;
            newIns.gameObject.SetActive(true);
            newIns.gameObject.name = name;

            // spineType must be set before LoadRes, because a failure reported during loading
            // moves the instance between counters keyed by this type.
            newIns.spineType = type;

            newIns.LoadRes(name, gameObjectLayer);

            // loadFailed is read right after LoadRes returns, so it covers only a failure reported
            // before then; a later failure is moved by ChangeCounterToFake.
            if (newIns.loadFailed)
            {
                //加载失败的计数器
                m_SpineFailedCounter.AddValue(type, newIns);
            }
            else
            {
                //加载成功的计数器
                m_SpineCounter.AddValue(type, newIns);
            }
           
            return newIns;
        }

        /// <summary>
        /// 得到单个类型的Spine个数，Spine_Real、Spine_Failed、Spine_All
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetSpineCount(ESpineType type,ESpineState state)
        {
            switch(state)
            {
                case ESpineState.State_Real:
                    return m_SpineCounter.GetTypeCount(type);
                case ESpineState.State_Failed:
                    return m_SpineFailedCounter.GetTypeCount(type);
                case ESpineState.State_All:
                    // Sums both counters: 3 loaded and 1 failed of a type gives 4.
                    return m_SpineCounter.GetTypeCount(type) + m_SpineFailedCounter.GetTypeCount(type);
            }
            return 0;
        }

        public List<SpineInstance> GetSpineList(ESpineType type,ESpineState state)
        {
            switch(state)
            {
                case ESpineState.State_Real:
                    return m_SpineCounter.GetList(type);
                case ESpineState.State_Failed:
                    return m_SpineFailedCounter.GetList(type);
            }
            // State_All has no case here and returns null; the internal GetSpineList(type) merges
            // both lists instead.
            return null;
        }

        /// <summary>
        /// 全部Spine的计数器
        /// </summary>
        /// <param name="parInstance"></param>
        internal void RemoveFromSpineCounter(SpineInstance parInstance)
        {
            if (parInstance == null)
            {
                return;
            }

            // The counter is chosen by the instance's current loadFailed flag, so this must run
            // before that flag is reset.
            if (parInstance.loadFailed)
            {
                m_SpineFailedCounter.RemoveValue(parInstance.spineType, parInstance);
            }
            else
            {
                m_SpineCounter.RemoveValue(parInstance.spineType, parInstance);
            }
        }

        internal void ChangeCounterToFake(SpineInstance parInstance)
        {
            if (parInstance == null)
            {
                return;
            }
            // Both counters are keyed by the instance's spineType, so the type must not change in
            // between.
            m_SpineFailedCounter.AddValue(parInstance.spineType, parInstance);
            m_SpineCounter.RemoveValue(parInstance.spineType, parInstance);
        }

        /// <summary>
        /// 得到单个类型的所有特效 ，包含Spine_Real和Spine_Failed
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal List<SpineInstance> GetSpineList(ESpineType type)
        {
            List<SpineInstance> instances = new List<SpineInstance>();
            // The result is a new list, so callers can recycle instances while iterating it.
            CommonUtils.CopyFrom(instances,m_SpineCounter.GetList(type));
            CommonUtils.CopyFrom(instances, m_SpineFailedCounter.GetList(type));
            return instances;
        }

        private void Update()
        {
            mSpinePool.Update();
        }

    }
}
