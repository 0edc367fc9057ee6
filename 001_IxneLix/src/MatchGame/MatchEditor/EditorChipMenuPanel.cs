/*
 * Builds the editor's chip palette and tracks which palette entry is selected. Start fills a grid
 * with one toggle per visible chip definition and wires pointer events on each: a press goes to
 * HandleMouse, entering and leaving show and hide a tooltip, and pressing the panel itself calls
 * CancelSelect. HandleMouse keeps CurrentChipMenu as the single selected entry, calling OnUnSelect
 * on the old one before OnSelect on the new one. The gravity chip gets extra actions driven by two
 * static fields shared by every instance. The OnPanelEditorReset event, registered in Awake and
 * removed in OnDestroy, runs ClearSelect to drop the selection and reset the brush and the gravity
 * click count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// 棋块菜单
    /// </summary>
    public class EditorChipMenuPanel : MonoBehaviour
    {
        /// <summary>
        /// Set only at run time by HandleMouse and cleared by CancelSelect and ClearSelect; null
        /// means no palette entry is selected. NonSerialized keeps Unity from saving a value for it
        /// into the scene.
        /// </summary>
        [System.NonSerialized]
        public UIChipMenu CurrentChipMenu = null;

        /// <summary>
        /// Grid whose cells are made square in Start and which becomes the parent of every chip
        /// toggle.
        /// </summary>
        public GridLayoutGroup ContentGridLayoutGroup;

        private float _gridSize;

        /// <summary>
        /// 方便第一次重力点击状态标识
        /// </summary>
        public static int m_grivitytClick = 0;

        /// <summary>
        /// Toggle group on Viewport/Content that every chip toggle joins, so turning one entry on
        /// turns the previous one off.
        /// </summary>
        ToggleGroup root_group;

        /// <summary>
        /// Whether the gravity overlay is shown; static, so it is shared by all instances and
        /// flipped by each right press on the gravity chip.
        /// </summary>
        static bool GravityShow = false;

        void Awake()
        {
            // ClearSelect is passed here and again in OnDestroy, so the same handler is removed
            // when the panel goes away.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)ECEvents.OnPanelEditorReset, ClearSelect);

            root_group = transform.Find("Viewport/Content").GetComponent<ToggleGroup>();
            // Switch-off lets every toggle be off at once, which CancelSelect and ClearSelect need
            // when they set the selected toggle's isOn to false.
            root_group.allowSwitchOff = true;
        }

        void Start()
        {
            // A press on the panel itself drops the current selection through CancelSelect.
            EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry panelDown = new EventTrigger.Entry();
            panelDown.eventID = EventTriggerType.PointerDown;
            panelDown.callback = new EventTrigger.TriggerEvent();

            panelDown.callback.AddListener((evt) =>
            {
                CancelSelect();
            });
            trigger.triggers.Add(panelDown);
 
            _gridSize = EditorUIConfig.Inst.GridSizeInMenu;
            // Cells are square, with the side length taken from the editor UI config.
            ContentGridLayoutGroup.cellSize = new Vector2(_gridSize, _gridSize);
            GameObject chipObj = EditorLoader.Load("Extension/GridChipDrawer") as GameObject;
            
            // One palette entry is made per chip definition, in list order, skipping those whose
            // visable flag is false.
            List<PBEditorChip> chips = SingletonBase<EditorChipResourceMgr>.GetInstance().m_chip_editordefin.chips;
            foreach (var chip in chips)
            {
                if (!chip.visable)
                    continue;
                
                var chipInst = Object.Instantiate<GameObject>(chipObj);
                chipInst.GetComponent<Toggle>().group = root_group;               

                UIChipMenu chipDrawer = chipInst.GetComponent<UIChipMenu>();
                if (chipDrawer == null)
                {
                    chipDrawer = chipInst.AddComponent<UIChipMenu>();
                }

                // The toggle's tool is the chip looked up by id, and the chip's editor tip name
                // doubles as the GameObject name.
                chipDrawer.ChipTool = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(chip.chip_id);
                chipInst.transform.SetParent(ContentGridLayoutGroup.transform);
                chipInst.transform.localScale = Vector3.one;
                chipInst.name = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(chip.chip_id);

                var _trigger = chipInst.AddComponent<EventTrigger>();
                EventTrigger.Entry enter = new EventTrigger.Entry();
                enter.eventID = EventTriggerType.PointerDown;
                enter.callback = new EventTrigger.TriggerEvent();
                enter.callback.AddListener((evt) =>
                    {
                        // The component is read again at press time, and the pressed button and
                        // the entry are handed to HandleMouse.
                        var ped = evt as PointerEventData;
                        var drawer = chipInst.GetComponent<UIChipMenu>();
                        this.HandleMouse(ped.button, drawer);
                    });
                _trigger.triggers.Add(enter);

                EventTrigger.Entry exit = new EventTrigger.Entry();
                exit.eventID = EventTriggerType.PointerEnter;
                exit.callback = new EventTrigger.TriggerEvent();
                exit.callback.AddListener((evt) =>
                {
                    var drawer = chipInst.GetComponent<UIChipMenu>();
                    Vector2 pos = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, drawer.transform.position);
                    // The tooltip reads id, colon, name: a chip with id 12 shows "12:" followed by
                    // its editor name, placed at the entry's screen position.
                    string str = string.Format("{0}:{1}", drawer.ChipTool.chip_id, SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(drawer.ChipTool.chip_id));
                    EditorMainWindow.Inst.ShowTip(str, pos);
                });
                _trigger.triggers.Add(exit);

                EventTrigger.Entry _Mouseexit = new EventTrigger.Entry();
                _Mouseexit.eventID = EventTriggerType.PointerExit;
                _Mouseexit.callback = new EventTrigger.TriggerEvent();
                _Mouseexit.callback.AddListener((evt) =>
                {
                    // Leaving the entry hides the tooltip again.
                    EditorMainWindow.Inst.HideTip();
                });
                _trigger.triggers.Add(_Mouseexit);
            }
        }

        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)ECEvents.OnPanelEditorReset, ClearSelect);
        }

        /// <summary>
        /// Handles a press on a palette entry, where chip is the pressed entry and evt the mouse
        /// button. Both buttons move the selection to chip when it differs, unselecting the old
        /// entry first. The gravity chip then adds an action that depends on the button.
        /// </summary>
        public void HandleMouse(eEditorSimulateMouseButton evt, UIChipMenu chip)
        {
            #region 左边
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (CurrentChipMenu != chip)
                {
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnUnSelect(this, this);
                    }
                    CurrentChipMenu = chip;
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnSelect(evt, this, this);
                    }
                }
                // m_grivitytClick counts left presses on the gravity chip since the last reset. At
                // 0 the press only selects, at 1 it sets the default gravity, and at 2 or more it
                // sets all gravity. So the first press adds nothing, the second calls
                // SetGravityDefault and every later one calls SetAllGravity, until ClearSelect
                // puts the count back to 0.
                if (CurrentChipMenu.ChipTool.chip_type == EChipType.CT_Gravity)
                {
                    if (m_grivitytClick == 1)
                    {
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravityDefault();
                    }
                    else if (m_grivitytClick > 1)
                    {
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetAllGravity();
                    }
                    ++m_grivitytClick;
                }
            }

            #endregion

            #region 只有重力格子用右键进行操作
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                // A right press on the entry that is already selected is forwarded to it as a
                // click. On any other entry it moves the selection just as a left press does.
                if (CurrentChipMenu == chip)
                {
                    CurrentChipMenu.OnSelectMouseClick(evt, this, this);
                }
                else if (CurrentChipMenu != chip)
                {
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnUnSelect(this, this);
                    }
                    CurrentChipMenu = chip;
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnSelect(evt, this, this);
                    }
                }

                if (CurrentChipMenu.ChipTool.chip_type == EChipType.CT_Gravity)
                {
                    // Each right press on the gravity chip flips the shared flag, so presses
                    // alternate between showing and hiding the gravity overlay.
                    GravityShow = !GravityShow;
                    SingletonBase<EditorLevelDataMgr>.GetInstance().ShowGravity(GravityShow);
                }
            }
            #endregion
        }



        /// <summary>
        /// 清空选中状态、恢复初始
        /// </summary>
        void CancelSelect()
        {
            // Only the selection is undone here; ClearSelect also resets the brush and the gravity
            // click count.
            if (CurrentChipMenu != null)
            {
                CurrentChipMenu.OnUnSelect(this, this);
                // Turning the toggle off relies on allowSwitchOff set in Awake. OnUnSelect runs
                // first, while CurrentChipMenu still points at the entry.
                CurrentChipMenu.GetComponent<Toggle>().isOn = false;
                CurrentChipMenu = null;
            }
        }

        /// <summary>
        /// Runs on the OnPanelEditorReset event. Besides undoing the selection, it sets the birth
        /// point brush type to CT_None and clears EditorBrush. It also sets m_grivitytClick to 0,
        /// so the next left press on the gravity chip counts as the first again.
        /// </summary>
        void ClearSelect(ClientEvent p_event)
        {
           if (CurrentChipMenu != null)
            {
                CurrentChipMenu.OnUnSelect(this, this);
                CurrentChipMenu.GetComponent<Toggle>().isOn = false;
            }
           SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType = EChipType.CT_None;
           EditorBrush.ClearSelect();
           CurrentChipMenu = null;
           m_grivitytClick = 0;
        }
    }
}
