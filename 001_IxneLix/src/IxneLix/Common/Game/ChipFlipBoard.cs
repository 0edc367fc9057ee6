/*
 * Flip board obstacle that alternates between side A, which releases its blocks, and side B, which
 * blocks. It starts on B when its data has a direction set. On side B it registers itself as a
 * match, move, swap, rainbow-select and destroy blocker on its cell, and side A removes those
 * registrations. Its handler flips the side on every third step while the cell is visible, then
 * reports the change through OnSideChanged once the cell is Filled or Paused.
 */
using System;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipFlipBoard : ChipBase, ICellChipObstacles, ICheckStable
    {
	    #region Member

	    public enum eSide
	    {
		    A = 0,
		    B = 4,
	    }

	    public ChipFlipBoard(PBChip data, int grade) : base(data, grade)
	    {
		    Side = Data.direction == default(ESide) ? eSide.A : eSide.B;
	    }

	    #endregion

	    public event Action<eSide, int> OnSideChanged;
	    
	    public eSide Side { get; private set; }

	    /// <summary>
	    /// SetFlip touches Cell, so the chip must already be in a cell when Setup runs.
	    /// </summary>
	    public override bool Setup()
	    {
		    SetFlip();
		    return base.Setup();
	    }

	    private void SetFlip()
	    {
		    if (Side == eSide.A)
		    {
			    SetFlipA();
		    }
		    else
		    {
			    SetFlipB();
		    }
	    }

	    private void SetFlipA()
	    {
		    Cell.RemoveBlockMatchChip(this);
		    Cell.RemoveBlockMoveChip(this);
		    Cell.RemoveBlockSwapChip(this);
		    Cell.RemoveBlockRainbowSelectChip(this);
		    Cell.RemoveBlockDestroyChip(this);
	    }

	    private void SetFlipB()
	    {
		    Cell.AddBlockMatchChip(this);
		    Cell.AddBlockMoveChip(this);
		    Cell.AddBlockSwapChip(this);
		    Cell.AddBlockRainbowSelectChip(this);
		    Cell.AddBlockDestroyChip(this);
	    }

	    #region Property

	    /// <summary>
	    /// Fixed false regardless of data; the blocking on side B comes from the explicit
	    /// registrations in SetFlipB.
	    /// </summary>
	    public override bool CouldBlockMatch
	    {
			get { return false; }
	    }

	    public override bool CouldBlockMove
	    {
		    get { return false; }
	    }

	    public override bool CouldBlockSwap
	    {
		    get { return false; }
	    }

	    public override bool CouldBlockRainbowSelect
	    {
		    get { return false; }
	    }
	    
	    #endregion

	    #region ICheckStable
	    
	    public bool IsStable()
	    {
		    return true;
	    }

	    #endregion

	    #region ICellChipObstacles
	    
	    public bool OnHandle()
	    {
		    if (GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Camera
			    .ContainPos(Cell.Pos))
		    {
			    uint step = GameSingletonBase<LevelController>.Inst.Level.LevelGoal.Steps;
			    // Example: steps 3, 6 and 9 flip the board; steps 0, 4 and 5 leave it and return
			    // false.
			    if (step > 0 && step % 3 == 0)
			    {
				    eCellState state = Cell.State;
				    if (Side == eSide.A)
				    {
					    Side = eSide.B;
				    }
				    else
				    {
					    Side = eSide.A;
				    }
				    SetFlip();

				    if (state == eCellState.Filled || state == eCellState.Pause)
				    {
					    if (OnSideChanged != null)
					    {
						    OnSideChanged(Side, 10);
					    }
				    }
				    else
				    {
					    // Declared before the lambda so the per-frame action can remove itself
					    // once the cell reaches Filled or Pause, which is when listeners are told.
					    IFrameActionIndex action = null;
					    action = GameSingletonBase<FrameSchedule>.Inst.RegisterAction(eFrameActionPriority.Other, () =>
					    {
						    if (Cell.State == eCellState.Filled || Cell.State == eCellState.Pause)
						    {
							    GameSingletonBase<FrameSchedule>.Inst.RemoveAction(action);
							    if (OnSideChanged != null)
							    {
								    OnSideChanged(Side, 10);
							    }
						    }
					    });
				    }
				    return true;
			    }
		    }
		    return false;
	    }
	    
	    #endregion
    }
}
