/*
 * Duck path tiles: only the last tile overrides the base direction so that it turns toward the
 * adjacent bathtub, and OnStart picks a straight or corner skin from the resulting direction.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
    public class DisplayDuckPath : DisplayPathChip
    {
        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);
            
            ChipPathBase path = chip as ChipPathBase;
            if (path.IsLast)
            {
                var pos = path.Cell.Pos;
                if (path.Count == 1)
                {
                    _Direction = GetDirection(pos, GetBathtubPos(pos));    
                }
                else
                {
                    _Direction = GetDirection(path.Prev.Cell.Pos, pos, GetBathtubPos(pos));    
                }
            }
        }

        private Position GetBathtubPos(Position pos)
        {
            var board = LevelController.Inst.Level.ChessBoard;
            // sBathtubPosOffsets locates the bathtub cell, while the same index in sBathubPoss
            // gives the position returned for the direction.
            for (int i = 0; i < ChipDuck.sBathtubPosOffsets.Length; ++i)
            {
                var tubCell = board.GetCell(pos + ChipDuck.sBathtubPosOffsets[i]);
                if (tubCell != null && tubCell.GetChipByType(EChipType.CT_Bathtub) != null)
                {
                    return pos + ChipDuck.sBathubPoss[i];
                }
            }

            return new Position();
        }
        public override void OnStart()
        {
            base.OnStart();

            // Straight directions have values 1 to 4 and corners 13 to 42, so a value below 10
            // picks the straight skin.
            SetSkin((int)_Direction < 10 ? "duck_path_01" : "duck_path_02");
        }
    }
}
