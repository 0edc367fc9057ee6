/*
 * Paints or erases a chip with Chip_Tool and acts at most once per cell while dragging, by
 * remembering the last cell it handled. EditorBrush registers it for many obstacle-like types, and
 * it also closes the mailbox panel that EditorBrush.Selected opens. EditorBrusChampagne repeats
 * the same logic but works from a chip cached at selection time instead of Chip_Tool.
 */
using IxneLix;
using IxneLix.Common;
using IxneLix.Common.Config;
using MatchGame;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrusBlock : EditorBrush
    {
        /// <summary>
        /// Last cell acted on; MouseDown resets it so that a first update in the press cell is
        /// skipped.
        /// </summary>
        protected Pos currentmousePos;

        public EditorBrusBlock()
        {

        }

        /// <summary>
        /// A null chip leaves the current Chip_Tool unchanged.
        /// </summary>
        public override void SetChipTool(IxneLix.Common.Config.PBChip p_chip)
        {
            if (p_chip != null)
            {
                this.Chip_Tool = p_chip;
            }
        }

        public override void OnUnSelected()
        {
            if (Chip_Tool.chip_type == EChipType.CT_Mailbox)
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIMailBoxPanel", false, false);
            }
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            this.currentmousePos = new Pos(x, y);
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, this.Chip_Tool, false, -1, false);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, this.Chip_Tool);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            Pos tempPos = new Pos(x, y);
            // Staying in the same cell returns early: moving around inside cell (2,5) places once,
            // and entering (3,5) places again.
            if (this.currentmousePos.Equal(tempPos))
            {
                return;
            }

            this.currentmousePos = tempPos;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // The last argument is true for cells reached by dragging and false for the first
                // press in MouseDown.
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, this.Chip_Tool, false, -1, true);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, this.Chip_Tool);
            }
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // On release with the foam chip, the FoamSet spine layer under foamset_root is
            // re-applied once for the whole stroke.
            if (Chip_Tool.chip_type == EChipType.CT_Foam)
            {
                UtilLayer.SetEdge(Chip_Tool, ESpineType.FoamSet, DisplayResolution.GameViewUtils.foamset_root);
            }
        }

    }

    /// <summary>
    /// Uses the same drag logic as the base but places and removes the chip cached by OnSelected.
    /// MouseUp is inherited, so its foam check still reads Chip_Tool.
    /// </summary>
    public class EditorBrusChampagne : EditorBrusBlock
    {
        private PBChip _chip;

        public EditorBrusChampagne()
        {

        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void OnUnSelected()
        {
            // Checks the cached chip for the mailbox panel and then re-caches Chip_Tool.
            if (_chip.chip_type == EChipType.CT_Mailbox)
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIMailBoxPanel", false, false);
            }
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            this.currentmousePos = new Pos(x, y);
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, this._chip, false, -1, false);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, this._chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            Pos tempPos = new Pos(x, y);
            if (this.currentmousePos.Equal(tempPos))
            {
                return;
            }

            this.currentmousePos = tempPos;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, this._chip, false, -1, true);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, this._chip);
            }
        }

    }
}
