/*
 * Layer and birth-point rules of the editor's board.
 * - IsMutex / IsFill read the chip group table (PBChipsManager.GroupLayerMap, config "chips_group"):
 *   two groups marked 1 there share a cell layer, so one cell cannot hold both.
 * - SetEdge redraws one kind of board outline (edges, foam, jelly, red carpet) on the grid view.
 * - SetCellsFromBirthPoint works out which birth points feed each cell: from every birth cell the
 *   falling path goes cell by cell along each cell's gravity side, through a portal to its exit,
 *   until it leaves the board or comes back to a cell already on the path.
 * - g_level_path / g_level_name: the folder and id of the level file last written by LevelData.
 */
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class UtilLayer : SingletonBase<UtilLayer>
    {
        public static string g_level_path = string.Empty;
        public static string g_level_name = string.Empty;

        public static void SetEdge(PBChip chip, ESpineType type, string root)
        {
            MonoBehaviourSingle<EditorGridSet>.GetInstance().SetEdges(chip, type, root);
        }

        public bool IsMutex(uint group, uint otherGroup)
        {
            int[,] map = PBChipsManager.GetInstance().GroupLayerMap;
            if (group >= map.GetLength(0) || otherGroup >= map.GetLength(1))
            {
                return false;
            }
            return map[group, otherGroup] == 1;
        }

        /// <summary>
        /// True when a chip of the group can still go into a cell whose filled groups are given.
        /// </summary>
        public bool IsFill(List<int> filledGroups, int group)
        {
            for (int i = 0; i < filledGroups.Count; i++)
            {
                if (IsMutex((uint)filledGroups[i], (uint)group))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills each cell's drop_point with the birth patterns that reach it: a plain birth point
        /// (CT_BirthPoint) stands for the level's default pattern, a weighted or looping one for
        /// itself. With logUnreached, each cell that nothing reaches is logged.
        /// </summary>
        public void SetCellsFromBirthPoint(List<Cell> cells, PBBirthPattern defaultPattern, bool logUnreached = true)
        {
            if (cells == null)
            {
                return;
            }
            Dictionary<long, Cell> byPos = new Dictionary<long, Cell>();
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].drop_point = new List<PBBirthPattern>();
                if (cells[i].cell_pos != null)
                {
                    byPos[Key(cells[i].cell_pos.x, cells[i].cell_pos.y)] = cells[i];
                }
            }

            for (int i = 0; i < cells.Count; i++)
            {
                Cell birth = cells[i];
                if (birth.birth_point == null || birth.cell_pos == null)
                {
                    continue;
                }
                PBBirthPattern pattern = birth.birth_point.pattern_type == EChipType.CT_BirthPoint && defaultPattern != null
                    ? defaultPattern : birth.birth_point;
                HashSet<Cell> path = new HashSet<Cell>();
                Cell cur = birth;
                while (cur != null && path.Add(cur))
                {
                    if (!cur.drop_point.Contains(pattern))
                    {
                        cur.drop_point.Add(pattern);
                    }
                    cur = NextCell(cur, byPos);
                }
            }

            if (logUnreached)
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    if (cells[i].drop_point.Count == 0 && cells[i].cell_pos != null)
                    {
                        Debug.LogWarning(string.Format("no birth point reaches cell ({0},{1})", cells[i].cell_pos.x, cells[i].cell_pos.y));
                    }
                }
            }
        }

        private static Cell NextCell(Cell cell, Dictionary<long, Cell> byPos)
        {
            Cell next;
            if (cell.teleporter != null)
            {
                return byPos.TryGetValue(Key(cell.teleporter.x, cell.teleporter.y), out next) ? next : null;
            }
            int dx = 0;
            int dy = 0;
            switch (cell.gravity_side)
            {
                case ESide.Side_Bottom: dy = -1; break;
                case ESide.Side_Top: dy = 1; break;
                case ESide.Side_Left: dx = -1; break;
                case ESide.Side_Right: dx = 1; break;
                case ESide.Side_BottomLeft: dx = -1; dy = -1; break;
                case ESide.Side_BottomRight: dx = 1; dy = -1; break;
                case ESide.Side_TopLeft: dx = -1; dy = 1; break;
                case ESide.Side_TopRight: dx = 1; dy = 1; break;
                default: return null;
            }
            return byPos.TryGetValue(Key(cell.cell_pos.x + dx, cell.cell_pos.y + dy), out next) ? next : null;
        }

        private static long Key(int x, int y)
        {
            return ((long)x << 32) | (uint)y;
        }
    }
}
