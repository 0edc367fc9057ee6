/*
 * Draws paths by pressing the left button and dragging. Drag steps extend the path only if the
 * initial PlacePathGroup call returned true, and release calls UpDataPathGroup for that stroke. A
 * right click removes a path at the cell where the mouse is released. Red-carpet paths then get
 * their spine edges rebuilt, whatever the button.
 */
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using DisplayResolution;

namespace MatchGame.MatchEditor
{
    public class EditorBrusPathGroup : EditorBrush
    {
        PBChip _chip;

        public EditorBrusPathGroup()
        {
        }
        /// <summary>
        /// Holds the result of the last left press. A right press does not change it, and release
        /// does not reset it.
        /// </summary>
        bool isPlaced = false;

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {           
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // The result decides whether the drag and release steps below act for this stroke.
                isPlaced = SingletonBase<EditorLevelDataMgr>.GetInstance().PlacePathGroup(x, y, _chip);

            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (isPlaced)
                {
                    // The false flag separates continuation cells from the starting cell placed at
                    // press time.
                    SingletonBase<EditorLevelDataMgr>.GetInstance().PlacePathGroup(x, y, _chip, false);
                }
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (isPlaced)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().UpDataPathGroup(_chip);
                }
                    
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                // Removal uses the release cell, not the pressed cell.
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemovePathGroup(x, y, _chip);
            }

            // The check uses the current Chip_Tool rather than the cached _chip, so it follows
            // whichever tool is active now.
            if (Chip_Tool.chip_type == EChipType.CT_RedCarpetPath)
            {
                UtilLayer.SetEdge(_chip, ESpineType.RedCarpetSet, GameViewUtils.redcarpet_root);
            }
           
        }

    }

}
