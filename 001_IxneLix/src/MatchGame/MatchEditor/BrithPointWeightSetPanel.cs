/*
 * Edits spawn-point patterns. Each pattern is a row with a select toggle, plus a palette of icons
 * for the chips that can spawn. Start finds the child objects, sets the title from the manager's
 * brush type, builds the palette, subscribes to the manager's events, and starts a coroutine that
 * builds one row per existing pattern once the data exists. User actions go to
 * EditorBrithPointMgr, and the panel changes itself only when the matching event comes back. For
 * example, Add leads to CreatWeightPoint, then OnCreatPointWeight, then a new row. toggles and
 * parmeters are parallel lists whose positions match the manager's pattern indices.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Utility;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{

    public class BrithPointWeightSetPanel : UIBase
    {
        private Button m_AddBtn;
        private GameObject m_template;
        private Transform chips_root;
        /// <summary>
        /// Maps a chip id to its palette icon. In weight mode, icons for chips already in the
        /// selected pattern are hidden, so each chip can be added only once.
        /// </summary>
        private Dictionary<uint, GameObject> chips = new Dictionary<uint, GameObject>();
        private Button m_closeBtn;
        private Text m_title;
        public Font text_style;
        private Toggle m_special;
        /// <summary>
        /// The row that is selected now. AddChip and OnRefreshWeight write into it.
        /// </summary>
        private PatternParameter _currentParmeter;
        /// <summary>
        /// Stays null until a row is selected, and palette clicks are ignored until then.
        /// </summary>
        private Toggle _activeToggle;
        private List<Toggle> toggles = new List<Toggle>();
        private List<PatternParameter> parmeters = new List<PatternParameter>();
        void Start()
        {
            
            // The handler for client event 1004 is removed again in OnDestroy.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(1004, OnRefreshWeight);
            m_AddBtn = transform.Find("loop/pattern/Viewport/Content/Button").GetComponent<Button>();
            m_closeBtn = transform.Find("loop/close_btn").GetComponent<Button>();
            m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            chips_root = transform.Find("loop/chips");
            m_title = transform.Find("loop/Image/Text").GetComponent<Text>();
            // Any other brush type leaves the title text as it is in the prefab.
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                m_title.text = "BirthPointWeight";
            }
            else if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointLoop)
            {
                m_title.text = "BirthPointQueue";
            }
            else if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_Henhouse)
            {
                m_title.text = "Hehouse";
            }
            InitChips();
            m_AddBtn.onClick.AddListener(AddNewPattern);
            m_closeBtn.onClick.AddListener(Close);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight += OnCreatBrithPointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight += OnDeletePointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege += OnSelectChanege;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnAddChip += AddChip;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip += RemoveChip;
            // Rows are built in a coroutine because m_selectgroup may still be null when Start
            // runs.
            StartCoroutine(ReflectionDate());
        }
        public void Close()
        {
            // Shows the grid panel again before this panel is hidden by name.
            SingletonBase<EditorUIMgr>.GetInstance().ShowGridPanel(true);
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("brithpoint_weightPanel");
        }

        void AddNewPattern()
        {
            SingletonBase<EditorBrithPointMgr>.GetInstance().CreatWeightPoint();
        }

        void OnCreatBrithPointWeight(PBBirthPattern Point, bool iscreate)
        {
            // Looks the template up again if it has not been cached yet.
            if (m_template == null)
            {
               m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            }
            // The clone is parented next to the template and becomes the last child.
            GameObject t_parmeter = Instantiate(m_template, m_template.transform.parent);
            int count = m_template.transform.parent.childCount;
            // Moves the clone in front of the previously last child. For example, with 3 children
            // the clone goes from index 2 to index 1, so that last element stays at the end.
            t_parmeter.transform.SetSiblingIndex(count - 2);
            t_parmeter.SetActive(true);
            PatternParameter patternParameter = t_parmeter.AddComponent<PatternParameter>();
            patternParameter.m_del_btn = t_parmeter.transform.Find("delete_btn").GetComponent<Button>();
            // The index is set before the row is added to the list, so it equals the row's
            // position in parmeters.
            patternParameter.SetIndx(parmeters.Count);
            patternParameter.text_font = text_style;
            patternParameter.Init();
            if (Point.chips != null)
            {
                for (int i = 0; i < Point.chips.Count; i++)
                {
                    // Stored weights are cast to int for display.
                    patternParameter.SetChip(Point.chips[i].chip_id, (int)Point.chips[i].weight);

                }
            }
            Toggle t_toggle = t_parmeter.transform.Find("select_toggle").GetComponent<Toggle>();
            toggles.Add(t_toggle);
            parmeters.Add(patternParameter);
            // A new pattern selects its own row. During a reload the manager's _select_index is
            // kept. For example, loading 4 rows with _select_index 2 selects nothing for the first
            // two rows, and selects row 2 once there are 3 toggles, again when the fourth is
            // added.
            int select_index = 0;
            if (iscreate)
            {
                select_index = toggles.Count - 1;
            }
            else
            {
                select_index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
            }
            for (int i = 0; i < toggles.Count; i++)
            {
                if (i == select_index)
                {
                    toggles[i].isOn = true;
                    OnToggleClick(toggles[i], true);
                }
                else
                {
                    toggles[i].isOn = false;
                }
            }
            // The listener is attached after the selection loop, so setting isOn on this new
            // toggle there does not go through its own listener.
            t_toggle.onValueChanged.AddListener((value) => {
                OnToggleClick(t_toggle, value);
            });

        }

        #region ToggleControl


        public void OnToggleClick(Toggle t_toggle, bool value)
        {
            // Only turning a toggle on selects a row. Turning it off is ignored, so some row stays
            // selected.
            if (value)
            {
                for(int i = 0; i < toggles.Count; i++)
                {
                    if (toggles[i] == t_toggle)
                    {
                        _activeToggle = t_toggle; 
                        // The selection goes to the manager by list index. The row is marked
                        // selected only when OnSelectChanege comes back.
                        SingletonBase<EditorBrithPointMgr>.GetInstance().SelectWeightPoint(i);
                    }
                }
            } 

        }
        #endregion


        void InitChips()
        {
            // Palette icons are created only for chips that can spawn and have a menu icon. Other
            // chips are skipped.
            using (Dictionary<PBChip, List<SpineInstance>>.KeyCollection.Enumerator enumerator = SingletonBase<EditorChipResourceMgr>.GetInstance().chip_data_Editor.Keys.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBChip chip = enumerator.Current;
                    if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsBirthable(chip.chip_id))
                    {
                        Sprite sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                        if (sprite != null)
                        {
                            // A GameObject with an Image is created and named with the chip's tip
                            // name.
                            Image image = new GameObject(SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(chip.chip_id), new System.Type[]
                            {
                                typeof(UnityEngine.UI.Image)
                            }).GetComponent<UnityEngine.UI.Image>();
                            image.transform.SetParent(chips_root);
                            image.transform.localScale = Vector3.one;
                            image.sprite = sprite;
                            EventTrigger t = image.gameObject.AddComponent<EventTrigger>();
                            EventTrigger.Entry entry = new EventTrigger.Entry();
                            entry.eventID = EventTriggerType.PointerUp;
                            entry.callback = new EventTrigger.TriggerEvent();
                            // Each loop pass declares its own chip, so every icon's handler keeps
                            // its own chip id.
                            entry.callback.AddListener(delegate (BaseEventData evt) {
                                PointerEventData data = evt as PointerEventData;
                                // The cast converts by number, so the editor enum must use the
                                // same values as Unity's pointer button enum.
                                this.HandleMouse((eEditorSimulateMouseButton)data.button, chip.chip_id);
                            });
                            t.triggers.Add(entry);
                            // Add throws if the same chip id appears twice.
                            this.chips.Add(chip.chip_id, image.gameObject);
                        }
                    }
                }
            }
 
        }

        void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            if(button == eEditorSimulateMouseButton.Left)
            {
                // A left click adds the chip only while a row is selected. Other buttons do
                // nothing.
                if (_activeToggle != null)
                {
                    SingletonBase<EditorBrithPointMgr>.GetInstance().AddWeightPointChip(chip_id);
                }
            }
        }

        void OnSelectChanege(int index)
        {
            // index must be a valid position in parmeters, because the list is indexed without a
            // check.
            _currentParmeter = parmeters[index];
            for (int i = 0; i < parmeters.Count; i++)
            {
                parmeters[i].Selected(false);
                // Every row is made not editable, then only the selected row is enabled, so one
                // row at most takes edits.
                parmeters[i].canbeset = false;
            }
            _currentParmeter.Selected(true);
            _currentParmeter.canbeset = true;
            foreach (uint key in chips.Keys)
            {
                // All icons are shown first, so icons hidden for the previous row reappear before
                // the new row's chips are hidden.
                chips[key].SetActive(true);
            }
            if(SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                if (_currentParmeter != null && _currentParmeter.chips.Count > 0)
                {
                    foreach (uint key in _currentParmeter.chips.Keys)
                    {
                        // Every chip id in the pattern needs a palette icon, or this lookup
                        // throws.
                        chips[key].SetActive(false);
                    }
                }
            }
        }
        void OnDeletePointWeight(int index,EChipType type)
        {
            PatternParameter p_del = parmeters[index];
            // Deleting the selected row shows all icons again, because no pattern will hide them
            // until the next selection.
            if(p_del == _currentParmeter)
            {
                foreach (uint key in chips.Keys)
                {
                    chips[key].SetActive(true);
                }
            }
            parmeters.Remove(p_del);
            toggles.Remove(toggles[index]);
            DestroyImmediate(p_del.gameObject);
            for (int i = 0; i < parmeters.Count; i++)
            {

                // The remaining rows are renumbered to their new positions. For example, after
                // deleting row 1 of 3, the old row 2 becomes row 1.
                parmeters[i].SetIndx(i);
            }
            // The first remaining row is selected. When no rows are left, _currentParmeter still
            // points to the deleted row.
            if(toggles != null && toggles.Count > 0)
            {
                toggles[0].isOn = true;
                OnToggleClick(toggles[0], true);
            }
        }

        void AddChip(int index, uint chip_id)
        {
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                // In weight mode the icon is hidden, so the same chip cannot be added twice to the
                // pattern.
                chips[chip_id].SetActive(false);
            }
            if (_currentParmeter != null)
            {
                // New chips start with weight 100.
                _currentParmeter.SetChip(chip_id,100);
            }
        }

        void RemoveChip(int index,uint chip_id)
        {
            // The icon is shown again in every mode, and unknown ids are skipped by the
            // ContainsKey check.
            if (chips.ContainsKey(chip_id))
            {
                chips[chip_id].SetActive(true);
            }
        }

        IEnumerator ReflectionDate()
        {
            // Checks once per frame until the manager has loaded its pattern list.
            while (SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup == null)
            {
                yield return 0;
            }
            for (int i = 0; i < SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup.Count; i++)
            {
                // Rows are built with iscreate false, so the manager's existing selection is
                // restored rather than moved to the last row.
                OnCreatBrithPointWeight(SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup[i],false);
            }
            yield return 0;
        }

        void OnDestroy()
        {
            // Every handler subscribed in Start is removed, so the long-lived singleton does not
            // keep calling into a destroyed panel.
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(1004, OnRefreshWeight);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight -= OnCreatBrithPointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight -= OnDeletePointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege -= OnSelectChanege;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnAddChip -= AddChip;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip -= RemoveChip;
        }

        void OnRefreshWeight(ClientEvent p_eve)
        {
            // Uses the manager's selected index to read the level's pattern. It assumes that index
            // matches _currentParmeter.
            int index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
            PBBirthPattern Point = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[index];
            if (Point.chips != null)
            {
                for (int i = 0; i < Point.chips.Count; i++)
                {
                    // Each chip's stored weight is pushed into the selected row, so the row shows
                    // the values now held in the level data.
                    _currentParmeter.RefreshWeight(Point.chips[i].chip_id,(int)Point.chips[i].weight);
                }
            }
        }

    }
} 
