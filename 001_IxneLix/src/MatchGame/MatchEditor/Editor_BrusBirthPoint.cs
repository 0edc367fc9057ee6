/*
 * Level editor brush that, through EditorLevelDataMgr, places its tool chip on grid cells when the
 * left button is pressed or dragged, and removes it with the right button. The chip is captured
 * from Chip_Tool when the brush is selected, so a later change to Chip_Tool takes effect only
 * after reselection. Deselecting the brush hides the gravity display.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
namespace MatchGame.MatchEditor
{
    public class Editor_BrusBirthPoint : EditorBrush
    {
        PBChip _chip;

        public override void OnSelected()
        {
            // Cached here, so every placement uses the chip that was active at selection time.
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // The false argument is passed to Place the same way for both press and drag
                // events.
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip,false);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void DrawArea(Vector2 gridIndex)
        {
            // Highlights the single cell under the cursor.
            MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawBrushArea(gridIndex, null, 1);
        }
        
        public override void OnUnSelected()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().ShowGravity(false);
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }
    }
}
