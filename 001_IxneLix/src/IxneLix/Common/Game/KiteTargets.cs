/*
 * Picks the board cells a kite should aim at by scoring each candidate KiteTargetCell against
 * configured rule groups. GetTargetCell scores every candidate with the first rule set. It keeps
 * the cells tied at the highest positive score and breaks ties with the level's seeded random.
 * GetTargetCells repeats that pick and removes each chosen entry from the caller's list. Each
 * config is sent by type to a check that returns a match count (chips, collection distance, goal
 * chips, kite-up cells or dizzy super hair balls), and that count is weighted by the config's
 * priority.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// Data is the rule table: configs_rules, where each rule has a weight and an ordered
    /// configs_list of config groups.
    /// </summary>
    public class KiteTargets : PBDataHandler<PBKiteTargetConfigsRules>
    {
        public KiteTargets(PBKiteTargetConfigsRules data) : base(data)
        {
        }

        /// <summary>
        /// Makes a weighted pick of a rule index, skipping excluded indices. It sums the weights of
        /// the remaining rules, draws randNum below that total, then walks the same indices
        /// subtracting weights until randNum falls inside one. Example: weights 3, 0, 5 with
        /// nothing excluded give a total of 8. A draw of 4 passes index 0 (4 ≥ 3, leaves 1), passes
        /// index 1 (1 ≥ 0) and lands on index 2. The walk never returns a zero-weight rule, and it
        /// falls back to 0 if it finds nothing.
        /// </summary>
        private int GetRuleRandomIdx(List<int> excludeIdxs)
        {
            uint totalWeight = 0;
            for (int i = 0; i < Data.configs_rules.Count; i++)
            {
                if (!excludeIdxs.Contains(i))
                {
                    totalWeight += Data.configs_rules[i].weight;
                }
            }
            uint randNum = GameSingletonBase<LevelController>.Inst.Random.NextInt(totalWeight);
            for (int i = 0; i < Data.configs_rules.Count; i++)
            {
                if (!excludeIdxs.Contains(i))
                {
                    if (randNum < Data.configs_rules[i].weight)
                    {
                        return i;
                    }
                    randNum = randNum - Data.configs_rules[i].weight;
                }
            }
            return 0;
        }

        /// <summary>
        /// Linear scan that returns true as soon as one chip carries the id.
        /// </summary>
        private bool HasChipId(List<ICellChip> chips, uint chipId)
        {
            for(int i = 0;i< chips.Count; i++)
            {
                if (chips[i].ChipId == chipId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For KR_AND it returns 1 only when every id is present, and also 1 for an empty id list.
        /// For KR_OR it returns how many of the listed ids are present, so an id repeated in
        /// chipIds counts once per repeat. Any other relation yields 0.
        /// </summary>
        private int CheckChipsRule(KiteTargetCell kiteTargetCell, List<uint> chipIds, EKiteTargetRelation relation)
        {
            List<ICellChip> cellChips = kiteTargetCell.Cell.GetKiteTargetChips();
            if(kiteTargetCell.GoalCell != null)
            {
                // The list is copied before goal-cell chips are appended, so those additions stay
                // out of the list GetKiteTargetChips returned.
                cellChips = new List<ICellChip>(cellChips);
                LinkedListNode<ICellChip> chipNode = kiteTargetCell.GoalCell.FirstChipNode;
                while (chipNode != null)
                {
                    uint chipwidth = Util.GetWidth(chipNode.Value.Data.Echipgrid);
                    uint chipheight = Util.GetHeight(chipNode.Value.Data.Echipgrid);
                    // Adds goal-cell chips whose footprint reaches this cell: measured from the
                    // goal cell's position, the chip's width and height must pass the cell's X and
                    // Y. Example: a goal cell at (2,3) with a 2x2 chip and this cell at (3,4) give
                    // 2+2=4 > 3 and 3+2=5 > 4, so the chip counts.
                    if(kiteTargetCell.GoalCell.Pos.X+chipwidth > kiteTargetCell.Cell.Pos.X)
                    {
                        if(kiteTargetCell.GoalCell.Pos.Y + chipheight > kiteTargetCell.Cell.Pos.Y)
                        {
                            cellChips.Add(chipNode.Value);
                        }
                    }
                    chipNode = chipNode.Next;
                }
            }
           
            if (relation == EKiteTargetRelation.KR_AND)
            {
                for (int i=0;i< chipIds.Count; i++)
                {
                    if (!HasChipId(cellChips, chipIds[i]))
                        return 0;
                }
                return 1;
            }
            else if (relation == EKiteTargetRelation.KR_OR)
            {
                int count = 0;
                for (int i = 0; i < chipIds.Count; i++)
                {
                    if (HasChipId(cellChips, chipIds[i]))
                        count++;
                }
                return count;
            }
            return 0;
        }

        /// <summary>
        /// Compares the cell's CollectionDistance with the configured distance. KR_Equal needs an
        /// exact match and KR_Greater needs the cell to be farther. It returns 1 or 0, and 0 for
        /// any other relation.
        /// </summary>
        private int CheckCollectionRule(KiteTargetCell kiteTargetCell, int distance, EKiteTargetRelation relation)
        {
            if (relation == EKiteTargetRelation.KR_Equal)
            {
                if (kiteTargetCell.CollectionDistance == distance)
                {
                    return 1;
                }
            }
            else if (relation == EKiteTargetRelation.KR_Greater)
            {
                if (kiteTargetCell.CollectionDistance > distance)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Counts the chips that LevelGoal.IsGoal accepts, looking at the goal cell when there is
        /// one and otherwise at the cell itself.
        /// </summary>
        private int CheckGoalRule(KiteTargetCell kiteTargetCell)
        {
            int goalCount = 0;
            List<ICellChip> cellChips = null;
            if(kiteTargetCell.GoalCell!=null)
            {
                cellChips = kiteTargetCell.GoalCell.GetKiteTargetChips();
            }
            else
            {
                cellChips = kiteTargetCell.Cell.GetKiteTargetChips();
            }
            for (int i=0;i< cellChips.Count; i++)
            {
                if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsGoal(cellChips[i]) )
                {
                    goalCount++;
                }
            }
            return goalCount;
        }

        /// <summary>
        /// Only the key's presence matters; the bool stored in the dictionary is not read.
        /// </summary>
        private int CheckKiteRule(KiteTargetCell kiteTargetCell, Dictionary<ICell, bool> kiteUpCellDict)
        {
            if (kiteUpCellDict.ContainsKey(kiteTargetCell.Cell))
                return 1;
            return 0;
        }

        /// <summary>
        /// Returns 1 when any CT_SuperHairBall chip on the cell is a ChipSuperHairBall that is
        /// dizzy. The as-cast skips a chip whose type tag does not match its class.
        /// </summary>
        private int CheckSuperHairBall(KiteTargetCell kiteTargetCell)
        {
            LinkedListNode<ICellChip> chipNode = kiteTargetCell.Cell.FirstChipNode;
            while (chipNode!=null)
            {
                if(chipNode.Value.ChipType == EChipType.CT_SuperHairBall)
                {
                    ChipSuperHairBall superHairBall = chipNode.Value as ChipSuperHairBall;
                    if (superHairBall != null && superHairBall.IsDizzy)
                        return 1;
                }
                chipNode = chipNode.Next;
            }
            return 0;
        }

        /// <summary>
        /// Each check returns a non-negative match count, which GetCellPriority multiplies by the
        /// config's priority. Unlisted types, and KT_ChipsInPath when its conditions fail, score 0.
        /// </summary>
        private int CheckKiteTargetConfigRule(KiteTargetCell kiteTargetCell, PBKiteTargetConfig config, Dictionary<ICell, bool> kiteUpCellDict)
        {
            switch (config.type)
            {
                case EKiteTargetType.KT_Chips:
                    return CheckChipsRule(kiteTargetCell, config.chip_ids, config.relation);
                case EKiteTargetType.KT_Collection:
                    return CheckCollectionRule(kiteTargetCell, config.distance, config.relation);
                case EKiteTargetType.KT_Goal:
                    return CheckGoalRule(kiteTargetCell);
                case EKiteTargetType.KT_ChipsInPath:
                    // KT_ChipsInPath applies only to cells with a positive collection distance. A
                    // config distance of 0 or less accepts any such distance; otherwise the
                    // distance must match exactly before the chip check runs.
                    if(kiteTargetCell.CollectionDistance>0 )
                    {
                        if (config.distance <= 0 || kiteTargetCell.CollectionDistance == config.distance)
                        {
                            return CheckChipsRule(kiteTargetCell, config.chip_ids, config.relation);
                        }
                    }
                    break;
                case EKiteTargetType.KT_Kite:
                    return CheckKiteRule(kiteTargetCell, kiteUpCellDict);
                case EKiteTargetType.KT_SuperHairBall:
                    return CheckSuperHairBall(kiteTargetCell);
            }
            return 0;
        }

        

        /// <summary>
        /// Scores a cell against rule idx's config groups in order. Within a group, every matching
        /// config adds priority × result, and no_goal configs are skipped when isGoal is set. The
        /// first group that leaves the running total positive decides the score, so later groups
        /// act as fallbacks, and the total is not reset between groups. Example: a priority-10
        /// KT_Chips match (1) plus a priority-5 KT_Goal config seeing 2 goal chips gives 10×1 + 5×2
        /// = 20.
        /// </summary>
        private int GetCellPriority(int idx, KiteTargetCell kiteTargetCell, Dictionary<ICell, bool> kiteUpCellDict, bool isGoal)
        {
            int priority = 0;
            for (int j = 0; j < Data.configs_rules[idx].configs_list.Count; j++)
            {
                List<PBKiteTargetConfig> cfgs = Data.configs_rules[idx].configs_list[j].configs;
                for (int k = 0; k < cfgs.Count; k++)
                {
                    if (isGoal && cfgs[k].no_goal)
                    {
                        continue;
                    }
                    int result = CheckKiteTargetConfigRule(kiteTargetCell, cfgs[k], kiteUpCellDict);
                    if (result > 0)
                    {
                        priority += cfgs[k].priority * result;
                    }
                }
                if (priority > 0)
                {
                    return priority;
                }
            }
            return priority;
        }

       /// <summary>
       /// Scores every candidate with rule set 0 and keeps the cells sharing the highest positive
       /// score. Cells scoring 0 or less are never returned, so the result is null on empty input
       /// or when nothing scores above 0.
       /// </summary>
       public Cell GetTargetCell(List<KiteTargetCell> kiteTargetCells, Dictionary<ICell, bool> kiteUpCellDict, bool isGoal)
        {
            if (kiteTargetCells.Count == 0)
            {
                return null;
            }
            List<Cell> cells = new List<Cell>();
            int maxP = 0;
            for (int i = 0; i < kiteTargetCells.Count; i++)
            {
                KiteTargetCell kiteTargetCell = kiteTargetCells[i];
                int p = GetCellPriority(0, kiteTargetCell, kiteUpCellDict, isGoal);
                if (p > 0)
                {
                    if (p > maxP)
                    {
                        cells.Clear();
                        cells.Add(kiteTargetCell.Cell);
                        maxP = p;
                    }
                    else if (p == maxP)
                    {
                        cells.Add(kiteTargetCell.Cell);
                    }
                }
            }
            if (cells.Count == 0)
            {
                return null;
            }
            else if (cells.Count == 1)
            {
                return cells[0];
            }
            else
            {
                // Ties are broken with the level's seeded random, so the choice repeats for the
                // same seed and call order.
                return cells[(int)GameSingletonBase<LevelController>.Inst.Random.NextInt((uint)cells.Count)];
            }
        }

       /// <summary>
       /// Collects up to num distinct cells, each pick scoring no higher than the one before. Each
       /// pick removes its entry from kiteTargetCells, so the caller's list is shorter on return.
       /// The loop stops early when GetTargetCell finds no positive-scoring cell.
       /// </summary>
       public List<Cell> GetTargetCells(List<KiteTargetCell> kiteTargetCells, int num, Dictionary<ICell, bool> kiteUpCellDict, bool isGoal)
        {
            List<Cell> resultCells = new List<Cell>();
            while (resultCells.Count < num)
            {
                Cell targetCell = GetTargetCell(kiteTargetCells, kiteUpCellDict, isGoal);
                if (targetCell == null)
                    break;
                // When several entries share one Cell, the cell is added only once, and each pass
                // removes only the first matching entry.
                if (!resultCells.Contains(targetCell))
                {
                    resultCells.Add(targetCell);
                }
                for (int i = 0; i < kiteTargetCells.Count; i++)
                {
                    if (kiteTargetCells[i].Cell == targetCell)
                    {
                        kiteTargetCells.RemoveAt(i);
                        break;
                    }
                }
            }
            return resultCells;
        }
    }
}
