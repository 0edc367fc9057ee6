/*
 * What the running graphs hold open, by graph id: the UIBlack and UIBlock screens a UINode opened, the graphs
 * that closed UIMain (it reopens when the last of them ends), and the timeline prefabs a TimelineCreateNode
 * showed (hidden again when no graph uses them).
 */
using System.Collections.Generic;

namespace IxneLix.AurorNode
{
    /// <summary>
    /// Each lock set counts as held while it is non-empty, so callers check the Is...Empty method
    /// after a Remove and act only when the last graph holding it has let go.
    /// </summary>
    public class AurorNodeDataMgr
    {
        private readonly HashSet<int> _uiBlacks = new HashSet<int>();

        private readonly HashSet<int> _uiBlocks = new HashSet<int>();

        private readonly HashSet<int> _uiMains = new HashSet<int>();

        private readonly Dictionary<string, HashSet<int>> _timelines = new Dictionary<string, HashSet<int>>();

        public void AddUIBlacks(int graphId)
        {
            // Because this is a HashSet, a graph added twice is held once, and a single Remove
            // releases it.
            _uiBlacks.Add(graphId);
        }

        public bool RemoveUIBlacks(int graphId)
        {
            // Returns true only if this graph held a black screen, which tells a graph that opened
            // one apart from one that never did.
            return _uiBlacks.Remove(graphId);
        }

        public bool IsUIBlacksEmpty()
        {
            return _uiBlacks.Count == 0;
        }

        public void AddUIBlocks(int graphId)
        {
            _uiBlocks.Add(graphId);
        }

        public bool RemoveUIBlocks(int graphId)
        {
            return _uiBlocks.Remove(graphId);
        }

        public bool IsUIBlocksEmpty()
        {
            return _uiBlocks.Count == 0;
        }

        public void AddUIMains(int graphId)
        {
            _uiMains.Add(graphId);
        }

        public bool RemoveUIMains(int graphId)
        {
            return _uiMains.Remove(graphId);
        }

        public bool IsUIMainsEmpty()
        {
            return _uiMains.Count == 0;
        }

        /// <summary>
        /// A prefab stays a key only while at least one graph uses it, so HasTimeline means the
        /// prefab is in use.
        /// </summary>
        public void AddTimeline(string prefab, int graphId)
        {
            HashSet<int> graphs;
            if (!_timelines.TryGetValue(prefab, out graphs))
            {
                graphs = new HashSet<int>();
                _timelines.Add(prefab, graphs);
            }
            graphs.Add(graphId);
        }

        public void RemoveTimeline(string prefab, int graphId)
        {
            HashSet<int> graphs;
            // A null prefab, or one never added, is ignored; a null key would make TryGetValue
            // throw.
            if (prefab != null && _timelines.TryGetValue(prefab, out graphs))
            {
                graphs.Remove(graphId);
                // Dropping the emptied set keeps that rule. For example, with two graphs on one
                // prefab, the first removal leaves the key and the second removes it.
                if (graphs.Count == 0)
                {
                    _timelines.Remove(prefab);
                }
            }
        }

        public bool HasTimeline(string prefab)
        {
            // The null check is needed because ContainsKey throws on a null key.
            return prefab != null && _timelines.ContainsKey(prefab);
        }
    }
}
