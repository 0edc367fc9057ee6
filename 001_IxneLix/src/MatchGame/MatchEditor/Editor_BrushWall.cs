/*
 * Places and removes walls on one side of a board cell, choosing the side from where the pointer
 * sits inside the cell. Only a press acts, so each click edits one wall and dragging does nothing.
 * DrawArea previews the side under the pointer by asking EditorGridSet to draw a line.
 */
using IxneLix;
using IxneLix.Common.Config;
using MatchGame;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class Editor_BrushWall : EditorBrush
    {
        private PBChip _chip;

        public Editor_BrushWall()
        {
        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Positions with no board cell are ignored, so walls go only on existing cells.
            Cell cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(x, y);
            if (cell == null)
            {
                return;
            }

            // A result of -1 means no side was chosen, and the click is ignored.
            int dir = SingletonBase<EditorLevelDataMgr>.GetInstance().GetDir(mousePosition, x, y, 0);
            if (dir == -1)
            {
                return;
            }

            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceWall(_chip, x, y, dir);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveWall(_chip, x, y, dir);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void DrawArea(Vector2 gridIndex)
        {
            // Reads the live pointer because DrawArea receives only the grid index; the cast drops
            // the z component.
            Vector2 mousePos = (Vector2)Input.mousePosition;
            Cell cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell((int)gridIndex.x, (int)gridIndex.y);
            if (cell != null)
            {
                int dir = SingletonBase<EditorLevelDataMgr>.GetInstance().GetDir(mousePos, (int)gridIndex.x, (int)gridIndex.y, 0);
                IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawLine(dir, gridIndex);
            }
        }
    }
}
