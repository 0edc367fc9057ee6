/*
 * Builds and drives the level editor's folder list panel. On Start it finds its child controls by
 * path and wires their buttons to the LevelManager and EditorUIMgr singletons. It then fills the
 * panel with one LevelFolderItem per folder key that passes the current search and the three
 * filter toggles. Turning on a folder's title bar records that folder in _SelectFolderKey, tells
 * LevelManager to load it and stacks the items so the open folder takes the spare height. Refresh
 * runs again when a filter toggle changes and when LevelManager raises OnFolderViewUpdateEvent,
 * and an OpenLevelPanel client event selects a folder by key. The copy coroutine exports the main,
 * main_a, main_b or activity folder as numbered XML level files plus a level list file.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    #region LevelListPanel
    public class LevelListPanel : UIBase
    {
        public LevelFolderItem LevelFolderItemTemplate;


        private Button RefreshButton;
        private Button NewLevelButton;
        private Button RunGameButton;
        private Button LogoutButton;
        private Button ExitPanelButton;
        private Button CopyLevelButton;
        //搜索
        private InputField SearchInput;
        private Button SearchOtherButton;
        private Text SearchOtherButtonText;
        //
        private Button ImportButton;
        //多选
        private Button MultiButton;

        /// <summary>
        /// Items built by the last Refresh, in the order of the filtered folder keys; DoLayout
        /// stacks them top to bottom in this order.
        /// </summary>
        private List<LevelFolderItem> _FolderItems = new List<LevelFolderItem>();
        public EditorOpLeftPanel m_EditorOpLeftPanel;

        public string[] FOLDER_TYPE_DES = new string[] { "设计师关卡", "正式关卡", "测试关卡" };
        //筛选栏folder_toggle
        private List<Toggle> folder_toggle;

        /// <summary>
        /// Seeded from LevelManager in Start and updated whenever a title bar turns on. Refresh
        /// uses it to reopen the same folder, and OnCopyLevel uses it to choose the export target.
        /// </summary>
        private string _SelectFolderKey;

        /// <summary>
        /// Registered in Awake, before Start has built any items, so an OpenLevelPanel event that
        /// arrives before the first Refresh finds an empty _FolderItems and selects nothing.
        /// </summary>
        private void Awake()
        {
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent(ClientEventType.OpenLevelPanel, SetSelectFolder);
        }

        /// <summary>
        /// Removes both subscriptions so that later raises of these events do not call back into a
        /// destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            MonoBehaviourSingle<LevelManager>.GetInstance().OnFolderViewUpdateEvent -= Refresh;
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent(ClientEventType.OpenLevelPanel, SetSelectFolder, true);
        }


        void Start()
        {
            // Read before the first Refresh so that the initial selection restores the folder
            // LevelManager already has as current.
            _SelectFolderKey = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentFolderKey();

            folder_toggle = new List<Toggle>();

            // Exactly three filter toggles, Toggle0 to Toggle2. Each one's index is the filter id
            // that Refresh passes to GetFolderByFilter, and turning a toggle either on or off
            // rebuilds the list.
            for (int i = 0; i < 3; i++)
            {
                Toggle tog = transform.Find("bg/right/filter/Toggle" + i).GetComponent<Toggle>();
                folder_toggle.Add(tog);
                
                tog.onValueChanged.AddListener((value) =>
                {
                    Debug.Log("value:" + value + ",toggle:" + tog.name);
                    Refresh();

                });
            }

            // The template stays hidden; Refresh activates each clone explicitly.
            LevelFolderItemTemplate.gameObject.SetActive(false);
            RefreshButton = transform.Find("bg/left/syncBtn").GetComponent<Button>();
            NewLevelButton = transform.Find("bg/left/newBtn").GetComponent<Button>();
            RunGameButton = transform.Find("bg/left/runBtn").GetComponent<Button>();
            CopyLevelButton = transform.Find("bg/left/mergeBtn").GetComponent<Button>();
            LogoutButton = transform.Find("bg/left/logoutBtn").GetComponent<Button>();
            ExitPanelButton = transform.Find("bg/left/exitBtn").GetComponent<Button>();
            SearchInput = transform.Find("bg/right/search/input").GetComponent<InputField>();
            SearchOtherButton = transform.Find("bg/right/search/Button").GetComponent<Button>();
            SearchOtherButtonText = transform.Find("bg/right/search/Button/Text").GetComponent<Text>();
            ImportButton = transform.Find("bg/left/importBtn").GetComponent<Button>();
            MultiButton = transform.Find("bg/left/multiBtn").GetComponent<Button>();

            // A direct cast, so it throws InvalidCastException if the canvas root is not an
            // EditorUIMainPanel.
            EditorUIMainPanel editorUIMainPanel = (EditorUIMainPanel)((EditorUIMgr)SingletonBase<EditorUIMgr>.GetInstance()).GetEditorCanvasRoot();
            m_EditorOpLeftPanel = editorUIMainPanel.m_opleftPanel;
            RefreshButton.onClick.AddListener(() => {
                MonoBehaviourSingle<LevelManager>.GetInstance().Sync(null);
            });

            NewLevelButton.onClick.AddListener(() => {
                OnNewLevel();
            });
            ImportButton.onClick.AddListener(() =>
            {
                MonoBehaviourSingle<LevelManager>.GetInstance().ImportLevel();
            });

            RunGameButton.onClick.AddListener(() => {
                m_EditorOpLeftPanel.OnEnterGame();

            });

            LogoutButton.onClick.AddListener(() => {
                EditorUIMgr.GetInstance().ShowUI("UILogoutPanel");
            });

            ExitPanelButton.onClick.AddListener(() => {
                EditorUIMgr.GetInstance().HideUI(this.name, true);
            });
            CopyLevelButton.onClick.AddListener(() =>
            {
                // Runs as a coroutine because the copy waits on a confirmation dialog before it
                // writes anything.
                StartCoroutine(OnCopyLevel());
            });
            SearchInput.onValueChanged.AddListener((str) =>
            {
                // Trimmed so that leading and trailing spaces do not change the search text.
                MonoBehaviourSingle<LevelManager>.GetInstance().SetSearchText(str.Trim());
            });
            SearchOtherButton.onClick.AddListener(() =>
            {
                if (EditorUIMgr.GetInstance().IsPanelShow("LevelSearchPanel"))
                    EditorUIMgr.GetInstance().HideUI("LevelSearchPanel");
                else
                    EditorUIMgr.GetInstance().ShowUI("LevelSearchPanel");

                // Flips the arrow on each click, ">" to "<" and "<" to ">". The new text is based
                // only on the old text, not on whether the search panel ended up shown.
                SearchOtherButtonText.text = SearchOtherButtonText.text == ">" ? "<" : ">";

            });

            //多选
            MultiButton.onClick.AddListener(() =>
            {
                EditorUIMgr.GetInstance().ShowUI("UIMultipleSelectPanel");   
            });

            // The first build happens before subscribing, so later rebuilds come from
            // LevelManager's folder view updates and from the filter toggles.
            Refresh();
            MonoBehaviourSingle<LevelManager>.GetInstance().OnFolderViewUpdateEvent += Refresh;
        }

        /// <summary>
        /// Returns the key of the first item whose title bar is on, or an empty string when none is
        /// on, for example when no folder passed the filter. It reads the toggle state, not
        /// _SelectFolderKey.
        /// </summary>
        private string GetSelectFolderKey()
        {
            foreach (var folderItem in _FolderItems)
            {
                if (folderItem.TitleBar.isOn)
                    return folderItem.FolderKey;
            }
            return string.Empty;
        }

        /// <summary>
        /// Parameter 0 is the folder key. The handler is invoked directly because setting isOn to a
        /// value it already has does not fire onValueChanged, so this still reloads a folder that
        /// is already open. If the title bar was off, setting isOn fires the listener a second
        /// time.
        /// </summary>
        private void SetSelectFolder(ClientEvent eve)
        {
            string selectKey = eve.GetParameter<string>(0);

            foreach (var folderItem in _FolderItems)
            {
                if (string.Compare(folderItem.FolderKey, selectKey) == 0)
                {
                    folderItem.TitleBar.onValueChanged.Invoke(true);
                    folderItem.TitleBar.isOn = true;
                }
            }
        }

        /// <summary>
        /// 新建关卡
        /// </summary>
        private void OnNewLevel()
        {
            // Uses the folder whose title bar is currently on. The level is created only if
            // LevelManager's permission callback reports ok.
            string folderKey = GetSelectFolderKey();
            MonoBehaviourSingle<LevelManager>.GetInstance().HasNewLevelPermission(folderKey, (ok) =>
            {
                if (ok)
                {
                    MonoBehaviourSingle<LevelManager>.GetInstance().CreateNewLevel(folderKey);
                }
            });
        }

        /// <summary>
        /// Each of the four exportable keys first asks for confirmation, and a refusal ends the
        /// coroutine at once. On confirm the key picks a target directory and a base number: main
        /// 100000, main_a 200000, main_b 300000, activity 500000. Any other key shows a tip, waits
        /// one frame and leaves folderPath empty, so nothing is written.
        /// </summary>
        private IEnumerator OnCopyLevel()
        {
            string folderPath = string.Empty;
            int t_index = 0;
            if (_SelectFolderKey == "main")
            {
                LevelConfirmPanel confirm = LevelConfirmPanel.Show();
                confirm.DescText.text = "确定要拷贝 " + _SelectFolderKey + " 到游戏里";
                yield return confirm.WaitInstructor;
                if (confirm.IsOk)
                {
                    folderPath = PathUtility.GetConfPath("data_xml/levels");
                    t_index = 100000;
                }
                else
                {
                    yield break;
                }
            }
            else if (_SelectFolderKey == "main_a")
            {
                LevelConfirmPanel confirm = LevelConfirmPanel.Show();
                confirm.DescText.text = "确定要拷贝 " + _SelectFolderKey + " 到游戏里";
                yield return confirm.WaitInstructor;
                if (confirm.IsOk)
                {
                    folderPath = PathUtility.GetConfPath("data_xml/levels_a");
                    t_index = 200000;
                }
                else
                {
                    yield break;
                }
            }
            else if (_SelectFolderKey == "main_b")
            {
                LevelConfirmPanel confirm = LevelConfirmPanel.Show();
                confirm.DescText.text = "确定要拷贝 " + _SelectFolderKey + " 到游戏里";
                yield return confirm.WaitInstructor;
                if (confirm.IsOk)
                {
                    folderPath = PathUtility.GetConfPath("data_xml/levels_b");
                    t_index = 300000;
                }
                else
                {
                    yield break;
                }
            }
            else if (_SelectFolderKey == "activity")
            {
                LevelConfirmPanel confirm = LevelConfirmPanel.Show();
                confirm.DescText.text = "确定要拷贝 " + _SelectFolderKey + " 到游戏里";
                yield return confirm.WaitInstructor;
                if (confirm.IsOk)
                {
                    folderPath = PathUtility.GetConfPath("data_xml/levels_active");
                    t_index = 500000;
                }
                else
                {
                    yield break;
                }
            }
            else
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("请选择主线关卡或活动关卡!!!");
                yield return null;
            }

            // Only reached with a path when one of the four keys was confirmed.
            if (!string.IsNullOrEmpty(folderPath))
            {
                List<string> levelIds = MonoBehaviourSingle<LevelManager>.GetInstance().GetLevelIdList(_SelectFolderKey);
                PBLevelList tmpList = new PBLevelList();
                tmpList.levels = new List<PBLevelDetail>();
                // The main folder is numbered by list position, so the third level gets list_id 3
                // and LevelId "level100003". Regex.Split always returns at least one element, so
                // every level gets an entry. These ids match the file names that SaveXmlFile
                // writes.
                if (_SelectFolderKey == "main")
                {
                    SaveXmlFile(folderPath, levelIds, t_index);
                    for (int i = 0, len = levelIds.Count; i < len; ++i)
                    {
                        PBLevelDescription des = MonoBehaviourSingle<LevelManager>.GetInstance().GetLevelDescription(_SelectFolderKey, levelIds[i]);
                        string[] ns = Regex.Split(des.Title, "-", RegexOptions.IgnoreCase);
                        if (ns.Length > 0)
                        {
                            PBLevelDetail li = new PBLevelDetail();
                            li.list_id = (uint)(i + 1);
                            li.LevelId = string.Format("level{0}", t_index + i + 1);
                            tmpList.levels.Add(li);
                        }
                    }
                }
                else
                {
                    // Other folders are numbered by the title text before the first "-". For
                    // example, the title "12-forest" in main_a gives list_id 12 and LevelId
                    // "level200012". Levels whose leading part is not an unsigned integer are left
                    // out of the list.
                    SaveXmlFileByTestAB(folderPath, levelIds, t_index);
                    for (int i = 0, len = levelIds.Count; i < len; ++i)
                    {
                        PBLevelDescription des = MonoBehaviourSingle<LevelManager>.GetInstance().GetLevelDescription(_SelectFolderKey, levelIds[i]);
                        string[] ns = Regex.Split(des.Title, "-", RegexOptions.IgnoreCase);
                        uint listId;
                        if (ns.Length > 0 && uint.TryParse(ns[0], out listId))
                        {
                            PBLevelDetail li = new PBLevelDetail();
                            li.list_id = listId;
                            li.LevelId = string.Format("level{0}", t_index + li.list_id);
                            tmpList.levels.Add(li);
                        }
                    }
                }

                // Only the four exportable keys get here, so the final else writes the activity
                // list.
                if (_SelectFolderKey == "main")
                {
                    FileUtility.SaveToXmlFile(tmpList, PathUtility.GetXmlPath("level_list"));
                }
                else if (_SelectFolderKey == "main_a")
                {
                    FileUtility.SaveToXmlFile(tmpList, PathUtility.GetXmlPath("level_a_list"));
                }
                else if (_SelectFolderKey == "main_b")
                {
                    FileUtility.SaveToXmlFile(tmpList, PathUtility.GetXmlPath("level_b_list"));
                }
                else
                {
                    FileUtility.SaveToXmlFile(tmpList, PathUtility.GetXmlPath("active_level_list"));
                }
            }
        }

        /// <summary>
        /// Deletes and recreates the whole target directory first, so files left from an earlier
        /// export of levels that are gone are removed. Files are named by position plus the base:
        /// the first level of main becomes level100001.xml.
        /// </summary>
        private void SaveXmlFile(string path, List<string> p_levelIds, int p_star_index)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);
            int index = 0;
            foreach (string p_levelId in p_levelIds)
            {
                PBLevelDescription des = MonoBehaviourSingle<LevelManager>.GetInstance().GetLevelDescription(_SelectFolderKey, p_levelId);
                PBLevelSetting setting = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentLevelSetting(des, _SelectFolderKey);
                FileUtility.SaveToXmlFile(setting, path + "/" + string.Format("level{0}", p_star_index + index + 1) + ".xml");
                index++;
            }
            SingletonBase<EditorUIMgr>.GetInstance().ShowTip("复制完毕!!!");
        }
        /// <summary>
        /// Deletes and recreates the target directory, then names each file from the title's
        /// leading integer plus the base. For example, "7-x" in main_b becomes level300007.xml.
        /// Titles without a numeric prefix are skipped, and two titles with the same number map to
        /// the same file name.
        /// </summary>
        private void SaveXmlFileByTestAB(string path, List<string> p_levelIds, int p_star_index)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);
            int index = 0;
            foreach (string p_levelId in p_levelIds)
            {
                PBLevelDescription des = MonoBehaviourSingle<LevelManager>.GetInstance().GetLevelDescription(_SelectFolderKey, p_levelId);
                string[] ns = Regex.Split(des.Title, "-", RegexOptions.IgnoreCase);
                int levelNum;
                if (ns.Length > 0 && int.TryParse(ns[0], out levelNum))
                {
                    PBLevelSetting setting = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentLevelSetting(des, _SelectFolderKey);
                    FileUtility.SaveToXmlFile(setting, path + "/" + string.Format("level{0}", p_star_index + levelNum) + ".xml");
                }
                index++;
            }
            SingletonBase<EditorUIMgr>.GetInstance().ShowTip("复制完毕!!!");
        }

        /// <summary>
        /// Destroy removes the old objects at the end of the frame, but the list is cleared at once
        /// so the new items replace them immediately. Folder keys come from the search result while
        /// a search is active, otherwise from the full list. They are then filtered by the indices
        /// of the filter toggles that are on; for example, Toggle0 and Toggle2 on give ids [0, 2].
        /// </summary>
        public void Refresh()
        {
            foreach (var folderItem in _FolderItems)
            {
                Destroy(folderItem.gameObject);
            }
            _FolderItems.Clear();
            
            //筛选栏整理folder
            List<string> newFolders = MonoBehaviourSingle<LevelManager>.GetInstance().IsSearch() ? MonoBehaviourSingle<LevelManager>.GetInstance().GetSearchFolderKeyList() : MonoBehaviourSingle<LevelManager>.GetInstance().GetFolderKeyList();
            List<int> ids = new List<int>();
            for (int i = 0; i < folder_toggle.Count; i++)
            {
                if (folder_toggle[i].isOn)
                {
                    ids.Add(i);
                }
            }
            newFolders = MonoBehaviourSingle<LevelManager>.GetInstance().GetFolderByFilter(newFolders, ids);
            
            for (int i = 0; i < newFolders.Count; i++)
            {
                LevelFolderItem folderItem = GameObject.Instantiate(LevelFolderItemTemplate);
                folderItem.gameObject.SetActive(true);
                folderItem.FolderKey = newFolders[i];
                folderItem.transform.SetParent(LevelFolderItemTemplate.transform.parent);
                folderItem.transform.localScale = Vector3.one;
                // folderItem is declared inside the loop, so each listener refers to its own item.
                // Turning an item on shows the copy button only for the four exportable folders,
                // makes it LevelManager's current folder, shows the wait panel and reloads the
                // folder. Layout is redone for both on and off so the heights follow the
                // selection.
                folderItem.TitleBar.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                    {
                        _SelectFolderKey = folderItem.FolderKey;
                        CopyLevelButton.gameObject.SetActive(_SelectFolderKey == "main" || 
                            _SelectFolderKey == "main_a" ||
                            _SelectFolderKey == "main_b" ||
                            _SelectFolderKey == "activity");
                        //加载关卡!!!
                        
                        MonoBehaviourSingle<LevelManager>.GetInstance().SetCurrentFolderKey(_SelectFolderKey);
                        SingletonBase<EditorUIMgr>.GetInstance().ShowUI("Editor_WaitPanel");
                        MonoBehaviourSingle<LevelManager>.GetInstance().RefreshSelectFolder();
                    }
                    DoLayout();
                });
                _FolderItems.Add(folderItem);
                folderItem.Refresh();
            }

            // Keeps the previously selected folder open if it survived filtering, otherwise falls
            // back to the first item. Setting isOn to true fires that item's listener whenever the
            // value changes, which loads the folder. With no folders, nothing is selected.
            int newFlodIndex = newFolders.IndexOf(_SelectFolderKey);
            if (newFlodIndex < 0)
                newFlodIndex = 0;
            for (int i = 0; i < _FolderItems.Count; i++)
            {
                LevelFolderItem folderItem = _FolderItems[i];
                folderItem.TitleBar.isOn = i == newFlodIndex;
            }

            DoLayout();
        }

        /// <summary>
        /// Stacks the items from the top at the parent's full width. A closed item is as tall as
        /// its title bar. The open item adds the parent height left over after all title bars, but
        /// at least 500. For example, a 1000 parent with three 60 title bars leaves 820, so the
        /// open item is 880 tall. A 400 parent leaves 220, so the open item gets 560 and the stack
        /// runs past the parent.
        /// </summary>
        private void DoLayout()
        {
            float topY = 0;
            foreach (var folderItem in _FolderItems)
            {
                RectTransform rtFather = folderItem.transform.parent.rectTransform();
                float titleBarHeight = folderItem.TitleBar.rectTransform().rect.height;
                int itemCount = folderItem.LevelItems.Count;
                //treeItem高度
                if (folderItem.TitleBar.isOn)
                {
                    float excessHeight = rtFather.rect.height - titleBarHeight * _FolderItems.Count;
                    titleBarHeight += excessHeight > 500 ? excessHeight : 500;
                }
                folderItem.rectTransform().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, rtFather.rect.width);
                folderItem.rectTransform().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, topY, titleBarHeight);

                topY += titleBarHeight;
            }
        }
    }
    #endregion
}
