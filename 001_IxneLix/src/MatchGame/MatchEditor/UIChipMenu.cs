/*
 * One button in the tile palette, holding a PBChip template. Start shows the template's menu icon.
 * OnSelect makes the template the current EditorBrush, and on a right click also opens the panel
 * configured for that tile id. OnSelectMouseClick opens that panel without touching the brush.
 * OnUnSelect clears the brush only if it still belongs to this button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class UIChipMenu : MonoBehaviour
    {
        /// <summary>
        /// Set from code at runtime. It must be set before Start for the icon to show; the select
        /// handlers dereference it without checks.
        /// </summary>
        [NonSerialized]
        public PBChip ChipTool;
        Image image;
        protected void Start()
        {
            image = GetComponent<Image>();
            if (ChipTool != null)
            {
                Sprite sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(ChipTool.chip_id);
                if (sprite != null)
                {
                    image.sprite = sprite;
                }
            }
        }
        public virtual void OnSelect(eEditorSimulateMouseButton evt, EditorChipMenuPanel menu, MonoBehaviour from)
        {
            EditorBrush.Selected(ChipTool.chip_type, ChipTool, image);

            if (evt == eEditorSimulateMouseButton.Right)
            {
                string tmp_uiname = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorMenuUI(ChipTool.chip_id);

                // When no panel is configured for the tile, only the brush changes.
                if (tmp_uiname == null || tmp_uiname == string.Empty)
                    return;
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI(tmp_uiname);
                return;
            }
        }
        public virtual void OnSelectMouseClick(eEditorSimulateMouseButton evt, EditorChipMenuPanel menu, MonoBehaviour from)
        {

            if (evt == eEditorSimulateMouseButton.Right)
            {
                string tmp_uiname = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorMenuUI(ChipTool.chip_id);

                if (tmp_uiname == null || tmp_uiname == string.Empty)
                    return;
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI(tmp_uiname);
                return;
            }
        }
        /// <summary>
        /// 取消选择
        /// </summary>
        public virtual void OnUnSelect(EditorChipMenuPanel menu, MonoBehaviour from)
        {
            // Both type and template reference must match, so a brush picked from another button
            // is left in place.
            if (EditorBrush.Current != null && EditorBrush.Current.BrushType == ChipTool.chip_type && EditorBrush.Current.Chip_Tool == ChipTool)
            {
                EditorBrush.ClearSelect();
            }
            // This reset happens on every unselect, even when the brush is kept.
            EditorChipMenuPanel.m_grivitytClick = 0;
        }
    }
}
