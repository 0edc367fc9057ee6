/*
 * Builds, for one level, lists of hint tips grouped by priority and picks a swap hint from them.
 * The constructor keeps the tips for levelId, or those for level "0" when there are none, and
 * splits them into one list per distinct priority in ascending order. GetSwapTipsPoss walks those
 * lists in that order, drawing tips by weight and asking the current level's chessboard for a move
 * of each drawn tip's type until one is found.
 */
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.Config;
using IxneLix;
using UnityEngine;

namespace IxneLix.Common.Game
{

    public class SwapTips : PBDataHandler<List<List<PBSwapTipsInfo>>>
    {
        public SwapTips(PBSwapTips data, string levelId) : base(new List<List<PBSwapTipsInfo>>())
        {
            InitializeData(data, levelId);
        }

        /// <summary>
        /// Null data adds no groups. Within a group tips keep their order from data.tips. Example:
        /// priorities 3, 1, 3 give a group with the priority-1 tip, then one with both priority-3
        /// tips.
        /// </summary>
        private void InitializeData(PBSwapTips data, string levelId)
        {
            if (data == null)
            {
                return;
            }
            var allTips = new List<PBSwapTipsInfo>();
            var allPriorityTipsDict = new HashSet<uint>();

            for (int i = 0; i < data.tips.Count; i++)
            {
                if (data.tips[i].level_id == levelId)
                {
                    allPriorityTipsDict.Add(data.tips[i].priority);
                    allTips.Add(data.tips[i]);
                }
            }

            // Level "0" tips are used only when the level has none of its own.
            if (allTips.Count == 0)
            {
                for (int i = 0; i < data.tips.Count; i++)
                {
                    if (data.tips[i].level_id == "0")
                    {
                        allPriorityTipsDict.Add(data.tips[i].priority);
                        allTips.Add(data.tips[i]);
                    }
                }
            }

            var sortedPriority = allPriorityTipsDict.ToList();
            sortedPriority.Sort();

            for (int i = 0; i < sortedPriority.Count; i++)
            {
                var priorityTipsList = new List<PBSwapTipsInfo>();
                for (int j = 0; j < allTips.Count; j++)
                {
                    if (allTips[j].priority == sortedPriority[i])
                    {
                        priorityTipsList.Add(allTips[j]);
                    }
                }

                Data.Add(priorityTipsList);
            }

        }

        /// <summary>
        /// A lower priority number is always tried first; returns null when no tip in any group
        /// yields a position.
        /// </summary>
        public SwapTipsPoss GetSwapTipsPoss()
        {
            var chessboard = LevelController.Inst.Level.ChessBoard;
            for (int i = 0; i < Data.Count; i++)
            {
                // Works on a copy, so dropping tips that found nothing leaves Data intact for
                // later calls.
                var priorityTipsList = new LinkedList<PBSwapTipsInfo>(Data[i]);
                while (priorityTipsList.Count > 0)
                {
                    // A lone tip, or the first of tips that all have no weight, is tried directly,
                    // so even zero-weight tips get used once they are all that is left.
                    if (priorityTipsList.Count == 1 || priorityTipsList.All(c => c.weight <= 0))
                    {
                        var ret = chessboard.GetSwapTipsPoss(priorityTipsList.First.Value.type);
                        if (ret != null)
                        {
                            return ret;
                        }
                        priorityTipsList.Remove(priorityTipsList.First);
                        continue;
                    }

                    // Weights are summed as long, then drawn as a float up to that total. Example:
                    // weights 2, 0, 3 with a draw of 3.5: minus 2 leaves 1.5, the zero tip is
                    // skipped, minus 3 goes below zero, so the third tip is picked.
                    var random = UnityEngine.Random.Range(0f, (float)priorityTipsList.Sum(c => (long)c.weight));
                    for (var node = priorityTipsList.First; node != null; node = node.Next)
                    {
                        if (node.Value.weight <= 0)
                        {
                            continue;
                        }
                        random -= (float)node.Value.weight;
                        if (random <= 0)
                        {
                            var ret = chessboard.GetSwapTipsPoss(node.Value.type);
                            if (ret != null)
                            {
                                return ret;
                            }
                            // A tip that found nothing is dropped and the next draw is made among
                            // the rest.
                            priorityTipsList.Remove(node);
                            break;
                        }
                    }

                }
            }

            return null;
        }
    }
}
