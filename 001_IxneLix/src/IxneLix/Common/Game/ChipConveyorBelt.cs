/*
 * Conveyor belt chip that moves every non-belt chip one step along its path each time its obstacle
 * handler runs. Setup links the tail of this path to another belt path when the last cell names a
 * translate position. The handler lifts all chips off every path cell and locks those cells, then
 * drops each cell's chips into its next cell and raises a begin-move event. After the move frames
 * it unlocks the cells and raises an end-move event.
 */
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class ChipConveyorBelt : ChipPathBase
	{
		public ChipConveyorBelt(PBChip data, int grade, PBGroupInfo groupInfo) : base(data, grade, groupInfo)
		{
			// Only the chip at Index 0 registers the handler, and that handler moves the whole
			// path.
			if (Index == 0)
			{
				SingletonDestroyOnLoad<FSMManager>.Inst.AddObstaclesHandle(OnHandle, ChipId);
			}
		}

		public override bool Setup()
		{
			if (!base.Setup())
			{
				return false;
			}
			Cell cell = Path[Path.Count - 1].Cell as Cell;
			if (cell.Data.BeltTranslatePos != null)
			{
				ChessBoard chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
				Cell cell2 = chessBoard.GetCell(chessBoard.RuntimePos(cell.Data.BeltTranslatePos), false);
				if (cell2 != null)
				{
					ChipConveyorBelt chipConveyorBelt = cell2.GetChipByType(EChipType.CT_ConveyorBelt) as ChipConveyorBelt;
					if (chipConveyorBelt != null)
					{
						LinkTwoPath(chipConveyorBelt);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true with nothing to do when there is no path, and false without moving while
		/// the belt's own cell is outside the camera.
		/// </summary>
		private bool OnHandle()
		{
			if (Path == null || Path.Count == 0)
			{
				return true;
			}
			// Check visible
			if (!GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Camera.ContainPos(this.Cell.Pos))
			{
				return false;
			}
			List<List<ICellChip>> chipss = new List<List<ICellChip>>(Path.Count);
			for (int i = 0; i < Path.Count; i++)
			{
				Cell cell = Path[i].Cell as Cell;
				List<ICellChip> chips = new List<ICellChip>();
				LinkedListNode<ICellChip> node = cell.FirstChipNode;
				while (node != null)
				{
					// Next is read before RemoveChip because removing the chip detaches its node.
					LinkedListNode<ICellChip> next = node.Next;
					if (node.Value.ChipType != EChipType.CT_ConveyorBelt)
					{
						cell.RemoveChip(node.Value);
						chips.Add(node.Value);
					}
					node = next;
				}
				chipss.Add(chips);
				cell.LockFallingBy(this.Cell as Cell);
				cell.LockSwapBy(this.Cell as Cell);
				cell.LockMatchBy(this.Cell as Cell);
			}
			// Chips are added only after every cell has been emptied; in a single pass, chips just
			// moved into the next cell would be lifted and carried again.
			List<ICell> fromCells = new List<ICell>();
			List<ICell> toCells = new List<ICell>();
			for (int i = 0; i < Path.Count; ++i)
			{
				ICell cell = Path[i].Cell;
				List<ICellChip> chips = chipss[i];
				ICell nextCell = Path[i].Next.Cell;
				for (int j = 0; j < chips.Count; ++j)
				{
					nextCell.AddChip(chips[j]);
				}
				// A cell that now holds default-layer chips counts as filled; otherwise it goes
				// back to filling.
				nextCell.EnterState(nextCell.HasDefaultLayerChips ? eCellState.Filled : eCellState.InFilling);
				fromCells.Add(cell);
				toCells.Add(nextCell);
			}
			SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellConveyorBeltBeginMove(fromCells, toCells, chipss, GameSingletonBase<FrameSchedule>.Inst.FrameCount, Match3Config.ConveyorBeltMoveFrame);
			GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
			{
				for (int i = 0; i < Path.Count; ++i)
				{
					Cell cell = Path[i].Cell as Cell;
					cell.UnLockFallingBy(this.Cell as Cell);
					cell.UnLockSwapBy(this.Cell as Cell);
					cell.UnLockMatchBy(this.Cell as Cell);
				}
				SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellConveyorBeltEndMove(fromCells, toCells);
			}, Match3Config.ConveyorBeltMoveFrame);
			return true;
		}
	}
}
