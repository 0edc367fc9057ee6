/*
 * Three drag-style editing tools for the level grid. The copy brush reads the C and V keys on a
 * left press to copy or paste a cell, and keeps pasting while V is held as the pointer moves. The
 * link and portal brushes share one gesture. A left press records the start cell and pointer
 * position and registers DrawLine as a GL callback on EditorGridSet, and MouseUpdate moves the
 * line's end. The left release removes the callback and, unless it lands on the start cell, writes
 * the connection into EditorLevelDataMgr; a right press removes the link or portal at that cell.
 */
using System;
using IxneLix;
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// Copies and pastes whole cells through EditorLevelDataMgr, choosing the action by which key
    /// is held during a left press rather than by the mouse button alone.
    /// </summary>
    public class Editor_BrushCopy : EditorBrush
    {
        private PBChip _chip;

        public Editor_BrushCopy()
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
                // The two key checks are independent, so holding C and V together copies the cell
                // and then pastes it straight back onto the same cell.
                if (Input.GetKey(KeyCode.C) == true)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CopyCell(x, y);
                }
                if (Input.GetKey(KeyCode.V) == true)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().PasteCell(x, y);
                }
            }

            if (evt == eEditorSimulateMouseButton.Right)
            {
            }
        }

        /// <summary>
        /// Only pasting repeats here, so dragging with V held stamps the copied cell onto each cell
        /// MouseUpdate reports, while copying happens only on the press.
        /// </summary>
        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (Input.GetKey(KeyCode.V) == true)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().PasteCell(x, y);
                }
            }
        }

        /// <summary>
        /// Runs for any button release, including one that copied or pasted nothing, and re-applies
        /// the Edge spine layer for the background chip under cell_side_root.
        /// </summary>
        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Background);
            UtilLayer.SetEdge(chip, ESpineType.Edge, DisplayResolution.GameViewUtils.cell_side_root);
        }
    }

    /// <summary>
    /// Connects two cells using the chip chosen for this brush; EditorBrush registers it for
    /// CT_ConveyorBeltLink.
    /// </summary>
    public class Editor_BrushLink : EditorBrush
    {
        /// <summary>
        /// Pointer positions of the preview line: the start is fixed at the press and _endPos
        /// follows MouseUpdate.
        /// </summary>
        private Vector2 _startPos;

        private Vector2 _endPos;

        /// <summary>
        /// Grid cell of the press, used as the first end of the link on release.
        /// </summary>
        private int _startX;

        private int _startY;

        private PBChip _chip;

        public Editor_BrushLink()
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
                _startPos = mousePosition;
                // The end starts equal to the start, so the first drawn frame is a zero-length
                // line rather than one reaching back to the end of an earlier drag.
                _endPos = _startPos;
                _startX = x;
                _startY = y;

                // DrawLine keeps running through EditorGridSet until MouseUp or Cancel removes it.
                IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().AddGL(new Action(this.DrawLine));
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                PBCellPos pos = new PBCellPos();
                pos.x = x;
                pos.y = y;
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveLink(x, y, _chip);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // A new Action over the same instance and method compares equal to the one added
                // in MouseDown, which is what allows a fresh delegate to be passed here for
                // removal.
                IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().RemoveGL(new Action(this.DrawLine));

                PBCellPos pos1 = new PBCellPos();
                PBCellPos pos2 = new PBCellPos();
                pos1.x = _startX;
                pos1.y = _startY;
                pos2.x = x;
                pos2.y = y;

                // A release on the start cell, for example press and release both at (3,4), counts
                // as a plain click and places nothing; the preview has already been removed above.
                if (pos1.x == pos2.x && pos1.y == pos2.y)
                {
                    return;
                }

                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceLink(pos1, pos2, _chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                _endPos = mousePosition;
            }
        }

        /// <summary>
        /// Removes the preview callback when the gesture is aborted without a left release, so the
        /// red line does not stay on screen.
        /// </summary>
        public override void Cancel()
        {
            IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().RemoveGL(new Action(this.DrawLine));
        }

        private void DrawLine()
        {
            EditorDrawUtils.DrawLine(_startPos, _endPos, Color.red);
        }
    }

    /// <summary>
    /// Places a pair of portal chips, an entry at the press cell and an exit at the release cell,
    /// and then records the pair; EditorBrush registers it under CT_Portal.
    /// </summary>
    public class Editor_BrushPortal : EditorBrush
    {
        private Vector2 _startPos;

        private Vector2 _endPos;

        private int _startX;

        private int _startY;

        public Editor_BrushPortal()
        {
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                _startPos = mousePosition;
                _endPos = _startPos;
                _startX = x;
                _startY = y;

                IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().AddGL(new Action(this.DrawLine));
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                PBCellPos pos1 = new PBCellPos();
                pos1.x = x;
                pos1.y = y;
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemovePortal(pos1);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().RemoveGL(new Action(this.DrawLine));

                PBCellPos pos1 = new PBCellPos();
                PBCellPos pos2 = new PBCellPos();
                pos1.x = _startX;
                pos1.y = _startY;
                pos2.x = x;
                pos2.y = y;

                if (pos1.x == pos2.x && pos1.y == pos2.y)
                {
                    return;
                }

                // Each portal kind takes its group_index from the resource manager's template
                // chip, and the new chip carries only the type and that group index.
                PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                PBChip newchip = new PBChip();
                newchip.chip_type = EChipType.CT_PortalIn;
                newchip.group_index = chip.group_index;
                // The entry is placed first, and if that fails nothing else happens and no portal
                // is recorded.
                if (SingletonBase<EditorLevelDataMgr>.GetInstance().Place(pos1.x, pos1.y, newchip, true, -1, false) == true)
                {
                    chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalOut);
                    newchip.chip_type = EChipType.CT_PortalOut;
                    newchip.group_index = chip.group_index;
                    // The same newchip object is retyped to CT_PortalOut and placed at the release
                    // cell.
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().Place(pos2.x, pos2.y, newchip, true, -1, false) == true)
                    {
                        // SetPortal is reached only after both chips were placed, so this brush
                        // records a pair only when both ends are on the board.
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetPortal(pos1, pos2);
                    }
                    else
                    {
                        // Exit placement failed, so the entry placed at the start cell is removed
                        // again, using a CT_PortalIn chip with the matching group index to
                        // identify it.
                        chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                        newchip.chip_type = EChipType.CT_PortalIn;
                        newchip.group_index = chip.group_index;
                        SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(pos1.x, pos1.y, newchip);
                    }
                }
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                _endPos = mousePosition;
            }
        }

        /// <summary>
        /// Removes the preview line when the drag is aborted, in the same way as
        /// Editor_BrushLink.Cancel.
        /// </summary>
        public override void Cancel()
        {
            IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().RemoveGL(new Action(this.DrawLine));
        }

        private void DrawLine()
        {
            EditorDrawUtils.DrawLine(_startPos, _endPos, Color.red);
        }
    }
}
