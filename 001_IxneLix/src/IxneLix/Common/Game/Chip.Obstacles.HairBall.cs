/*
 * Hair balls move onto a neighbouring filled cell that holds a color or bonus chip and has no chip
 * in the hair ball's layer. The first hair ball built registers one static handler for its chip
 * id. Each call gathers every hair ball on the board and retries those that could not move, round
 * by round, so a ball that frees a spot can let another move. The handler returns whether any ball
 * moved.
 */
using System.Collections.Generic;
using System;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipHairBall : ChipBase
    {
        public ChipHairBall(PBChip data, int grade)
            : base(data, grade)
        {
            // The check by chip id keeps a single handler however many hair balls are built.
            if (!SingletonDestroyOnLoad<FSMManager>.Inst.HasObstaclesHandle(ChipId))
            {
                SingletonDestroyOnLoad<FSMManager>.Inst.AddObstaclesHandle(OnAllHandle, ChipId);
            }
        }

        /// <summary>
        /// Tries the neighbours from a random start and moves at most one step. Cells that are
        /// missing, not Filled, destroy-protected or walled off are skipped.
        /// </summary>
        private bool OnHandle()
        {
            Position[] neighbors = Cell.Pos.Neighbors;
            int randBeginIndex = (int)GameSingletonBase<LevelController>.Inst.Random.NextInt(4);
            for (int i = 0; i < neighbors.Length; i++)
            {
                Position pos = neighbors[(i + randBeginIndex) % 4];
                Cell cell = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.GetCell(pos, true);
                if (cell == null)
                {
                    continue;
                }
                if (cell.State != eCellState.Filled || cell.HasFlag(eCellFlag.DestroyProtect))
                {
                    continue;
                }
                if (IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, cell))
                {
                    continue;
                }
                if (cell.GetChipByLayer(Data.group_index) == null)
                {
                    if (cell.HasChipType(EChipType.CT_Color) || cell.HasChipType(EChipType.CT_Bonus))
                    {
                        ICell from = Cell;
                        Cell.RemoveChip(this);
                        cell.AddChip(this);                        
                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseHairBallMove(this, from, cell, Match3Config.HairBallMoveFrame);
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool OnAllHandle()
        {
            bool isMove = false;
            List<ChipHairBall> list = new List<ChipHairBall>();
            Cell[] cells = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Cells;
            for (int i = 0; i < cells.Length; ++i)
            {
                ChipHairBall hairball = cells[i].GetChipByType(EChipType.CT_HairBall) as ChipHairBall;
                if (hairball != null)
                {
                    list.Add(hairball);
                }
            }
            // Stops once a round moves nobody. A ball that moved drops out, so each ball moves at
            // most once per call.
            while (list.Count > 0)
            {
                List<ChipHairBall> next = new List<ChipHairBall>();
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i].OnHandle())
                    {
                        isMove = true;
                    }
                    else
                    {
                        next.Add(list[i]);
                    }
                }
                if (next.Count == list.Count)
                    break;
                list = next;
            }
            return isMove;
        }
    }
}
