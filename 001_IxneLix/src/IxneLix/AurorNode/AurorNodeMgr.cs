/*
 * Keeps the node graphs (roadmaps) that are running, by graph id, and the one started last (the current one).
 * Clear and RemoveAndClear stop graphs without their completion callback; Pause/Resume hold and release the
 * node outputs of every running graph; Skip ends one at once as its end node would. dataMgr counts the UI locks and timelines the graphs hold.
 */
using System.Collections.Generic;

namespace IxneLix.AurorNode
{
    public class AurorNodeMgr : SingletonBase<AurorNodeMgr>
    {
        public readonly AurorNodeDataMgr dataMgr = new AurorNodeDataMgr();

        private readonly Dictionary<int, AurorNodeRoadmap> _roadmaps = new Dictionary<int, AurorNodeRoadmap>();

        private AurorNodeRoadmap _currentRoadmap;

        public void Add(int graphId, AurorNodeRoadmap roadmap)
        {
            _roadmaps[graphId] = roadmap;
        }

        public void Remove(int graphId)
        {
            AurorNodeRoadmap roadmap;
            if (_roadmaps.TryGetValue(graphId, out roadmap))
            {
                _roadmaps.Remove(graphId);
                if (roadmap == _currentRoadmap)
                {
                    _currentRoadmap = null;
                }
            }
        }

        public void SetCurrentRoadmap(AurorNodeRoadmap roadmap)
        {
            _currentRoadmap = roadmap;
        }

        /// <summary>
        /// Id of the graph started last, or -1 when none runs.
        /// </summary>
        public int GetCurrentRoadmapID()
        {
            return _currentRoadmap != null ? _currentRoadmap.GetGraphId() : -1;
        }

        public AurorNodeRoadmap FindRoadMap(int graphId)
        {
            AurorNodeRoadmap roadmap;
            _roadmaps.TryGetValue(graphId, out roadmap);
            return roadmap;
        }

        public void Pause()
        {
            foreach (var pair in _roadmaps)
            {
                pair.Value.Pause();
            }
        }

        public void Resume()
        {
            foreach (var roadmap in new List<AurorNodeRoadmap>(_roadmaps.Values))
            {
                roadmap.Resume();
            }
        }

        /// <summary>
        /// The player skips a graph: each node does its skip work (AurorNodeBase.OnSkip), then the graph ends
        /// as at its end node (its completion callback runs, the next queued story plays).
        /// </summary>
        public void Skip(int graphId)
        {
            AurorNodeRoadmap roadmap = FindRoadMap(graphId);
            if (roadmap == null)
            {
                return;
            }
            roadmap.Skip();
            roadmap.EndRoadmap();
        }

        /// <summary>
        /// Stops one graph: no node runs after this, its nodes are cleared.
        /// </summary>
        public void RemoveAndClear(int graphId, bool skipOpenMain)
        {
            AurorNodeRoadmap roadmap = FindRoadMap(graphId);
            if (roadmap == null)
            {
                return;
            }
            Remove(graphId);
            roadmap.SetExecEnd();
            roadmap.Clear(skipOpenMain);
        }

        /// <summary>
        /// Stops every running graph.
        /// </summary>
        public void Clear()
        {
            List<int> ids = new List<int>(_roadmaps.Keys);
            for (int i = 0; i < ids.Count; i++)
            {
                RemoveAndClear(ids[i], false);
            }
            _currentRoadmap = null;
        }
    }
}
