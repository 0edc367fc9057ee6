/*
 * Runs one node graph read from config. It parses the graph's node records into AurorNodeBase
 * instances, finds the start node and the click-reaction ids, registers itself with AurorNodeMgr,
 * and then executes nodes by following output ports to their connected nodes. Nodes report
 * completion through OnNodeDone, which either walks their connections or, while paused, buffers
 * the port until Resume. EndRoadmap tears the graph down, releases the shared UI overlays it held
 * and fires OnComplete. It then either plays the next graph id from a static queue shared by all
 * instances or starts character actions.
 */
using System;
using System.Collections.Generic;
using Auror.CharacterAction;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using IxneLix.Game;
using IxneLix.SceneResLoad;
using IxneLix.UI;
using MatchGame.MatchEditor;
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    public class AurorNodeRoadmap
    {
        /// <summary>
        /// Graph ids waiting to run, shared by every roadmap; EndRoadmap dequeues the next one
        /// through the static Play, so ids added with AddStoryID run one after another as each
        /// graph ends.
        /// </summary>
        private static Queue<int> sequence = new Queue<int>();

        public const string ConfigFolder = "node_graph";

        public Action OnComplete;

        /// <summary>
        /// Base graph id for actor-id remapping in GetActorId, and the id used when parsing in
        /// editor mode.
        /// </summary>
        private const int GraphIdBegin = 30000001;

        /// <summary>
        /// Type applied to graphs started from the queue by the static Play; it is separate from
        /// each instance's _graphType.
        /// </summary>
        private static RoadmapType roadmapType;

        private Dictionary<string, GameObject> _gameObjects;

        private int _graphId;

        private RoadmapType _graphType;

        /// <summary>
        /// Once set, ExecNode ignores every node, so completions arriving after EndRoadmap run
        /// nothing.
        /// </summary>
        private bool _isEnd;

        private bool _isPaused;

        private AurorNodeBase _startNode;

        private Node currentNode;

        private RoadmapState state;

        private readonly Dictionary<int, AurorNodeBase> _aurorNodes = new Dictionary<int, AurorNodeBase>();

        private readonly AurorNodeDataParser _dataParser = new AurorNodeDataParser();

        /// <summary>
        /// Output ports whose nodes finished while paused, replayed in order by Resume.
        /// </summary>
        private readonly List<NodePort> _pauseNodePorts = new List<NodePort>();

        /// <summary>
        /// Ids of ClickReaction nodes, gathered after parsing and queried by HasReaction.
        /// </summary>
        private readonly HashSet<int> _reactionNodes = new HashSet<int>();

        public Dictionary<int, AurorNodeBase> Nodes => _aurorNodes;

        public Node CurrentNode => currentNode;

        public bool IsEditorMode { get; private set; }

        public RoadmapState State => state;

        public static void AddStoryID(int id)
        {
            sequence.Enqueue(id);
        }

        /// <summary>
        /// Ids below 100 are returned unchanged; larger ids are offset by the graph's distance from
        /// GraphIdBegin. Example: graph 30000003 with id 150 gives (30000003 - 30000001) * 100 +
        /// 150 = 350, while id 42 stays 42.
        /// </summary>
        public static int GetActorId(int graphId, int id)
        {
            if (id < 100)
                return id;

            return (graphId - GraphIdBegin) * 100 + id;
        }

        public void Skip()
        {
            List<AurorNodeBase> nodes = new List<AurorNodeBase>();
            foreach (var pair in _aurorNodes)
                nodes.Add(pair.Value);
            // Sorted by NodeId so nodes are skipped in ascending id order instead of dictionary
            // enumeration order.
            nodes.Sort((x, y) => x.NodeId.CompareTo(y.NodeId));
            for (int i = 0; i < nodes.Count; ++i)
                nodes[i].Skip();
        }

        public static string GetConfigPath(string fileName)
        {
            // For example, "intro" becomes "node_graph/intro" before the sheet path is resolved.
            string path = $"{ConfigFolder}/{fileName}";
            return PathUtility.GetXmlSheetPath(path);
        }

        public static bool IsSequenceEmpty()
        {
            return sequence.Count == 0;
        }

        public static void Play()
        {
            // Dequeue throws InvalidOperationException on an empty queue, so callers check
            // IsSequenceEmpty first, as EndRoadmap does.
            int id = sequence.Dequeue();
            Start(id, roadmapType);
        }

        public static void SetRoadmapType(RoadmapType type)
        {
            roadmapType = type;
        }

        public static void Start(int graphId, RoadmapType type)
        {
            // Non-positive ids are ignored; the new instance registers itself with AurorNodeMgr in
            // Start.
            if (graphId <= 0)
                return;

            AurorNodeRoadmap roadmap = new AurorNodeRoadmap();
            roadmap.StartRoadMap(graphId, type);
        }

        public void AddGameObject(string key, GameObject value)
        {
            // The dictionary is created on first use; Add throws if the key was already added.
            if (_gameObjects == null)
                _gameObjects = new Dictionary<string, GameObject>();

            _gameObjects.Add(key, value);
        }

        public void CheckStartCharacterAction()
        {
            if (_graphType == RoadmapType.Scenario) 
            {
                ActionManager.GetInstance().StartCharacterAction();
            }
        }

        public void Clear(bool skipOpenMain = false)
        {
            // Story graphs drop their dialogue load record and report the finish while _graphId is
            // still set, which is why EndRoadmap calls Clear before ResetGraphID.
            if (IsStory())
            {
                DynamicResMgr.GetInstance().DialogueLoadRecord.Remove(_graphId);
                BIReporter.RecordStoryFinish(_graphId);
                NewbieBI.Record("fst_ani_fin");
            }
            foreach (var pair in _aurorNodes)
                pair.Value.Clear();
            _startNode = null;
            _dataParser.Reset();
            _aurorNodes.Clear();
            _reactionNodes.Clear();
            ClearAurorNodeData(skipOpenMain);
            if (_graphType == RoadmapType.Marshals)
            {
                UIManager.Instance.OpenUI(EUIIDs.UITask);
            }
        }

        public void EndDialogue()
        {
            // The end event is pushed only when no further ids are queued, so a chain of queued
            // graphs reports one end, from its last graph.
            if (IsSequenceEmpty() && IsStory())
            {
                ClientEventHelper.PushEvent(GameEventID.E_PlayDialogueEnd, _graphId);
            }
        }

        private bool IsStory()
        {
            return _graphType == RoadmapType.Marshals || _graphType == RoadmapType.Scenario || _graphType == RoadmapType.SceneDialog;
        }

        public void EndRoadmap()
        {
            // Order matters: _isEnd is set before Clear so no node runs during teardown,
            // EndDialogue reads _graphId before ResetGraphID sets it to -1, and OnComplete fires
            // before the next queued graph starts.
            state = RoadmapState.Complete;
            AurorNodeMgr.GetInstance().Remove(_graphId);
            SetExecEnd();
            Clear(false);
            EndDialogue();
            ResetGraphID();
            Complete();
            // With the queue empty, scenario graphs hand over to character actions; otherwise the
            // next queued id starts with the static roadmapType.
            if(IsSequenceEmpty())
            {
                CheckStartCharacterAction();
            }
            else
            {
                Play();
            }
        }

        public int GetActorId(int id)
        {
            // Editor graphs are parsed with GraphIdBegin, for which the static overload would also
            // return id unchanged.
            if (IsEditorMode)
                return id;
            return GetActorId(_graphId, id);
        }

        /// <summary>
        /// Get executting graph id
        /// </summary>
        public int GetGraphId()
        {
            return _graphId;
        }

        public bool HasReaction(int id)
        {
            return _reactionNodes.Contains(id);
        }

        public void OnNodeDone(NodePort outputPort)
        {
            // While paused, the finished port is stored instead of followed; Resume replays it.
            if (_isPaused)
            {
                _pauseNodePorts.Add(outputPort);
                return;
            }

            // ExecNode runs each connected node synchronously in connection order; if that node
            // finishes at once and calls back here, its successors run before the next connection
            // of this port.
            for (int i = 0; i < outputPort.ConnectionCount; i++)
            {
                NodePort port = outputPort.GetConnection(i);
                if (port != null)
                    ExecNode(port.node);
            }
        }

        public List<AurorNodeBase> ParseEditorFile(string fileName)
        {
            string path = GetConfigPath(fileName);
            var info = path.LoadPbFromXmlFile<PBAurorNodeInfo>();
            return ParseNodeInfo(info);
        }

        public List<AurorNodeBase> ParseNodeInfo(PBAurorNodeInfo nodeInfo)
        {
            // Editor parsing uses GraphIdBegin as the graph id and, unlike ParseData(int), does
            // not collect the start node or reaction ids.
            IsEditorMode = true;

            ParseData(GraphIdBegin, nodeInfo);

            var nodes = new List<AurorNodeBase>();
            foreach(var pair in _aurorNodes)
            {
                nodes.Add(pair.Value);
            }

            return nodes;
        }

        public void Pause()
        {
            // The flag is set before nodes are notified, so a node that finishes during OnPause is
            // buffered rather than followed.
            _isPaused = true;

            foreach (var pair in _aurorNodes)
                pair.Value.OnPause();
        }

        public void Play(int graphId)
        {
            // Runs as CharAction, so IsStory is false and no story analytics or dialogue end event
            // occur.
            StartRoadMap(graphId, RoadmapType.CharAction);
        }

        public void Resume()
        {
            if (_isPaused)
            {
                _isPaused = false;

                foreach (var pair in _aurorNodes)
                    pair.Value.OnResume();

                // Copied and cleared before replay, so ports buffered by a pause raised during
                // replay go into the emptied list instead of the copy being walked.
                var ports = new List<NodePort>(_pauseNodePorts);
                _pauseNodePorts.Clear();

                for (int i = 0; i < ports.Count; i++)
                    OnNodeDone(ports[i]);
            }
        }

        public void SetExecEnd()
        {
            _isEnd = true;
        }

        public void Start()
        {
            // Resets both flags so an ended or paused instance can run again; a null _startNode
            // makes ExecNode do nothing.
            _isPaused = _isEnd = false;

            AurorNodeMgr.GetInstance().Add(_graphId, this);
            AurorNodeMgr.GetInstance().SetCurrentRoadmap(this);

            ExecNode(_startNode);

            state = RoadmapState.Start;
        }

        public void StopNode(int id)
        {
            AurorNodeBase node;
            if (_aurorNodes.TryGetValue(id, out node))
                node.StopNode();
        }

        public bool TryGetGameObject(string key, out GameObject value)
        {
            if (_gameObjects != null)
                return _gameObjects.TryGetValue(key, out value);

            // With no objects added, the lookup reports false with a null value.
            value = null;
            return false;
        }

        private void CheckHideLocalPlayer()
        {
            bool hasCreateLocalPlayer = false;
            foreach (var pair in _aurorNodes)
            {
                if (pair.Value.GetNodeType() == AurorNodeType.CreateCharacter)
                {
                    CharacterCreateNode create = pair.Value as CharacterCreateNode;
                    if (create != null && create.IsLocal)
                    {
                        hasCreateLocalPlayer = true;
                        break;
                    }
                }
            }
        }

        private void ClearAurorNodeData(bool skipOpenMain)
        {
            AurorNodeDataMgr dataMgr = AurorNodeMgr.GetInstance().dataMgr;
            // Each Remove reports whether this graph held an entry; an overlay closes only when
            // this graph held one and no other graph still does.
            bool isUIBlackRemove = dataMgr.RemoveUIBlacks(_graphId);
            bool isUIBlockRemove = dataMgr.RemoveUIBlocks(_graphId);
            bool isUIMainRemove = dataMgr.RemoveUIMains(_graphId);
            if (isUIBlackRemove && dataMgr.IsUIBlacksEmpty())
            {
                UIManager.Instance.CloseUI(EUIIDs.UIBlack);
            }

            if (isUIBlockRemove && dataMgr.IsUIBlocksEmpty())
            {
                UIManager.Instance.CloseUI(EUIIDs.UIBlock);
            }

            // Main UI reopens only for non-Marshals graphs when not skipped, this graph held the
            // last main entry, UIMain is not already open and no scene dialog is playing; the
            // tutorial check then picks SampleMain or RequestShow.
            if (_graphType != RoadmapType.Marshals && !skipOpenMain && isUIMainRemove && dataMgr.IsUIMainsEmpty()
                && !UIManager.Instance.IsUIOpen(EUIIDs.UIMain) && !SceneMgr.Instance.IsPlayingSceneDialog)
            {
                if(AppFacade.Instance.SceneTutorialMgr.IfTrigerTutorialPlus(_graphId))
                {
                    UIMainCtrl.SampleMain();
                }
                else
                {
                    UIMainCtrl.RequestShow();
                }
            }
        }

        private void Complete()
        {
            if (OnComplete != null)
            {
                // Cleared before invoking so the callback fires at most once and a handler may
                // assign a new OnComplete without it being wiped.
                var complete = OnComplete;
                OnComplete = null;
                complete();
            }
        }

        private void ExecNode(Node node)
        {
            if (_isEnd || node == null)
                return;

            // Marks the node executing and records it as CurrentNode before its Prepare, Exec,
            // AfterExec sequence.
            AurorNodeBase baseNode = node as AurorNodeBase;
            baseNode.state = NodeState.Execute;
            currentNode = node;

            ALog.Info($"Graph {_graphId} exe node: name {node.name} id {node.NodeId} ");

            node.Prepare();
            node.Exec();
            node.AfterExec();
        }
        

        private void ParseData(int graphId)
        {
            PBAurorNodeInfo info = AppFacade.Instance.gameConfigManager.GetISheetById<PBAurorNodeInfo>(graphId);
            if(info == null)
            {
                Debug.LogError("Can`t find PBAurorNodeInfo: " + graphId);
            }
            ParseData(graphId, info);
            
            // ClickReaction ids are collected for HasReaction, and the first Start-type node met
            // in dictionary enumeration becomes _startNode; later Start nodes are ignored.
            foreach (var pair in _aurorNodes)
            {
                ushort nodeType = pair.Value.GetNodeType();
                if (nodeType == AurorNodeType.ClickReaction)
                {
                    _reactionNodes.Add((pair.Value as ClickReactionNode).ID);
                }
                else
                {
                    if (_startNode == null && nodeType == AurorNodeType.Start)
                    {
                        _startNode = pair.Value;
                    }
                }
            }

        }
        private void ParseData(int graphId, PBAurorNodeInfo nodeInfo)
        {
            _graphId = graphId;
            _dataParser.Parse(nodeInfo, _aurorNodes, this);
        }

        private void ResetGraphID()
        {
            _graphId = -1;
        }

        private void StartRoadMap(int graphId, RoadmapType type)
        {
            // The type is set before parsing, and story analytics are recorded only after Start
            // has run the start node.
            _graphType = type;
            ParseData(graphId);
            Start();
            if(IsStory())
            {
                BIReporter.RecordStoryStart(graphId);
                NewbieBI.Record("fst_ani_strt");
            }
        }
    }
}
