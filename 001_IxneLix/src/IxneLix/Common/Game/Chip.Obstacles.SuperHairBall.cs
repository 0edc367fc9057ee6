/*
 * A super hair ball switches between active and dizzy, stored as grade 1 for dizzy and 0
 * otherwise. Damage while active only makes it dizzy, and damage while dizzy goes to the base
 * damage. After a successful swap while it is dizzy, the next handler call recovers it instead of
 * acting. When active and inside the camera, the handler jumps it to a random filled cell topped
 * by a color chip and destroys that chip after SuperHairBallMoveFrame.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipSuperHairBall : ChipBase, ICellChipObstacles, ICheckStable
    {
        public event System.Action OnDizzy;
        public event System.Action OnRecover;

        /// <summary>
        /// Set by a successful swap while dizzy and cleared at each new dizzy spell, so a swap made
        /// before the hit does not count.
        /// </summary>
        private bool _HasDizzySwap;
        private bool _IsMoving;

        public bool IsDizzy
        {
            get
            {
                return Grade == 1;
            }
            private set
            {
                Grade = value ? 1 : 0;
            }
        }

        public event System.Action<ICell, ICell, int> OnMove;

        public ChipSuperHairBall(PBChip data, int grade)
            : base(data, grade)
        {
            // Each instance subscribes to swap success here and unsubscribes in OnDestroy.
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnSwapSuccess += OnSwapSuccess;
        }

        protected override void OnDestroy(ICellDestroyParam param)
        {
            base.OnDestroy(param);
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnSwapSuccess -= OnSwapSuccess;
        }

        protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
        {
            if (IsDizzy)
            {
                Grade = 0;
                return base.OnDamage(param, fromCell);
            }
            else
            {
                IsDizzy = true;
                _HasDizzySwap = false;
                if (OnDizzy != null)
                {
                    OnDizzy();
                }
                return 0;
            }
        }

        private void OnSwapSuccess()
        {
            if (IsDizzy)
            {
                _HasDizzySwap = true;
            }
        }

        public bool OnHandle()
        {
            if (!GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Camera.ContainPos(Cell.Pos))
            {
                return false;
            }

            // Recovering uses up the call: it returns false, and the ball cannot move until the
            // next call.
            if (_HasDizzySwap)
            {
                IsDizzy = false;
                _HasDizzySwap = false;
                if (OnRecover != null)
                {
                    OnRecover();
                }
                return false;
            }

            if (IsDizzy)
            {
                return false;
            }

            Cell[] cells = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Cells;
            // Scans all cells once from a random start; for example, with 81 cells and start 80
            // the order is 80, 0, 1 and so on.
            int index = (int)GameSingletonBase<LevelController>.Inst.Random.NextInt((uint)cells.Length);
            for (int i = 0; i < cells.Length; ++i)
            {
                Cell cell = cells[(index + i) % cells.Length];

                if (cell.State != eCellState.Filled)
                {
                    continue;
                }

                if (cell.HasDestroyableChips && cell.FirstDestroyableChip.ChipType == EChipType.CT_Color)
                {
                    ICellChip originalChip = cell.FirstDestroyableChip;

                    ICell fromCell = Cell;
                    ICell toCell = cell;

                    // The ball moves at once and the old cell enters Wait, but the color chip it
                    // lands on is destroyed only after the delay. Until then both cells and board
                    // falling stay locked, and _IsMoving keeps IsStable false.
                    fromCell.RemoveChip(this);
                    fromCell.EnterState(eCellState.Wait);
                    toCell.AddChip(this);

                    fromCell.Lock(fromCell);
                    toCell.Lock(toCell);
                    int frame = Match3Config.SuperHairBallMoveFrame;

                    GameSingletonBase<LevelController>.Inst.Level.ChessBoard.LockFallingBy(fromCell as Cell);
                    _IsMoving = true;

                    GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                    {
                        originalChip.Destroy(new CellDestroyParam(eCellDestroyType.DestroyByObstacle, false)
                        {
                            DamageUnder = false,
                        });
                        fromCell.UnLock(fromCell);
                        toCell.UnLock(toCell);
                        GameSingletonBase<LevelController>.Inst.Level.ChessBoard.UnLockFallingBy(fromCell as Cell);
                        _IsMoving = false;
                    }, frame);

                    if (OnMove != null)
                    {
                        OnMove(fromCell, toCell, frame);
                    }
                    return true;
                }
            }

            return false;
        }

        public bool IsStable()
        {
            if (_IsMoving) return false;
            return true;
        }
    }
}
