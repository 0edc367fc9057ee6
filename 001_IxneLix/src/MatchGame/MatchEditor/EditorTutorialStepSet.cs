/*
 * Provides the editor row for one tutorial cell entry and a holder for the tutorial info controls.
 * Tutorial_Cell instantiates its row from a template under the given parent and wires its inputs
 * to write into a PBTutorialCells object. SetData later swaps in the caller's object so edits land
 * in the step data. Picking a cell goes through EditorStateMgr and EditorTutorialMgr. Removal is
 * requested by pushing a client event carrying the row's index and data rather than by destroying
 * the row here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    public class Tutorial_Cell
    {
        public PBTutorialCells data;
        public int m_index;
        public Transform m_obj;
        // ui
        public InputField cell_x;
        public InputField cell_y;
        public Toggle locked;
        public Dropdown anim_type;
        public Button pick_btn;
        public Button remove_btn;

        private string cell_template_path = "Extension/Tutorial_cell_template";

        public Tutorial_Cell(Transform root)
        {
            // A fresh object is used until SetData replaces it, so the listeners never write to
            // null.
            data = new PBTutorialCells();
            GameObject cell_template_obj = EditorLoader.Load(cell_template_path) as GameObject;
            m_obj = MonoBehaviour.Instantiate(cell_template_obj, root).transform;

            cell_x = m_obj.Find("cell_x/pos").GetComponent<InputField>();
            cell_y = m_obj.Find("cell_y/pos").GetComponent<InputField>();
            locked = m_obj.Find("locked/Toggle").GetComponent<Toggle>();
            anim_type = m_obj.Find("anim_type/Dropdown").GetComponent<Dropdown>();
            pick_btn = m_obj.Find("pick_btn").GetComponent<Button>();
            remove_btn = m_obj.Find("remove_btn").GetComponent<Button>();

            pick_btn.onClick.AddListener(OnClickPickBtn);
            remove_btn.onClick.AddListener(OnClikRemove);
            cell_x.onEndEdit.AddListener((value) => { OnInputPosEnd(value, 0); });
            cell_y.onEndEdit.AddListener((value) => { OnInputPosEnd(value, 1); });
            locked.onValueChanged.AddListener(OnLockedChange);

            // Forces the toggle off. If the template had it on, onValueChanged writes false into
            // data.
            locked.isOn = false;
            // Options are added in enum order because OnAnimTypeChange and SetData both cast
            // directly between dropdown index and ETutorialAnimType. Option i therefore has to
            // match enum value i.
            List<Dropdown.OptionData> optionDatas = new List<Dropdown.OptionData>();
            Dropdown.OptionData op1 = new Dropdown.OptionData(ETutorialAnimType.TA_Static.ToString());
            Dropdown.OptionData op2 = new Dropdown.OptionData(ETutorialAnimType.TA_Left.ToString());
            Dropdown.OptionData op3 = new Dropdown.OptionData(ETutorialAnimType.TA_Right.ToString());
            Dropdown.OptionData op4 = new Dropdown.OptionData(ETutorialAnimType.TA_Up.ToString());
            Dropdown.OptionData op5 = new Dropdown.OptionData(ETutorialAnimType.TA_Down.ToString());
            Dropdown.OptionData op6 = new Dropdown.OptionData(ETutorialAnimType.TA_Rot.ToString());
            optionDatas.Add(op1);
            optionDatas.Add(op2);
            optionDatas.Add(op3);
            optionDatas.Add(op4);
            optionDatas.Add(op5);
            optionDatas.Add(op6);
            anim_type.ClearOptions();
            anim_type.AddOptions(optionDatas);
            anim_type.onValueChanged.AddListener(OnAnimTypeChange);

            m_obj.GetComponent<UILayoutRebuild>().ReBuilding();
        }

        // 设置数据
        public void SetData(PBTutorialCells cell_data, int index)
        {
            data = cell_data;
            SetIndex(index);

            cell_x.text = data.cell_x.ToString();
            cell_y.text = data.cell_y.ToString();
            // Setting isOn and value raises onValueChanged when they differ, which writes the same
            // values back into data.
            locked.isOn = data.locked;
            anim_type.value = (int)data.anim_type;
        }

        // 设置索引
        public void SetIndex(int index)
        {
            m_index = index;
            // Places the row at this position among its parent's children.
            m_obj.SetSiblingIndex(m_index);
        }

        #region onclick
        // 选中按钮
        private void OnClickPickBtn()
        {
            SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.choose_cell);
            SingletonBase<EditorTutorialMgr>.GetInstance().SetCurSelect(ETutorialStepSelectType.cell, data);
        }

        // 移除按钮
        private void OnClikRemove()
        {
            // The remove-cell event carries the index first and the data second. The row does not
            // remove itself here.
            object[] objs = new object[] { m_index, data };
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent((int)EClientEvent.eCE_Editor_Tutorial_RemoveCell, true, 0.0f, objs);
        }
        #endregion

        #region on value change
        private void OnLockedChange(bool value)
        {
            data.locked = value;
        }
        private void OnAnimTypeChange(int type)
        {
            data.anim_type = (ETutorialAnimType)type;
        }
        private void OnInputPosEnd(string value, int pos)
        {
            int parsed;
            // On a non-integer entry, RefDisplay restores both fields from data. For example,
            // typing "abc" into x while cell_x is 3 puts "3" back.
            if (!int.TryParse(value, out parsed))
            {
                RefDisplay();
                return;
            }
            if (0 == pos)
            {
                cell_x.text = value;
                data.cell_x = parsed;
            }
            else if (1 == pos)
            {
                cell_y.text = value;
                data.cell_y = parsed;
            }
        }
        #endregion

        #region opertion
        // 刷新显示
        public void RefDisplay()
        {
            cell_x.text = data.cell_x.ToString();
            cell_y.text = data.cell_y.ToString();
        }

        // 清理
        public void Clear()
        {
            // Unity defers Destroy to the end of the frame, and data is not touched.
            MonoBehaviour.Destroy(m_obj.gameObject);
        }
        #endregion
    }
    /// <summary>
    /// Plain holder for the info section of EditorTutorialPanel, whose Start assigns all three
    /// fields.
    /// </summary>
    public class Tutorial_Info
    {
        public Transform obj;
        public Toggle m_repeat;
        public InputField m_folder;
    }
}
