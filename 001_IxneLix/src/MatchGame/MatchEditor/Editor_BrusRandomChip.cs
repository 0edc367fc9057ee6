/*
 * Places or removes the selected random or initial-group chip; EditorBrush registers it for both
 * CT_InitRandom and CT_InitGroup. The press and each drag update first check
 * EditorRandomChipManager, and while its m_selectgroup is null or empty the brush does nothing, so
 * a group must be chosen there before painting. Once a group is chosen, a left button places the
 * chip cached at selection and a right button removes it.
 */
using System;
using IxneLix;
using IxneLix.Common.Config;
using MatchGame;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class Editor_BrusRandomChip : EditorBrush
    {
        private PBChip _chip;

        public Editor_BrusRandomChip()
        {
        }

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // The null test comes first so that Count is read only on an existing collection.
            if (SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup == null ||
                SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup.Count < 1)
            {
                return;
            }

            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false, -1, false);
            }

            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup == null ||
                SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup.Count < 1)
            {
                return;
            }

            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false, -1, false);
            }

            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        /// <summary>
        /// Overridden as empty, so leaving this brush changes nothing in EditorRandomChipManager.
        /// </summary>
        public override void OnUnSelected()
        {
        }

        public override void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }
    }
}
