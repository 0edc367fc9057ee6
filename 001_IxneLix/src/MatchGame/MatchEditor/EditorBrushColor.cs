/*
 * Paints the tool chip with the left button and removes it with the right button, on both press
 * and drag. Placement goes through the full Place overload with three extra arguments given
 * explicitly. Any other button returns at once.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushColor : EditorBrush
    {
        /// <summary>
        /// Set only in OnSelected, so it is null until the brush has been selected once.
        /// </summary>
        private PBChip _chip;

        public EditorBrushColor()
        {
        }

        public override void OnSelected()
        {
            this._chip = this.Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (eEditorSimulateMouseButton.Left == evt)
            {
                // The extra arguments false, -1 and false are passed in full and are the same on
                // press and drag, so both paths place the chip the same way.
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, this._chip, false, -1, false);
            }
            else
            {
                if (eEditorSimulateMouseButton.Right != evt)
                {
                    // A middle or any other button leaves the grid untouched.
                    return;
                }
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, this._chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (eEditorSimulateMouseButton.Left == evt)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, this._chip, false, -1, false);
            }
            else
            {
                if (eEditorSimulateMouseButton.Right != evt)
                {
                    return;
                }
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, this._chip);
            }
        }

        /// <summary>
        /// Nothing happens on release, so each cell is final once its call returns.
        /// </summary>
        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }
    }
}
