/*
 * Turns a cell into a bonus cell after a match. On entry it sets DestroyProtect, destroys the
 * cell's current destroyable chip, and spawns the bonus chip given by BonusType if its layer is
 * empty. The chip gets the match frame and source positions, plus an optional extra chip. A
 * countdown of CellSpawnBonusTime ticks then sends the cell to Filled or Wait. During settlement
 * steps it also triggers the new bonus at once. Exit removes the protect flag.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class CellStateSpawnBonusParam : ICellStateParam
    {
        public EBonusType BonusType;

        public int Order;

        public Position[] MatchGenerateSources;

        public PBChipInfo ExtraGenerateChip;
    }

    /// <summary>
    /// cell生成bonus状态的那个state
    /// </summary>
    public class CellStateSpawnBonus : CellStateAction<CellStateSpawnBonusParam>
    {
        private int _spawnFrame;

        /// <summary>
        /// SpawnBonus状态的构造方法
        /// </summary>
        /// <param name="ownerCell">持有的cell</param>
        public CellStateSpawnBonus(Cell ownerCell) : base(ownerCell)
        {
            State = eCellState.SpawnBonus;
            Enter = EnterSpawnBonus;

            TickFrame = TickFrameInMatching;
            Exit = ExitSpawnBonus;
        }

        private void EnterSpawnBonus()
        {
            // The countdown is reset on each entry.
            _spawnFrame = Match3Config.CellSpawnBonusTime;

            // Keeps the cell protected while the bonus is being created; ExitSpawnBonus removes
            // the flag.
            OwnerCell.SetFlag(eCellFlag.DestroyProtect);

            PBChip bonusChipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(Param.BonusType);
            // If no chip data is found for the bonus type, nothing is destroyed or spawned, but
            // the countdown and the protect flag still run.
            if (bonusChipData != null)
            {
                if (OwnerCell.FirstDestroyableChip != null)
                {
                    // The existing chip is destroyed with type SpawnBonus, carrying the match's
                    // Order.
                    OwnerCell.Destroy(new CellDestroyParam(eCellDestroyType.SpawnBonus){Order = Param.Order }, true);
                }

                var chip = OwnerCell.GetChipByLayer(bonusChipData.group_index);
                // The bonus is spawned only when its group layer is free; if a chip already sits
                // in that layer, neither the bonus nor the extra chip is spawned.
                if (chip == null)
                {
                    ChipBonus bonus = OwnerCell.SpawnChip(bonusChipData, 0) as ChipBonus;
                    bonus.MatchGenerateFrame = FrameSchedule.Inst.FrameCount;
                    bonus.MatchGenerateSources = Param.MatchGenerateSources;

                    if (Param.ExtraGenerateChip != null)
                    {
                        bonusChipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(Param.ExtraGenerateChip.chip_id);
                        // The extra chip is looked up by its own chip_id and spawned at its own
                        // grade.
                        OwnerCell.SpawnChip(bonusChipData, (int) Param.ExtraGenerateChip.grade);
                    }
                }
            }
        }

        /// <summary>
        /// cell生成bonus状态的帧逻辑处理
        /// </summary>
        private void TickFrameInMatching()
        {
            _spawnFrame--;
            if (_spawnFrame <= 0)
            {
                if (OwnerCell.HasDefaultLayerChips)
                {
                    OwnerCell.EnterState(eCellState.Filled, null);
                    // During settlement a new bonus is triggered at once, and the board is flagged
                    // as having a settlement bonus trigger.
                    if (FSMManager.Inst.HasInSettlementSteps)
                    {
                        LevelController.Inst.Level.ChessBoard.TriggerBonus(OwnerCell.Pos);
                        LevelController.Inst.Level.ChessBoard.HasSettlementBonusTrigger = true;
                    }
                }
                else
                {
                    OwnerCell.EnterState(eCellState.Wait, null);
                }
            }
        }

        private void ExitSpawnBonus()
        {
            OwnerCell.RemoveFlag(eCellFlag.DestroyProtect);
        }
    }

    /// <summary>
    /// Spawn-bonus param that also carries a spawn position.
    /// </summary>
    public class SwapRainbowSpawnBonusParam : CellStateSpawnBonusParam
    {
        public Position SpawnPositon;
    }
}
