/*
 * Paints or erases one chip kind cell by cell. A left press or left drag calls
 * EditorLevelDataMgr.Place at each reported cell, and a right press or drag calls Remove. The chip
 * is cached when the brush is selected, and the release does nothing.
 */
using IxneLix;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushArea : EditorBrush
    {
        private PBChip _chip;

        public EditorBrushArea()
        {
        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false, -1, false);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        /// <summary>
        /// Unlike EditorBrusBlock there is no same-cell check, so Place or Remove runs on every
        /// update, even while the pointer stays in one cell.
        /// </summary>
        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false, -1, false);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {

        }

        public override void Pause()
        {
        }

        public override void Resume()
        {

        }

    }
}
