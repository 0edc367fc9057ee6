/*
 * Collect-grid chip: when the top destroyable chip of its cell is a colour chip of the grid's own
 * colour, that cell is destroyed as a collection and the level goal is credited with this grid at
 * the cell's position. Once the goal stops accepting this grid, every chip on the board with the
 * same ChipId is destroyed.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipCollectGrid : ChipBase
    {
        public ChipCollectGrid(PBChip data, int grade)
            : base(data, grade)
        {
        }

        public void OnCollect()
        {
            // A different colour, a non-colour chip or no destroyable chip leaves both the grid
            // and its cell untouched.
            if (Cell.HasDestroyableChips && Cell.FirstDestroyableChip.ChipType == EChipType.CT_Color && Cell.FirstDestroyableChip.Color == Color)
            {
                var param = new CellDestroyParam(eCellDestroyType.Collect)
                {
                    DamageUnder = false,
                    IgnoreEnergy = true
                };
                Cell.Destroy(param, true);
                if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsCanCollect(this))
                {
                    GameSingletonBase<LevelController>.Inst.Level.LevelGoal.Collect(this, Cell.Pos);

                    // The goal is checked again after crediting, so the grid that fills the goal
                    // also clears every remaining grid with this id.
                    if (!GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsCanCollect(this))
                    {
                        RemoveCollectGrids();
                    }
                }
            }
        }

        public void RemoveCollectGrids()
        {
            var cells = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Cells;

            var param = new CellDestroyParam(eCellDestroyType.Other)
            {
                DamageUnder = false,
                IgnoreEnergy = true
            };

            for (int i = 0; i < cells.Length; i++)
            {
                var cell = cells[i];
                var chipBase = cell.GetChipById(ChipId);
                if (chipBase != null)
                {
                    chipBase.Destroy(param, null);
                }
            }
        }
    }
}
