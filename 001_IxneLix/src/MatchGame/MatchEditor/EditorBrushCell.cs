/*
 * Left-button presses and drags place the selected tool chip on each cell the mouse covers, and
 * right-button presses and drags remove it. The chip is cached once in OnSelected and used for the
 * whole stroke. Edges are rebuilt only when the mouse is released.
 */
using UnityEngine;
using IxneLix.Common.Utility;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// OnSelected copies Chip_Tool into _chip. Changing the tool without selecting the brush again
    /// keeps painting the old chip.
    /// </summary>
    public class EditorBrushCell : EditorBrush
    {
        PBChip _chip;

        public EditorBrushCell()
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
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Runs once per stroke for any button, after every place and remove, so the edge pass
            // sees the final layout rather than each cell in turn.
            UtilLayer.SetEdge(_chip, ESpineType.Edge, DisplayResolution.GameViewUtils.cell_side_root);
        }

        public override void DrawArea(Vector2 gridIndex)
        {
            // Uses the single-cell preview overload, because this brush covers exactly one grid
            // cell.
            MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawBrushArea(gridIndex);
        }

        /// <summary>
        /// Pause and Resume are empty, so suspending the brush keeps no state and needs no cleanup.
        /// </summary>
        public override void Pause()
        {
        }

        public override void Resume()
        {
        }
    }

}
