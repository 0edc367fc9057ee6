/*
 * Inspector for one tutorial arrow, taken from EditorTutorialMgr.cur_select_arrow. Start caches
 * the widgets, builds the pointer dropdown, attaches listeners, then calls InitData to copy the
 * arrow's values into the widgets. Each edit is parsed and written straight into m_data, the
 * object read from cur_select_arrow. Input that fails to parse is ignored, and the field keeps its
 * previous value. Delete pushes an EDelTutorialArrow event carrying m_data, and close clears the
 * selection; both hide the panel by its own name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorTutorialArrowPanel : UIBase
    {
        private InputField scale;
        private InputField delay;
        private InputField angle;
        private InputField offset_x;
        private InputField offset_y;
        private InputField cell_x;
        private InputField cell_y;
        private InputField obj_path;
        private Toggle is_Point_Cell;
        private Button del_btn;
        private Button close_btn;
        /// <summary>
        /// The arrow being edited. It stays null if InitData found no selection.
        /// </summary>
        private PBTutorialArrows m_data;
        private Dropdown point_ui;
        // Use this for initialization
        void Start()
        {
            close_btn = transform.Find("bg/close_btn").GetComponent<Button>();
            scale = transform.Find("bg/content/scale/input").GetComponent<InputField>();
            delay = transform.Find("bg/content/delay/input").GetComponent<InputField>();
            angle = transform.Find("bg/content/angle/input").GetComponent<InputField>();
            offset_x = transform.Find("bg/content/offset/offset_x/input").GetComponent<InputField>();
            offset_y = transform.Find("bg/content/offset/offset_y/input").GetComponent<InputField>();
            cell_x = transform.Find("bg/content/cell_pos/pos_x/input").GetComponent<InputField>();
            cell_y = transform.Find("bg/content/cell_pos/pos_y/input").GetComponent<InputField>();
            point_ui = transform.Find("bg/content/point_ui/point_ui").GetComponent<Dropdown>();
            obj_path = transform.Find("bg/content/ui_obj/input").GetComponent<InputField>();
            is_Point_Cell = transform.Find("bg/content/point_cell/Toggle").GetComponent<Toggle>();
            del_btn = transform.Find("bg/delete_btn").GetComponent<Button>();
            del_btn.onClick.AddListener(OnDeleteClick);
            close_btn.onClick.AddListener(OnCloseClick);
            //PointUi枚举dropdown
            List<Dropdown.OptionData> data = new List<Dropdown.OptionData>();
            // The options are added in this order on purpose. OnPointChange maps index 0..5 back
            // to these enum members, and InitData selects an option by casting point_ui to int, so
            // that cast only lands on the right option if EpointUI uses the same order.
            Dropdown.OptionData empty = new Dropdown.OptionData(EpointUI.E_None.ToString());
            Dropdown.OptionData point1 = new Dropdown.OptionData(EpointUI.E_Step.ToString());
            Dropdown.OptionData point2 = new Dropdown.OptionData(EpointUI.E_Item1.ToString());
            Dropdown.OptionData point3 = new Dropdown.OptionData(EpointUI.E_Item2.ToString());
            Dropdown.OptionData point4 = new Dropdown.OptionData(EpointUI.E_Item3.ToString());
            Dropdown.OptionData point5 = new Dropdown.OptionData(EpointUI.E_Goal.ToString());
            data.Add(empty);
            data.Add(point1);
            data.Add(point2);
            data.Add(point3);
            data.Add(point4);
            data.Add(point5);
            point_ui.ClearOptions();
            point_ui.AddOptions(data);
            point_ui.onValueChanged.AddListener(OnPointChange);
            //输入框的监听
            scale.onEndEdit.AddListener(InputScale);
            delay.onEndEdit.AddListener(InputDelay);
            angle.onEndEdit.AddListener(InputAngle);
            offset_x.onEndEdit.AddListener(InputOffsetX);
            offset_y.onEndEdit.AddListener(InputOffsetY);
            cell_x.onEndEdit.AddListener(InputCellX);
            cell_y.onEndEdit.AddListener(InputCellY);
            obj_path.onEndEdit.AddListener(InputPath);
            is_Point_Cell.onValueChanged.AddListener(IsPointCell);
            is_Point_Cell.isOn = false;
            InitData();
        }
        #region EditorTutorialArrowPanel UI data controller
        void InputScale(string value)
        {
            float v;
            // Uses float parsing, unlike the other numeric fields, which take whole numbers only.
            // Text such as "1.5" is therefore rejected by those int fields.
            if (float.TryParse(value, out v)) m_data.scale = v;
        }

        void InputDelay(string value)
        {
            int v;
            if (int.TryParse(value, out v)) m_data.delay = v;
        }

        void InputAngle(string value)
        {
            int v;
            if (int.TryParse(value, out v)) m_data.angle = v;
        }

        void InputOffsetX(string value)
        {
            int v;
            if (int.TryParse(value, out v)) m_data.offset_x = v;
        }

        void InputOffsetY(string value)
        {
            int v;
            if (int.TryParse(value, out v)) m_data.offset_y = v;
        }

        void InputCellX(string value)
        {
            int v;
            if (int.TryParse(value, out v)) m_data.cell_x = v;
        }

        void InputCellY(string value)
        {
            int v;
            if (int.TryParse(value, out v)) m_data.cell_y = v;
        }

        void InputPath(string value)
        {
            // The path is stored as typed, with no check, and an empty string is kept too.
            m_data.ui_obj = value;
        }

        void IsPointCell(bool value)
        {
            m_data.is_point_cell = value;
        }

        void OnPointChange(int index)
        {
            // Indices outside 0..5 fall through without changing point_ui.
            switch (index)
            {
                case 0:
                    m_data.point_ui = EpointUI.E_None;
                    break;
                case 1:
                    m_data.point_ui = EpointUI.E_Step;
                    break;
                case 2:
                    m_data.point_ui = EpointUI.E_Item1;
                    break;
                case 3:
                    m_data.point_ui = EpointUI.E_Item2;
                    break;
                case 4:
                    m_data.point_ui = EpointUI.E_Item3;
                    break;
                case 5:
                    m_data.point_ui = EpointUI.E_Goal;
                    break;
            }
        }
        #endregion
        void OnDeleteClick()
        {
            // Sends the arrow to whatever handles EDelTutorialArrow. Unlike OnCloseClick, this
            // path leaves cur_select_arrow set.
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent((int)EClientEvent.EDelTutorialArrow, true, 0, m_data);
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(name);
        }

        void InitData()
        {
            // Without a selected arrow the panel shows a tip and hides before any widget is
            // filled.
            if (SingletonBase<EditorTutorialMgr>.GetInstance().cur_select_arrow == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("the tutorial arrow data is wrong", true);
                SingletonBase<EditorUIMgr>.GetInstance().HideUI(name);
                return;
            }
            // m_data is assigned before the widgets are written. Setting the toggle's isOn and the
            // dropdown's value fires IsPointCell and OnPointChange, which write the same values
            // back into m_data.
            m_data = SingletonBase<EditorTutorialMgr>.GetInstance().cur_select_arrow;
            scale.text = m_data.scale.ToString();
            delay.text = m_data.delay.ToString();
            angle.text = m_data.angle.ToString();
            offset_x.text = m_data.offset_x.ToString();
            offset_y.text = m_data.offset_y.ToString();
            cell_x.text = m_data.cell_x.ToString();
            cell_y.text = m_data.cell_y.ToString();
            obj_path.text = m_data.ui_obj;
            is_Point_Cell.isOn = m_data.is_point_cell;
            point_ui.value = (int)m_data.point_ui;
        }

        void OnCloseClick()
        {
            // Clearing the selection means the next opening of this panel starts from whatever
            // arrow is selected by then.
            SingletonBase<EditorTutorialMgr>.GetInstance().cur_select_arrow = null;
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(name);
        }
    }
}
