/*
 * Builds the editor UI for one tutorial step from a template prefab and binds its fields to a
 * PBTutorialSteps object. Input fields, the dropdown and the toggle write straight into data.
 * Arrows, kite flies and cells are kept in lists of child editor objects that are indexed by
 * position. Deletions of children arrive through ClientEventManager events registered in the
 * constructor, and each handler checks that the deleted data belongs to this step. GetData copies
 * the child data back into data before returning it. Clear must be called to unregister the
 * handlers and destroy the UI, and CompareTo lets steps be sorted by their index.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    //步骤
    public class Tutorial_Step : System.IComparable
    {
        /// <summary>
        /// Resource path passed to EditorLoader; the loaded object is cast to GameObject and cloned
        /// under the given root.
        /// </summary>
        public string template = "Extension/Tutorial_step_template";
        //*********************** 数据 *******************
        public PBTutorialSteps data;
        // 步骤的index
        public InputField step_index;
        //移动步数
        public InputField move;
        //完成类型
        public Dropdown finish_type;
        //相关对话
        public Button dialog_editor_btn;
        //点击Bonus
        public Toggle tap_on_bonus;
        //箭头
        public Button arrows_add;
        //箭头数据
        public List<PBTutorialArrows> m_arrows;
        //箭头按钮
        public List<Button> m_arrow_btns;
        //风筝
        public Button add_kitefly_btn;
        //风筝集合
        public List<Tutorial_KiteFly> m_Tutorial_kiteflys;
        //格子
        public Button add_cell_btn;
        //格子集合
        public List<Tutorial_Cell> m_Tutorial_cells;

        //删除
        public Button remove_btn;

        //将本步骤整体拉出来进行了预制体的分割，所以要在setdata的时候 向每一个样式里setdata
        //格子根节点
        public Transform cell_root;
        //风筝根节点
        public Transform kite_root;
        /// <summary>
        /// Root of the cloned template; every UI lookup in the constructor starts from it, and
        /// Clear destroys it.
        /// </summary>
        public Transform obj;

        /// <summary>
        /// A null root is only logged; construction carries on.
        /// </summary>
        public Tutorial_Step(Transform root)
        {
            if (root == null)
            {
                Debug.LogError(" steps_content is null");
            }

            Object res = EditorLoader.Load(template);
            GameObject temp = res as GameObject;

            // Created before any listener is added, so handlers always have a data object to write
            // into before SetData runs.
            data = new PBTutorialSteps();

            //克隆步骤对象
            obj = GameObject.Instantiate(temp, root).transform;

            //索引ui
            step_index = obj.Find("Step/input").GetComponent<InputField>();
            //移动步数
            move = obj.Find("step_info/move/input").GetComponent<InputField>();
            //完成类型
            finish_type = obj.Find("step_info/finish_type/Dropdown").GetComponent<Dropdown>();
            //相关对话
            dialog_editor_btn = obj.Find("step_info/dialog/Button").GetComponent<Button>();
            //点击bonus
            tap_on_bonus = obj.Find("step_info/tap_on_bonus/Toggle").GetComponent<Toggle>();
            //箭头索引
            arrows_add = obj.Find("step_info/arrows/root/add").GetComponent<Button>();
            //风筝添加
            add_kitefly_btn = obj.Find("step_info/kiteflys/kitefly_root/add_kitefly_btn").GetComponent<Button>();
            //格子更新
            add_cell_btn = obj.Find("step_info/cell_info/cells/add_cell_btn").GetComponent<Button>();

            //删除按钮
            remove_btn = obj.Find("step_info/remove/remove_btn").GetComponent<Button>();

            cell_root = obj.Find("step_info/cell_info/cells");
            kite_root = obj.Find("step_info/kiteflys/kitefly_root");

            m_Tutorial_cells = new List<Tutorial_Cell>();
            m_Tutorial_kiteflys = new List<Tutorial_KiteFly>();

            m_arrows = new List<PBTutorialArrows>();

            obj.gameObject.SetActive(true);

            // onEndEdit fires when editing finishes, not on every keystroke.
            step_index.onEndEdit.AddListener(OnSetStepIdex);
            move.onEndEdit.AddListener(OnMoveInput);

            // Options follow the order of the enum names, so OnFinishTypeChange can cast the
            // option position straight back to ETutorialStepFinishType only while the enum values
            // run 0, 1, 2, and so on in that order.
            var names = System.Enum.GetNames(typeof(ETutorialStepFinishType));
            List<Dropdown.OptionData> op_data = new List<Dropdown.OptionData>();
            foreach (string type in names)
            {
                Dropdown.OptionData option_data = new Dropdown.OptionData(type);
                op_data.Add(option_data);
            }
            finish_type.ClearOptions();
            finish_type.AddOptions(op_data);
            finish_type.onValueChanged.AddListener(OnFinishTypeChange);
            // The listener is already attached, so if this value differs from the current one the
            // change callback also writes it into data.
            finish_type.value = (int)ETutorialStepFinishType.tap;

            dialog_editor_btn.onClick.AddListener(OnDialogClick);

            tap_on_bonus.onValueChanged.AddListener(OnTapOnBonusValueChange);
            tap_on_bonus.isOn = false;


            arrows_add.onClick.AddListener(OnArrowClick);


            add_kitefly_btn.onClick.AddListener(OnAddKiteFlysClick);
            add_cell_btn.onClick.AddListener(OnAddCellClick);

            remove_btn.onClick.AddListener(OnDelButtonClick);

            // Each step registers for these events, so every step sees every deletion; the
            // handlers match the data objects to find their own entries.
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_KITE, OnDeleteKiteFly);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_CELL, OnDeleteCell);

            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_ARROW, OnDeleteArrow);

            obj.GetComponent<UILayoutRebuild>().ReBuilding();
        }



        /// <summary>
        /// 按照数据设置显示
        /// </summary>
        public void SetData(PBTutorialSteps steps)
        {
            // A null argument leaves both the display and data unchanged.
            if (steps == null)
            {
                return;
            }
            this.data = steps;

            step_index.text = data.index.ToString();

            move.text = data.move.ToString();
            finish_type.value = (int)data.finish_type;

            tap_on_bonus.isOn = data.tap_on_bonus;

            // Child lists are rebuilt only when data has entries; when it has none, existing
            // entries stay as they are.
            if (data.kiteflys != null && data.kiteflys.Count > 0)
            {
                m_Tutorial_kiteflys.Clear();
                for (int i = 0; i < data.kiteflys.Count; i++)
                {
                    Tutorial_KiteFly kiteFly = new Tutorial_KiteFly(kite_root);
                    m_Tutorial_kiteflys.Add(kiteFly);
                    // Each kite fly receives its position in the list as its index, which
                    // OnDeleteKiteFly later compares against.
                    kiteFly.SetData(data.kiteflys[i], i);
                }
            }

            if (data.cells != null && data.cells.Count > 0)
            {
                m_Tutorial_cells.Clear();
                for (int i = 0; i < data.cells.Count; i++)
                {
                    Tutorial_Cell cells = new Tutorial_Cell(cell_root);
                    m_Tutorial_cells.Add(cells);
                    cells.SetData(data.cells[i], i);
                }
            }

            if (data.arrows != null && data.arrows.Count > 0)
            {
                m_arrows.Clear();
                // After this, m_arrows is the same list object as data.arrows, so arrows added or
                // deleted later change data.arrows directly.
                m_arrows = data.arrows;
                m_arrow_btns = new List<Button>();

                for (int i = 0; i < m_arrows.Count; i++)
                {
                    // Each arrow button is a clone of the add button under the same parent;
                    // SetSiblingIndex(i) orders them ahead of the add button.
                    var n_btn = GameObject.Instantiate(arrows_add, arrows_add.transform.parent).GetComponent<Button>();
                    var n_text = n_btn.transform.Find("Text").GetComponent<Text>();
                    m_arrow_btns.Add(n_btn);

                    n_text.text = string.Format("Arrow_{0}", i);
                    n_btn.transform.SetSiblingIndex(i);
                    n_btn.onClick.AddListener(() =>
                    {
                        OnArrowEditor(n_btn);
                    });
                }
            }

        }

        #region 内部事件
        /// <summary>
        /// 设置当前步数
        /// </summary>
        private void OnSetStepIdex(string value)
        {
            step_index.text = value;

            uint index;
            // Text that does not parse as uint, such as "-1" or "abc", leaves data.index as it
            // was, but the check event is still pushed.
            if (uint.TryParse(value, out index))
            {
                data.index = index;
            }

            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent((int)CommonMatchEvent.TUTORIAL_CHECK_STEP_INDEX);

        }

        private void OnMoveInput(string value)
        {
            move.text = value;
            uint move_value;
            // As with the index, input that does not parse leaves data.move unchanged.
            if (uint.TryParse(value, out move_value))
            {
                data.move = move_value;
            }
        }

        private void OnFinishTypeChange(int index)
        {
            ETutorialStepFinishType type = (ETutorialStepFinishType)index;
            data.finish_type = type;
        }

        /// <summary>
        /// Marks this step's data as the current selection in EditorTutorialMgr, then opens the
        /// dialog panel.
        /// </summary>
        private void OnDialogClick()
        {
            SingletonBase<EditorTutorialMgr>.GetInstance().SetCurSelect(ETutorialStepSelectType.tutorial_step, data);
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("Editor_TutorialDialog_panel");
        }
        /// <summary>
        /// 添加箭头
        /// </summary>
        private void OnArrowClick()
        {
            if (m_arrow_btns == null)
            {
                m_arrow_btns = new List<Button>();
            }

            // The data and its button are appended to two parallel lists at the same position;
            // OnArrowEditor and OnDeleteArrow rely on that pairing.
            PBTutorialArrows arrows = new PBTutorialArrows();

            var n_btn = GameObject.Instantiate(arrows_add, arrows_add.transform.parent).GetComponent<Button>();
            var n_text = n_btn.transform.Find("Text").GetComponent<Text>();

            m_arrows.Add(arrows);
            m_arrow_btns.Add(n_btn);

            // For example, with two arrows already present the new one becomes the third entry,
            // labelled "Arrow_2" at sibling index 2.
            n_text.text = string.Format("Arrow_{0}", (m_arrows.Count - 1));

            n_btn.transform.SetSiblingIndex(m_arrows.Count - 1);
            n_btn.onClick.AddListener(() =>
            {
                OnArrowEditor(n_btn);
            });
        }

        /// <summary>
        /// Finds the clicked button's position and opens the arrow panel for the arrow at that
        /// position; if the lists differ in length, it logs an error and stops.
        /// </summary>
        private void OnArrowEditor(Button btn)
        {
            if (m_arrow_btns.Count != m_arrows.Count)
            {
                Debug.LogError("the tutorial data is wrong on ADD");
                return;
            }
            for (int i = 0; i < m_arrow_btns.Count; i++)
            {
                if (m_arrow_btns[i] == btn)
                {
                    SingletonBase<EditorTutorialMgr>.GetInstance().SetCurSelect(ETutorialStepSelectType.arrow, m_arrows[i]);
                    SingletonBase<EditorUIMgr>.GetInstance().ShowUI("Editor_TutorialTutorialArrows_panel");
                    break;
                }
            }

        }

        /// <summary>
        /// Matches the arrow by reference, then removes it and the button at the same position and
        /// destroys the button. If the arrow belongs to another step, nothing is removed.
        /// </summary>
        private void OnDeleteArrow(ClientEvent eve)
        {
            PBTutorialArrows arrow = eve.GetParameter<PBTutorialArrows>(0);

            if (m_arrows.Count != m_arrows.Count)
            {
                Debug.LogError("the tutorial data is wrong on Delete");
                return;
            }
            for (int i = 0; i < m_arrows.Count; i++)
            {
                if (m_arrows[i] == arrow)
                {
                    m_arrows.Remove(arrow);
                    Button del_btn = m_arrow_btns[i];
                    m_arrow_btns.RemoveAt(i);

                    GameObject.Destroy(del_btn.gameObject);

                    break;
                }
            }

            //刷新顺序
            if (m_arrows.Count != m_arrows.Count)
            {
                Debug.LogError("the tutorial data is wrong on Deleted");
                return;
            }
            // Relabels the remaining buttons so the numbers stay consecutive; for example, after
            // deleting Arrow_1 of three, the old Arrow_2 becomes Arrow_1.
            for (int i = 0; i < m_arrows.Count; i++)
            {
                var n_text = m_arrow_btns[i].transform.Find("Text").GetComponent<Text>();
                n_text.text = string.Format("Arrow_{0}", i);

                m_arrow_btns[i].transform.SetSiblingIndex(i);
            }
        }

        private void OnTapOnBonusValueChange(bool ison)
        {
            data.tap_on_bonus = ison;
        }

        private void OnAddKiteFlysClick()
        {
            // The new kite fly's index is its position, Count - 1.
            Tutorial_KiteFly kiteFly = new Tutorial_KiteFly(kite_root);
            m_Tutorial_kiteflys.Add(kiteFly);
            kiteFly.SetIndex(m_Tutorial_kiteflys.Count - 1);
        }

        private void OnAddCellClick()
        {
            PBTutorialCells cell = new PBTutorialCells();
            // The new cell editor's index is likewise its position, Count - 1.
            Tutorial_Cell cells = new Tutorial_Cell(cell_root);
            m_Tutorial_cells.Add(cells);
            cells.SetIndex(m_Tutorial_cells.Count - 1);
        }

        /// <summary>
        /// 删除按钮事件
        /// </summary>
        private void OnDelButtonClick()
        {
            // Sends this step's data.index with the delete event, so listeners can identify the
            // step to remove.
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_STEPS, true, default(float), data.index);
        }

        /// <summary>
        /// 步骤底下的风筝删除
        /// </summary>
        public void OnDeleteKiteFly(ClientEvent eve)
        {
            int current_index = eve.GetParameter<int>(0);
            PBTutorialKiteFly kite = eve.GetParameter<PBTutorialKiteFly>(1);

            // Acts only when the entry at the given position holds the same data object, so events
            // meant for other steps are ignored.
            if (m_Tutorial_kiteflys != null && m_Tutorial_kiteflys.Count > current_index && m_Tutorial_kiteflys[current_index].data == kite)
            {
                m_Tutorial_kiteflys[current_index].Clear();
                m_Tutorial_kiteflys.RemoveAt(current_index);

                //刷新
                foreach (var item in m_Tutorial_kiteflys)
                {
                    // For example, removing position 1 from entries 0, 1 and 2 shifts the old
                    // entry 2 down to index 1.
                    if (item.m_index > current_index)
                    {
                        item.SetIndex(item.m_index - 1);
                    }
                }
            }
        }

        /// <summary>
        /// 步骤底下格子删除
        /// </summary>
        public void OnDeleteCell(ClientEvent eve)
        {
            int index = eve.GetParameter<int>(0);
            PBTutorialCells cell = eve.GetParameter<PBTutorialCells>(1);

            // Same position-and-reference check as for kite flies, followed by the same index
            // shift.
            if (m_Tutorial_cells != null && m_Tutorial_cells.Count > index && m_Tutorial_cells[index].data == cell)
            {
                m_Tutorial_cells[index].Clear();
                m_Tutorial_cells.RemoveAt(index);

                //刷新
                foreach (var item in m_Tutorial_cells)
                {
                    if (item.m_index > index)
                    {
                        item.SetIndex(item.m_index - 1);
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// 获取当前步骤的设置
        /// </summary>
        public PBTutorialSteps GetData()
        {
            // Kite flies and cells are rebuilt from the editor objects in their current order, and
            // set to null when there are none.
            if (m_Tutorial_kiteflys != null && m_Tutorial_kiteflys.Count > 0)
            {
                data.kiteflys = new List<PBTutorialKiteFly>();
                foreach (var item in m_Tutorial_kiteflys)
                {
                    data.kiteflys.Add(item.data);
                }
            }
            else
            {
                data.kiteflys = null;
            }
            if (m_Tutorial_cells != null && m_Tutorial_cells.Count > 0)
            {
                data.cells = new List<PBTutorialCells>();
                foreach (var item in m_Tutorial_cells)
                {
                    data.cells.Add(item.data);
                }
            }
            else
            {
                data.cells = null;
            }

            // With no arrows, data.arrows is left as it was instead of being set to null.
            if (m_arrows != null && m_arrows.Count > 0)
            {
                data.arrows = m_arrows;
            }

            return data;
        }

        /// <summary>
        /// 刷新下最新的数据显示
        /// </summary>
        public void RefreshDisplay()
        {
            if (m_Tutorial_kiteflys != null || m_Tutorial_kiteflys.Count > 0)
            {
                // Each kite fly and cell editor refreshes its own display; the loops walk the
                // lists from the end.
                for (int i = m_Tutorial_kiteflys.Count - 1; i >= 0; i--)
                {
                    m_Tutorial_kiteflys[i].RefDisplay();
                }
            }

            if (m_Tutorial_cells != null && m_Tutorial_cells.Count > 0)
            {
                for (int i = m_Tutorial_cells.Count - 1; i >= 0; i--)
                {
                    //格子
                    m_Tutorial_cells[i].RefDisplay();
                }
            }
        }

        public void Clear()
        {
            // The last argument true is passed unchanged to ClientEventManager.UnRegisterEvent.
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_KITE, OnDeleteKiteFly, true);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_CELL, OnDeleteCell, true);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)CommonMatchEvent.REFRESH_TEXT_STEP_DELETE_ARROW, OnDeleteArrow, true);
            GameObject.Destroy(obj.gameObject);
        }



        /// <summary>
        /// Orders steps ascending by data.index; for example, a step with index 2 compared with one
        /// with index 5 gives a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            Tutorial_Step temp = obj as Tutorial_Step;
            return this.data.index.CompareTo(temp.data.index);
        }
    }

}
