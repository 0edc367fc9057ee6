/*
 * Spawns new chips into a filling cell, one each time a frame countdown runs out. Setup registers
 * the point on the board and copies the special flag and non-color chips of its matching
 * drop-table pattern. It also hooks Tick into the frame schedule. Tick waits until the cell is
 * filling, unlocked and reachable, counts down, asks the level's pattern tables for a chip and
 * drops it into the cell. OnCellStateChange reloads the countdown whenever the cell re-enters
 * filling and clears the streak counters once it is filled.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class BirthPoint : PBDataHandler<PBBirthPattern>, ICellFallingParam
	{
		public ICell Cell { get; set; }

		/// <summary>
		/// Frames left before the next spawn; decremented in Tick and reloaded only by
		/// OnCellStateChange.
		/// </summary>
		private int _spawnDeltaFrameCount;
		/// <summary>
		/// Spawns since the cell last became Filled; raised on each countdown expiry.
		/// </summary>
		private int _continuousSpawnCount;

		private IFrameActionIndex _frameActionIndex;

		public BirthPoint(PBBirthPattern data) : base(data)
		{
			_spawnDeltaFrameCount = Match3Config.ChipSpawnDeltaFrame;
			_frameActionIndex = null;
			_continuousSpawnCount = 0;
		}
		public Position StartPos { get { return Cell.Pos; } }
		public int Acceleration { get; private set; }
		
		public int LoopIndex { get; set; }
		public bool IsSpecial { get; private set; }
		public List<PBChipInfo> SpecialChips { get; private set; }

		public void Setup()
		{
			// Registration happens before the pattern lookup, so the point is listed even when no
			// pattern matches; in that case IsSpecial stays false and SpecialChips stays null.
			GameSingletonBase<LevelController>.Inst.Level.ChessBoard.BirthPoints.Add(this);
			List<PBBirthPattern> birthPatterns = GameSingletonBase<LevelController>.Inst.Level.Data.drop_table;
			for (int i = 0; i < birthPatterns.Count; ++i)
			{
				// Only the first entry whose id and type both match is used.
				if (birthPatterns[i].pattern_id == Data.pattern_id && birthPatterns[i].pattern_type == Data.pattern_type)
				{
					IsSpecial = birthPatterns[i].special;
					SpecialChips = new List<PBChipInfo>();
					List<PBChipInfo> chips = birthPatterns[i].chips;
					for (int j = 0; j < chips.Count; ++j)
					{
						PBChip chipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(chips[j].chip_id);
						// Color chips are skipped, so SpecialChips holds only non-color chip
						// entries.
						if (chipData.chip_type != EChipType.CT_Color)
						{
							SpecialChips.Add(chips[j]);
						}
					}					
					break;
				}
			}
			GameSingletonBase<FrameSchedule>.Inst.RegisterAction(eFrameActionPriority.BirthPoint, Tick);
		}

		public void Tick()
		{
			if (Cell.State != eCellState.InFilling)
			{
				return;
			}
			if (!Cell.IsEnableFalling || Cell.LockFalling || GameSingletonBase<LevelController>.Inst.Level.ChessBoard.LockFalling)
			{
				return;
			}
			if (Cell.HasFlag(eCellFlag.UnReachable))
			{
				return;
			}
			
			// Example: with a delta of 3, the spawn happens on the third qualifying Tick; frames
			// that return early above don't count down.
			_spawnDeltaFrameCount--;
			if (_spawnDeltaFrameCount <= 0)
			{
				_continuousSpawnCount++;
				uint chipId;
				uint grade;
				if (SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement)
				{
					// In settlement the pattern tables are bypassed and a random id is drawn,
					// offset by one so a draw of 0 becomes id 1, always at grade 1.
					chipId = GameSingletonBase<LevelController>.Inst.Random.NextInt(6) + 1;
					grade = 1;
				}
				else
				{
					if (!GameSingletonBase<LevelController>.Inst.Level.BirthPatternGroupTables
						.GetChipId(this, out chipId, out grade))
					{
						// When the tables yield nothing, the streak counter has already been
						// raised but no chip is spawned.
						return;
					}
				}
				PBChip data = SingletonBase<PBChipsManager>.GetInstance().GetChipData(chipId);
				if (data != null)
				{
					ICellChip chip = ChipFactory.New(data, (int) grade);
					if (chip != null)
					{
						chip.Setup();
						// Falling state is reset and the speed set before the chip is added, so
						// the new chip starts a fresh fall.
						Cell.FallingProcess.ResetFallingState();
						Cell.FallingProcess.Speed = Match3Config.ChipFallingSpeed;
						Cell.AddChip(chip, this);
						Cell.EnterState(eCellState.InFilling, new CellStateInFillingParam() { Length = Match3Config.FallingStraightLen });
						SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSpawnFromBirthPoint(Cell, chip, Cell.FallingProcess); 
						if (IsSpecial && chip.ChipType != EChipType.CT_Color)
						{
							WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_BIRTH_MOVE);
						}

						if (Cell.HasEmptyBlock())
						{
							// A second chip goes into the same cell while it still has an empty
							// block; this overload takes no birth point, its return is ignored,
							// and falling state is neither reset nor re-entered.
							GameSingletonBase<LevelController>.Inst.Level.BirthPatternGroupTables.GetChipId(out chipId, out grade);
							data = SingletonBase<PBChipsManager>.GetInstance().GetChipData(chipId);
							if (data != null)
							{
								chip = ChipFactory.New(data, (int)grade);
								if (chip != null)
								{
									chip.Setup();
									Cell.AddChip(chip, this);
									SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSpawnFromBirthPoint(Cell, chip, Cell.FallingProcess);
									if (IsSpecial && chip.ChipType != EChipType.CT_Color)
									{
										WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_BIRTH_MOVE);
									}
								}
							}
						}
					}
				}
			}
		}

		public void OnCellStateChange(eCellState state)
		{
			if (state == eCellState.InFilling)
			{
				_spawnDeltaFrameCount = Match3Config.ChipSpawnDeltaFrame;
			}
			else if (state == eCellState.Filled)
			{
				_continuousSpawnCount = 0;
				Acceleration = 0;
			}
		}
	}
}
