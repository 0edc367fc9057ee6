/*
 * Level editor brush that edits per-cell gravity through EditorLevelDataMgr and turns the gravity
 * display on when selected. The left button sets a cell's side to Side_None and the right button
 * sets it to Side_Bottom. The third argument to SetGravity is true only for left-button drags, and
 * false for a left press and for all right-button events.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
namespace MatchGame.MatchEditor
{
    public class Editor_BrusGravity : EditorBrush
    {
        public override void OnSelected()
        {
            // The brush has no OnUnSelected override, so turning the display off is left to other
            // brushes, such as the birth point ones.
            SingletonBase<EditorLevelDataMgr>.GetInstance().ShowGravity(true);
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x,y,false, ESide.Side_None);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, false, ESide.Side_Bottom);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // Passing true here, where a left press passes false, is the only difference
                // between the press and drag handlers.
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, true, ESide.Side_None);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, false, ESide.Side_Bottom);
            }
        }

        public override void DrawArea(Vector2 gridIndex)
        {
            // Highlights the single cell under the cursor.
            MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawBrushArea(gridIndex, null, 1);
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }
    }
}
