/*
 * Champagne chip whose stored grade is inverted from its data grade: data grade 0 gives Grade 2,
 * and data grade 2 gives Grade 0. While Grade is at least 1, damage reaches the base only after a
 * normal protect window. At Grade 0 it switches to -1 and, after a bonus protect window, schedules
 * a rocket effect along Direction.
 */
using IxneLix.Common;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class ChipChampagne : ChipBase
	{
		public ESide Direction = ESide.Side_None;
		private int _LastTriggerFrame;

		public ChipChampagne(PBChip data, int grade) : base(data, 2 - grade)
		{
			Direction = data.direction;
		}

		protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
		{
			// Not bonus.
			if (Grade >= 1)
			{
				// Example: with a window of 10 and a last trigger at frame 100, damage at frame
				// 110 is ignored and damage at 111 goes through.
				if (GameSingletonBase<FrameSchedule>.Inst.FrameCount - _LastTriggerFrame > Match3Config.ChampagneNormalPretectFrame)
				{
					_LastTriggerFrame = GameSingletonBase<FrameSchedule>.Inst.FrameCount;
					return base.OnDamage(param, fromCell);
				}
			}
			// Bonus.
			else
			{
				Grade = -1;

				if (GameSingletonBase<FrameSchedule>.Inst.FrameCount - _LastTriggerFrame > Match3Config.ChampagneBonusProtectFrame)
				{
					GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, OnHandle, Match3Config.ChampagneDelay);
					SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipMinusGrade(Cell, this, param);
					_LastTriggerFrame = GameSingletonBase<FrameSchedule>.Inst.FrameCount;
				}

			}
			return 0;
		}
			

		private void OnHandle()
		{
			BonusTriggerList bonusList = new BonusTriggerList();
			BonusTriggerParam param = new BonusTriggerParam();

			// The cast requires the chip to sit in a concrete Cell.
			Cell cell = Cell as Cell;
			cell.TriggerRocketEffect(param, bonusList, false, Direction, Match3Config.Champagne);
		}
	}
}
