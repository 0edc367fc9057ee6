/*
 * The editor's level store. This is its local half: level files live as XML under LocalPath, one
 * folder per folder key, and the path of the level last opened or saved is kept in PlayerPrefs so
 * the editor reopens it at start. Pre/next step through the XML files of the current level's folder
 * in name order. The confirm of the level-check warning tip (event 1007 with ESave_Run) saves and
 * runs the level, as the run button does when the checks pass.
 *
 * The level server half (sign-in, folders, search, server levels, locks, BI) is not connected:
 * those members only report that, with no folders and no levels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class LevelManager : MonoBehaviourSingle<LevelManager>
    {
        private const string LastLevelKey = "EditorLastLevelPath";
        private const int CheckWarningConfirmEvent = 1007;
        private const string NotConnected = "level server: not connected";

        public bool has_open_panel;

        private string _currentFolderKey = "local";
        private List<string> _searchFolders = new List<string>();
        private List<uint> _searchChips = new List<uint>();

        public event Action OnFolderViewUpdateEvent;
        public event Action<PBBIPanelInfoResponse> OnBIUpdateEvent;

        public string LocalPath
        {
            get { return Path.Combine(Application.persistentDataPath, "EditorLevels"); }
        }

        public List<string> SearchFolders
        {
            get { return _searchFolders; }
        }

        public List<uint> SearchChips
        {
            get { return _searchChips; }
        }

        protected override void OnInit()
        {
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent(CheckWarningConfirmEvent, OnCheckWarningConfirmed);
        }

        #region local levels
        /// <summary>
        /// The file of the level last opened or saved, or "" when there is none (any more).
        /// </summary>
        public string GetCurrentLevelPath()
        {
            string path = PlayerPrefs.GetString(LastLevelKey, string.Empty);
            return File.Exists(path) ? path : string.Empty;
        }

        public void LoadLastLevel()
        {
            LoadLevelFile(GetCurrentLevelPath());
        }

        /// <summary>
        /// Writes the current level to its file (a new level goes to LocalPath/folder key/, named by
        /// its name, else its id, else the time) and makes it the level reopened at start.
        /// </summary>
        public void SaveLevel()
        {
            EditorLevelDataMgr mgr = SingletonBase<EditorLevelDataMgr>.GetInstance();
            LevelData level = mgr.CurrentLevel;
            if (level == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(level.Folder))
            {
                level.Folder = Path.Combine(LocalPath, _currentFolderKey).Replace('\\', '/');
            }
            if (string.IsNullOrEmpty(level.level_name))
            {
                if (!string.IsNullOrEmpty(level.FullPath))
                {
                    level.level_name = Path.GetFileNameWithoutExtension(level.FullPath);
                }
                else
                {
                    level.level_name = string.IsNullOrEmpty(level.LevelId) ? DateTime.Now.ToString("yyyyMMddHHmmss") : level.LevelId;
                }
            }
            mgr.SaveCurrentToLocal();
            PlayerPrefs.SetString(LastLevelKey, level.FullPath);
            PlayerPrefs.Save();
        }

        public void SetPreLevel()
        {
            StepLevel(-1);
        }

        public void SetNextLevel()
        {
            StepLevel(1);
        }

        /// <summary>
        /// The current level as a level description (its id and name), or null when it has no id.
        /// </summary>
        public PBLevelDescription GetCurrentLevel()
        {
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            if (level == null || string.IsNullOrEmpty(level.LevelId))
            {
                return null;
            }
            PBLevelDescription des = new PBLevelDescription();
            des.LevelId = level.LevelId;
            des.Title = level.level_name;
            return des;
        }

        /// <summary>
        /// Local levels carry no lock, so they are always editable.
        /// </summary>
        public bool HasEditPermission(string levelId = null)
        {
            return true;
        }

        public string GetCurrentFolderKey()
        {
            return _currentFolderKey;
        }

        public void SetCurrentFolderKey(string folderKey)
        {
            _currentFolderKey = folderKey;
        }

        private void StepLevel(int step)
        {
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            if (level == null || string.IsNullOrEmpty(level.FullPath) || !File.Exists(level.FullPath))
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("please save the level first", true);
                return;
            }
            string[] files = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(level.FullPath)), "*.xml");
            Array.Sort(files, StringComparer.Ordinal);
            int index = Array.IndexOf(files, Path.GetFullPath(level.FullPath)) + step;
            if (index < 0 || index >= files.Length)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip(step < 0 ? "no previous level" : "no next level", true);
                return;
            }
            LoadLevelFile(files[index]);
        }

        private void LoadLevelFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            path = path.Replace('\\', '/');
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(path);
            PlayerPrefs.SetString(LastLevelKey, path);
            PlayerPrefs.Save();
        }

        private void OnCheckWarningConfirmed(ClientEvent eve)
        {
            if (eve.GetLength() > 0 && eve.GetParameter<ESaveType>(0) == ESaveType.ESave_Run)
            {
                SaveLevel();
                ((EditorUIMainPanel)SingletonBase<EditorUIMgr>.GetInstance().GetEditorCanvasRoot()).m_opleftPanel.RunLevel();
            }
        }
        #endregion

        #region level server (not connected)
        public void Login(string username, string password, Action<bool> callback) { Offline(callback); }

        public void Logout() { Debug.LogWarning(NotConnected); }

        public string GetUsername() { return string.Empty; }

        public string GetUserRole() { return string.Empty; }

        public void Sync(Action<bool> callback) { Offline(callback); }

        public List<string> GetFolderKeyList() { return new List<string>(); }

        public List<string> GetSearchFolderKeyList() { return new List<string>(); }

        public List<string> GetFolderByFilter(List<string> folderKeys, List<int> folderTypes) { return new List<string>(); }

        public string GetFolderNameByFolderKey(string folderKey) { return folderKey; }

        public string GetFolderKeyByFolderName(string folderName) { return folderName; }

        public void RefreshSelectFolder() { Debug.LogWarning(NotConnected); }

        public void SetSearchText(string text) { Debug.LogWarning(NotConnected); }

        public void SetSearchFolders(List<string> folderKeys) { _searchFolders = folderKeys; }

        public void SetSearchChips(List<uint> chipIds) { _searchChips = chipIds; }

        public bool IsSearch() { return false; }

        public List<string> GetLevelIdList(string folderKey) { return new List<string>(); }

        public PBLevelDescription GetLevelDescription(string folderKey, string levelId) { return null; }

        public PBLevelSetting GetCurrentLevelSetting(PBLevelDescription des, string folderKey) { return null; }

        public void HasNewLevelPermission(string folderKey, Action<bool> callback) { Offline(callback); }

        public void CreateNewLevel(string folderKey) { Debug.LogWarning(NotConnected); }

        public void ImportLevel() { Debug.LogWarning(NotConnected); }

        /// <summary>
        /// Saves the level and keeps its server lock; with no server, the local save.
        /// </summary>
        public void WithOutUnlockLevel() { SaveLevel(); }

        public void SendEditorBIMsg(int resultStatus, EBIItemUseStatus itemUseStatus) { Debug.LogWarning(NotConnected); }

        private static void Offline(Action<bool> callback)
        {
            Debug.LogWarning(NotConnected);
            if (callback != null)
            {
                callback(false);
            }
        }
        #endregion
    }
}
