/*
 * The movable chips of one cell and how far they have fallen into it. Chips that can fall join the
 * process when they enter the cell and leave it with them; FallingFrom hands the speed of the cell
 * they came from on, so a column keeps accelerating as it drops cell by cell.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class CellFallingProcess : ICellFallingProcess
    {
        private readonly List<ICellChip> _chips = new List<ICellChip>();

        public bool HasChips { get { return _chips.Count > 0; } }

        public ICellChip[] Chips { get { return _chips.ToArray(); } }

        public ICellFallingParam Param { get; set; }

        public int Speed { get; set; }
        public int LastSpeed { get; set; }
        public int LastAcceleration { get; set; }

        public ICellFallingProcess PreFalling { get; set; }

        public ICellFallingProcess NextFalling { get; set; }

        public int FallingDist { get; set; }

        public int FallingOverDist { get; set; }

        public float CompletedPercent { get; set; }

        public bool IsCompleted { get; set; }

        public void Add(ICellChip chip)
        {
            if (!_chips.Contains(chip))
            {
                _chips.Add(chip);
            }
        }

        public void Remove(ICellChip chip)
        {
            _chips.Remove(chip);
        }

        public void FallingFrom(ICellFallingProcess falling, bool diagonal)
        {
            Speed = falling.Speed;
            LastSpeed = falling.Speed;
            Param = falling.Param;
            FallingOverDist = falling.FallingOverDist;
            IsCompleted = false;
            PreFalling = falling;
            falling.NextFalling = this;
            falling.ResetFallingState();
        }

        public void ResetFallingState()
        {
            LastSpeed = Speed;
            Speed = 0;
            LastAcceleration = 0;
            FallingDist = 0;
            FallingOverDist = 0;
            CompletedPercent = 0;
            IsCompleted = false;
            Param = null;
            if (PreFalling != null && PreFalling.NextFalling == this)
            {
                PreFalling.NextFalling = null;
            }
            PreFalling = null;
        }
    }
}
