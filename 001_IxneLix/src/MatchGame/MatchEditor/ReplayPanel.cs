/*
 * Lists the stored replay logs of the current level and starts one: Start builds one
 * ReplayListItem per name returned for the level, clicking an item highlights it and shows its
 * log's details, and the replay button hands the selected log to GlobalProfileData and loads the
 * Portrait_Game scene. The selection is kept as a name and level id pair used to fetch the log
 * again.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class ReplayPanel : UIBase
    {
        public VerticalLayoutGroup Content;
        public Text SelectedLogDetail;
        private string _selectedName;
        private string _selectedLevelId;

        private List<ReplayListItem> _items = new List<ReplayListItem>();
        void Start()
        {
            PBLevelDescription currentLevel = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentLevel();
            // Without a current level the list stays empty and nothing can be selected.
            if (currentLevel == null)
            {
                return;
            }

            GameObject itemPrototype = EditorLoader.Load("Extension/ReplayListItem") as GameObject;
            List<string> nameKeys = ReplayLogManager.GetInstance().GetReplayList(currentLevel.LevelId);
            for (int i = 0; i < nameKeys.Count; ++i)
            {
                GameObject itemGo = GameObject.Instantiate<GameObject>(itemPrototype);
                itemGo.transform.SetParent(Content.transform);
                itemGo.transform.localScale = Vector3.one;
                // The item prefab must already carry an EventTrigger; only the pointer-down entry
                // is added here.
                EventTrigger trigger = itemGo.GetComponent<EventTrigger>();
                EventTrigger.Entry onMouseDown = new EventTrigger.Entry();
                onMouseDown.eventID = EventTriggerType.PointerDown;
                onMouseDown.callback = new EventTrigger.TriggerEvent();
                // Copied per iteration so each lambda selects its own item; it equals i because
                // _items grows in step with the loop.
                int index = _items.Count;
                onMouseDown.callback.AddListener((BaseEventData evt) =>
                {
                    OnItemSelected(index);
                });
                trigger.triggers.Add(onMouseDown);
                ReplayListItem itemMono = itemGo.GetComponent<ReplayListItem>();
                itemMono.NameKey = nameKeys[i];
                itemMono.LevelId = currentLevel.LevelId;
                _items.Add(itemMono);
            }
           
        }

        /// <summary>
        /// Highlights only item index, remembers its name and level id, and writes the detail text:
        /// one line each for result, seed, time and remaining steps, then one line per remaining
        /// goal lettered from A. With two goals left, the last lines are labelled A and B.
        /// </summary>
        void OnItemSelected(int index)
        {
            for (int i = 0; i < _items.Count; ++i)
            {
                _items[i].SetSelected(i == index);
            }

            _selectedName = _items[index].NameKey;
            _selectedLevelId = _items[index].LevelId;


            PBReplayLog log = ReplayLogManager.GetInstance().GetReplayLog(_selectedName, _selectedLevelId);
            // Any result other than Success or Fail is shown as an exit.
            List<string> info = new List<string>
            {
                "Data",
                string.Format("结果：{0}", log.result == EPlayResult.Success ? "成功" : log.result == EPlayResult.Fail ? "失败" : "退出"),
                string.Format("种子：{0}", log.seed),
                string.Format("时间：{0}", ClientTime.GetDataTime(log.time).ToString()),
                string.Format("剩余步数：{0}", log.left_steps),
            };

            for (int i = 0; i < log.left_goals.Count; ++i)
            {
                info.Add(string.Format("剩余未完成目标{0}：{1}", (char)('A' + i), log.left_goals[i]));
            }

            SelectedLogDetail.text = string.Join("\n", info.ToArray());
        }

        public void OnReplayButtonClicked()
        {
            // Does nothing until an item has been selected.
            if (string.IsNullOrEmpty(_selectedName))
            {
                return;
            }

            // The panel is hidden before the log is fetched and the scene load starts.
            OnClose();
            PBReplayLog log = ReplayLogManager.GetInstance().GetReplayLog(_selectedName, _selectedLevelId);
            GlobalProfileData.GetInstance().SetLevelData(log.level_setting);
            GlobalProfileData.GetInstance().SetReplayLogData(log);
            SceneMgr.Instance.LoadScene("Portrait_Game", null);
        }

        public void OnClose()
        {
            EditorUIMgr.GetInstance().HideUI("UIReplayPanel");
        }
    }
}
