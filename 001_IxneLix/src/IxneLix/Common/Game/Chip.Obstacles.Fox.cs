/*
 * A fox chip steps along its fox path toward the last path cell and spends one grade per step, so
 * its grade is the number of steps it can still take. Each destroyed fox energy adds a grade to
 * the first fox found on the board. Once OnHandle starts it, a frame action decides each frame
 * whether to hit or enter the next path cell. The action stops when grade runs out or when the fox
 * stands on the last path cell, where the fox collects itself and clears the path. Its hit, move,
 * reached and energy-in-flight state drives IsStable.
 */
using System.Collections.Generic;

using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipFox : ChipBase, ICellChipObstacles, ICheckStable
    {
        public ChipFox(PBChip data, int grade)
            : base(data, grade)
        {
        }

        /// <summary>
        /// Each flag is true while its delayed action is pending, and the frame logic takes no step
        /// while either is set.
        /// </summary>
        private bool _IsHiting;
        private bool _IsMoving;
        private bool _IsReached;

        /// <summary>
        /// Counts energy flights still travelling to the fox: AddEnergy raises it and its delayed
        /// action lowers it.
        /// </summary>
        private int _CollectingNum;

        /// <summary>
        /// Cooldowns set after a hit or a move. They drop by one on each frame the logic gets past
        /// its busy checks, and both must be at or below zero to step.
        /// </summary>
        private int _HitStopFrame;
        private int _MoveStopFrame;

        private IFrameActionIndex _FrameAction;

        /// <summary>
        /// After FoxDelayCollectFrame the reach event fires and every path chip is destroyed. After
        /// a further FoxCollectFrame the cell unlocks, the fox is collected and the end target is
        /// destroyed. Then, if this chip id's goal count is zero or below, every fox energy on the
        /// board is destroyed.
        /// </summary>
        private void OnCollectFox()
        {
            ChipPathBase foxPath = Cell.GetChipByType(EChipType.CT_FoxPath) as ChipPathBase;

            List<ChipPathBase> path = foxPath.Head.Path;

            ICellChip foxEnd = null;
            {
                LinkedListNode<ICellChip> endNode = path[path.Count - 1].Cell.FirstChipNode;
                while (endNode != null)
                {
                    if (endNode.Value.ChipType != EChipType.CT_FoxPath)
                    {
                        foxEnd = endNode.Value;
                        break;
                    }
                    endNode = endNode.Next;
                }
            }

            Cell.Lock(Cell);

            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseFoxReach(this, foxEnd, Match3Config.FoxCollectFrame);

                for (int i = 0; i < path.Count; ++i)
                {
                    path[i].Destroy(new CellDestroyParam(eCellDestroyType.Other)
                    {
                        DamageUnder = false,
                        IgnoreEnergy = true,
                    }, null);
                }

                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    Cell.UnLock(Cell);

                    Destroy(new CellDestroyParam(eCellDestroyType.Collect), null);

                    if (foxEnd != null)
                    {
                        foxEnd.Destroy(new CellDestroyParam(eCellDestroyType.Other, Match3Config.FoxCollectFrame)
                        {
                            DamageUnder = false
                        });
                    }

                    if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.GetNeedNum(Data.chip_id) <= 0)
                    {
                        Cell[] cells = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Cells;
                        for (int i = 0; i < cells.Length; ++i)
                        {
                            ICellChip energy = cells[i].GetChipByType(EChipType.CT_FoxEnergy);
                            if (energy != null)
                            {
                                energy.Destroy(new CellDestroyParam(eCellDestroyType.Other)
                                {
                                    DamageUnder = false
                                });
                            }
                        }
                    }
                }, Match3Config.FoxCollectFrame);
            }, Match3Config.FoxDelayCollectFrame);
        }

        /// <summary>
        /// Locks both cells by the current cell, then moves straight in when the next cell's state
        /// is Unknown or it is the last path cell. Otherwise it damages the next cell, triggering a
        /// bonus or destroying the other chips. The fox reaches the cell if a bonus was there, if
        /// nothing destroyable remains or if the cell is last. If it does not reach, both cells
        /// unlock after FoxHitFrame and the hit cooldown starts.
        /// </summary>
        private void OnHit()
        {
            ChipPathBase curr = Cell.GetChipByType(EChipType.CT_FoxPath) as ChipPathBase;
            ChipPathBase next = curr.Next;

            Cell currCell = curr.Cell as Cell;
            Cell nextCell = next.Cell as Cell;

            currCell.Lock(currCell);
            nextCell.Lock(currCell);

            bool canMove = nextCell.State == eCellState.Unknown || next.IsLast;
            if (canMove)
            {
                OnMove(currCell, nextCell);
                return;
            }

            bool isReach = false;
            ICellChip originChip = nextCell.HasDestroyableChips ? nextCell.FirstDestroyableChip : null;
            if (nextCell.HasDestroyableChips && nextCell.FirstDestroyableChip.ChipType == EChipType.CT_Bonus)
            {
                nextCell.TriggerBonus(new BonusTriggerParam(), null);
                isReach = true; //防止炸弹引燃的爆炸把炸弹摧毁
            }
            else
            {
                nextCell.Destroy(new CellDestroyParam(eCellDestroyType.DestroyByObstacle), false);
                isReach = !nextCell.HasDestroyableChips;
            }
            if (next.IsLast)
            {
                isReach = true;
            }

            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseFoxHit(this, currCell, nextCell, originChip, isReach, Match3Config.FoxHitFrame);

            if (!isReach)
            {
                _IsHiting = true;
                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    _IsHiting = false;
                    _HitStopFrame = Match3Config.FoxHitStopFrame;
                    currCell.UnLock(currCell);
                    nextCell.UnLock(currCell);
                }, Match3Config.FoxHitFrame);
            }
            else
            {
                OnMove(currCell, nextCell);
            }
        }

        /// <summary>
        /// The chip changes cell at once, leaving the old cell in Wait and the new one Filled. Only
        /// the unlock and the move cooldown wait for FoxMoveFrame.
        /// </summary>
        private void OnMove(Cell currCell, Cell nextCell)
        {
            _IsMoving = true;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseFoxMove(this, currCell, nextCell, Match3Config.FoxMoveFrame);

            currCell.RemoveChip(this, null);
            currCell.EnterState(eCellState.Wait);
            nextCell.AddChip(this);
            nextCell.EnterState(eCellState.Filled);

            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                _IsMoving = false;
                _MoveStopFrame = Match3Config.FoxMoveStopFrame;
                currCell.UnLock(currCell);
                nextCell.UnLock(currCell);
            }, Match3Config.FoxMoveFrame);
        }

        /// <summary>
        /// Returns false and registers nothing when the fox has no grade, has reached the end, or
        /// is mid hit or move. Otherwise it keeps at most one frame action registered.
        /// </summary>
        public bool OnHandle()
        {
            if (Grade <= 0) return false;
            if (_IsReached) return false;
            if (_IsHiting || _IsMoving) return false;

            if (_FrameAction == null)
            {
                _FrameAction = GameSingletonBase<FrameSchedule>.Inst.RegisterAction(eFrameActionPriority.Other, OnHandleUpdateLogic);
            }

            return true;
        }

        private void OnHandleUpdateLogic()
        {
            if (_CollectingNum > 0)
                return;
            if (_IsHiting || _IsMoving)
                return;
            _HitStopFrame--;
            _MoveStopFrame--;

            ChipPathBase path = Cell.GetChipByType(EChipType.CT_FoxPath) as ChipPathBase;

            // Reaching removes the action for good, because _IsReached also makes OnHandle refuse
            // to register it again.
            if (path.IsLast)
            {
                _IsReached = true;
                OnCollectFox();
                GameSingletonBase<FrameSchedule>.Inst.RemoveAction(_FrameAction);
                _FrameAction = null;
                return;
            }

            // With no grade the action is removed but the fox is not marked reached, so energy
            // gained later lets OnHandle register it again.
            if (Grade == 0)
            {
                GameSingletonBase<FrameSchedule>.Inst.RemoveAction(_FrameAction);
                _FrameAction = null;
                return;
            }

            ICell next = path.Next.Cell;
            // A destroy-protected next cell, or a state other than Filled, Pause or Unknown,
            // leaves the fox waiting without spending grade.
            if (next.HasFlag(eCellFlag.DestroyProtect))
                return;
            if (next.State == eCellState.Filled || next.State == eCellState.Pause || next.State == eCellState.Unknown)
            {
                if (_HitStopFrame <= 0 && _MoveStopFrame <= 0)
                {
                    // For example, grade 2 allows two steps, and on the next frame with grade 0
                    // the action removes itself.
                    Grade--;
                    OnHit();
                }
            }
        }

        public void AddEnergy(ChipFoxEnergy energy)
        {
            if (_IsReached) return;
            Grade++;

            // Flight frames are the distance divided by FoxCollectEnergySpeed in integer division,
            // raised to at least FoxCollectMinFrame; for example, distance 300 and speed 20 give
            // 15 frames. Grade rises at once, but the frame logic waits until the flight ends.
            int frame = (int)Distance.Between(energy.Cell.Pos, Cell.Pos) / Match3Config.FoxCollectEnergySpeed;
            if (frame < Match3Config.FoxCollectMinFrame)
                frame = Match3Config.FoxCollectMinFrame;
            _CollectingNum++;
            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                _CollectingNum--;
            }, frame);

            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseFoxCollectEnergy(this, energy, frame);
        }

        public bool IsStable()
        {
            if (_IsReached) return true;
            if (_IsHiting || _IsMoving) return false;
            if (_CollectingNum > 0) return false;
            return true;
        }
    }

    public class ChipFoxEnergy : ChipBase
    {
        public ChipFoxEnergy(PBChip data, int grade)
            : base(data, grade)
        {
        }

        /// <summary>
        /// Each destroyed energy feeds only the first fox in board cell order. With no fox on the
        /// board it feeds nothing.
        /// </summary>
        protected override void OnDestroy(ICellDestroyParam param)
        {
            base.OnDestroy(param);

            Cell[] cells = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Cells;
            for (int i = 0; i < cells.Length; ++i)
            {
                ChipFox fox = cells[i].GetChipByType(EChipType.CT_Fox) as ChipFox;
                if (fox != null)
                {
                    fox.AddEnergy(this);
                    break;
                }
            }
        }

    }
}
