
/*
 * A wall chip always blocks movement and handles damage in its own routine. Hits inside the
 * protect window are ignored, and each accepted hit opens a new window of the param's protect
 * frames. Multi-grade walls lose one grade per hit and break below zero. A broken wall tells its
 * cell which side it stood on.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipWall : ChipBase
    {
        public ChipWall(PBChip data, int grade)
            : base(data, grade)
        {
        }

        public eWallSide Side { get; set; }

        protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
        {
            if (GameSingletonBase<FrameSchedule>.Inst.FrameCount < _destroyProtectEndFrame)
            {
                return 0;
            }
            _destroyProtectEndFrame = GameSingletonBase<FrameSchedule>.Inst.FrameCount + param.ProtectFrame;

            // Always returns 0, so a wall never adds score.
            int scoreDiff = 0;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDamage(Cell, this);
            if (MultiGrade == true)
            {
                // For example, a grade 1 wall takes two accepted hits, going to 0 and then -1,
                // before it breaks.
                Grade--;
                if (Grade < 0)
                {
                    Destroyed = true;
                }
                else
                {
                    if (Cell != null)
                    {
                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipMinusGrade(Cell, this, param);
                    }
                }
            }
            else
            {
                Destroyed = true;
            }

            if (Destroyed)
            {
                OnDestroy(param);
                if (Cell != null)
                {
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(Cell, this, param, false);

                    Cell.OnWallDestroyed(this, (int)Side);
                }
            }

            Match3Sound.PlayDestroyChip(Data);

            return scoreDiff;
        }

        public override bool CouldBlockMove
        {
            get
            {
                return true;
            }
        }
    }
}
