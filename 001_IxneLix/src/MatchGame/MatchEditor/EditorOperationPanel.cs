/*
 * Main editor side panel. Start finds the count label and four right-panel buttons, and wires the
 * buttons to the tutorial, chance setting, replay and level detail panels. Update copies
 * EventCount's CountInfor into the label every frame. OnBrushChange shows the current brush's icon
 * in BrushImage and hides it when there is no brush. The other public handlers open panels by name
 * through EditorUIMgr.
 */
using MatchGame.MatchEditor;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorOperationPanel : UIBase
    {
        public Image BrushImage;
        Text m_countinfor;
        private Button TutorialButton;
        private Button GlobalChipButton;
        private Button ReplayButton;
        private Button DetailsButton;
        void Start()
        {
            // A failed label lookup is logged and Start carries on, so the buttons are still
            // wired.
            try
            {
                m_countinfor = transform.Find("ShowCountInfor").GetComponent<Text>();
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
            TutorialButton = transform.Find("RightPanel/TutorialSet").GetComponent<Button>();
            GlobalChipButton = transform.Find("RightPanel/GlobalChipChance").GetComponent<Button>();
            ReplayButton = transform.Find("RightPanel/replay").GetComponent<Button>();
            DetailsButton = transform.Find("RightPanel/details").GetComponent<Button>();

            TutorialButton.onClick.AddListener(() => { OnClickTutorialSet(); });
            GlobalChipButton.onClick.AddListener(() => { OnClickChanceSetting(); });
            ReplayButton.onClick.AddListener(() => { OnClickReplay(); });
            DetailsButton.onClick.AddListener(() => { OpenLevelDetail(); });

            // Removed again in OnDestroy.
            EditorBrush.OnBrushChange += OnBrushChange;
        }

        void Update()
        {
            m_countinfor.text = SingletonBase<EventCount>.GetInstance().CountInfor;
        }

        void OnDestroy()
        {
            EditorBrush.OnBrushChange -= OnBrushChange;
        }

        void OnBrushChange(EditorBrush oldBrush, EditorBrush newBrush)
        {
            // Reads EditorBrush.Current rather than the newBrush argument.
            if (EditorBrush.Current == null)
            {
                BrushImage.sprite = null;
                BrushImage.gameObject.SetActive(false);
            }
            else
            {
                BrushImage.sprite = EditorBrush.Current.brush_icon.sprite;
                BrushImage.gameObject.SetActive(true);
            }
        }
        public void OnClickChanceSetting()
        {
            // Pushes client event 1003 with true before showing the chance panel.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(1003, true);
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIChanceSetting");
        }
        public void OnClickStarScoreSetting()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIScorePanel");
        }
        public void OnClickAutoGenerateBirthPoints()
        {
        }
        public void OnHeroSetPanelOpen()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIHeroSettingPanel");
        }
        public void OnClickReplay()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIReplayPanel");
        }
        public void OnClickTutorialSet()
        {
            // The tutorial panel opens only when the current level has at least one cell;
            // otherwise the click does nothing.
            if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.level_cells == null ||
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.level_cells.Count <= 0)
                return;
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("Editor_Tutorial_panel");
        }
        public void OpenLevelDetail()
        {
            // A level must be selected in LevelManager; otherwise a tip is shown and no panel
            // opens.
            PBLevelDescription level = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentLevel();
            if(level == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("please select level!!!", true);
                return;
            }
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("LevelDetailPanel");
        }
    }
}
