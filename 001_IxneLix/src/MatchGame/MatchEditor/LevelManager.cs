/*
 * The editor's level store. This is its local half: level files live as XML under LocalPath, one
 * folder per folder key, and the path of the level last opened or saved is kept in PlayerPrefs so
 * the editor reopens it at start. Pre/next step through the XML files of the current level's folder
 * in name order. The confirm of the level-check warning tip (event 1007 with ESave_Run) saves and
 * runs the level, as the run button does when the checks pass.
 *
 * Its server half talks to the level server (LevelServerConnection; host and port from the settings
 * IXNELIX_LEVEL_SERVER_HOST, default 127.0.0.1, and IXNELIX_LEVEL_SERVER_PORT, default 7790): sign-in,
 * the folders with their level descriptions (synced), the levels of the folder opened (fetched),
 * search over the synced descriptions (text, folders, chips counted when a level is sent), new and
 * imported levels, locks and saves, batch deletes, play statistics. Previous / next step through the
 * open server level's folder.
 * Answers are handled on the main thread, in Update. A level loaded from GetCurrentLevelSetting (or
 * created / imported) is the open server level until another level is loaded or it is saved locally.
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
        private const int DefaultPort = 7790;

        public bool has_open_panel;

        private string _currentFolderKey = "local";
        private List<string> _searchFolders = new List<string>();
        private List<uint> _searchChips = new List<uint>();
        private string _searchText = string.Empty;

        private LevelServerConnection _connection;
        private string _username = string.Empty;
        private ERole _role;
        private List<PBM3Folder> _folders = new List<PBM3Folder>();
        private readonly Dictionary<string, PBM3LevelSettingResponse> _settings = new Dictionary<string, PBM3LevelSettingResponse>();
        private Action<bool> _loginCallback;
        private Action<bool> _verifyCallback;
        private string _verifyFolder;
        private List<Action<bool>> _syncCallbacks = new List<Action<bool>>();
        private int _fetching;
        private int _saving;
        private string _openDir;
        private string _openId;
        private LevelData _serverLevel;
        private string _serverDir;
        private LevelData _newLevel;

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
            // The current folder exists from the start: the seed panel writes the level straight into it.
            Directory.CreateDirectory(Path.Combine(LocalPath, _currentFolderKey));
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
        /// The current level as a level description: the server's for the open server level, else its id and
        /// name, or null when it has no id.
        /// </summary>
        public PBLevelDescription GetCurrentLevel()
        {
            PBLevelDescription server = ServerLevel();
            if (server != null)
            {
                return server;
            }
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
        /// Local levels carry no lock, so they are always editable; the open server level is when the
        /// account may edit and no other account holds its lock.
        /// </summary>
        public bool HasEditPermission(string levelId = null)
        {
            PBLevelDescription des = ServerLevel();
            if (des == null)
            {
                return true;
            }
            return _role != ERole.Guest && (string.IsNullOrEmpty(des.Lock) || des.Lock == _username);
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
            PBLevelDescription server = ServerLevel();
            if (server != null)
            {
                StepServerLevel(server, step);
                return;
            }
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

        /// <summary>
        /// Opens the level before or after the open server level in its folder's order.
        /// </summary>
        private void StepServerLevel(PBLevelDescription current, int step)
        {
            string dir = _serverDir;
            List<string> ids = GetLevelIdList(dir);
            int index = ids.IndexOf(current.LevelId) + step;
            if (index < 0 || index >= ids.Count)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip(step < 0 ? "no previous level" : "no next level", true);
                return;
            }
            PBLevelSetting setting = GetCurrentLevelSetting(GetLevelDescription(dir, ids[index]), dir);
            if (setting != null)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().LoadLevel(setting);
            }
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

        #region level server
        /// <summary>
        /// Connects to the level server and signs in; on success the folders are synced before the
        /// callback. A refused account and an unreachable server each show a tip.
        /// </summary>
        public void Login(string username, string password, Action<bool> callback)
        {
            if (!Connect())
            {
                Call(callback, false);
                return;
            }
            _loginCallback = callback;
            PBEditorLoginRequest req = new PBEditorLoginRequest();
            req.account = username;
            req.passwd = password;
            _connection.Send(EMessageId.MSG_EditorLogin_Request, req);
        }

        /// <summary>
        /// Closes the connection and forgets the account and the folders. Locks stay with the account;
        /// the open server level stays open (it is known again at the next sign-in).
        /// </summary>
        public void Logout()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
            ClearSession();
        }

        public string GetUsername()
        {
            return _username;
        }

        public string GetUserRole()
        {
            return string.IsNullOrEmpty(_username) ? string.Empty : _role.ToString();
        }

        public void Sync(Action<bool> callback)
        {
            if (string.IsNullOrEmpty(_username) || _connection == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("please log in to the level server first", true);
                Call(callback, false);
                return;
            }
            _syncCallbacks.Add(callback);
            _connection.Send(EMessageId.MSG_M3LevelSync_Request, null);
        }

        public List<string> GetFolderKeyList()
        {
            List<string> keys = new List<string>();
            foreach (PBM3Folder folder in _folders)
            {
                keys.Add(folder.dir);
            }
            return keys;
        }

        /// <summary>
        /// The folders picked for the search (all when none is picked) that hold a level matching it.
        /// </summary>
        public List<string> GetSearchFolderKeyList()
        {
            List<string> keys = new List<string>();
            foreach (PBM3Folder folder in _folders)
            {
                if (_searchFolders.Count > 0 && !_searchFolders.Contains(folder.dir))
                {
                    continue;
                }
                if (folder.level_desc_list.Exists(MatchesSearch))
                {
                    keys.Add(folder.dir);
                }
            }
            return keys;
        }

        /// <summary>
        /// The folders whose EFolderType is one of folderTypes (all of them when none is given).
        /// </summary>
        public List<string> GetFolderByFilter(List<string> folderKeys, List<int> folderTypes)
        {
            if (folderTypes == null || folderTypes.Count == 0)
            {
                return folderKeys;
            }
            return folderKeys.FindAll(key =>
            {
                PBM3Folder folder = FindFolder(key);
                return folder != null && folderTypes.Contains((int)folder.folder_type);
            });
        }

        public string GetFolderNameByFolderKey(string folderKey)
        {
            PBM3Folder folder = FindFolder(folderKey);
            return folder != null && !string.IsNullOrEmpty(folder.name) ? folder.name : folderKey;
        }

        public string GetFolderKeyByFolderName(string folderName)
        {
            PBM3Folder folder = _folders.Find(f => f.name == folderName);
            return folder != null ? folder.dir : folderName;
        }

        /// <summary>
        /// Fetches the levels of the current folder that are not here (or changed since), then hides
        /// the wait panel.
        /// </summary>
        public void RefreshSelectFolder()
        {
            PBM3Folder folder = FindFolder(_currentFolderKey);
            if (folder != null && _connection != null)
            {
                foreach (PBLevelDescription des in folder.level_desc_list)
                {
                    PBM3LevelSettingResponse cached;
                    if (_settings.TryGetValue(SettingKey(folder.dir, des.LevelId), out cached) && cached.desc.Md5 == des.Md5)
                    {
                        continue;
                    }
                    PBM3LevelSettingRequest req = new PBM3LevelSettingRequest();
                    req.dir = folder.dir;
                    req.level_id = des.LevelId;
                    _connection.Send(EMessageId.MSG_M3LevelSetting_Request, req);
                    _fetching++;
                }
            }
            if (_fetching == 0)
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("Editor_WaitPanel");
            }
        }

        public void SetSearchText(string text)
        {
            _searchText = text ?? string.Empty;
            FolderViewUpdated();
        }

        public void SetSearchFolders(List<string> folderKeys)
        {
            _searchFolders = folderKeys;
            FolderViewUpdated();
        }

        public void SetSearchChips(List<uint> chipIds)
        {
            _searchChips = chipIds;
            FolderViewUpdated();
        }

        public bool IsSearch()
        {
            return _searchText.Length > 0 || _searchFolders.Count > 0 || _searchChips.Count > 0;
        }

        /// <summary>
        /// The level ids of a folder in their order (the whole folder, also while searching: the
        /// export writes these).
        /// </summary>
        public List<string> GetLevelIdList(string folderKey)
        {
            List<string> ids = new List<string>();
            PBM3Folder folder = FindFolder(folderKey);
            if (folder != null)
            {
                List<PBLevelDescription> levels = new List<PBLevelDescription>(folder.level_desc_list);
                levels.Sort((a, b) => a.Order.CompareTo(b.Order));
                foreach (PBLevelDescription des in levels)
                {
                    ids.Add(des.LevelId);
                }
            }
            return ids;
        }

        public PBLevelDescription GetLevelDescription(string folderKey, string levelId)
        {
            PBM3Folder folder = FindFolder(folderKey);
            return folder == null ? null : folder.level_desc_list.Find(d => d.LevelId == levelId);
        }

        /// <summary>
        /// The level fetched for des by RefreshSelectFolder; the next level the editor loads from it
        /// becomes the open server level.
        /// </summary>
        public PBLevelSetting GetCurrentLevelSetting(PBLevelDescription des, string folderKey)
        {
            PBM3LevelSettingResponse cached;
            if (des == null || !_settings.TryGetValue(SettingKey(folderKey, des.LevelId), out cached))
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("the level is not loaded yet: open its folder again", true);
                return null;
            }
            _openDir = folderKey;
            _openId = des.LevelId;
            return cached.setting;
        }

        public void HasNewLevelPermission(string folderKey, Action<bool> callback)
        {
            if (string.IsNullOrEmpty(folderKey) || _connection == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("please log in and select a folder first", true);
                Call(callback, false);
                return;
            }
            _verifyCallback = callback;
            _verifyFolder = folderKey;
            PBM3LevelIdVerifyRequest req = new PBM3LevelIdVerifyRequest();
            req.verify_type = EVerifyType.E_Verify_Create;
            req.dst_dir = folderKey;
            _connection.Send(EMessageId.MSG_M3LevelVerify_Request, req);
        }

        /// <summary>
        /// Starts a blank level in the editor and creates it on the server in the folder; the level
        /// gets its id (and its lock) from the answer.
        /// </summary>
        public void CreateNewLevel(string folderKey)
        {
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CreatNewLevel();
            level.level_name = "new level";
            SendNewLevel(EMessageId.MSG_M3LevelCreate_Request, folderKey, level);
        }

        /// <summary>
        /// Puts the level open in the editor into the current folder as a new server level.
        /// </summary>
        public void ImportLevel()
        {
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            if (level == null || FindFolder(_currentFolderKey) == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("open a level and select a folder first", true);
                return;
            }
            SendNewLevel(EMessageId.MSG_M3LevelImport_Request, _currentFolderKey, level);
        }

        /// <summary>
        /// Saves the open server level (with the board's camera areas) to the server and keeps (or
        /// takes) its lock; a level that is not from the server is saved locally.
        /// </summary>
        public void WithOutUnlockLevel()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().SetCameraData();
            PBLevelDescription des = ServerLevel();
            if (des == null)
            {
                SaveLevel();
                return;
            }
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            if (des.Lock != _username)
            {
                PBM3LevelLockRequest lockReq = new PBM3LevelLockRequest();
                lockReq.dir = _serverDir;
                lockReq.level_id = des.LevelId;
                _connection.Send(EMessageId.MSG_M3LevelLock_Request, lockReq);
            }
            PBM3LevelModifySyncRequest req = new PBM3LevelModifySyncRequest();
            req.dir = _serverDir;
            req.desc = des;
            req.setting = level.SaveToPB(des.LevelId);
            des.chips_cnt = ChipCounts(req.setting);
            _saving++;
            _connection.Send(EMessageId.MSG_M3LevelModifySync_Request, req);
        }

        /// <summary>
        /// Deletes levels of a folder on the server (the batch panel); the folders come back with the answer.
        /// </summary>
        public void DeleteLevels(string folderKey, List<string> levelIds)
        {
            if (_connection == null || levelIds.Count == 0)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("log in and tick the levels first", true);
                return;
            }
            PBM3LevelBatchDeleteRequest req = new PBM3LevelBatchDeleteRequest();
            req.dir = folderKey;
            req.level_id_list.AddRange(levelIds);
            _connection.Send(EMessageId.MSG_M3LevelBatchDelete_Request, req);
        }

        public void SendEditorBIMsg(int resultStatus, EBIItemUseStatus itemUseStatus)
        {
            PBLevelDescription des = GetCurrentLevel();
            if (des == null || _connection == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("open a level of the level server first", true);
                return;
            }
            PBBIPanelInfoRequest req = new PBBIPanelInfoRequest();
            req.level_id = des.LevelId;
            req.result_status = resultStatus;
            req.item_use_status = itemUseStatus;
            _connection.Send(EMessageId.MSG_M3BIPanelInfo_Request, req);
        }

        private void Update()
        {
            int id;
            byte[] body;
            while (_connection != null && _connection.TryReceive(out id, out body))
            {
                Handle((EMessageId)id, body);
            }
            // A level fetched but not loaded this frame is not the next level loaded.
            if (_openId != null)
            {
                ServerLevel();
                _openId = null;
            }
        }

        private void Handle(EMessageId id, byte[] body)
        {
            EditorUIMgr ui = SingletonBase<EditorUIMgr>.GetInstance();
            switch (id)
            {
                case EMessageId.MSG_EditorLogin_Response:
                    PBEditorLoginResponse login = LevelServerConnection.Parse<PBEditorLoginResponse>(body);
                    Action<bool> loginCallback = _loginCallback;
                    _loginCallback = null;
                    if (string.IsNullOrEmpty(login.token))
                    {
                        ui.ShowTip("login refused: wrong account or password", true);
                        Call(loginCallback, false);
                        return;
                    }
                    _username = login.account;
                    _role = login.role;
                    Sync(loginCallback);
                    break;
                case EMessageId.MSG_M3LevelSync_Response:
                    _folders = LevelServerConnection.Parse<PBM3FolderList>(body).folders;
                    List<Action<bool>> syncCallbacks = _syncCallbacks;
                    _syncCallbacks = new List<Action<bool>>();
                    FolderViewUpdated();
                    foreach (Action<bool> callback in syncCallbacks)
                    {
                        Call(callback, true);
                    }
                    break;
                case EMessageId.MSG_M3LevelSetting_Response:
                    PBM3LevelSettingResponse setting = LevelServerConnection.Parse<PBM3LevelSettingResponse>(body);
                    if (setting.desc != null)
                    {
                        _settings[SettingKey(setting.dir, setting.desc.LevelId)] = setting;
                        PutDescription(setting.dir, setting.desc);
                    }
                    if (_fetching > 0)
                    {
                        if (--_fetching == 0)
                        {
                            ui.HideUI("Editor_WaitPanel");
                        }
                    }
                    else if (_saving > 0)
                    {
                        _saving--;
                        ui.ShowTip(setting.desc != null && setting.desc.Lock == _username ? "level saved" : "current level mask be lock", true);
                        FolderViewUpdated();
                    }
                    break;
                case EMessageId.MSG_M3LevelLock_Response:
                    PBLevelDescription locked = LevelServerConnection.Parse<PBM3LevelLockResponse>(body).desc;
                    if (locked != null && _serverDir != null)
                    {
                        PutDescription(_serverDir, locked);
                    }
                    break;
                case EMessageId.MSG_M3LevelVerify_Response:
                    Action<bool> verifyCallback = _verifyCallback;
                    _verifyCallback = null;
                    bool permitted = LevelServerConnection.Parse<PBM3LevelIdVerifyResponse>(body).ret_code == 0;
                    if (!permitted)
                    {
                        ui.ShowTip("no permission to create levels in " + GetFolderNameByFolderKey(_verifyFolder), true);
                    }
                    Call(verifyCallback, permitted);
                    break;
                case EMessageId.MSG_M3LevelCreate_Response:
                    PBM3LevelIdCreateResponse created = LevelServerConnection.Parse<PBM3LevelIdCreateResponse>(body);
                    NewLevelAnswered(created.cur_folder, created.dir, created.level_id);
                    break;
                case EMessageId.MSG_M3LevelImport_Response:
                    PBM3LevelImportResponse imported = LevelServerConnection.Parse<PBM3LevelImportResponse>(body);
                    NewLevelAnswered(imported.cur_folder, imported.dir, imported.level_id);
                    break;
                case EMessageId.MSG_M3LevelBatchDelete_Response:
                    PBM3LevelBatchDeleteResponse deleted = LevelServerConnection.Parse<PBM3LevelBatchDeleteResponse>(body);
                    if (deleted.folder_list != null)
                    {
                        _folders = deleted.folder_list.folders;
                    }
                    if (deleted.ret_code != 0)
                    {
                        ui.ShowTip("no permission to delete level " + deleted.err_level_id + " (or another account holds its lock)", true);
                    }
                    FolderViewUpdated();
                    break;
                case EMessageId.MSG_M3BIPanelInfo_Response:
                    if (OnBIUpdateEvent != null)
                    {
                        OnBIUpdateEvent(LevelServerConnection.Parse<PBBIPanelInfoResponse>(body));
                    }
                    break;
                case EMessageId.MSG_NetDisconnected_Notice:
                    _connection = null;
                    ClearSession();
                    ui.HideUI("Editor_WaitPanel");
                    ui.ShowTip("level server disconnected: please log in again", true);
                    break;
            }
        }

        private bool Connect()
        {
            if (_connection != null && _connection.Connected)
            {
                return true;
            }
            string host = Environment.GetEnvironmentVariable("IXNELIX_LEVEL_SERVER_HOST");
            if (string.IsNullOrEmpty(host))
            {
                host = "127.0.0.1";
            }
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("IXNELIX_LEVEL_SERVER_PORT"), out port))
            {
                port = DefaultPort;
            }
            _connection = new LevelServerConnection();
            if (!_connection.Connect(host, port))
            {
                _connection = null;
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip(string.Format("cannot connect to the level server {0}:{1}", host, port), true);
                return false;
            }
            return true;
        }

        private void ClearSession()
        {
            _username = string.Empty;
            _role = ERole.Guest;
            _folders = new List<PBM3Folder>();
            _settings.Clear();
            _fetching = 0;
            _saving = 0;
            has_open_panel = false;
            Action<bool> loginCallback = _loginCallback;
            Action<bool> verifyCallback = _verifyCallback;
            List<Action<bool>> syncCallbacks = _syncCallbacks;
            _loginCallback = null;
            _verifyCallback = null;
            _syncCallbacks = new List<Action<bool>>();
            Call(loginCallback, false);
            Call(verifyCallback, false);
            foreach (Action<bool> callback in syncCallbacks)
            {
                Call(callback, false);
            }
        }

        private void SendNewLevel(EMessageId id, string folderKey, LevelData level)
        {
            if (_connection == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("please log in to the level server first", true);
                return;
            }
            _newLevel = level;
            PBLevelDescription des = new PBLevelDescription();
            des.Title = level.level_name;
            des.Creator = _username;
            PBLevelSetting setting = level.SaveToPB();
            des.chips_cnt = ChipCounts(setting);
            if (id == EMessageId.MSG_M3LevelCreate_Request)
            {
                PBM3LevelIdCreateRequest req = new PBM3LevelIdCreateRequest();
                req.dir = folderKey;
                req.desc = des;
                req.setting = setting;
                _connection.Send(id, req);
            }
            else
            {
                PBM3LevelImportRequest req = new PBM3LevelImportRequest();
                req.dir = folderKey;
                req.desc = des;
                req.setting = setting;
                _connection.Send(id, req);
            }
        }

        /// <summary>
        /// A created or imported level: it becomes the open server level and its folder opens.
        /// </summary>
        private void NewLevelAnswered(PBM3Folder folder, string dir, string levelId)
        {
            if (string.IsNullOrEmpty(levelId) || folder == null)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("no permission to add levels to " + GetFolderNameByFolderKey(dir), true);
                return;
            }
            int index = _folders.FindIndex(f => f.dir == folder.dir);
            if (index >= 0)
            {
                _folders[index] = folder;
            }
            else
            {
                _folders.Add(folder);
            }
            if (_newLevel != null)
            {
                _newLevel.LevelId = levelId;
                _newLevel.Folder = null;
                _newLevel.FullPath = null;
                _serverLevel = _newLevel;
                _serverDir = dir;
                _newLevel = null;
            }
            _currentFolderKey = dir;
            FolderViewUpdated();
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(ClientEventType.OpenLevelPanel, dir);
        }

        /// <summary>
        /// The description of the server level open in the editor, or null when the open level is
        /// not one (a local file, or none). A level loaded from GetCurrentLevelSetting's answer in
        /// the same frame becomes the open server level.
        /// </summary>
        private PBLevelDescription ServerLevel()
        {
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            if (level == null)
            {
                return null;
            }
            if (_openId != null && level != _serverLevel && string.IsNullOrEmpty(level.FullPath) && (string.IsNullOrEmpty(level.LevelId) || level.LevelId == _openId))
            {
                level.LevelId = _openId;
                _serverLevel = level;
                _serverDir = _openDir;
                _openId = null;
            }
            if (level != _serverLevel || !string.IsNullOrEmpty(level.FullPath))
            {
                return null;
            }
            return GetLevelDescription(_serverDir, level.LevelId);
        }

        private void PutDescription(string dir, PBLevelDescription des)
        {
            PBM3Folder folder = FindFolder(dir);
            if (folder == null)
            {
                return;
            }
            int index = folder.level_desc_list.FindIndex(d => d.LevelId == des.LevelId);
            if (index >= 0)
            {
                folder.level_desc_list[index] = des;
            }
            else
            {
                folder.level_desc_list.Add(des);
            }
        }

        /// <summary>
        /// How many cells of the level hold each chip, in any layer (the search by chips reads these).
        /// </summary>
        private static List<PBChipCnt> ChipCounts(PBLevelSetting setting)
        {
            List<PBChipCnt> counts = new List<PBChipCnt>();
            if (setting == null || setting.chess_board == null)
            {
                return counts;
            }
            foreach (PBCell cell in setting.chess_board.cells)
            {
                CountChip(counts, cell.init_chip_id);
                foreach (PBCellLayer layer in cell.cell_layer)
                {
                    CountChip(counts, layer.chip_id);
                }
            }
            return counts;
        }

        private static void CountChip(List<PBChipCnt> counts, uint chipId)
        {
            if (chipId == 0)
            {
                return;
            }
            PBChipCnt count = counts.Find(c => c.chip_id == chipId);
            if (count == null)
            {
                count = new PBChipCnt();
                count.chip_id = chipId;
                counts.Add(count);
            }
            count.cnt++;
        }

        private bool MatchesSearch(PBLevelDescription des)
        {
            if (_searchText.Length > 0 && !Contains(des.Title, _searchText) && !Contains(des.LevelId, _searchText) && !Contains(des.Desc, _searchText))
            {
                return false;
            }
            foreach (uint chip in _searchChips)
            {
                if (!des.chips_cnt.Exists(c => c.chip_id == chip && c.cnt > 0))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private PBM3Folder FindFolder(string folderKey)
        {
            return _folders.Find(f => f.dir == folderKey);
        }

        private void FolderViewUpdated()
        {
            if (OnFolderViewUpdateEvent != null)
            {
                OnFolderViewUpdateEvent();
            }
        }

        private static string SettingKey(string dir, string levelId)
        {
            return dir + "/" + levelId;
        }

        private static void Call(Action<bool> callback, bool ok)
        {
            if (callback != null)
            {
                callback(ok);
            }
        }
        #endregion
    }
}
