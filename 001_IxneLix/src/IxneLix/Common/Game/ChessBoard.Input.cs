/*
 * What the player does to the board between turns: picking cells (a second pick next to the
 * first makes a swap, the same bonus picked twice sets it off), picking a booster and its target
 * cells, the boosters given before play or bought during it, the cheat that puts a chosen chip in
 * a cell, the tutorial's limits on which cells take input, and the end of the level: leftover
 * steps turned into bonuses, bonuses fired one by one, and the gold they earn.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public partial class ChessBoard
    {
        #region Selection

        public Position? SelectedPos1 { get; private set; }

        public Position? SelectedPos2 { get; private set; }

        public eBoosterType? SelectedBooster { get; private set; }

        /// <summary>
        /// Seconds the first pick has waited for a second; GeneralInput drops the pick after a while.
        /// </summary>
        public float SelectedPastTime { get; set; }

        /// <summary>
        /// Set by the tutorial: a single tap on a bonus sets it off.
        /// </summary>
        public bool TapOnBonus { get; set; }

        public void SetSelectedPos(Position pos)
        {
            var cell = GetCell(pos);
            if (cell == null || cell.IsDisableInput || _onlyEnableInputCells.Count > 0 && !_onlyEnableInputCells.ContainsKey(pos))
            {
                return;
            }
            var cellLogic = SingletonDestroyOnLoad<CellLogicDelegate>.Inst;
            var replayLog = GameSingletonBase<LevelController>.Inst.ReplayLog;

            if (SelectedBooster.HasValue)
            {
                if (cell.HasFlag(eCellFlag.NoBoosters))
                {
                    return;
                }
                if (!SelectedPos1.HasValue)
                {
                    SelectedPos1 = pos;
                    cellLogic.RaiseCellSelect(cell);
                    if (SelectedBooster.Value != eBoosterType.Exchange)
                    {
                        replayLog.SetUseBoosterPos((int)SelectedBooster.Value, pos, null);
                    }
                }
                else if (SelectedBooster.Value == eBoosterType.Exchange && !SelectedPos2.HasValue && pos != SelectedPos1.Value)
                {
                    SelectedPos2 = pos;
                    cellLogic.RaiseCellSelect(cell);
                    replayLog.SetUseBoosterPos((int)SelectedBooster.Value, SelectedPos1.Value, pos);
                }
                return;
            }

            if (SelectedPos2.HasValue)
            {
                return;
            }
            if (!SelectedPos1.HasValue)
            {
                SelectedPos1 = pos;
                SelectedPastTime = 0;
                cellLogic.RaiseCellSelect(cell);
                cellLogic.RaiseCellChipClick(cell);
                if (TapOnBonus && cell.GetChipBonusType() != EBonusType.Bonus_None)
                {
                    SelectedPos2 = pos;
                    replayLog.SetSelectedPos(pos, pos);
                }
                return;
            }
            var pos1 = SelectedPos1.Value;
            if (pos == pos1)
            {
                // A second tap on a bonus sets it off; on anything else it drops the pick.
                if (cell.GetChipBonusType() != EBonusType.Bonus_None && cell.CouldBeSwapSource)
                {
                    SelectedPos2 = pos;
                    replayLog.SetSelectedPos(pos1, pos);
                }
                else
                {
                    ClearSelectedPos();
                }
            }
            else if (Distance.Between(pos1, pos) == 1)
            {
                SelectedPos2 = pos;
                replayLog.SetSelectedPos(pos1, pos);
            }
            else
            {
                SelectedPos1 = pos;
                SelectedPastTime = 0;
                cellLogic.RaiseCellSelect(cell);
            }
        }

        public void SetSelectedBooster(eBoosterType booster)
        {
            ClearSelectedPos();
            SelectedBooster = booster;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseBoosterSelect(booster);
        }

        /// <summary>
        /// Drops the picks and the picked booster.
        /// </summary>
        public void ClearSelectedPos()
        {
            bool hadPick = SelectedPos1.HasValue;
            SelectedPos1 = null;
            SelectedPos2 = null;
            SelectedPastTime = 0;
            if (SelectedBooster.HasValue)
            {
                SelectedBooster = null;
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseBoosterClearSelect();
            }
            if (hadPick)
            {
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellClearSelect(false);
            }
        }

        /// <summary>
        /// Drops a lone pick of pos, when that cell's chip leaves it.
        /// </summary>
        public void ClearSelectedPos(Position pos)
        {
            if (SelectedPos1.HasValue && SelectedPos1.Value == pos && !SelectedPos2.HasValue && !SelectedBooster.HasValue)
            {
                SelectedPos1 = null;
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellClearSelect(false);
            }
        }

        /// <summary>
        /// A booster and all the cells it needs are picked.
        /// </summary>
        public bool IsCanTriggerBooster()
        {
            return SelectedBooster.HasValue && SelectedPos1.HasValue && (SelectedBooster.Value != eBoosterType.Exchange || SelectedPos2.HasValue);
        }

        public void OnUserOperation()
        {
        }

        public void AddOnlyEnableInputCell(Position pos, ETutorialAnimType type)
        {
            _onlyEnableInputCells[pos] = type;
        }

        public void ClearOnlyEnableInputCell()
        {
            _onlyEnableInputCells.Clear();
        }

        /// <summary>
        /// Cheat: replaces the chip at the first pick with the chip chipId, in its layer.
        /// </summary>
        public void SetCheatChip(uint chipId)
        {
            if (!SelectedPos1.HasValue)
            {
                return;
            }
            var pos = SelectedPos1.Value;
            var cell = GetCell(pos);
            var data = SingletonBase<PBChipsManager>.GetInstance().GetChipData(chipId);
            ClearSelectedPos();
            if (cell == null || data == null)
            {
                return;
            }
            var old = cell.GetChipByLayer(data.group_index);
            if (old != null)
            {
                cell.RemoveChip(old);
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell, old, new CellDestroyParam(eCellDestroyType.Slient, false), false);
            }
            cell.SpawnChip(data, 0);
            GameSingletonBase<LevelController>.Inst.ReplayLog.SetCheatPos(chipId, pos);
        }

        /// <summary>
        /// A move of the asked kind for the hint: a swap that makes a line, a bonus to set off, or a
        /// swap that makes a bonus. Null when there is none.
        /// </summary>
        public SwapTipsPoss GetSwapTipsPoss(ESwapTipsType type)
        {
            if (type == ESwapTipsType.Tips_BonusActivation)
            {
                for (int i = 0; i < Cells.Length; i++)
                {
                    if (Cells[i].GetChipBonusType() != EBonusType.Bonus_None && Cells[i].CouldBeSwapSource && GetCell(Cells[i].Pos) != null)
                    {
                        return new SwapTipsPoss { SwapPos1 = Cells[i].Pos, SwapPos2 = Cells[i].Pos, CellPoss = new[] { Cells[i].Pos } };
                    }
                }
                return null;
            }
            for (int i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                if (!cell.CouldBeSwapSource || GetCell(cell.Pos) == null)
                {
                    continue;
                }
                var targets = new[] { cell.Pos.Right, cell.Pos.Up };
                for (int j = 0; j < targets.Length; j++)
                {
                    List<MatchResult> results;
                    eSwapType swapType;
                    bool blocked;
                    if (CheckSwapResult(cell.Pos, targets[j], out results, out swapType, out blocked) && swapType == eSwapType.Normal_Normal)
                    {
                        var match = results.Find(r => type == ESwapTipsType.Tips_Match3 || r.BonusType != EBonusType.Bonus_None);
                        if (match != null)
                        {
                            return new SwapTipsPoss { SwapPos1 = cell.Pos, SwapPos2 = targets[j], CellPoss = match.CellPoss };
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region Boosters

        /// <summary>
        /// The boosters picked before the level: three more steps, a rainbow, or a bomb and a
        /// rocket, placed on random colour chips. True when any was applied.
        /// </summary>
        public bool UseFrontBoosters(List<eBoosterType> boosters)
        {
            bool used = false;
            for (int i = 0; i < boosters.Count; i++)
            {
                switch (boosters[i])
                {
                    case eBoosterType.Front_Add3Steps:
                        GameSingletonBase<LevelController>.Inst.Level.LevelGoal.AddSteps(3);
                        used = true;
                        break;
                    case eBoosterType.Front_Rainbow:
                        used |= PlaceBonus(EBonusType.Bonus_Rainbow);
                        break;
                    case eBoosterType.Front_Combo:
                        used |= PlaceBonus(EBonusType.Bonus_Bomb);
                        used |= PlaceBonus(LevelRandomBool() ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket);
                        break;
                }
            }
            return used;
        }

        /// <summary>
        /// A booster bought during play: its bonus on a random colour chip, only between turns.
        /// </summary>
        public bool UseInstantBooster(eBoosterType booster)
        {
            if (!SingletonDestroyOnLoad<FSMManager>.Inst.IsWaitState())
            {
                return false;
            }
            switch (booster)
            {
                case eBoosterType.InstantRocket:
                    return PlaceBonus(LevelRandomBool() ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket);
                case eBoosterType.InstantBomb:
                    return PlaceBonus(EBonusType.Bonus_Bomb);
                case eBoosterType.InstantRainbow:
                    return PlaceBonus(EBonusType.Bonus_Rainbow);
            }
            return false;
        }

        private static bool LevelRandomBool()
        {
            return GameSingletonBase<LevelController>.Inst.Random.NextInt(2) == 0;
        }

        /// <summary>
        /// Turns a random plain colour chip in the active area into the bonus.
        /// </summary>
        private bool PlaceBonus(EBonusType bonusType)
        {
            var candidates = new List<Cell>();
            for (int i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                var chip = cell.FirstMatchChip;
                if (GetCell(cell.Pos) != null && cell.State == eCellState.Filled && chip != null && chip.ChipType == EChipType.CT_Color &&
                    cell.CouldBeSwapSource && !cell.HasFlag(eCellFlag.NoBoosters))
                {
                    candidates.Add(cell);
                }
            }
            if (candidates.Count == 0)
            {
                return false;
            }
            var target = candidates[(int)GameSingletonBase<LevelController>.Inst.Random.NextInt((uint)candidates.Count)];
            target.EnterState(eCellState.SpawnBonus, new CellStateSpawnBonusParam { BonusType = bonusType, MatchGenerateSources = new[] { target.Pos } });
            return true;
        }

        #endregion

        #region Settlement

        /// <summary>
        /// Gold earned by the bonuses fired in settlement (Match3Config.AwardGold per bonus).
        /// </summary>
        public int AwardGold { get; private set; }

        /// <summary>
        /// Called for every bonus that fires; in settlement it earns its gold.
        /// </summary>
        public void OnBonusTriggered(EBonusType bonusType)
        {
            if (SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement)
            {
                int gold;
                Match3Config.AwardGold.TryGetValue(bonusType, out gold);
                AwardGold += gold;
            }
        }

        /// <summary>
        /// Set when a bonus made from a leftover step has been fired.
        /// </summary>
        public bool HasSettlementBonusTrigger { get; set; }

        public void OnSettlement()
        {
            ClearSelectedPos();
            for (int i = 0; i < Cells.Length; i++)
            {
                var chips = Cells[i].Chips;
                for (int j = 0; j < chips.Length; j++)
                {
                    chips[j].OnSettlement();
                }
            }
        }

        /// <summary>
        /// Fires one bonus of the type (Bonus_None: any) that is free to fire; true when one fired.
        /// </summary>
        public bool TriggerSettlementBonus(EBonusType bonus)
        {
            for (int i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                var type = cell.GetChipBonusType();
                if (type == EBonusType.Bonus_None || bonus != EBonusType.Bonus_None && type != bonus)
                {
                    continue;
                }
                if (cell.IsTriggeringBonus || cell.LockSwap || cell.State != eCellState.Filled)
                {
                    continue;
                }
                cell.TriggerBonus(new BonusTriggerParam());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Spends a leftover step: a random colour chip becomes a rocket, set off once made.
        /// </summary>
        public void SettlementGenerateBonus()
        {
            PlaceBonus(LevelRandomBool() ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket);
        }

        /// <summary>
        /// The player skips the end show: each leftover step is paid at once as the gold of the
        /// rocket it would have made, and the bonuses still on the board are fired.
        /// </summary>
        public void SkipSettlement()
        {
            var fsm = SingletonDestroyOnLoad<FSMManager>.Inst;
            if (!fsm.HasInSettlement)
            {
                return;
            }
            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
            while (levelGoal.IsCanUseSteps())
            {
                levelGoal.UseSteps();
                OnBonusTriggered(EBonusType.Bonus_HRocket);
            }
            while (TriggerSettlementBonus(EBonusType.Bonus_None))
            {
            }
        }

        #endregion
    }
}
