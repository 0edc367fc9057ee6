/*
 * Left-button presses and drags place the tool chip cell by cell, and right-button presses and
 * drags remove it. It reads Chip_Tool again at each press, so the chip can change between strokes
 * without selecting the brush again.
 */
using DisplayResolution;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorBrushCollection : EditorBrush
    {
        PBChip _chip;

        public EditorBrushCollection()
        {
        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // The chip is read again at each press, and that value holds for the whole drag,
            // because MouseUpdate uses the cached _chip.
            _chip = Chip_Tool;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, UnityEngine.Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // The drag repeats the press action on each cell reported, so one stroke can paint
                // or clear a line of cells.
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        /// <summary>
        /// Release does nothing, so no step runs after a stroke ends.
        /// </summary>
        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, UnityEngine.Vector2 mousePosition)
        {

        }
    }
}
