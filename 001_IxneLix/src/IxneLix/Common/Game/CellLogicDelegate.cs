/*
 * Acts as a single event hub for board cell and chip activity. Board logic calls a Raise method,
 * and each one forwards its arguments unchanged to the matching event only when that event has
 * subscribers, so raising with no listeners does nothing. Handlers run synchronously in
 * subscription order on the caller's thread. An exception from one handler propagates back to the
 * Raise caller and skips the handlers after it. Frame arguments such as beginFrame and animFrame
 * pass through untouched, so listeners receive the same frame numbers the logic used.
 * LevelProgress is one subscriber: it listens to chip damage to advance collection progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class CellLogicDelegate : SingletonDestroyOnLoad<CellLogicDelegate>
    {
        public event CellChipSpawn OnCellChipSpawn;
        /// <summary>
        /// Every Raise method below uses the same guard: with no subscribers the event field is
        /// null, and invoking it directly would throw NullReferenceException.
        /// </summary>
        public void RaiseCellChipSpawn(ICell cell, ICellChip chip)
        {
            if (OnCellChipSpawn != null)
            {
                OnCellChipSpawn(cell, chip);
            }
        }

        public event CellChipSpawnFromBirthPoint OnCellChipSpawnFromBirthPoint;
        public void RaiseCellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress)
        {
            if (OnCellChipSpawnFromBirthPoint != null)
            {
                OnCellChipSpawnFromBirthPoint(cell, chip, moveProgress);
            }
        }

        public event CellChipDropEnd OnCellChipDropEnd;
        /// <summary>
        /// Handlers receive the same array instance as the caller, so a handler that changes its
        /// elements changes what the caller and later handlers see.
        /// </summary>
        public void RaiseCellChipDropEnd(ICell cell, /*old chip*/ICellChip[] chip, int endFrame)
        {
            if (OnCellChipDropEnd != null)
            {
                OnCellChipDropEnd(cell, chip, endFrame);
            }
        }

        public event CellChipDrop OnCellChipDrop;
        /// <summary>
        /// fromCell and toCell mark the drop's start and end. beginFrame, animFrame and
        /// moveProgress are handed over as given, so every listener shares the timing the drop
        /// logic computed.
        /// </summary>
        public void RaiseCellChipDrop(ICell fromCell, ICell toCell, ICellChip[] chip, int beginFrame, int animFrame, IMoveProgress moveProgress)
        {
            if (OnCellChipDrop != null)
            {
                OnCellChipDrop(fromCell, toCell, chip, beginFrame, animFrame, moveProgress);
            }
        }

        public event CellChipMinusGrade OnCellChipMinusGrade;
        public void RaiseCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (OnCellChipMinusGrade != null)
            {
                OnCellChipMinusGrade(cell, chip, param);
            }
        }

        public event CellChipDestroy OnCellChipDestroy;
        /// <summary>
        /// The collect flag is passed through as given; this method neither reads it nor touches
        /// level goals.
        /// </summary>
        public void RaiseCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param, bool collect)
        {
            if (OnCellChipDestroy != null)
            {
                OnCellChipDestroy(cell, chip, param, collect);
            }
        }

        public event CellChipDamage OnCellChipDamage;
        /// <summary>
        /// LevelProgress.Setup subscribes to this event. Each raise makes it add its per-goal step
        /// to the progress of every goal chip among the cell's destroyable chips.
        /// </summary>
        public void RaiseCellChipDamage(ICell cell, ICellChip chip)
        {
            if (OnCellChipDamage != null)
            {
                OnCellChipDamage(cell, chip);
            }
        }

        public event CellStateChange OnCellStateChange;
        public void RaiseCellStateChange(ICell cell)
        {
            if (OnCellStateChange != null)
            {
                OnCellStateChange(cell);
            }
        }

        public event CellChipSwap OnCellChipSwap;
        /// <summary>
        /// isSuccess, isSwapBlocked and isForceSwap are independent flags passed straight through;
        /// the hub applies no rule linking them.
        /// </summary>
        public void RaiseCellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked, bool isForceSwap)
        {
            if (OnCellChipSwap != null)
            {
                OnCellChipSwap(cell1, cell2, isSuccess, beginFrame, animFrame, isSwapBlocked, isForceSwap);
            }
        }

        public event CellChipClick OnCellChipClick;
        public void RaiseCellChipClick(ICell cell)
        {
            if (OnCellChipClick != null)
            {
                OnCellChipClick(cell);
            }
        }

        public event CellRocketAffect OnCellRocketAffect;
        public void RaiseCellRocketAffect(ICell cell, Position rocketPos)
        {
            if (OnCellRocketAffect != null)
            {
                OnCellRocketAffect(cell, rocketPos);
            }
        }


        /// <summary>
        /// Selection events use plain Action delegates instead of named delegate types, so the
        /// argument order callers pass is the only contract.
        /// </summary>
        public event Action<ICell> OnCellSelect;
        public void RaiseCellSelect(ICell cell)
        {
            if (OnCellSelect != null)
            {
                OnCellSelect(cell);
            }
        }

        public event Action<bool> OnCellClearSelect;
        public void RaiseCellClearSelect(bool isPassTime)
        {
            if (OnCellClearSelect != null)
            {
                OnCellClearSelect(isPassTime);
            }
        }


        /// <summary>
        /// Begin and end conveyor events form a pair. The begin raise carries a nested chip list
        /// plus frame values, while the end raise carries only the two cell lists.
        /// </summary>
        public event CellConveyorBeltBeginMove OnCellConveyorBeltBeginMove;
        public event CellConveyorBeltEndMove OnCellConveyorBeltEndMove;
        /// <summary>
        /// The lists are passed by reference, not copied, so handlers see any later changes the
        /// caller makes to them.
        /// </summary>
        public void RaiseCellConveyorBeltBeginMove(List<ICell> fromCells, List<ICell> toCells, List<List<ICellChip>> moveChips, int beginFrame, int animFrame)
        {
            if (OnCellConveyorBeltBeginMove != null)
            {
                OnCellConveyorBeltBeginMove(fromCells, toCells, moveChips, beginFrame, animFrame);
            }
        }

        public void RaiseCellConveyorBeltEndMove(List<ICell> fromCells, List<ICell> toCells)
        {
            if (OnCellConveyorBeltEndMove != null)
            {
                OnCellConveyorBeltEndMove(fromCells, toCells);
            }
        }

        public event CellHenhouseUpdateGrade OnCellHenhouseUpdateGrade;
        public void RaiseCellHenhouseUpdateGrade(ICellChip henhouseChip)
        {
            if (OnCellHenhouseUpdateGrade != null)
            {
                OnCellHenhouseUpdateGrade(henhouseChip);
            }
        }

        public event CellHenhouseBirthChip OnCellHenhouseBirthChip;
        public void RaiseCellHenhouseBirthChip(ICellChip henhouseChip, ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame)
        {
            if (OnCellHenhouseBirthChip != null)
            {
                OnCellHenhouseBirthChip(henhouseChip, newChip, replaceChip, beginFrame, animFrame);
            }
        }

        public event CellUseBooster OnCellUseBooster;
        public void RaiseCellUseBooster(eBoosterType boosterType, ICell cell1, ICell cell2, bool isSuccess)
        {
            if (OnCellUseBooster != null)
            {
                OnCellUseBooster(boosterType, cell1, cell2, isSuccess);
            }
        }

        public event Action<eBoosterType> OnBoosterSelect;
        public void RaiseBoosterSelect(eBoosterType booster)
        {
            if (OnBoosterSelect != null)
            {
                OnBoosterSelect(booster);
            }
        }

        public event Action OnBoosterClearSelect;
        public void RaiseBoosterClearSelect()
        {
            if (OnBoosterClearSelect != null)
            {
                OnBoosterClearSelect();
            }
        }

        public event CellDestroyByBonus OnCellDestroyByBonus;
        /// <summary>
        /// Unlike the other raises, this one takes the concrete Cell type rather than ICell, so
        /// callers need a Cell instance.
        /// </summary>
        public void RaiseCellDestroyByBonus(Cell cell, eCellDestroyType dt)
        {
            if (OnCellDestroyByBonus != null)
            {
                OnCellDestroyByBonus(cell, dt);
            }
        }
        /// <summary>
        /// Hair ball and fox events pass the chip, then cells, then animFrame. The Action type
        /// carries no parameter names, so callers and handlers must agree on this order.
        /// </summary>
        public event Action<ICellChip, ICell, ICell, int> OnHairBallMove;

        public void RaiseHairBallMove(ICellChip hairBall, ICell fromCell, ICell toCell, int animFrame)
        {
            if(OnHairBallMove != null)
            {
                OnHairBallMove(hairBall, fromCell, toCell, animFrame);
            }
        }

        public event FoxHit OnFoxHit;
        public void RaiseFoxHit(ICellChip fox, ICell fromCell, ICell hitCell, ICellChip hitChip, bool move, int animFrame)
        {
            if (OnFoxHit != null)
            {
                OnFoxHit(fox, fromCell, hitCell, hitChip, move, animFrame);
            }
        }

        public event Action<ICellChip, ICell, ICell, int> OnFoxMove;
        public void RaiseFoxMove(ICellChip fox, ICell fromCell, ICell toCell, int animFrame)
        {
            if (OnFoxMove != null)
            {
                OnFoxMove(fox, fromCell, toCell, animFrame);
            }
        }

        public event Action<ICellChip, ICellChip, int> OnFoxCollectEnergy;
        public void RaiseFoxCollectEnergy(ICellChip fox, ICellChip energy, int animFrame)
        {
            if (OnFoxCollectEnergy != null)
            {
                OnFoxCollectEnergy(fox, energy, animFrame);
            }
        }

        public event Action<ICellChip, ICellChip, int> OnFoxReach;
        public void RaiseFoxReach(ICellChip fox, ICellChip foxEnd, int animFrame)
        {
            if (OnFoxReach != null)
            {
                OnFoxReach(fox, foxEnd, animFrame);
            }
        }
    }
}
