/*
 * Stand-in for the level server's storage, all in one data folder:
 * - accounts.txt: one account a line, "account password role id_prefix" (role Guest, Designer or
 *   Admin); written with admin/admin, designer/designer and guest/123 when missing.
 * - folders.xml: the folders (PBM3FolderList: key, name, EFolderType) with the descriptions of their
 *   levels, a level's Lock naming the account that holds it; written with the main, A, B, activity,
 *   designer and test folders when missing.
 * - levels/<folder>/<level id>.xml: each level (PBLevelSetting as XML).
 * - plays/<level id>.txt: play records, one play a line, "result steps_left seconds coins
 *   reshuffles boosters dispares fuuu progress targets_left" (result 1 won, 2 failed, 3 quit;
 *   boosters "type:count,..." or "-"; fuuu 1 for a near miss, else 0; progress the moves used when
 *   the goals were 25, 50, 75, 90 and 100% done, "n,n,..." as far as the play got, or "-";
 *   targets_left the goals left when it failed or was quit, "chip id:count,..." or "-").
 * Guests read only; designers add to (and delete from) designer and test folders; admins anywhere. A
 * level is saved only by the account holding its lock, and deleted only when no other account holds it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using IxneLix.Common.Config;

namespace IxneLixLevelServer
{
    public class LevelStore
    {
        private readonly string _root;
        private readonly Dictionary<string, string[]> _accounts = new Dictionary<string, string[]>();
        private readonly PBM3FolderList _folders;

        public LevelStore(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
            string accounts = Path.Combine(root, "accounts.txt");
            if (!File.Exists(accounts))
            {
                File.WriteAllText(accounts, "# account password role id_prefix\nadmin admin Admin A\ndesigner designer Designer D\nguest 123 Guest G\n");
            }
            foreach (string line in File.ReadAllLines(accounts))
            {
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 4 && !parts[0].StartsWith("#"))
                {
                    _accounts[parts[0]] = parts;
                }
            }
            if (File.Exists(FoldersPath))
            {
                using (FileStream stream = File.OpenRead(FoldersPath))
                {
                    _folders = (PBM3FolderList)new XmlSerializer(typeof(PBM3FolderList)).Deserialize(stream);
                }
            }
            else
            {
                _folders = new PBM3FolderList();
                AddFolder("main", "Main levels", EFolderType.E_Folder_Main);
                AddFolder("main_a", "Main levels A", EFolderType.E_Folder_Main);
                AddFolder("main_b", "Main levels B", EFolderType.E_Folder_Main);
                AddFolder("activity", "Activity levels", EFolderType.E_Folder_Main);
                AddFolder("designer", "Designer levels", EFolderType.E_Folder_Designer);
                AddFolder("test", "Test levels", EFolderType.E_Folder_Test);
                SaveFolders();
            }
        }

        public PBM3FolderList Folders
        {
            get { return _folders; }
        }

        private string FoldersPath
        {
            get { return Path.Combine(_root, "folders.xml"); }
        }

        /// <summary>
        /// A token for the right password, else an empty answer.
        /// </summary>
        public PBEditorLoginResponse Login(PBEditorLoginRequest req)
        {
            PBEditorLoginResponse res = new PBEditorLoginResponse();
            string[] account;
            if (_accounts.TryGetValue(req.account, out account) && account[1] == req.passwd)
            {
                res.token = Guid.NewGuid().ToString("N");
                res.account = account[0];
                res.role = Role(account[0]);
                res.id_prefix = account[3];
            }
            return res;
        }

        public PBM3Folder Folder(string dir)
        {
            return _folders.folders.Find(f => f.dir == dir);
        }

        public bool MayAdd(string account, string dir)
        {
            PBM3Folder folder = Folder(dir);
            ERole role = Role(account);
            return folder != null && (role == ERole.Admin || (role == ERole.Designer && folder.folder_type != EFolderType.E_Folder_Main));
        }

        /// <summary>
        /// Adds a level to a folder, locked by its creator; its id (the account's prefix and the next
        /// number), or "" when the account may not.
        /// </summary>
        public string AddLevel(string account, string dir, PBLevelDescription desc, PBLevelSetting setting)
        {
            if (!MayAdd(account, dir) || setting == null)
            {
                return string.Empty;
            }
            string prefix = _accounts[account][3];
            int number = 0;
            foreach (PBM3Folder folder in _folders.folders)
            {
                foreach (PBLevelDescription other in folder.level_desc_list)
                {
                    int n;
                    if (other.LevelId.StartsWith(prefix) && int.TryParse(other.LevelId.Substring(prefix.Length), out n))
                    {
                        number = Math.Max(number, n);
                    }
                }
            }
            PBLevelDescription des = desc ?? new PBLevelDescription();
            des.LevelId = prefix + (number + 1);
            des.Creator = account;
            des.CreateTime = Now();
            des.Lock = account;
            des.Order = Folder(dir).level_desc_list.Count;
            Folder(dir).level_desc_list.Add(des);
            WriteLevel(account, dir, des, setting);
            return des.LevelId;
        }

        public PBM3LevelSettingResponse Setting(string dir, string levelId)
        {
            PBM3LevelSettingResponse res = new PBM3LevelSettingResponse();
            res.dir = dir;
            res.desc = Description(dir, levelId);
            string path = LevelPath(dir, levelId);
            if (res.desc != null && File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    res.setting = (PBLevelSetting)new XmlSerializer(typeof(PBLevelSetting)).Deserialize(stream);
                }
            }
            return res;
        }

        /// <summary>
        /// Gives the lock to the account unless it is a guest or another account holds it; the
        /// description as it is afterwards.
        /// </summary>
        public PBLevelDescription Lock(string account, string dir, string levelId)
        {
            PBLevelDescription des = Description(dir, levelId);
            if (des != null && Role(account) != ERole.Guest && string.IsNullOrEmpty(des.Lock))
            {
                des.Lock = account;
                SaveFolders();
            }
            return des;
        }

        /// <summary>
        /// Stores the level when the account holds its lock.
        /// </summary>
        public void Save(string account, string dir, PBLevelDescription desc, PBLevelSetting setting)
        {
            PBLevelDescription des = desc == null ? null : Description(dir, desc.LevelId);
            if (des == null || des.Lock != account || setting == null)
            {
                return;
            }
            des.Title = desc.Title;
            des.Desc = desc.Desc;
            des.chips_cnt = desc.chips_cnt;
            WriteLevel(account, dir, des, setting);
        }

        /// <summary>
        /// Deletes levels of a folder (the batch panel): each one the account may add to the folder and whose
        /// lock is free or its own. The id of the first level refused, or "" when all went.
        /// </summary>
        public string Delete(string account, string dir, List<string> levelIds)
        {
            foreach (string levelId in levelIds)
            {
                PBLevelDescription des = Description(dir, levelId);
                if (des == null || !MayAdd(account, dir) || (!string.IsNullOrEmpty(des.Lock) && des.Lock != account))
                {
                    SaveFolders();
                    return levelId;
                }
                Folder(dir).level_desc_list.Remove(des);
                File.Delete(LevelPath(dir, levelId));
            }
            SaveFolders();
            return string.Empty;
        }

        /// <summary>
        /// Play statistics of a level from its play records: those whose result is in the mask
        /// (all for 0) and that match the booster-use filter.
        /// </summary>
        public PBBIPanelInfoResponse Statistics(PBBIPanelInfoRequest req)
        {
            List<string[]> plays = new List<string[]>();
            string path = Path.Combine(_root, "plays", req.level_id + ".txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] play = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (play.Length < 10)
                    {
                        continue;
                    }
                    bool used = play[5] != "-";
                    if ((req.result_status == 0 || (req.result_status & (1 << int.Parse(play[0]))) != 0)
                        && (req.item_use_status == EBIItemUseStatus.ItemUse_All || used == (req.item_use_status == EBIItemUseStatus.ItemUse_Used)))
                    {
                        plays.Add(play);
                    }
                }
            }
            PBBIPanelInfoResponse res = new PBBIPanelInfoResponse();
            res.base_info = new PBBIBaseInfo();
            res.success_info = new PBBISuccessInfo();
            res.failed_info = new PBBIFailedInfo();
            res.item_use_status = new PBBIItemUseStatus();
            res.avg_progress = new PBBIAvgProgress();
            foreach (PBM3Folder folder in _folders.folders)
            {
                PBLevelDescription des = folder.level_desc_list.Find(d => d.LevelId == req.level_id);
                if (des != null)
                {
                    res.base_info.level_version = des.Md5;
                }
            }
            int won = 0;
            Dictionary<int, PBBIItemUseInfo> boosters = new Dictionary<int, PBBIItemUseInfo>();
            List<int> reached = new List<int>();
            Dictionary<int, PBBITargetRemain> targets = new Dictionary<int, PBBITargetRemain>();
            foreach (string[] play in plays)
            {
                res.base_info.avg_reshuffle += Number(play[4]) / plays.Count;
                res.base_info.avg_dispare += Number(play[6]) / plays.Count;
                res.base_info.fuuu_percent += Number(play[7]) / plays.Count;
                string[] steps = play[8] == "-" ? new string[0] : play[8].Split(',');
                for (int i = 0; i < steps.Length; i++)
                {
                    if (reached.Count == i)
                    {
                        reached.Add(0);
                        res.avg_progress.avg_progress_list.Add(0);
                    }
                    reached[i]++;
                    res.avg_progress.avg_progress_list[i] += Number(steps[i]);
                }
                foreach (string item in play[0] == "1" || play[9] == "-" ? new string[0] : play[9].Split(','))
                {
                    string[] pair = item.Split(':');
                    int type = int.Parse(pair[0]);
                    PBBITargetRemain remain;
                    if (!targets.TryGetValue(type, out remain))
                    {
                        remain = new PBBITargetRemain();
                        remain.target_type = type;
                        targets.Add(type, remain);
                        res.failed_info.avg_targetremain_list.Add(remain);
                    }
                    remain.avg_remain += Number(pair[1]);
                }
                if (play[0] == "1")
                {
                    won++;
                    res.success_info.avg_remain_step += Number(play[1]);
                    res.success_info.avg_time += Number(play[2]);
                    res.success_info.avg_coin_num += Number(play[3]);
                }
                else if (play[0] == "3")
                {
                    res.failed_info.quit_cnt++;
                }
                if (play[5] == "-")
                {
                    continue;
                }
                res.item_use_status.use_cnt++;
                foreach (string item in play[5].Split(','))
                {
                    string[] pair = item.Split(':');
                    int type = int.Parse(pair[0]);
                    PBBIItemUseInfo info;
                    if (!boosters.TryGetValue(type, out info))
                    {
                        info = new PBBIItemUseInfo();
                        info.booster_type = type;
                        boosters.Add(type, info);
                        res.item_use_status.item_useinfo_list.Add(info);
                    }
                    info.num += int.Parse(pair[1]);
                }
            }
            res.base_info.challenge_cnt = plays.Count;
            if (plays.Count > 0)
            {
                res.base_info.sucess_percent = (float)won / plays.Count;
                res.failed_info.quit_percent = (float)res.failed_info.quit_cnt / plays.Count;
            }
            if (won > 0)
            {
                res.success_info.avg_remain_step /= won;
                res.success_info.avg_time /= won;
                res.success_info.avg_coin_num /= won;
            }
            for (int i = 0; i < reached.Count; i++)
            {
                res.avg_progress.avg_progress_list[i] /= reached[i];
            }
            foreach (PBBITargetRemain remain in res.failed_info.avg_targetremain_list)
            {
                remain.avg_remain /= plays.Count - won;
            }
            return res;
        }

        private void WriteLevel(string account, string dir, PBLevelDescription des, PBLevelSetting setting)
        {
            setting.level_id = des.LevelId;
            string path = LevelPath(dir, des.LevelId);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(PBLevelSetting)).Serialize(stream, setting);
            }
            using (MD5 md5 = MD5.Create())
            {
                des.Md5 = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", string.Empty);
            }
            des.Modifier = account;
            des.ModifyTime = Now();
            SaveFolders();
        }

        private PBLevelDescription Description(string dir, string levelId)
        {
            PBM3Folder folder = Folder(dir);
            return folder == null ? null : folder.level_desc_list.Find(d => d.LevelId == levelId);
        }

        private ERole Role(string account)
        {
            string[] parts;
            ERole role;
            return _accounts.TryGetValue(account, out parts) && Enum.TryParse(parts[2], out role) ? role : ERole.Guest;
        }

        private string LevelPath(string dir, string levelId)
        {
            return Path.Combine(_root, "levels", dir, levelId + ".xml");
        }

        private void AddFolder(string dir, string name, EFolderType type)
        {
            PBM3Folder folder = new PBM3Folder();
            folder.dir = dir;
            folder.name = name;
            folder.folder_type = type;
            _folders.folders.Add(folder);
        }

        private void SaveFolders()
        {
            using (FileStream stream = File.Create(FoldersPath))
            {
                new XmlSerializer(typeof(PBM3FolderList)).Serialize(stream, _folders);
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static uint Now()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
