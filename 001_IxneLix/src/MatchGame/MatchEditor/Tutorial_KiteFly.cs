/*
 * Provides the editor row for one kite-fly element with start and target coordinates. The
 * constructor instantiates the row from a template under the given parent. It wires four integer
 * inputs plus pick and delete buttons to a PBTutorialKiteFly object, which SetData later replaces
 * with the caller's data. Picking switches the editor to choose_cell and registers the data as the
 * kite-fly start or target selection. Deletion is requested through a client event carrying the
 * index and data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class Tutorial_KiteFly
    {
        public PBTutorialKiteFly data;
        public int m_index;
        public Transform m_obj;
        // ui
        InputField start_x, start_y, target_x, target_y;
        Button pick_start_btn, pick_target_btn;
        Button del_btn;

        /// <summary>
        /// Tells OnKiteFlyInputEnd which coordinate an input edits. e_none matches no case, so it
        /// changes nothing.
        /// </summary>
        private enum E_InputPos
        {
            e_none = 0,
            e_start_x,
            e_start_y,
            e_target_x,
            e_target_y,
        }
        public string template = "Extension/Tutorial_kitefly_element_template";
        public Tutorial_KiteFly(Transform kitefly_root)
        {
            GameObject cell_template_obj = EditorLoader.Load(template) as GameObject;
            // If the template fails to load, the constructor returns early, leaving data, m_obj
            // and every control unassigned.
            if (null == cell_template_obj)
            {
                Debug.LogError("kite fly element is null");
                return;
            }
            data = new PBTutorialKiteFly();
            m_obj = MonoBehaviour.Instantiate(cell_template_obj, kitefly_root).transform;

            start_x = m_obj.Find("start_x/pos").GetComponent<InputField>();
            start_y = m_obj.Find("start_y/pos").GetComponent<InputField>();
            target_x = m_obj.Find("target_x/pos").GetComponent<InputField>();
            target_y = m_obj.Find("target_y/pos").GetComponent<InputField>();
            pick_start_btn = m_obj.Find("pick_start").GetComponent<Button>();
            pick_target_btn = m_obj.Find("pick_target").GetComponent<Button>();
            del_btn =m_obj.Find("del_btn").GetComponent<Button>();

            del_btn.onClick.AddListener(OnRemoveClick);
            pick_start_btn.onClick.AddListener(OnPickStart);
            pick_target_btn.onClick.AddListener(OnPickeTarget);

            start_x.onEndEdit.AddListener((value) => { OnKiteFlyInputEnd(value, E_InputPos.e_start_x); });
            start_y.onEndEdit.AddListener((value) => { OnKiteFlyInputEnd(value, E_InputPos.e_start_y); });
            target_x.onEndEdit.AddListener((value) => { OnKiteFlyInputEnd(value, E_InputPos.e_target_x); });
            target_y.onEndEdit.AddListener((value) => { OnKiteFlyInputEnd(value, E_InputPos.e_target_y); });
            m_obj.GetComponent<UILayoutRebuild>().ReBuilding();
        }

        // 设置数据
        public void SetData(PBTutorialKiteFly fly, int index)
        {
            data = fly;
            SetIndex(index);
            // Setting text does not raise onEndEdit, so the input handlers do not run here.
            start_x.text = data.start_x.ToString();
            start_y.text = data.start_y.ToString();
            target_x.text = data.target_x.ToString();
            target_y.text = data.target_y.ToString();
        }
        // 设置索引
        public void SetIndex(int index)
        {
            m_index = index;
            m_obj.SetSiblingIndex(m_index);
        }

        #region onclick
        private void OnRemoveClick()
        {
            // The remove event carries the index first and the data second.
            object[] objs = new object[] { m_index, data };
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent((int)EClientEvent.eCE_Editor_Tutorial_RemoveKiteFlyElement, true, 0.0f, objs);
        }
        #endregion

        #region on value change
        private void OnKiteFlyInputEnd(string value, E_InputPos pos)
        {
            int parsed;
            // A non-integer entry restores all four fields from data. For example, "1a" typed into
            // target_x while target_x is 7 shows "7" again.
            if (!int.TryParse(value, out parsed))
            {
                RefDisplay();
                return;
            }
            switch (pos)
            {
                case E_InputPos.e_start_x:
                    start_x.text = value;
                    // value has already parsed as an int, so Convert.ToInt32 yields the same
                    // number as parsed.
                    data.start_x = Convert.ToInt32(value);
                    break;
                case E_InputPos.e_start_y:
                    start_y.text = value;
                    data.start_y = Convert.ToInt32(value);
                    break;
                case E_InputPos.e_target_x:
                    target_x.text = value;
                    data.target_x = Convert.ToInt32(value);
                    break;
                case E_InputPos.e_target_y:
                    target_y.text = value;
                    data.target_y = Convert.ToInt32(value);
                    break;
            }
        }
        public void OnPickStart()
        {
            // Both pick handlers enter choose_cell and differ only in the selection kind passed
            // with data: kitefly_start here and kitefly_target below.
            SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.choose_cell);
            SingletonBase<EditorTutorialMgr>.GetInstance().SetCurSelect(ETutorialStepSelectType.kitefly_start, data);
        }
        public void OnPickeTarget()
        {
            SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.choose_cell);
            SingletonBase<EditorTutorialMgr>.GetInstance().SetCurSelect(ETutorialStepSelectType.kitefly_target, data);
        }
        #endregion
        // 刷新显示
        public void RefDisplay()
        {
            start_x.text = data.start_x.ToString();
            start_y.text = data.start_y.ToString();
            target_x.text = data.target_x.ToString();
            target_y.text = data.target_y.ToString();
        }

        // 清理
        public void Clear()
        {
            // Destroys the row's instantiated object at the end of the frame, and data stays
            // untouched.
            MonoBehaviour.Destroy(m_obj.gameObject);
        }
    }
}
