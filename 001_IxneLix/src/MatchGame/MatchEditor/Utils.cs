/*
 * Small board helpers of the editor: the rotation and tint of a gravity or portal arrow for a side
 * (the arrow art points down, so Side_Bottom is 0 degrees and the angle turns counter-clockwise),
 * and the cell at a position.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public static class Utils
    {
        public static float GetAngleBySide(ESide side)
        {
            switch (side)
            {
                case ESide.Side_BottomRight: return 45f;
                case ESide.Side_Right: return 90f;
                case ESide.Side_TopRight: return 135f;
                case ESide.Side_Top: return 180f;
                case ESide.Side_TopLeft: return 225f;
                case ESide.Side_Left: return 270f;
                case ESide.Side_BottomLeft: return 315f;
                default: return 0f;
            }
        }

        /// <summary>
        /// Straight down keeps the art's own colour; each other side has a colour of its own.
        /// </summary>
        public static Color GetColorBySide(ESide side)
        {
            switch (side)
            {
                case ESide.Side_Right: return Color.green;
                case ESide.Side_Top: return Color.red;
                case ESide.Side_Left: return new Color(1f, 0.92f, 0.016f);
                case ESide.Side_BottomRight:
                case ESide.Side_BottomLeft: return new Color(0f, 1f, 1f);
                case ESide.Side_TopRight:
                case ESide.Side_TopLeft: return new Color(1f, 0f, 1f);
                default: return Color.white;
            }
        }

        public static Cell GetCell(List<Cell> cells, PBCellPos pos)
        {
            if (cells == null || pos == null)
            {
                return null;
            }
            for (int i = 0; i < cells.Count; i++)
            {
                PBCellPos p = cells[i].cell_pos;
                if (p != null && p.x == pos.x && p.y == pos.y)
                {
                    return cells[i];
                }
            }
            return null;
        }
    }
}
