/*
 * Paints the tool chip with the left button and clears it with the right button, both on press and
 * during drags. At each press it reads Chip_Tool again into _chip, which the drag then keeps
 * using.
 */
using UnityEngine;
using IxneLix.Common.Utility;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    public class EditorBrushCollectionEntry : EditorBrush
    {
        PBChip _chip;

        public EditorBrushCollectionEntry()
        {
        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Reading Chip_Tool here as well as in OnSelected means a tool swap made while this
            // brush stays selected applies from the next press.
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

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // Drag events repeat placement cell by cell with the chip taken at the press.
                // Buttons other than left and right are ignored.
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        /// <summary>
        /// Release is a no-op, so placement is complete after each cell's call.
        /// </summary>
        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }
    }
}
