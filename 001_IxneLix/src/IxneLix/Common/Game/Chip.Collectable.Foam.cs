/*
 * Foam chips join one FoamSet stored on the chess board and leave it when destroyed; the first
 * foam built creates the set. The set registers an obstacle handler with the FSM manager, keyed by
 * the foam chip id. On each handler call, if no foam was removed since the last call, one foam
 * spreads to a neighbouring cell. If a foam was removed, that call skips growth and clears the
 * flag. Growth tries color chips in cells with no fox energy first, then any color chip, then a
 * bonus chip. It replaces the chosen chip with a new foam chip and adds one to the level goal
 * count.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipFoam : ChipBase
    {
        public ChipFoam(PBChip data, int grade)
            : base(data, grade)
        {
            // Only the first foam on a board creates the set, and the set's constructor registers
            // the growth handler, so later foams just join the list.
            if (GameSingletonBase<LevelController>.Inst.Level.ChessBoard.FoamSet == null)
            {
                GameSingletonBase<LevelController>.Inst.Level.ChessBoard.FoamSet = new FoamSet();
            }
            GameSingletonBase<LevelController>.Inst.Level.ChessBoard.FoamSet.Add(this);
        }

        protected override void OnDestroy(ICellDestroyParam param)
        {
            GameSingletonBase<LevelController>.Inst.Level.ChessBoard.FoamSet.Remove(this);
        }
    }

    public class FoamSet
    {
        public FoamSet()
        {
            uint id = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_Foam).chip_id;
            SingletonDestroyOnLoad<FSMManager>.Inst.AddObstaclesHandle(OnHandle, id);
        }

        private List<ChipFoam> list = new List<ChipFoam>();
        private bool damaged = false;

        /// <summary>
        /// Returns true whenever Grow was called, even if no cell was found. For example, after one
        /// foam is removed, the next two calls return false (clearing the flag) and then true
        /// (growing).
        /// </summary>
        private bool OnHandle()
        {
            if (list.Count == 0)
            {
                return false;
            }
            if (damaged == false)
            {
                Grow();
                return true;
            }
            damaged = false;
            return false;
        }

        public void Add(ChipFoam chip)
        {
            list.Add(chip);
        }

        public void Remove(ChipFoam chip)
        {
            // Any removal, even of the last foam, marks the set damaged, so the next handler call
            // skips growth.
            damaged = true;
            list.Remove(chip);
        }

        private void Grow()
        {
            int count = list.Count;
            if (count == 0)
            {
                return;
            }
            ICell cell = null;
            // A random start rotates over the list, so any foam may be tried first. All three
            // passes use this same order.
            int index = (int)GameSingletonBase<LevelController>.Inst.Random.NextInt((uint)count);
            for (int i = 0; i < count; ++i)
            {
                ChipFoam curr = list[(i + index) % count];
                cell = GetCellToGrow(curr.Cell, EChipType.CT_Color, new List<EChipType> {
                    EChipType.CT_FoxEnergy
                });
                if (cell != null) break;
            }
            if (cell == null)
            {
                for (int i = 0; i < count; ++i)
                {
                    ChipFoam curr = list[(i + index) % count];
                    cell = GetCellToGrow(curr.Cell, EChipType.CT_Color, null);
                    if (cell != null) break;
                }
            }
            if (cell == null)
            {
                for (int i = 0; i < count; ++i)
                {
                    ChipFoam curr = list[(i + index) % count];
                    cell = GetCellToGrow(curr.Cell, EChipType.CT_Bonus, null);
                    if (cell != null) break;
                }
            }
            if (cell != null)
            {
                PBChip newData = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_Foam);
                // The old chip is destroyed with a protect-frame count and the foam data's group
                // index before the new foam is spawned in the same cell.
                cell.FirstDestroyableChip.Destroy(new CellDestroyParam(eCellDestroyType.Other, Match3Config.CellDestroyProtectFrame, null, (int)newData.group_index), null);
                ICellChip newChip = cell.SpawnChip(newData);
                GameSingletonBase<LevelController>.Inst.Level.LevelGoal.AddCollectNum(newChip, 1);
            }
        }

        /// <summary>
        /// Tries the four neighbours starting at a random one. A cell is skipped if it is missing,
        /// walled off from the source or destroy-protected. It is accepted only if its first
        /// destroyable chip has chipType and the cell holds none of the excluded types.
        /// </summary>
        private Cell GetCellToGrow(ICell sourceCell, EChipType chipType, List<EChipType> excludes)
        {
            Position[] positions = sourceCell.Pos.Neighbors;
            int randBeginIndex = (int)GameSingletonBase<LevelController>.Inst.Random.NextInt(4);
            for (int i = 0; i < 4; i++)
            {
                Position pos = positions[(i + randBeginIndex) % 4];
                Cell cell = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.GetCell(pos, true);
                if (cell == null)
                {
                    continue;
                }
                if (Cell.IsPreStraightCellBlockByWall(sourceCell, cell))
                {
                    continue;
                }
                if (cell.HasFlag(eCellFlag.DestroyProtect))
                {
                    continue;
                }
                ICellChip candidateChip = cell.FirstDestroyableChip;
                if (candidateChip != null && candidateChip.ChipType == chipType)
                {
                    bool isExclude = false;
                    if (excludes != null)
                    {
                        for (int j = 0; j < excludes.Count; ++j)
                        {
                            if (cell.HasChipType(excludes[j]))
                            {
                                isExclude = true;
                                break;
                            }
                        }
                    }
                    if (isExclude)
                    {
                        continue;
                    }
                    return cell;
                }
            }
            return null;
        }
    }
}
