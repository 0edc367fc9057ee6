/*
 * Base chip behaviour: capability flags read from the chip's data, the current cell, grade and
 * destroyed state, and the damage pipeline. Destroy guards against repeat destruction, runs
 * OnDamage, and adds a configured score when the chip ends up destroyed. OnDamage collects goals,
 * lowers the grade or marks the chip destroyed, and puts the originating cell under destroy
 * protection. For destroyed color or bonus chips it also cascades damage to the four orthogonal
 * neighbours. Setup and OnDamage pair up to register and unregister obstacle chips with the FSM
 * manager and the board's stability list.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class ChipBase : PBDataHandler<PBChip>, ICellChip, ILinkedListNode<ICellChip>
    {
	    #region CanChangeState

	    /// <summary>
	    /// Frame until which the chip is destroy-protected; OnDamage sets it to the current frame
	    /// plus the param's protect frame, e.g. 100 + 15 = 115.
	    /// </summary>
	    protected int _destroyProtectEndFrame;

	    public ChipBase(PBChip data, int grade, uint birthPatternId = 0, PBGroupInfo groupInfo = null) : base(data)
	    {
		    LastCell = null;
		    Cell = null;

		    Grade = grade;
		    Destroyed = false;
		    _destroyProtectEndFrame = 0;

			BirthPatternId = birthPatternId;
			GroupInfo = groupInfo;
	    }

	    public uint ChipId                     { get { return Data.chip_id; } }
		public EChipType ChipType { get { return Data.chip_type; } }
		public EColor Color { get { return Data.color; } }
	    public ICell LastCell { get; set; }

	    private ICell _cell;
	    public ICell Cell
	    {
		    get { return _cell; }
		    // Assigning a cell also calls OnAddToCell with the new value, which does nothing here.
		    set
		    {
			    _cell = value;
				OnAddToCell(value);
		    }
	    }
		
	    public ICell[] AdditionalCells { get; set; }

		public uint BirthPatternId { get; private set; }
		public PBGroupInfo GroupInfo { get; private set; }

		#endregion

	    #region Property

	    /// <summary>
	    /// Each flag reads the matching field of Data.properties. When properties is null,
	    /// interaction, falling, matching, match blocking, explosion and hammer damage, reshuffle
	    /// and minus grade default to true; every other flag defaults to false.
	    /// </summary>
	    public virtual bool CouldInteractive
	    {
		    get { return Data.properties == null ? true : Data.properties.interactive; }
	    }

	    public virtual bool CouldBlockSwap
	    {
		    get { return Data.properties == null ? false : Data.properties.block_swap; }
	    }

	    public virtual bool NeedAutoFilling
	    {
		    get { return Data.properties == null ? false : Data.properties.auto_filling; }
	    }

	    public virtual bool CouldBlockMove
	    {
		    get { return Data.properties == null ? false : Data.properties.block_move; }
	    }

	    public virtual bool CouldFalling
	    {
		    get { return Data.properties == null ? true : Data.properties.falling; }
	    }

	    /// <summary>
	    /// Matching is driven by the data's colored field.
	    /// </summary>
	    public virtual bool CouldMatch
	    {
		    get { return Data.properties == null ? true : Data.properties.colored; }
	    }

	    public virtual bool CouldBlockMatch
	    {
		    get { return Data.properties == null ? true : Data.properties.block_match; }
	    }

	    public virtual bool CouldDestroyByMatch
	    {
		    get { return Data.properties == null ? false : Data.properties.match_damage; }
	    }

	    public virtual bool CouldDestroyByBonusSpread
	    {
		    get { return Data.properties == null ? false : Data.properties.wind_damage; }
	    }

	    public virtual bool CouldDestroyByBonus
	    {
		    get { return Data.properties == null ? true : Data.properties.explosion_damage; }
	    }

	    public virtual bool CouldDestroyByHammer
	    {
		    get { return Data.properties == null ? true : Data.properties.hummer_damage; }
	    }

	    public virtual bool CouldReshulffle
	    {
		    get { return Data.properties == null ? true : Data.properties.reshulffle; }
	    }

	    /// <summary>
	    /// For multi-grade chips this counts remaining hits; it drops below 0 when the chip is
	    /// destroyed.
	    /// </summary>
	    public int Grade { get; protected set; }
	    public virtual bool MultiGrade { get { return Data.properties == null ? false : Data.properties.multigrades; } }
	    public bool CouldMinusGrade
        {
			get { return Data.properties == null ? true : Data.properties.minus_grade; }
        }
		public bool CouldBlockDamageUnder
		{
			get { return Data.properties == null ? false : Data.properties.block_damage_u; }
		}
	    public bool CouldBlockDamageThrough
	    {
		    get { return Data.properties == null ? false : Data.properties.block_damage_t; }
	    }

	    public virtual bool CouldBlockRainbowSelect
	    {
		    get { return Data.properties == null ? false : Data.properties.block_rainbow_select; }
	    }

		public bool IsEnergy
		{
			get { return Data.properties == null ? false : Data.properties.is_energy; }
		}

		#endregion

		#region Destroyed

	    public bool Destroyed { get; protected set; }

        #endregion

        #region ILinkedListNode<ICellChip>

        public LinkedListNode<ICellChip> Node { get; set; }

	    #endregion

	    /// <summary>
	    /// Obstacle chips register their handler keyed by ChipId and join the board's stable-check
	    /// list; the cast to ICheckStable throws unless the obstacle also implements it. OnDamage
	    /// undoes both once the chip is destroyed.
	    /// </summary>
	    public virtual bool Setup()
	    {
			if (this is ICellChipObstacles)
		    {
			    var chip = this as ICellChipObstacles;
			    SingletonDestroyOnLoad<FSMManager>.Inst.AddObstaclesHandle(chip.OnHandle, ChipId);
			    GameSingletonBase<LevelController>.Inst.Level.ChessBoard.CheckStables.Add((ICheckStable)chip);
		    }
		    return true;
	    }

	    /// <summary>
	    /// Returns the score from cascades and from the cell's own destroy handling; the chip's
	    /// configured score is added by Destroy, not here.
	    /// </summary>
	    protected virtual int OnDamage(ICellDestroyParam param, ICell fromCell = null)
	    {
		    int score = 0;
		    bool scoreChip = false;
		    if (param.Collect)
		    {
			    if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsCanCollect(this))
			    {
				    scoreChip = true;
				    Position pos = Cell.Pos;
				    // Goal collection is credited at the bonus cell's position when the chip is
				    // absorbed into a spawning bonus, otherwise at the chip's own cell.
				    if (param.DestroyType == eCellDestroyType.DevoteToSpawnBonus && param.BonusCell != null)
				    {
						pos = param.BonusCell.Pos;
				    }
				    GameSingletonBase<LevelController>.Inst.Level.LevelGoal.Collect(this, pos, param.Order);
			    }
		    }

			SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDamage(Cell, this);
		    // Destroy counts are not increased during settlement.
		    if (!SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement)
		    {
			    GameSingletonBase<LevelController>.Inst.Level.DestroyChipCount++;
		    }
		    // Example for a multi-grade chip at Grade 1: the first hit leaves 0 and raises a
		    // minus-grade event, and the second reaches -1 and marks it destroyed. If the data
		    // forbids minus grade, the grade never drops here and the chip survives unless its
		    // grade is already negative.
		    if (MultiGrade)
		    {
				if (CouldMinusGrade)
				{
					Grade--;
				}
			    if (Grade < 0)
			    {
				    Destroyed = true;
			    }
				else if (Cell != null)
			    {
				    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipMinusGrade(Cell, this, param);
			    }
		    }
		    else
		    {
			    Destroyed = true;
		    }
		    // Protection applies to fromCell when given, otherwise to the chip's own cell. It is
		    // skipped if that cell already carries the flag, so overlapping hits don't stack
		    // timers.
		    ICell originCell = fromCell == null ? Cell : fromCell;
			if (originCell != null && !originCell.HasFlag(eCellFlag.DestroyProtect))
		    {
				_destroyProtectEndFrame = GameSingletonBase<FrameSchedule>.Inst.FrameCount + param.ProtectFrame;
			    // A filling cell keeps its state and only gets a flag. A delayed action clears the
			    // flag after ProtectFrame frames and moves the cell to Wait if nothing is falling
			    // into it. Any other cell enters the DestroyProtect state instead.
			    if (originCell.State == eCellState.InFilling)
			    {
				    originCell.SetFlag(eCellFlag.DestroyProtect);
				    GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other,
					    () =>
					    {
						    originCell.RemoveFlag(eCellFlag.DestroyProtect);
						    if (!originCell.HasFallingChips)
						    {
							    originCell.EnterState(eCellState.Wait);
						    }
					    }, param.ProtectFrame);
			    }
			    else
			    {
				    originCell.EnterState(eCellState.DestroyProtect,
					    new CellStateDestroyProtectParam {ProtectFrame = param.ProtectFrame});
			    }
		    }
		    Match3Sound.PlayDestroyChip(Data);
		    // Obstacle registration is removed first, then the subclass hook OnDestroy runs.
		    if (Destroyed)
		    {
			    if (this is ICellChipObstacles)
			    {
				    var chip = this as ICellChipObstacles;
				    SingletonDestroyOnLoad<FSMManager>.Inst.RemoveObstaclesHandle(chip.OnHandle, ChipId);
				    GameSingletonBase<LevelController>.Inst.Level.ChessBoard.CheckStables.Remove((ICheckStable)chip);
			    }
				OnDestroy(param);

				// Cascades and cell notification need a cell; a destroyed chip without one only
				// gets OnDestroy.
				if (Cell != null)
				{
					SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(Cell, this, param, scoreChip);
					// Color chips cascade like a match for rainbow, NA, spawn-bonus and
					// devote-to-bonus destroys, and like a spread for rocket, kite and bomb
					// destroys. A triggered rocket bonus spreads and a triggered rainbow bonus
					// uses the match cascade. Other combinations cascade nothing.
					if (ChipType == EChipType.CT_Color)
					{
						if (param.DestroyType == eCellDestroyType.DestroyByRainbow
						    || param.DestroyType == eCellDestroyType.NA
						    || param.DestroyType == eCellDestroyType.SpawnBonus
						    || param.DestroyType == eCellDestroyType.DevoteToSpawnBonus)
						{
							score += DestroyNeighbourCellsMatch(param, originCell);
						}
						else if (param.DestroyType == eCellDestroyType.DestroyByHRocket
						    || param.DestroyType == eCellDestroyType.DestroyByVRocket
						    || param.DestroyType == eCellDestroyType.DestroyByKite
						    || param.DestroyType == eCellDestroyType.DestroyByBomb)
						{
							score += DestroyNeighbourCellsSpread(param, originCell);
						}
					}
					else if (ChipType == EChipType.CT_Bonus
					         && param.DestroyType == eCellDestroyType.TriggerBonus)
					{
						if (Data.bonus_type == EBonusType.Bonus_HRocket
						    || Data.bonus_type == EBonusType.Bonus_VRocket)
						{
							score += DestroyNeighbourCellsSpread(param, originCell);
						}
						else if (Data.bonus_type == EBonusType.Bonus_Rainbow)
						{
							score += DestroyNeighbourCellsMatch(param, originCell);
						}
					}
					score += Cell.OnCellChipDestoryed(param, this);
				}
		    }
		    return score;
	    }

		/// <summary>
		/// Hook for subclasses, called when damage marks the chip destroyed, before the cell is
		/// notified.
		/// </summary>
		protected virtual void OnDestroy(ICellDestroyParam param)
		{

		}

	    /// <summary>
	    /// Returns 0 for an already destroyed chip, so repeated hits in one cascade score nothing.
	    /// Otherwise it returns the damage score, plus the chip's DestroyChipScores entry if the
	    /// chip is now destroyed. A multi-grade chip that only loses a grade gets no chip score.
	    /// </summary>
	    public int Destroy(ICellDestroyParam param, ICell fromCell = null)
	    {
		    if (Destroyed)
		    {
			    return 0;
		    }
		    int score = OnDamage(param, fromCell);
			if (Destroyed)
			{
				int chipScore;
				Match3Config.DestroyChipScores.TryGetValue(Data.chip_id, out chipScore);
				score += chipScore;
			}
			return score;
	    }

	    #region Destroy transfer

		/// <summary>
		/// Visits left, up, right and down of fromCell in that order and sums the scores. A
		/// neighbour is destroyed with MatchingCascade when its first destroyable chip is not this
		/// one, accepts match damage, and is not walled off from the chip's own cell. Positions
		/// come from fromCell, while the wall test uses Cell.
		/// </summary>
		private int DestroyNeighbourCellsMatch(ICellDestroyParam param, ICell fromCell)
	    {
		    int score = 0;
		    Cell leftCell = fromCell.Container.GetCell(fromCell.Pos.Left, true);
			if (leftCell != null && leftCell.FirstDestroyableChip != null)
			{
				if (leftCell.FirstDestroyableChip != this && leftCell.FirstDestroyableChip.CouldDestroyByMatch && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, leftCell))
				{
					score += leftCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
				}
			}
		    Cell upCell = fromCell.Container.GetCell(fromCell.Pos.Up, true);
		    if (upCell != null && upCell.FirstDestroyableChip != null)
		    {
			    if (upCell.FirstDestroyableChip != this && upCell.FirstDestroyableChip.CouldDestroyByMatch && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, upCell))
			    {
				    score += upCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    Cell rightCell = fromCell.Container.GetCell(fromCell.Pos.Right, true);
		    if (rightCell != null && rightCell.FirstDestroyableChip != null)
		    {
			    if (rightCell.FirstDestroyableChip != this && rightCell.FirstDestroyableChip.CouldDestroyByMatch && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, rightCell))
			    {
				    score += rightCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    Cell downCell = fromCell.Container.GetCell(fromCell.Pos.Down, true);
		    if (downCell != null && downCell.FirstDestroyableChip != null)
		    {
			    if (downCell.FirstDestroyableChip != this && downCell.FirstDestroyableChip.CouldDestroyByMatch && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, downCell))
			    {
				    score += downCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    return score;
	    }

	    /// <summary>
	    /// Same four-neighbour walk as DestroyNeighbourCellsMatch, but gated on bonus-spread
	    /// damage; it returns 0 unless this chip is a color or bonus chip.
	    /// </summary>
	    private int DestroyNeighbourCellsSpread(ICellDestroyParam param, ICell fromCell)
	    {
		    if (ChipType != EChipType.CT_Color && ChipType != EChipType.CT_Bonus)
		    {
				return 0;
		    }
		    int score = 0;
		    Cell leftCell = fromCell.Container.GetCell(fromCell.Pos.Left, true);
		    if (leftCell != null && leftCell.FirstDestroyableChip != null)
		    {
			    if (leftCell.FirstDestroyableChip != this && leftCell.FirstDestroyableChip.CouldDestroyByBonusSpread && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, leftCell))
			    {
				    score += leftCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    Cell upCell = fromCell.Container.GetCell(fromCell.Pos.Up, true);
		    if (upCell != null && upCell.FirstDestroyableChip != null)
		    {
			    if (upCell.FirstDestroyableChip != this && upCell.FirstDestroyableChip.CouldDestroyByBonusSpread && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, upCell))
			    {
				    score += upCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    Cell rightCell = fromCell.Container.GetCell(fromCell.Pos.Right, true);
		    if (rightCell != null && rightCell.FirstDestroyableChip != null)
		    {
			    if (rightCell.FirstDestroyableChip != this && rightCell.FirstDestroyableChip.CouldDestroyByBonusSpread && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, rightCell))
			    {
				    score += rightCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    Cell downCell = fromCell.Container.GetCell(fromCell.Pos.Down, true);
		    if (downCell != null && downCell.FirstDestroyableChip != null)
		    {
			    if (downCell.FirstDestroyableChip != this && downCell.FirstDestroyableChip.CouldDestroyByBonusSpread && !global::IxneLix.Common.Game.Cell.IsPreStraightCellBlockByWall(Cell, downCell))
			    {
				    score += downCell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade), false);
			    }
		    }
		    return score;
	    }

	    #endregion

	    #region OnBoardCell

		/// <summary>
		/// Empty callbacks; the Cell setter calls OnAddToCell with each assigned value.
		/// </summary>
		public void OnAddToCell(ICell cell)
	    {

	    }

	    public void OnRemoveFromCell(ICell cell)
	    {
			
	    }

	    public void OnCellStateChange(eCellState state)
	    {
		    
	    }

	    public virtual void OnSettlement()
	    {
			
	    }

	    #endregion

		/// <summary>
		/// Explicit interface implementation exposing the chip data through ICellChip.
		/// </summary>
		IxneLix.Common.Config.PBChip ICellChip.Data { get { return Data; } }
	}
}
