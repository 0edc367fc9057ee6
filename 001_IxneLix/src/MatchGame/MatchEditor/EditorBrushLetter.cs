/*
 * Places and removes multi-cell pieces with one click each, and does nothing while dragging.
 * SetChipTool caches the chip and its footprint size in cells, and DrawArea uses that size to
 * preview the piece. Until a chip has been set, clicks and previews do nothing.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// _chip is set only through SetChipTool, unlike the other brushes that read Chip_Tool in
    /// OnSelected.
    /// </summary>
    public class EditorBrushLetter : EditorBrush
    {
        PBChip _chip;

        private int _width;

        private int _height;

        public EditorBrushLetter()
        {
        }

        public override void SetChipTool(PBChip chip)
        {
            // A null chip is ignored, so the previous chip and its footprint stay in use.
            if (chip == null)
                return;
            this._chip = chip;
            // The footprint in cells comes from the resource manager. For example, a result of
            // (2,3) gives _width 2 and _height 3 for the preview.
            Vector2Int scaleRate = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipRect(_chip);
            this._width = scaleRate.x;
            this._height = scaleRate.y;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (_chip == null)
            {
                return;
            }

            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceMultiGrid(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveMultiGrid(x, y, _chip);
            }
        }

        /// <summary>
        /// Drags are ignored, so a held button never stamps overlapping copies of a multi-cell
        /// piece.
        /// </summary>
        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void DrawArea(Vector2 gridIndex)
        {
            if (_chip == null)
            {
                return;
            }

            // Shows the whole footprint of the piece at the pointer instead of a single cell.
            MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawBrushArea(gridIndex, _chip, this._width, this._height);
        }
    }
}
