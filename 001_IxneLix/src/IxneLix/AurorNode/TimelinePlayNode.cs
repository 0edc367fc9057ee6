/*
 * Graph node that finds a named child of an input asset, activates it and plays its
 * PlayableDirector. It fires the PlayEnd port when a timer set to the timeline's duration expires,
 * or at once when stopped while playing. Prepare must run before Exec, because Exec only plays when
 * Prepare found the cut child. Before playing, animation tracks are bound to furniture animators
 * using id and track pairs that SetPBData loads and GetNodeDataInEditor writes back. StopGraphNode
 * lets a scene object stop a node by graph id and node id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Timeline;
using XNode;
using IxneLix.Common.Config;
using UnityEngine.Playables;

namespace IxneLix.AurorNode
{
    [Node.CreateNodeMenu("Timeline/TimelinePlayNode")]
    public class TimelinePlayNode : AurorNodeBase
    {
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, false)]
        public AurorNodeBase.Connection In;
        /// <summary>
        /// When true, OnPlayEnd deactivates the cut child, both after normal playback and after
        /// StopNode.
        /// </summary>
        public bool HideAtEnd;
        public string Cut;
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, false)]
        public GameObject Asset;
        [Node.Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple, false)]
        public AurorNodeBase.Connection Out;
        [Node.Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple, false)]
        public AurorNodeBase.Connection PlayEnd;

        /// <summary>
        /// Pairs a furniture id with the name of the timeline track that should drive that
        /// furniture's animator.
        /// </summary>
        public struct BindInfo
        {
            public int id;
            public string track;
            public BindInfo(int id_, string track_)
            {
                id = id_;
                track = track_;
            }
        }

        public List<BindInfo> bindInfos;
        
        Transform _cutTransform;
        /// <summary>
        /// Pending end timer, or null when nothing is scheduled, so StopNode knows whether it has
        /// to cancel.
        /// </summary>
        vp_Timer.Handle _playHandle;


        protected override void Init()
        {
            name = "TimelinePlayNode";
            base.Init();
        }

        public override void Prepare()
        {
            base.Prepare();
            _cutTransform = null;
            Asset = GetInputValue<GameObject>("Asset", null);
            if (Asset != null)
            {
                // Only direct children are searched and the first exact name match wins; when
                // nothing matches, _cutTransform stays null.
                for (int i = 0; i < Asset.transform.childCount; i++)
                {
                    var item = Asset.transform.GetChild(i);
                    if (item.name == Cut)
                    {
                        _cutTransform = item;
                        break;
                    }
                }
            }
        }

        public override void Exec()
        {
            if (_cutTransform != null)
            {
                // A child cannot be active in the hierarchy while its parent is inactive, so the
                // asset is switched on first.
                if (!Asset.activeSelf)
                    Asset.SetActive(true);

                _cutTransform.gameObject.SetActive(true);

                var director = _cutTransform.GetComponent<PlayableDirector>();
                BindTimeline(director);
                director.Play();
                // The end is detected by this timer, not by a director callback; e.g. a 12.5 s
                // timeline runs OnPlayEnd 12.5 s after Play.
                float time = (float)director.playableAsset.duration;
                _playHandle = new vp_Timer.Handle();
                // The callback clears the handle so that a later StopNode does not cancel a timer
                // that already fired.
                vp_Timer.In(time, (_) => { OnPlayEnd(); _playHandle = null; }, _playHandle);
            }
        }

        void BindTimeline(PlayableDirector director)
        {
            // With no bind infos, every track keeps the bindings already stored in the timeline
            // asset.
            if (bindInfos == null || bindInfos.Count == 0)
                return;
            foreach (PlayableBinding bind in director.playableAsset.outputs)
            {
                // The type is compared exactly, so only AnimationTrack outputs are bound and
                // subclasses are skipped.
                if (bind.sourceObject.GetType() == typeof(AnimationTrack))
                {
                    // Tracks are matched by stream name; if names repeat in bindInfos, the first
                    // entry is used.
                    int index = bindInfos.FindIndex(x => x.track == bind.streamName);
                    if (index < 0)
                    {
                        Debug.Log(bind.streamName + ":轨道没有绑定对象");
                        continue;
                    }
                    var info = bindInfos[index];
                    IxneLix.SceneResLoad.Furniture furniture = null;
                    var instance = IxneLix.SceneResLoad.FurnitureMgr.GetInstance();
                    if (instance.TryGetValue(info.id, out furniture))
                    {
                        director.SetGenericBinding(bind.sourceObject, furniture._furnitures.m_mAnimator);
                    }
                    else
                    {
                        // When the furniture id is unknown, the track stays unbound and playback
                        // still starts.
                        string str = String.Format("家具{0}的轨道不存在, Graph{1}, 节点{2}", info.id, _roadmap.GetGraphId(), NodeId);
                        Debug.LogError(str);
                    }
                }
            }
        }

        public override ushort GetNodeType()
        {
            return 802;
        }
        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
            PBTimeLinePlayNode pb;
            if (Deserialize(data, out pb))
            {
                Cut       = pb.cut;
                HideAtEnd = pb.hideAtEnd;
                bindInfos = new List<BindInfo>();
                // bindids and tracks are parallel lists paired by index, and bindInfos is rebuilt
                // from scratch on every load.
                for (int i = 0; i < pb.bindids.Count; ++i)
                {
                    BindInfo info = new BindInfo(pb.bindids[i], pb.tracks[i]);
                    bindInfos.Add(info);
                }
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBTimeLinePlayNode pb = new PBTimeLinePlayNode();
            pb.cut = Cut;
            pb.hideAtEnd = HideAtEnd;
            // A null list is written as empty id and track lists.
            if (bindInfos != null)
            {
                foreach (var itr in bindInfos)
                {
                    pb.bindids.Add(itr.id);
                    pb.tracks.Add(itr.track);
                }
            }
            return SerializeNodeData(pb);
        }

        public override void StopNode()
        {
            if (_playHandle != null)
            {
                _playHandle.Cancel();
                _playHandle = null;
                // Ends at once through the same path as the timer, so PlayEnd fires even when playback
                // is cut short.
                OnPlayEnd();
            }
        }

        void OnPlayEnd()
        {
            if (HideAtEnd)
                _cutTransform.gameObject.SetActive(false);
            Done(GetPort("PlayEnd"));
        }
    }

    public class StopGraphNode : MonoBehaviour
    {
        public int GraphId;
        public int NodeId;

        public void StopNode()
        {
            // Looks up the running graph by id; when no graph with that id is running, it only
            // logs an error.
            var roadmap = IxneLix.AurorNode.AurorNodeMgr.GetInstance().FindRoadMap(GraphId);
            if (roadmap != null)
            {
                roadmap.StopNode(NodeId);
            }
            else
            {
                Debug.LogError(String.Format("Graph {0}并没有运行", GraphId));
            }
        }

    }
}
