/*
 * Adds and deselects cameras through CameraMgr instead of editing cells. A left press creates a
 * camera at the clicked cell only while CameraMgr has no current camera, and a right press or
 * leaving this brush deselects it. Drag and release do nothing, and DrawArea is left empty so no
 * cell footprint is drawn.
 */
using IxneLix;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushCamera : EditorBrush
    {

        /// <summary>
        /// Nine spots in a 3 by 3 grid around a cell, ordered column by column starting from the
        /// left-top spot.
        /// </summary>
        private enum eCameraPosInGrid
        {
            LeftTop = 0,
            LeftMiddle,
            LeftBottom,
            CenterTop,
            CenterMiddle,
            CenterBottom,
            RightTop,
            RightMiddle,
            RightBottom,
        }

        public EditorBrushCamera()
        {
        }


        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (SingletonBase<CameraMgr>.GetInstance().currentCamera == null)
                {
                    SingletonBase<CameraMgr>.GetInstance().AddNewCamera(x, y);
                }
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<CameraMgr>.GetInstance().UnSelect();
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {

        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void OnUnSelected()
        {
            SingletonBase<CameraMgr>.GetInstance().UnSelect();
        }

        public override void DrawArea(Vector2 gridIndex)
        {

        }

        /// <summary>
        /// Returns CenterMiddle for any input.
        /// </summary>
        private EditorBrushCamera.eCameraPosInGrid CalcMouseGridPos(int x, int y, Vector2 mousePosition)
        {
            EditorBrushCamera.eCameraPosInGrid value = EditorBrushCamera.eCameraPosInGrid.CenterMiddle;
            return value;
        }
    }
}
