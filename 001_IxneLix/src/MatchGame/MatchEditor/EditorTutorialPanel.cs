/*
 * Lists and saves the tutorial steps of the level being edited. Start looks up the controls and
 * builds one Tutorial_Step row per step in EditorTutorialMgr.Level_Tutorial. It then sorts the
 * rows and mirrors that order into the hierarchy. Rows are added by the add button and removed or
 * re-sorted through client events registered in Awake and released in OnDestroy. Closing gathers
 * each row's data with the folder and repeat settings, hands the result to
 * EditorTutorialMgr.WriteTutorialData and hides the panel.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorTutorialPanel : UIBase
    {
        #region variable
        // ui
        private Button close_btn;
        private Button add_step_btn;
        private Transform steps_root;
        private Transform steps_content;
        // step cell
        private Transform cell_content;
        private GameObject cell_template_obj;
        // steps
        private List<Tutorial_Step> all_step;
        private Tutorial_Info m_Tutorial_Info = new Tutorial_Info();

        #endregion

        #region life cycle
        private void Awake()
        {
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)EClientEvent.eCE_Editor_Tutorial_RemoveStep, OnRemoveStepClick);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)EClientEvent.eCE_Editor_Tutorial_SortStep, RefreshStep);
        }

        /// <summary>
        /// Unity calls OnEnable before Start on the first activation, when all_step is still null,
        /// so RefDisPlays must tolerate that. Later enables refresh every existing row.
        /// </summary>
        private void OnEnable()
        {
            RefDisPlays();
        }

        private void Start()
        {
            // ui
            steps_root = base.transform.Find("bg/steps_set/step_root");
            steps_content = steps_root.Find("Viewport/Content");
            close_btn = transform.Find("bg/close_btn").GetComponent<Button>();
            add_step_btn = transform.Find("bg/steps_set/add_btn").GetComponent<Button>();
            close_btn.onClick.AddListener(OnCloseClick);
            add_step_btn.onClick.AddListener(OnAddStepClick);

            m_Tutorial_Info.obj = transform.Find("bg/steps_set/tutorial_Info");
            m_Tutorial_Info.m_repeat = transform.Find("bg/steps_set/tutorial_Info/repeat/Toggle").GetComponent<Toggle>();
            m_Tutorial_Info.m_folder = transform.Find("bg/steps_set/tutorial_Info/folder/Input").GetComponent<InputField>();

            all_step = new List<Tutorial_Step>();
            InitDate();
        }

        private void OnAddStepClick()
        {
            // A new row is appended to the end of the list without sorting. It moves into order on
            // the next sort-step event.
            Tutorial_Step step = new Tutorial_Step(steps_content);
            all_step.Add(step);
        }

        private void OnRemoveStepClick(ClientEvent eve)
        {
            // The event's first parameter is read as a uint and matched against each row's
            // data.index.
            int index = (int)eve.GetParameter<uint>(0);
            Tutorial_Step step = null;
            if (null != all_step)
            {
                // The loop does not stop at a match, so if two rows share an index the last one is
                // chosen. Only one row is removed per event.
                foreach(Tutorial_Step item in all_step)
                {
                    if(index == item.data.index)
                    {
                        step = item;
                    }
                }

                if(null != step)
                {
                    step.Clear();
                    all_step.Remove(step);
                }
            }
        }

        private void RefDisPlays()
        {
            if (null != all_step && all_step.Count > 0)
            {
                foreach (Tutorial_Step item in all_step)
                {
                    item.RefreshDisplay();
                }
            }
        }

        // 初始化
        private void InitDate()
        {
            PBTutorial data = SingletonBase<EditorTutorialMgr>.GetInstance().Level_Tutorial;
            // With no tutorial data, the info fields keep their prefab defaults and no rows are
            // built.
            if(null == data)
            {
                return;
            }

            m_Tutorial_Info.m_folder.text = data.folder;
            m_Tutorial_Info.m_repeat.isOn = data.repeat;

            if (null != data.steps && data.steps.Count > 0)
            {
                for (int i = 0; i < data.steps.Count; ++i)
                {
                    Tutorial_Step tuto_step = new Tutorial_Step(steps_content);
                    all_step.Add(tuto_step);
                    tuto_step.SetData(data.steps[i]);
                }

                // Sorting uses the rows' own comparison. Each row's sibling index is then set to
                // its list position so the view shows the sorted order.
                all_step.Sort();
                for (int i = 0; i < all_step.Count; ++i)
                {
                    all_step[i].obj.SetSiblingIndex(i);
                }
            }
        }

        private void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)EClientEvent.eCE_Editor_Tutorial_RemoveStep, OnRemoveStepClick, true);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)EClientEvent.eCE_Editor_Tutorial_SortStep, RefreshStep, true);
        }

        private void OnCloseClick()
        {
            PBTutorial data = new PBTutorial();

            // With no rows the saved tutorial is null, so the folder and repeat settings are
            // dropped as well.
            if (null == all_step || all_step.Count <= 0)
            {
                data = null;
            }
            else
            {
                List<PBTutorialSteps> steps = new List<PBTutorialSteps>();
                // Steps are written in list order, which after a sort matches the displayed order.
                foreach (Tutorial_Step item in all_step)
                {
                    PBTutorialSteps temp = item.GetData();
                    steps.Add(temp);
                }
                data.folder = m_Tutorial_Info.m_folder.text;
                data.repeat = m_Tutorial_Info.m_repeat.isOn;
                data.steps = steps;
            }

            SingletonBase<EditorTutorialMgr>.GetInstance().WriteTutorialData(data);
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name, false, false);
        }

        private void RefreshStep(ClientEvent eve)
        {
            // Repeats the sort and sibling reorder from InitDate, run on the sort-step event.
            all_step.Sort();
            for (int i = 0; i < all_step.Count; ++i)
            {
                all_step[i].obj.SetSiblingIndex(i);
            }
        }
        #endregion

        #region property
        #endregion

        #region constructor
        #endregion
    }
}
