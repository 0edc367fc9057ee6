/*
 * Edits the chip patterns of the random or init-group brush in the match editor. Start finds its
 * child widgets, builds one clickable icon per birthable chip, subscribes to
 * EditorRandomChipManager events and starts a coroutine that adds one pattern row per entry of the
 * manager's selected group. Clicks go to the manager (CreatRandomChip, SelectRandomChip,
 * AddRandomChip), and the handlers for its events build rows, change selection and hide or show
 * chip icons. The parmeters and toggles lists stay in the same order, so a list index is both the
 * row's index and the manager's pattern index.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class RandomChipSetPanel : UIBase
    {
        /// <summary>
        /// Font handed to each pattern row's RandomChipParameter before its Init.
        /// </summary>
        public Font text_style;
        private Button m_AddBtn;
        private GameObject m_template;
        private Transform chips_root;
        private Button m_closeBtn;
        private Text m_title;

        /// <summary>
        /// Row chosen by the last OnSelectChanege; AddChip writes new chips into it.
        /// </summary>
        private RandomChipParameter _currentParmeter;
        /// <summary>
        /// Set by OnToggleClick when a toggle turns on; left clicks on chip icons are ignored while
        /// it is null.
        /// </summary>
        private Toggle _activeToggle;

         
        /// <summary>
        /// Chip id to its icon under chips_root, filled once by InitChips; an icon is hidden while
        /// the selected row already holds that chip.
        /// </summary>
        private Dictionary<uint, GameObject> chips = new Dictionary<uint, GameObject>();
        /// <summary>
        /// Parallel to parmeters: entry i of each belongs to the same pattern row.
        /// </summary>
        private List<Toggle> toggles = new List<Toggle>();
        
        private List<RandomChipParameter> parmeters = new List<RandomChipParameter>();


        private void Start()
        {
            // The panel prefab must contain each of these children, since Find returns null for a
            // missing one and GetComponent on it then throws.
            m_AddBtn = transform.Find("loop/pattern/Viewport/Content/Button").GetComponent<Button>();
            m_closeBtn = transform.Find("loop/close_btn").GetComponent<Button>();
            m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            chips_root = this.transform.Find("loop/chips");
            m_title = transform.Find("loop/Image/Text").GetComponent<Text>();

            // The title shows whether the manager's current brush is the init-group type or any
            // other type.
            if (EditorRandomChipManager.GetInstance()._currentBrushType==EChipType.CT_InitGroup)
            {
                m_title.text = "InitGroupChips";
            }
            else
            {
                m_title.text = "InitRandomChips";


            }
            
            
            
            // Built before the handlers are attached and before the coroutine starts, so the chips
            // dictionary is filled when AddChip or OnSelectChanege look icons up.
            InitChips();
            
            m_AddBtn.onClick.AddListener(AddNewPattern);
            m_closeBtn.onClick.AddListener(Close);
            
            // These handlers stay on the manager singleton until OnDestroy removes them.
            EditorRandomChipManager.GetInstance().OnCreatRandomChip += OnCreatRandomChip;
            EditorRandomChipManager.GetInstance().OnDeleteRandomChip += OnDeleteRandomChip;
            EditorRandomChipManager.GetInstance().OnSelectChanege += OnSelectChanege;
            EditorRandomChipManager.GetInstance().OnAddChip += AddChip;
            EditorRandomChipManager.GetInstance().OnRemoveChip += RemoveChip;
            StartCoroutine(ReflectionDate());
        }

        public void Close()
        {
            EditorUIMgr.GetInstance().HideUI("random_chipPanel");
        }

        /// <summary>
        /// Only asks the manager for a new pattern; the row is built when the manager raises
        /// OnCreatRandomChip.
        /// </summary>
        private void AddNewPattern()
        {
            EditorRandomChipManager.GetInstance().CreatRandomChip();

        }

        /// <summary>
        /// Builds one row from a PBBirthPattern: clones the hidden template, fills in its chips
        /// with their weights, appends its toggle and parameter to the parallel lists, then selects
        /// a row. iscreate true selects the new last row; false selects the manager's
        /// _select_index, as ReflectionDate does when rebuilding existing groups.
        /// </summary>
        private void OnCreatRandomChip(PBBirthPattern Point,bool iscreate)
        {
            
            // Finds the template again if this runs before Start has assigned it.
            if (m_template == null)
            {
                m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
                
            }
            
            GameObject pattern = Instantiate(m_template,m_template.transform.parent);
            int num = m_template.transform.parent.childCount;
            // Instantiate puts the clone last, and childCount counts it; index childCount-2 moves
            // it one place up, ahead of the child that was last before. Example: with 4 children
            // after cloning, the row goes to index 2 and the old last child moves to 3.
            pattern.transform.SetSiblingIndex(num-2);
            pattern.SetActive(true);
            
            RandomChipParameter t_parameter = pattern.AddComponent<RandomChipParameter>();
            t_parameter.m_del_btn = pattern.transform.Find("delete_btn").GetComponent<Button>();
            // The index is the row's position in parmeters before it is added, which matches its
            // toggle's position in toggles.
            t_parameter.SetIndx(parmeters.Count);
            t_parameter.text_font = text_style;
            t_parameter.Init();

            // A pattern without a chips list gives an empty row.
            if (Point.chips!=null)
            {
                for (int j = 0; j < Point.chips.Count; j++)
                {
                    t_parameter.SetChip(Point.chips[j].chip_id,(int)Point.chips[j].weight);
                    
                }

            }

            
            // Both lists are appended together so their indices stay aligned.
            Toggle t_toggle = pattern.transform.Find("select_toggle").GetComponent<Toggle>();
            toggles.Add(t_toggle);
            parmeters.Add(t_parameter);

            int t_selected = 0;
            if (iscreate)
            {
                t_selected = toggles.Count - 1;

            }
            else
            {
                t_selected = EditorRandomChipManager.GetInstance()._select_index;
            }
            
            
            // Turns on only the chosen toggle and calls OnToggleClick directly, which reports its
            // index to the manager. The new toggle's listener is attached after this loop, so only
            // the direct call reports it; older toggles' listeners do fire, and OnToggleClick
            // ignores false.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (i == t_selected)
                {
                    toggles[i].isOn = true;
                    OnToggleClick(toggles[i],true);

                }
                else
                {
                    toggles[i].isOn = false;
                }
            }
            // Captures the toggle rather than an index, so OnToggleClick looks up its current
            // position at click time and stays correct after earlier rows are deleted.
            t_toggle.onValueChanged.AddListener((bool value) =>
            {
                OnToggleClick(t_toggle,value);
                
            });
        }

        /// <summary>
        /// Ignores a toggle turning off; when one turns on, finds its index in toggles, makes it
        /// the active toggle and asks the manager to select that pattern index.
        /// </summary>
        public void OnToggleClick(Toggle t_toggle,bool value)
        {
            if (value)
            {
                for (int i = 0; i < toggles.Count; i++)
                {
                    if (toggles[i] == t_toggle)
                    {
                        _activeToggle = t_toggle;
                        EditorRandomChipManager.GetInstance().SelectRandomChip(i);
                        
                    }
                }   

            }
            
        }

        /// <summary>
        /// Creates one icon under chips_root for each chip in the editor chip data that is
        /// birthable and has a menu icon, named by its tip name; pointer down on an icon calls
        /// HandleMouse with that chip id. Adding a second chip with the same id throws in
        /// chips.Add.
        /// </summary>
        private void InitChips()
        {
            

            foreach (PBChip chip in EditorChipResourceMgr.GetInstance().chip_data_Editor.Keys)
            {
                if (EditorChipResourceMgr.GetInstance().IsBirthable(chip.chip_id))
                {
                    Sprite icon = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                    if(icon!=null)
                    {
                        Image image = new GameObject(EditorChipResourceMgr.GetInstance().GetEditorTipName(chip.chip_id), typeof(Image)).GetComponent<Image>();
                        // SetParent keeps the world transform by default, so the local scale is
                        // reset to one afterwards.
                        image.transform.SetParent(chips_root);
                        image.transform.localScale = Vector3.one;
                        image.sprite = icon;
                        
                        
                        
                        EventTrigger t = image.gameObject.AddComponent<EventTrigger>();  
                        EventTrigger.Entry onMouseDown = new EventTrigger.Entry();
                        onMouseDown.eventID = EventTriggerType.PointerDown;
                        onMouseDown.callback = new EventTrigger.TriggerEvent();
                        onMouseDown.callback.AddListener((BaseEventData evt) =>
                        {
                            PointerEventData e = evt as PointerEventData;
                            // Each iteration's chip is its own variable, so every icon reports its
                            // own id.
                            HandleMouse(e.button,chip.chip_id);
                        });
                        t.triggers.Add(onMouseDown);

                        chips.Add(chip.chip_id, image.gameObject);

                    }
                    
                    
                }
               
            }
            
        }
        
        /// <summary>
        /// Only the left button adds a chip, and only once some row's toggle has turned on; other
        /// buttons do nothing.
        /// </summary>
        private void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            if (button == eEditorSimulateMouseButton.LeftMouseButton)
            {

                if (_activeToggle == null)
                {
                    return;
                }
                
                EditorRandomChipManager.GetInstance().AddRandomChip(chip_id);    
                
                
                
            }
            
        }

        /// <summary>
        /// Makes row index the only selected and settable row, then shows every chip icon and hides
        /// those already in that row, so a chip is not offered twice to one pattern. An index
        /// outside parmeters throws.
        /// </summary>
        private void OnSelectChanege(int index)
        {
            _currentParmeter = parmeters[index];
            for (int i = 0; i < parmeters.Count; i++)
            {
                parmeters[i].Selected(false);
                parmeters[i].canbeset = false;

            }
            _currentParmeter.Selected(true);
            _currentParmeter.canbeset = true;

           
            foreach (uint chip in chips.Keys)
            {
                chips[chip].SetActive(true);
            }

            if (_currentParmeter != null || _currentParmeter.chips.Count>0)
            {
                foreach (uint chip in _currentParmeter.chips.Keys)
                {
                    chips[chip].SetActive(false);
                }
            }
            
            
        }

        /// <summary>
        /// Removes row index from both lists, destroys it, renumbers the rest from zero and selects
        /// the first row if any remain; deleting the selected row first shows all chip icons again.
        /// Example: deleting index 1 of three rows leaves rows 0 and 1, and row 0 becomes selected.
        /// </summary>
        private void OnDeleteRandomChip(int index,EChipType type)
        {
            
            RandomChipParameter t_parmeter = parmeters[index];
            if (t_parmeter == _currentParmeter)
            {
                foreach (uint chip in chips.Keys)
                {
                    chips[chip].SetActive(true);
                }

            }
            parmeters.Remove(t_parmeter);
            toggles.Remove(toggles[index]);
            // DestroyImmediate takes the row out of Content at once rather than at frame end, so a
            // row created in the same frame sees the right childCount.
            DestroyImmediate(t_parmeter.gameObject);
            for (int i = 0; i < parmeters.Count; i++)
            {
                
                parmeters[i].SetIndx(i);

            }

            if (toggles!=null && toggles.Count>0)
            {
                toggles[0].isOn = true;
                // Goes through OnToggleClick so the manager's selection follows the list change.
                this.OnToggleClick(toggles[0],true);
                
                

            }
            
            
        }

        /// <summary>
        /// Hides the added chip's icon and puts the chip into the selected row with weight 1; a
        /// chip id with no icon throws on the dictionary lookup.
        /// </summary>
        private void AddChip(int index,uint chip_id)
        {
            chips[chip_id].SetActive(false);
            if (_currentParmeter!=null)
            {
                _currentParmeter.SetChip(chip_id,1);
            }
        }

        /// <summary>
        /// Shows the icon again if the chip has one; the row's own chip list is not changed here.
        /// </summary>
        private void RemoveChip(int index,uint chip_id)
        {
            if (chips.ContainsKey(chip_id))
            {
                chips[chip_id].SetActive(true);

            }
                
        }

        /// <summary>
        /// Polls each frame until the manager's m_selectgroup is set, then builds a row for each
        /// existing pattern with iscreate false, so each build reselects the manager's
        /// _select_index.
        /// </summary>
        IEnumerator ReflectionDate()
        {
            while (EditorRandomChipManager.GetInstance().m_selectgroup==null)
            {
                yield return 0;
            }

            for (int i = 0; i < EditorRandomChipManager.GetInstance().m_selectgroup.Count; i++)
            {
                OnCreatRandomChip(EditorRandomChipManager.GetInstance().m_selectgroup[i],false);
            }
            
            

            yield return 0;
        }

        /// <summary>
        /// Removes the five handlers added in Start, so the manager no longer calls into a
        /// destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            EditorRandomChipManager.GetInstance().OnCreatRandomChip -= OnCreatRandomChip;
            EditorRandomChipManager.GetInstance().OnDeleteRandomChip -= OnDeleteRandomChip;
            EditorRandomChipManager.GetInstance().OnSelectChanege -= OnSelectChanege;
            EditorRandomChipManager.GetInstance().OnAddChip -= AddChip;
            EditorRandomChipManager.GetInstance().OnRemoveChip -= RemoveChip;


        }
    }
}
