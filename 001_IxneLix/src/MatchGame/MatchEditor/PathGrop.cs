/*
 * Represents one numbered group of cells that form an ordered path for a chip, keeping each cell's
 * layer index for that chip in step with the cell's position in the list. Groups sort by group
 * number through CompareTo. AddFrist, AddLast and RemoveFirst shift or assign group_info.index on
 * the layers whose chip_id matches the given chip, and SortCell reorders cells by those stored
 * indexes. The first and last helpers read the two ends of the path.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class PathGrop : IComparable
    {
        public int group;               //路径组别
        public List<Cell> cells;

        public PathGrop()
        {
            this.cells = new List<Cell>();
        }

        /// <summary>
        /// Throws NullReferenceException when obj is null or not a PathGrop, since the as cast then
        /// yields null.
        /// </summary>
        public int CompareTo(object obj)
        {
            PathGrop so = obj as PathGrop;
            return group.CompareTo(so.group);
        }

        /// <summary>
        /// Uses the index of the first layer holding this chip; a cell without such a layer sorts
        /// as 0.
        /// </summary>
        private int GetGroupIndex(Cell cell, PBChip chip)
        {
            foreach (PBCellLayer cell_layer in cell.cell_layers)
            {
                if (cell_layer.chip_id == chip.chip_id)
                {
                    return cell_layer.group_info.index;
                }
            }

            return 0;
        }

        public void SortCell(PBChip chip)
        {
            this.cells.Sort((Comparison<Cell>)((p1, p2) => 
                this.GetGroupIndex(p1, chip).CompareTo(this.GetGroupIndex(p2, chip))));
        }

        /// <summary>
        /// After the head is dropped, each remaining matching layer index goes down by one, e.g.
        /// indexes 0,1,2 become 0,1 for the old second and third cells. The removed cell keeps its
        /// old index.
        /// </summary>
        public void RemoveFirst(PBChip chip)
        {
            if (this.cells.Count == 0)
                return;
            this.cells.RemoveAt(0);
            foreach (Cell cell in this.cells)
            {
                foreach (PBCellLayer cellLayer in cell.cell_layers)
                {
                    if (cellLayer.chip_id == chip.chip_id)
                        --cellLayer.group_info.index;
                }
            }
        }

        /// <summary>
        /// Removing the tail leaves the other indexes correct, so none are adjusted.
        /// </summary>
        public void RemoveLast(PBChip chip)
        {
            if (this.cells.Count == 0)
                return;
            this.cells.RemoveAt(this.cells.Count - 1);
        }

        /// <summary>
        /// Existing indexes move up by one before the new cell takes index 0; the new cell's
        /// matching layer gets a fresh PBGroupInfo, replacing any it had.
        /// </summary>
        public void AddFrist(Cell cell, PBChip chip)
        {
            for (int index = 0; index < this.cells.Count; ++index)
            {
                foreach (PBCellLayer cellLayer in this.cells[index].cell_layers)
                {
                    if (cellLayer.chip_id == chip.chip_id)
                        ++cellLayer.group_info.index;
                }
            }
            this.cells.Insert(0, cell);
            foreach (PBCellLayer cellLayer in cell.cell_layers)
            {
                if (cellLayer.chip_id == chip.chip_id)
                {
                    cellLayer.group_info = new PBGroupInfo();
                    cellLayer.group_info.index = 0;
                }
            }
        }

        /// <summary>
        /// The index is set after the add, so a cell appended to a 2-cell path gets index 2.
        /// </summary>
        public void AddLast(Cell cell, PBChip chip)
        {
            this.cells.Add(cell);
            foreach (PBCellLayer cellLayer in cell.cell_layers)
            {
                if (cellLayer.chip_id == chip.chip_id)
                {
                    cellLayer.group_info = new PBGroupInfo();
                    cellLayer.group_info.index = this.cells.Count - 1;
                }
            }
        }

        /// <summary>
        /// Compares the head's x and then its y; returns false for an empty path.
        /// </summary>
        public bool IsFirstPos(int x, int y)
        {
            if (this.cells.Count == 0)
                return false;
            if (this.cells[0].cell_pos.x == x) 
                return this.cells[0].cell_pos.y == y;
            return false;
        }

        public bool IsLastPos(int x, int y)
        {
            if (this.cells.Count == 0)
                return false;
            if (this.cells[this.cells.Count - 1].cell_pos.x == x) 
                return this.cells[this.cells.Count - 1].cell_pos.y == y;
            return false;
        }

        public PBCellPos GetFirstPos()
        {
            return this.cells.Count != 0 ? this.cells[0].cell_pos : (PBCellPos) null;
        }

        public PBCellPos GetLastPos()
        {
            return this.cells.Count != 0 ? this.cells[this.cells.Count - 1].cell_pos : (PBCellPos) null;
        }
    }
}
