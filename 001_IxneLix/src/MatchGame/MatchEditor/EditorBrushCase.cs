/*
 * Places and removes multi-cell case chips whose size is fixed per instance, such as the 1 by 2, 2
 * by 2 and 2 by 1 brushes registered in EditorBrush. A left press or drag calls PlaceCase and a
 * right press or drag calls RemoveCase, each with the cell under the pointer and the stored width
 * and height.
 */
using IxneLix;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushCase : EditorBrush
    {
        private PBChip _chip;

        private int _width;

        private int _height;

        public EditorBrushCase(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Re-reads Chip_Tool on every press, so a chip swapped in after selection is used from
            // the next press on; MouseUpdate reuses the value read here.
            _chip = Chip_Tool;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceCase(x, y, _width, _height, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveCase(x, y, _width, _height, _chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceCase(x, y, _width, _height, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveCase(x, y, _width, _height, _chip);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {

        }

        /// <summary>
        /// Draws a width by height preview with the cached chip, for example 2 by 1 for CT_Case2x1.
        /// </summary>
        public override void DrawArea(Vector2 gridIndex)
        {
            MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawBrushArea(gridIndex, this._chip, this._width, this._height);
        }
    }
}
