/*
 * Shows a strip of variants for multi-cell tiles. On each brush change it destroys all items. When
 * the new brush's tile is multi-cell, or is champagne or flip type, it adds one image per template
 * of the brush's type, labelled with its PBChipGrid name. A left click swaps the current brush's
 * template for that variant and records the item, and OnGUI outlines that item in white every
 * frame. m_chip_menu maps each created image to its template and is the only record used for
 * teardown.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace MatchGame.MatchEditor
{
    /// <summary>
    /// 多格子工具
    /// </summary>
    public class EditorMultiGridTool : MonoBehaviour
    {
        public Font _font;
        /// <summary>
        /// 菜单
        /// </summary>
        private Transform _menu_root;
        /// <summary>
        /// 现在选择对象
        /// </summary>
        private GameObject _currentSelect;
        /// <summary>
        /// 现在创建chip类型
        /// </summary>
        private EChipType _CurrentType;
        /// <summary>
        /// Keys are the created images; the map is cleared together with their destruction.
        /// </summary>
        private Dictionary<Image, PBChip> m_chip_menu = new Dictionary<Image, PBChip>();
        void Start()
        {
            // Unsubscribed in OnDestroy so the static event stops calling into this destroyed
            // component.
            EditorBrush.OnBrushChange += OnBrushChange;
            _menu_root = transform.Find("Viewport/Content");
        }
        void OnDestroy()
        {
            EditorBrush.OnBrushChange -= OnBrushChange;
        }
        /// <summary>
        /// 创建chip菜单
        /// </summary>
        void CreatChipMenu()
        {
            // A null or empty list creates no items, although the menu root has already been
            // activated.
            List<PBChip> chips = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipsByType(_CurrentType);
            if (chips == null || chips.Count <= 0) return;
            foreach (var chip in chips)
            {
                // Each item is named after its grid size, for example "e_2x3".
                var chip_menu = new GameObject(Enum.GetName(typeof(PBChipGrid), chip.Echipgrid)).AddComponent<Image>();

                m_chip_menu.Add(chip_menu, chip);
                chip_menu.gameObject.SetActive(true);
                chip_menu.transform.SetParent(_menu_root);
                chip_menu.transform.position = Vector3.zero;
                // SetParent keeps the world scale by default, so the local scale is reset to one
                // to match the parent.
                chip_menu.transform.localScale = Vector3.one;
                Sprite tmp_menu = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                chip_menu.sprite = tmp_menu;
                var click = chip_menu.gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry pointerDown = new EventTrigger.Entry();
                pointerDown.eventID = EventTriggerType.PointerDown;
                pointerDown.callback = new EventTrigger.TriggerEvent();
                // chip_menu is declared inside the loop, so each item's listener passes its own
                // image.
                pointerDown.callback.AddListener((evt) =>
                {
                    PointerEventData ped = evt as PointerEventData;
                    MouseEvent(ped.button, chip_menu);
                });
                click.triggers.Add(pointerDown);
                Text index = new GameObject("index", new System.Type[1] { typeof(Text) }).GetComponent<Text>();
                index.transform.SetParent(chip_menu.transform);
                index.transform.position = Vector3.zero;
                index.transform.localScale = Vector3.one;
                index.font = _font;
                index.alignment = TextAnchor.MiddleCenter;
                index.fontSize = 25;
                index.text = Enum.GetName(typeof(PBChipGrid), chip.Echipgrid);
            }
        }

        private void MouseEvent(PointerEventData.InputButton mouse, Image menu)
        {
            PBChip chip;
            // Acts only on a left click, only while the current brush's type still equals
            // _CurrentType, and only for images found in the map.
            if (mouse == PointerEventData.InputButton.Left && EditorBrush.Current.Chip_Tool.chip_type == _CurrentType && m_chip_menu.TryGetValue(menu, out chip))
            {
                EditorBrush.Current.SetChipTool(chip);
                _currentSelect = menu.gameObject;
            }
        }

        /// <summary>
        /// 笔刷改变
        /// </summary>
        /// <param name="oldbrush"></param>
        /// <param name="newburhs"></param>
        void OnBrushChange(EditorBrush oldbrush, EditorBrush newburhs)
        {
            // Items are cleared first, so a null brush or one with no template leaves an empty
            // list.
            DstroyAllMenu();
            if (newburhs == null || newburhs.Chip_Tool == null)
            {
                return;
            }
            // A 1x1 champagne or flip brush still opens the list so its other variants can be
            // picked.
            if (newburhs.Chip_Tool.Echipgrid != PBChipGrid.e_1x1 ||
                newburhs.Chip_Tool.chip_type == EChipType.CT_Champagne ||
                newburhs.Chip_Tool.chip_type == EChipType.CT_Flip)
            {
                _CurrentType = newburhs.BrushType;
                _menu_root.gameObject.SetActive(true);
                CreatChipMenu();
            }
        }
        /// <summary>
        /// 删除所有菜单
        /// </summary>
        void DstroyAllMenu()
        {
            // Destroy takes effect at the end of the frame, but Clear is immediate, so new items
            // can be added to the map in the same frame.
            if (m_chip_menu != null)
            {
                foreach (var item in m_chip_menu)
                {
                    Destroy(item.Key.gameObject);
                }
                m_chip_menu.Clear();
            }
        }

        void OnGUI()
        {
            // Once the selected item has been destroyed, Unity's null comparison returns true and
            // the outline stops.
            if (_currentSelect != null)
            {
                RectTransform rectTransform = _currentSelect.GetComponent<RectTransform>();
                Rect rect = rectTransform.rect;
                // The rect's corner is moved from local space to world space, then to screen space
                // through the editor UI camera, before the quad is drawn.
                rect.position = rectTransform.TransformPoint(rect.position);
                rect.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, rect.position);
                EditorDrawUtils.DrawQuad(rect, Color.white, true);
            }
        }
    }

}
