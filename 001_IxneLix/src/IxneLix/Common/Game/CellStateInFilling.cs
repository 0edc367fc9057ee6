/*
 * Animates chips falling into a cell over a distance of Param.Length. Entry starts from any
 * overshoot carried from the previous hop. Each begin-frame adds acceleration to the speed, caps
 * it at ChipFallingMaxSpeed and advances the distance. Once the distance would reach Length, it
 * stores the excess, marks the fall completed and moves to InFillEnd. CompletedPercent is updated
 * for every frame.
 */
namespace IxneLix.Common.Game
{
    public class CellStateInFillingParam : ICellStateParam
    {
        public int Length;
    }

    /// <summary>
    /// cell填充状态的那个state
    /// </summary>
    public class CellStateInFilling : CellStateAction<CellStateInFillingParam>
    {
        /// <summary>
        /// cell填充状态的那个state的构造方法
        /// </summary>
        /// <param name="ownerCell">持有的cell</param>
        public CellStateInFilling(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.InFilling;
            Enter = EnterInFilling;

            // 注册公共逻辑的接口
            BeginFrame = BeginFrameInFilling;
        }

        private void EnterInFilling()
        {
            // The distance left over from the last hop becomes the starting distance, so a chip
            // that falls through several cells keeps moving without losing distance at each cell.
            OwnerCell.FallingProcess.FallingDist = OwnerCell.FallingProcess.FallingOverDist;
            OwnerCell.FallingProcess.CompletedPercent = (float)OwnerCell.FallingProcess.FallingDist / (float)(Param.Length );
        }

        /// <summary>
        /// cell填充状态的帧逻辑处理
        /// </summary>
        private void BeginFrameInFilling()
        {
            // The per-frame acceleration is the configured base, plus the extra acceleration from
            // the falling process's Param when one is set.
            int speedInCurrentFrame = OwnerCell.FallingProcess.Speed;
            int accelerationInCurrentFrame = 0;
            if (OwnerCell.FallingProcess.Param != null)
            {
                accelerationInCurrentFrame = Match3Config.ChipFallingAccelerationPerFrame + OwnerCell.FallingProcess.Param.Acceleration;
            }
            else
            {
                accelerationInCurrentFrame = Match3Config.ChipFallingAccelerationPerFrame;
            }

            speedInCurrentFrame += accelerationInCurrentFrame;
            if (speedInCurrentFrame > Match3Config.ChipFallingMaxSpeed)
            {
                speedInCurrentFrame = Match3Config.ChipFallingMaxSpeed;
            }

            OwnerCell.FallingProcess.Speed = speedInCurrentFrame;

            // Example: Length 100, FallingDist 90, a move of 25 this frame: 115 is at least 100,
            // so FallingOverDist becomes 15 and the cell goes to InFillEnd; the next cell's fall
            // then starts at 15.
            var distPassedInCurrentFrame = speedInCurrentFrame * Match3Config.ChipFallingSpeedDistFactor;
            if (OwnerCell.FallingProcess.FallingDist + distPassedInCurrentFrame >= Param.Length)
            {
                // FallingDist is not advanced on this branch, so the distance past Length is
                // carried only through FallingOverDist.
                OwnerCell.FallingProcess.FallingOverDist = OwnerCell.FallingProcess.FallingDist + distPassedInCurrentFrame - Param.Length;
                OwnerCell.FallingProcess.IsCompleted = true;
                OwnerCell.EnterState(eCellState.InFillEnd);
            }
            else
            {
                OwnerCell.FallingProcess.FallingDist += distPassedInCurrentFrame;
            }

            // 更新完成百分比
            OwnerCell.FallingProcess.CompletedPercent = (float)OwnerCell.FallingProcess.FallingDist / (float)Param.Length;
        }
    }
}
