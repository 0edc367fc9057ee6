/*
 * Stores replay logs as files under persistentDataPath/ReplayLog/<level_id>/<name> and caches them
 * in memory by name. Only names added through AddReplayLog or loaded through GetReplayLog are
 * cached, and SaveReplayLog writes only for cached names. The cache is keyed by name alone, not by
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.FileWriter;
using System.IO;

namespace IxneLix.Common.Game
{
    public class ReplayLogManager : SingletonBase<ReplayLogManager>
    {
        private static readonly string LogPath = UnityEngine.Application.persistentDataPath + "/ReplayLog";
        private Dictionary<string, PBReplayLog> _replayLogDicts = new Dictionary<string, PBReplayLog>();

        public ReplayLogManager()
        {
            if (!Directory.Exists(LogPath))
            {
                Directory.CreateDirectory(LogPath);
            }
        }

        /// <summary>
        /// Returns names without extension, newest creation time first. Returns an empty list when
        /// the level has no folder yet.
        /// </summary>
        public List<string> GetReplayList(string levelId)
        {
            if (!Directory.Exists(Path.Combine(LogPath, levelId)))
            {
                return new List<string>();
            }
            return new List<string>(from x1 in Directory.GetFiles(Path.Combine(LogPath, levelId)) orderby File.GetCreationTime(x1) descending select Path.GetFileNameWithoutExtension(x1));
        }

        /// <summary>
        /// A duplicate name is ignored and the first log kept. Otherwise it ensures the level
        /// folder exists and writes the initial file.
        /// </summary>
        public void AddReplayLog(string name, PBReplayLog log)
        {
            if (_replayLogDicts.ContainsKey(name))
                return;

            _replayLogDicts.Add(name, log);
            var path = Path.Combine(LogPath, log.level_setting.level_id);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            ReplayLogWriter.GetInstance().WritePBFile(Path.Combine(path, name), log);
        }

        /// <summary>
        /// Unknown names are skipped, so a log must first go through AddReplayLog or a successful
        /// GetReplayLog.
        /// </summary>
        public void SaveReplayLog(string name, PBReplayLog log)
        {
            if (!_replayLogDicts.ContainsKey(name))
                return;

            var path = Path.Combine(LogPath, log.level_setting.level_id);
            ReplayLogWriter.GetInstance().WritePBFile(Path.Combine(path, name), log);
        }

        /// <summary>
        /// The cache is checked first; levelId is used only to locate the file on disk. A load
        /// error is logged and null is returned. A successful load is cached, so later saves under
        /// this name are written.
        /// </summary>
        public PBReplayLog GetReplayLog(string name, string levelId)
        {
            PBReplayLog log;
            if (_replayLogDicts.TryGetValue(name, out log))
            {
                return log;
            }

            var path = Path.Combine(LogPath, levelId);
            if (File.Exists(Path.Combine(path, name)))
            {
                try
                {
                    log = IxneLix.Common.Match3.Utility.LoadPbFromXmlFile<PBReplayLog>(Path.Combine(path, name));
                    _replayLogDicts.Add(name, log);
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }

            return log;
        }
    }
}
