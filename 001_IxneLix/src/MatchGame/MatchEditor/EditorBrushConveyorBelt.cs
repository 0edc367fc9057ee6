/*
 * Conveyor belts are laid by pressing and dragging the left button, with a true flag for the first
 * cell and false for later cells. After release, one update pass over the belt runs. Removal
 * happens only on a right-button press.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushConveyorBelt : EditorBrush
    {
        PBChip _chip;

        public EditorBrushConveyorBelt()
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
                // True marks the first cell of a stroke, while drag calls pass false, so the
                // manager can tell a new belt from a continuation.
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceConveyorBelt(x, y, _chip, true);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveConveyorBelt(x, y, _chip);
            }
        }

        /// <summary>
        /// Only left drags extend the belt. A right drag removes nothing beyond the pressed cell.
        /// </summary>
        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceConveyorBelt(x, y, _chip, false);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Runs for any button, so the belt data is updated after removals as well as after
            // placements.
            SingletonBase<EditorLevelDataMgr>.GetInstance().UpdateConveyorBelt(_chip);
        }
    }
}
