/*
 * Edits one collection goal. Each targetable chip gets a toggle, and turning a toggle on loads
 * that chip's count and weight into the two input fields. The shared state is
 * EditorLevelDataMgr.select_collect: InitChipMenu preselects its chip, and OnToggleValueChange
 * replaces it with the collection found for the newly chosen chip. Confirm writes the parsed
 * values through AddCollection, and delete calls DeleteCollection. Both then hide the panel
 * registered as "CollectionSettingPanel", the same name TargetSetPanel opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class CollectionPanel : UIBase
    {
        private Transform menu_toot;
        private GameObject toggle_template;
        private Button close_btn;
        private Button enter_btn;
        private Button add_btn;
        private Button minus_btn;
        private Button delete_btn;
        private Button weightEnterBtn;
        private InputField text_input;
        private InputField weight_input;
        private Toggle _currentActiveToggle;
        /// <summary>
        /// Maps each chip id to its toggle. It is filled once in InitChipMenu and is the source
        /// GetCurrentSelect scans.
        /// </summary>
        private Dictionary<uint, Toggle> _chip_menus = new Dictionary<uint, Toggle>();
        
        void Start()
        {
            menu_toot = transform.Find("bg/chips_menu/Viewport/Content");
            toggle_template = transform.Find("bg/chips_menu/Viewport/Content/chip_template").gameObject;
            text_input = transform.Find("bg/InputField").GetComponent<InputField>();
            weight_input = transform.Find("bg/weightinput").GetComponent<InputField>();
            close_btn = transform.Find("bg/cancel_btn").GetComponent<Button>();
            enter_btn = transform.Find("bg/enter_btn").GetComponent<Button>();
            delete_btn = transform.Find("bg/delete_btn").GetComponent<Button>();
            close_btn.onClick.AddListener(OnClosePanel);
            enter_btn.onClick.AddListener(OnSure);
            delete_btn.onClick.AddListener(RemoveCollection);
            InitChipMenu();
        }

        void InitChipMenu()
        {
            foreach (var chip  in SingletonBase<EditorChipResourceMgr>.GetInstance().chip_data_Editor.Keys)
            {
                if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsTargetable(chip.chip_id))
                {
                    // Each toggle is cloned from the inactive template row, parented under the
                    // scroll content and activated. The reset scale keeps the clone at its normal
                    // size after reparenting.
                    Toggle chip_menu = GameObject.Instantiate(toggle_template).GetComponent<Toggle>();
                    chip_menu.isOn = false;
                    chip_menu.transform.SetParent(menu_toot);
                    chip_menu.transform.localScale = Vector3.one;
                    chip_menu.gameObject.SetActive(true);
                    chip_menu.name = chip.chip_id.ToString();
                    // The lambda passes this toggle and its chip id, so one shared handler can
                    // tell which chip changed.
                    chip_menu.onValueChanged.AddListener((bool value) => { OnToggleValueChange(value, chip_menu, chip.chip_id); });
                    Image icon = chip_menu.transform.Find("Background").GetComponent<Image>();
                    icon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                    _chip_menus.Add(chip.chip_id, chip_menu);
                }
            }
            // Preselects the chip of the current collection. Setting isOn fires
            // OnToggleValueChange, which looks the collection up again, and the next two lines
            // then write collect's own number and weight into the fields.
            PBCollection collect = SingletonBase<EditorLevelDataMgr>.GetInstance().select_collect;
            if (collect != null)
            {
                foreach (uint id in _chip_menus.Keys)
                {
                    if (id == collect.chip_id)
                    {
                        _chip_menus[id].isOn = true;
                        text_input.text = collect.number.ToString();
                        weight_input.text = collect.weight.ToString();
                    }
                }
            }
        }

        void OnToggleValueChange(bool value, Toggle toggle, uint chip_id)
        {
            // Only switching a toggle on does anything. Switching one off leaves select_collect
            // and the fields as they were.
            if (value)
            {
                foreach (uint key in _chip_menus.Keys)
                {
                    // The loop only checks that the toggle is one of the panel's. It then looks up
                    // the collection for chip_id.
                    if (_chip_menus[key] == toggle)
                    {
                        SingletonBase<EditorLevelDataMgr>.GetInstance().select_collect = SingletonBase<EditorLevelDataMgr>.GetInstance().GetCollection(chip_id);
                    }
                }
                // When no collection is found for the chip, the fields show the defaults: count 0
                // and weight 100.
                if (SingletonBase<EditorLevelDataMgr>.GetInstance().select_collect == null)
                {
                    text_input.text = 0.ToString();
                    weight_input.text = 100.ToString();
                }
                else
                {
                    text_input.text = SingletonBase<EditorLevelDataMgr>.GetInstance().select_collect.number.ToString();
                    weight_input.text = SingletonBase<EditorLevelDataMgr>.GetInstance().select_collect.weight.ToString();
                }
            }
        }

        void OnSure()
        {
            uint num;
            uint weight;
            // Both fields must parse as uint. Blank, negative or non-numeric text aborts silently
            // and leaves the panel open.
            if (!uint.TryParse(text_input.text, out num) || !uint.TryParse(weight_input.text, out weight))
            {
                return;
            }
            Debug.Log("num:" + num);
            Debug.Log("weight:" + weight);
            // The chip id comes from whichever toggle is on, and is 0 when none is.
            SingletonBase<EditorLevelDataMgr>.GetInstance().AddCollection(GetCurrentSelect(), num, weight, true);
            Close();
        }

        

        void RemoveCollection()
        {
            uint num = GetCurrentSelect();
            SingletonBase<EditorLevelDataMgr>.GetInstance().DeleteCollection(num);
            Close();

        }


        /// <summary>
        /// Returns the key of the last toggle found on while iterating the dictionary, or 0 if none
        /// is on.
        /// </summary>
        uint GetCurrentSelect()
        {
            uint chip_id = 0;
            foreach (uint key in _chip_menus.Keys)
            {
                if (_chip_menus[key].isOn == true)
                {
                    chip_id = key;
                }
            }
            return chip_id;
        }


        void OnClosePanel()
        {
            Close();
        }

        void Close()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("CollectionSettingPanel");
        }
    }
}
