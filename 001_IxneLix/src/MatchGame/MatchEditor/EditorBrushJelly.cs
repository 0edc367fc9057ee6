/*
 * A block brush whose drag events are dropped while the pointer stays on the same cell, so one
 * cell is not processed again and again during a drag.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushJelly : EditorBrusBlock
    {
        public EditorBrushJelly()
        {
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            base.MouseDown(evt, x, y, mousePosition);
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            base.MouseUp(evt, x, y, mousePosition);
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            Pos p = new Pos(x, y);
            // currentmousePos is inherited. When it equals this cell, the base drag step is
            // skipped. For example, two drag events on (3,4) in a row call the base only for the
            // first, if the base has already recorded (3,4).
            if (currentmousePos.Equal(p))
            {
                return;
            }
            base.MouseUpdate(evt, x, y, mousePosition);
        }
    }
}
