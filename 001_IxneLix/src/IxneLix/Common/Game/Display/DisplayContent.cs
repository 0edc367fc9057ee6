/*
 * Registry that lives for the scene. It maps logical chips to their display chips and board
 * positions to cell and cell-edge display objects, and display classes use it to find the object
 * behind a chip or cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplayContent : SingletonDestroyOnLoad<DisplayContent>
    {
        private Dictionary<ICellChip, DisplayChip> _chipObjs = new Dictionary<ICellChip, DisplayChip>();
        private Dictionary<Position, DisplayCell> _cellObjs = new Dictionary<Position, DisplayCell>();
        private Dictionary<Position, DisplayCell> _cellEdgeObjs = new Dictionary<Position, DisplayCell>();

        public DisplayChip GetChipObj(ICellChip chip)
        {
            DisplayChip obj;
            // Lookups of unknown keys return null rather than throwing.
            if (_chipObjs.TryGetValue(chip, out obj))
                return obj;
            return null;
        }

        public void AddChipObj(ICellChip chip, DisplayChip chipObj)
        {
            // Assigning through the indexer replaces an earlier display for the same chip. The
            // cell methods use Add, which throws ArgumentException on a duplicate position.
            _chipObjs[chip] = chipObj;
        }

        public void RemoveChipObj(ICellChip chip)
        {
            _chipObjs.Remove(chip);
        }

        public void AddCellObj(Position pos, DisplayCell cell)
        {
            _cellObjs.Add(pos, cell);
        }

        public DisplayCell GetCellObj(Position pos)
        {
            DisplayCell cell;

            if (_cellObjs.TryGetValue(pos, out cell))
                return cell;

            return null;
        }

        public void AddCellEdgeObj(Position pos, DisplayCell cell)
        {
            _cellEdgeObjs.Add(pos, cell);
        }

        public DisplayCell GetCellEdgeObj(Position pos)
        {
            DisplayCell cell;

            if (_cellEdgeObjs.TryGetValue(pos, out cell))
                return cell;

            return null;
        }
    }
}
