/*
 * Loads timeline prefabs through the general resource loader, at most once per name. Each loaded
 * prefab is parented under a shared Timelines object, registered with TimelineMgr, reset and
 * deactivated. Then the callbacks of every caller who asked while it was loading are run.
 * _loadList marks names already requested, and _pendingList holds the combined callbacks until the
 * asset arrives. Clear empties both and drops the cached Timelines and npc transforms. GetBindings
 * and SetBindings pair config entries for a prefab with its PlayableDirector children and bind
 * each track output to a scene object, found either among the npc children or by path.
 */
using System;
using UnityEngine;
using IxneLix.Common.Config;
using System.Collections.Generic;
using UnityEngine.Playables;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.SceneResLoad
{
    /// <summary>
    /// 加载timeline
    /// </summary>
    public class TimelineLoader
    {
        //所属的npc节点
        private Transform _npcTrans;
        //timelines节点
        private Transform _timelineTrans;
        //已经加载的列表
        private HashSet<string> _loadList = new HashSet<string>();
        //正在加载中的回调
        private Dictionary<string, Action> _pendingList = new Dictionary<string, Action>();

        public TimelineLoader()
        {
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // After Clear, a name that was loaded before is requested from the loader again. A
            // load still in flight falls back to its own callback only.
            _npcTrans = null;
            _timelineTrans = null;
            _loadList.Clear();
            _pendingList.Clear();
        }

        /// <summary>
        /// 加载Timeline
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="onComplete"></param>
        public void LoadTimeline(string prefab, Action onComplete)
        {
            // A name already requested is either still loading or finished. If it is still
            // loading, the callback joins the pending multicast delegate; if it is finished, the
            // callback runs at once. Example: A starts the load and B asks mid-load, so both run
            // when the asset arrives; C asks afterwards and runs immediately.
            if (_loadList.Contains(prefab))
            {
                Action pending;
                if (_pendingList.TryGetValue(prefab, out pending))
                {
                    _pendingList[prefab] = pending + onComplete;
                }
                else
                {
                    onComplete();
                }
                return;
            }

            // The name is marked before the asynchronous request starts, so a second request
            // during loading is queued instead of starting another load.
            _loadList.Add(prefab);
            _pendingList[prefab] = onComplete;

            // The span starts before the request and ends after the callbacks, so it measures
            // loading plus callback time.
            var timeSpan = LogTimeSpan.StartLoadingSurvey(string.Format("LoadTimelines {0}", prefab));
            MonoBehaviourSingle<GeneralResLoader>.instance.
                LoadResOnce<GameObject>(EResType.AssetType_Timeline, prefab,
                    delegate (GameObject go, object[] arms)
                    {
                        go.name = prefab;

                        // The Timelines root is looked up once and cached. If no object of that
                        // name exists one is created, and later prefabs share it until Clear.
                        if (_timelineTrans == null)
                        {
                            var timelines = GameObject.Find("Timelines");
                            if (timelines == null)
                            {
                                timelines = new GameObject("Timelines");
                            }

                            _timelineTrans = timelines.transform;
                        }

                        go.transform.SetParent(_timelineTrans);
                        TimelineMgr.GetInstance().Add(prefab, go);

                        //重置节点
                        TimelineMgr.ResetTimeline(go);

                        // The instance is left inactive after its reset.
                        go.SetActive(false);

                        Action callbacks;
                        // Normally the entry holds every queued callback. It is removed here, so
                        // later requests for this name run immediately. If the entry is gone, for
                        // example because Clear ran mid-load, only this call's own callback runs.
                        if (_pendingList.TryGetValue(prefab, out callbacks))
                        {
                            _pendingList.Remove(prefab);
                        }
                        else
                        {
                            callbacks = onComplete;
                        }
                        callbacks();

                        LogTimeSpan.EndLoadingSurvey(timeSpan);
                    },
                    new object[0]);
        }

        /// <summary>
        /// 获取Track和go的绑定
        /// </summary>
        /// <param name="prefab"></param>
        /// <returns></returns>
        private List<PBTimeline> GetBindings(string prefab)
        {
            // Returns null rather than an empty list when no config entry names this prefab, and
            // SetBindings treats null as nothing to bind.
            List<PBTimeline> timelines = null;

            var cfg = AppFacade.Instance.gameConfigManager.GetXmlByName<PBTimelines>("timelines");

            foreach (var timeline in cfg.timelines)
            {
                if (timeline.prefab == prefab)
                {
                    if (timelines == null)
                    {
                        timelines = new List<PBTimeline>();
                    }
                    timelines.Add(timeline);
                }
            }

            return timelines;
        }

        /// <summary>
        /// 绑定节点资源
        /// </summary>
        /// <param name="timelines"></param>
        /// <param name="go"></param>
        private void SetBindings(List<PBTimeline> timelines, GameObject go)
        {
            if (timelines != null)
            {
                foreach (var timeline in timelines)
                {
                    // Each entry's id is a path below the prefab root to an object with a
                    // PlayableDirector. Missing objects or directors are skipped.
                    var trans = go.transform.Find(timeline.id);
                    if (trans != null)
                    {
                        SetBinding(timeline, trans.GetComponent<PlayableDirector>());
                    }
                }
            }
        }

        /// <summary>
        /// 绑定资源
        /// </summary>
        /// <param name="timeline"></param>
        /// <param name="director"></param>
        private void SetBinding(PBTimeline timeline, PlayableDirector director)
        {
            if (director != null)
            {
                if (timeline.bindings.Count > 0)
                {
                    // Maps each output's stream name to its source object so config tracks can be
                    // matched by name. Two outputs with the same stream name make Dictionary.Add
                    // throw.
                    var dic = new Dictionary<string, UnityEngine.Object>();

                    //映射字典
                    foreach (var d in director.playableAsset.outputs)
                    {
                        dic.Add(d.streamName, d.sourceObject);
                    }

                    foreach (var it in timeline.bindings)
                    {
                        SetBinding(director, dic, it);
                    }
                }
            }
        }

        /// <summary>
        /// 设置绑定
        /// </summary>
        /// <param name="director"></param>
        /// <param name="dic"></param>
        /// <param name="track"></param>
        private void SetBinding(PlayableDirector director, Dictionary<string, UnityEngine.Object> dic, PBTimelineTrack track)
        {
            UnityEngine.Object key;

            // A track whose key names no output, or whose output has no source object, is left
            // unbound.
            if (dic.TryGetValue(track.key, out key))
            {
                if (key != null)
                {
                    // Mounts starting with npc/ are resolved among the direct children of the npc
                    // object. Any other mount is a scene-wide GameObject.Find path. A failed
                    // lookup passes null as the binding.
                    if (track.mount.StartsWith("npc/"))
                    {
                        //查进度条等挂载在npc节点的
                        director.SetGenericBinding(key, SearchNpc(track.mount));
                    }
                    else
                    {
                        director.SetGenericBinding(key, GameObject.Find(track.mount));
                    }
                }
            }
        }

        /// <summary>
        /// 查找Npc
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private GameObject SearchNpc(string path)
        {
            // The npc root is found once and cached until Clear. If no active object named npc
            // exists, reading its transform throws.
            if (_npcTrans == null)
            {
                _npcTrans = GameObject.Find("npc").transform;
            }

            var len = _npcTrans.childCount;

            for (var i = 0; i < len; ++i)
            {
                var trans = _npcTrans.GetChild(i);

                // Only one level is searched, so npc/Bar matches a child named Bar but not a
                // deeper descendant.
                if ("npc/" + trans.name == path)
                {
                    return trans.gameObject;
                }
            }

            return null;
        }
    }
}
