/*
 * Duck obstacle that walks along a chain of duck-path chips toward a bathtub. Before it arrives,
 * damage does not hurt the duck; each hit adds one step of move energy instead. OnHandle registers
 * a per-frame update that spends that energy one step at a time. Each step either hits the
 * blocking chip in the next path cell or swaps places with that cell's chips, with cooldown frames
 * between steps. On the final path node the duck hands itself to the adjacent bathtub, and the
 * hit, move and damage events drive the display.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipDuck : ChipBase, ICellChipObstacles, ICheckStable
    {
        /// <summary>
        /// Offsets from the duck's cell to a bathtub's anchor cell. They are the negations of
        /// ChipDuckBathtub.sSidePosOffsets, so a duck on any side cell of a tub finds it; for
        /// example, a duck at tub+(-1,0) checks duck+(1,0).
        /// </summary>
        public static Position[] sBathtubPosOffsets = new Position[]
        {
            new Position(-2, 0), new Position(-2, -1),
            new Position(1, 0), new Position(1, -1),
            new Position(0, 1), new Position(-1, 1),
            new Position(0, -2), new Position(-1, -2)
        };

        public static Position[] sBathubPoss = new Position[]
        {
            Position.LeftPos, Position.LeftPos,
            Position.RightPos, Position.RightPos,
            Position.UpPos, Position.UpPos,
            Position.DownPos, Position.DownPos
        };

        /// <summary>
        /// Move energy: rises by one for each damage before arrival, falls by one for every hit or
        /// move step, and is zeroed when the next step would leave the camera.
        /// </summary>
        private int _DamageCount = 0;
        private bool _IsHiting = false;
        private bool _IsMoving = false;
        private bool _IsReached = false;

        /// <summary>
        /// Cooldowns decremented once per update frame. A step starts only when both are at or
        /// below zero, and each is reset when its hit or move delay ends.
        /// </summary>
        private int _HitStopFrame = 0;
        private int _MoveStopFrame = 0;

        /// <summary>
        /// Per-frame update handle; null means none is registered, which stops OnHandle from
        /// registering it twice.
        /// </summary>
        private IFrameActionIndex _FrameAction = null;
        private ChipPathBase _DuckPath = null;

        public ChipDuck(PBChip data, int grade)
            : base(data, grade)
        {
        }

        public event System.Action OnDuckHit;
        public event System.Action<ICell, ICell, List<ICellChip>, int> OnDuckMove;
        public event System.Action OnDuckDamage;

        public int MoveEnergy
        {
            get { return _DamageCount; }
        }

        public ChipPathBase DuckPath
        {
            get { return _DuckPath; }
        }

        public override bool CouldKiteSelect
        {
            get
            {
                // A duck whose next path cell lies outside the camera cannot be selected.
                return base.CouldKiteSelect && !IsEndThisCamera();
            }
        }

        public override bool Setup()
        {
            _DuckPath = (Cell.GetChipByType(EChipType.CT_DuckPath) as ChipPathBase);
            return base.Setup();
        }

        protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
        {
            // Only after arrival does damage reach the base handling. Before that the method
            // returns 0 and adds energy, or does nothing when the next step is off camera.
            if (_IsReached)
            {
                return base.OnDamage(param, fromCell);
            }
            else if (!IsEndThisCamera())
            {
                _DamageCount++;
                if (OnDuckDamage != null)
                {
                    OnDuckDamage();
                }
            }

            return 0;
        }

        private bool IsEndThisCamera()
        {
            if (DuckPath == null || DuckPath.IsLast)
            {
                return false;
            }

            if (!GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Camera.ContainPos(DuckPath.Next.Cell.Pos))
            {
                return true;
            }

            return false;
        }

        bool ICheckStable.IsStable()
        {
            if (_IsReached)
            {
                return true;
            }

            if (_IsHiting || _IsMoving)
            {
                return false;
            }

            return true;
        }

        bool ICellChipObstacles.OnHandle()
        {
            // Returns false when there is no energy or the duck has arrived. Otherwise it reports
            // pending work and leaves the update registered until energy runs out or the duck
            // arrives.
            if (_DamageCount <= 0 || _IsReached)
            {
                return false;
            }

            if (_FrameAction == null)
            {
                _FrameAction = GameSingletonBase<FrameSchedule>.Inst.RegisterAction(eFrameActionPriority.Other, OnHandleUpdateLogic);
            }

            return true;
        }

        private ICell GetBathtubCell()
        {
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;

            for (int i = 0; i < sBathtubPosOffsets.Length; i++)
            {
                var cell = chessBoard.GetCell(Cell.Pos + sBathtubPosOffsets[i], true);
                if (cell != null && cell.GetChipByType(EChipType.CT_Bathtub) != null)
                {
                    return cell;
                }
            }

            return null;
        }

        private void OnHandleUpdateLogic()
        {
            // Steps never overlap: while a delayed hit or move is pending, the frame is skipped
            // and the cooldowns are not decremented.
            if (_IsHiting || _IsMoving)
            {
                return;
            }

            if (_IsReached || _DamageCount == 0)
            {
                GameSingletonBase<FrameSchedule>.Inst.RemoveAction(_FrameAction);
                _FrameAction = null;
                return;
            }

            _HitStopFrame--;
            _MoveStopFrame--;

            // A path Count of 1 is treated as arrival. The final node is removed, the update is
            // unregistered, and the bathtub found by GetBathtubCell collects the duck.
            if (_DuckPath.Count == 1)
            {
                _DuckPath.RemoveHead();
                _DuckPath = null;
                _IsReached = true;

                var cell = GetBathtubCell();

                GameSingletonBase<FrameSchedule>.Inst.RemoveAction(_FrameAction);
                _FrameAction = null;

                if (cell != null)
                {
                    var chip = cell.GetChipByType(EChipType.CT_Bathtub);
                    if (chip != null)
                    {
                        (chip as ChipDuckBathtub).CollectDuck(this);
                    }
                }

                return;
            }

            var nextCell = _DuckPath.Head.Next.Cell;

            // The duck steps only into a cell in the Create, Filled or Pause state. In any other
            // state it waits and keeps its energy.
            if (nextCell.State == eCellState.Create || nextCell.State == eCellState.Filled || nextCell.State == eCellState.Pause)
            {
                if (_HitStopFrame <= 0 && _MoveStopFrame <= 0)
                {
                    // A destroyable chip that is neither leaves nor the cell's first swappable
                    // chip blocks the way and gets hit; otherwise the duck swaps into the cell.
                    // Either way one energy is spent.
                    if (nextCell.HasDestroyableChips &&
                        nextCell.FirstDestroyableChip.ChipType != EChipType.CT_Leaves &&
                        nextCell.FirstDestroyableChip != nextCell.FirstSwapChip)
                    {
                        _DamageCount--;
                        OnHit(nextCell);
                    }
                    else
                    {
                        _DamageCount--;
                        OnMove(nextCell);
                    }
                }
            }
        }

        private void OnMove(ICell nextCell)
        {
            _IsMoving = true;

            var fromCell = Cell;
            // Snapshot of the next cell's swappable chips, used for the move event. The delayed
            // swap reads the cell's chip list again when it runs.
            var nextChips = new List<ICellChip>();
            var node = nextCell.FristSwapChipNode;

            while (node != null)
            {
                var chip = node.Value;
                node = node.Next;

                nextChips.Add(chip);
            }

            _DuckPath.RemoveHead();
            _DuckPath = (nextCell.GetChipByType(EChipType.CT_DuckPath) as ChipPathBase);

            // Energy is dropped when the new next cell is off camera, so the duck stops at the
            // camera edge.
            if (IsEndThisCamera())
            {
                _DamageCount = 0;
            }

            if (OnDuckMove != null)
            {
                OnDuckMove(fromCell, nextCell, nextChips, Match3Config.DuckMoveFrame);
            }

            // Both cells stay locked and blocking for DuckMoveFrame frames while the display
            // animates the swap.
            fromCell.Lock(fromCell);
            fromCell.SetFlag(eCellFlag.Blocking);
            nextCell.Lock(nextCell);
            nextCell.SetFlag(eCellFlag.Blocking);

            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                node = nextCell.FristSwapChipNode;
                while (node != null)
                {
                    var chip = node.Value;
                    node = node.Next;

                    nextCell.RemoveChip(chip);
                    // Cell is still the starting cell here because the duck is moved afterwards,
                    // so the next cell's chips land where the duck stood.
                    Cell.AddChip(chip);
                }

                Cell.RemoveChip(this);
                nextCell.AddChip(this);

                fromCell.UnLock(fromCell);
                fromCell.RemoveFlag(eCellFlag.Blocking);
                nextCell.UnLock(nextCell);
                nextCell.RemoveFlag(eCellFlag.Blocking);

                _IsMoving = false;
                _MoveStopFrame = Match3Config.DuckMoveFrame;
            }, Match3Config.DuckMoveFrame);
        }

        private void OnHit(ICell nextCell)
        {
            var fromCell = Cell;
            _IsHiting = true;

            // Damages the next cell's chips as an obstacle hit. If something destroyable remains,
            // the duck stays put for DuckHitFrame frames and then cools down for DuckHitStopFrame
            // frames.
            nextCell.Destroy(new CellDestroyParam(eCellDestroyType.DestroyByObstacle), false);
            if (nextCell.HasDestroyableChips)
            {
                fromCell.Lock(fromCell);
                nextCell.Lock(nextCell);

                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    fromCell.UnLock(fromCell);
                    nextCell.UnLock(nextCell);
                    _IsHiting = false;
                    _HitStopFrame = Match3Config.DuckHitStopFrame;
                }, Match3Config.DuckHitFrame);
 
                if (OnDuckHit != null)
                {
                    OnDuckHit();
                }
            }
            else
            {
                // The hit cleared the cell, so the duck moves into it in the same step without
                // spending more energy.
                _IsHiting = false;
                OnMove(nextCell);
            }
        }
    }
}
