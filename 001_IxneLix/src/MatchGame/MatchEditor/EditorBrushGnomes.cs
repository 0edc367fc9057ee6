/*
 * Lays gnome pieces by pressing and dragging the left button: a true flag marks the stroke's first
 * cell and false marks the rest. Release closes the stroke with EndPlaceGnomes. Removal happens on
 * a right-button press only.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushGnomes : EditorBrush
    {
        PBChip _chip;

        public EditorBrushGnomes()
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
                // The true flag marks the start of a stroke, and later drag cells pass false.
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceGnomes(x, y, _chip, true);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveGnomes(x, y, _chip);
            }
        }

        /// <summary>
        /// Right-button drags are ignored, so only the pressed cell is removed.
        /// </summary>
        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceGnomes(x, y, _chip, false);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Called on every release, including after a right-click removal, so each stroke ends
            // with this step.
            SingletonBase<EditorLevelDataMgr>.GetInstance().EndPlaceGnomes(_chip);
        }
    }
}
