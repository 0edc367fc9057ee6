/*
 * The writer thread of the player's resource data outside levels. The values are kept by the Lua
 * layer (PlayerData.lua), which hands them over as text on each change (Write); the thread writes
 * the latest to {LuaHelper.PlayerSavePath}/PlayerResData, and the next start reads them back (Read).
 * The level scene pauses it while a level runs (so it does not compete with ReplayLogWriter) and
 * resumes it afterwards, when what was handed over meanwhile is written; what is still unwritten
 * when the app stops is written then (GameManager).
 */
using System.IO;
using LuaFramework;

namespace IxneLix.FileWriter
{
    public class PlayerResDataWriter : CustomThreadManager
    {
        private static PlayerResDataWriter _instance;

        private readonly object _lock = new object();
        private string _data;

        public static PlayerResDataWriter GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PlayerResDataWriter();
            }
            return _instance;
        }

        private string FilePath
        {
            get { return LuaHelper.PlayerSavePath + "/PlayerResData"; }
        }

        public void Write(string data)
        {
            lock (_lock)
            {
                _data = data;
            }
            Start();
        }

        /// <summary>
        /// The values written last; null when none were.
        /// </summary>
        public string Read()
        {
            return File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;
        }

        /// <summary>
        /// Writes at once what was handed over and is not written yet.
        /// </summary>
        public void Flush()
        {
            WriteLoop();
        }

        protected override void WriteLoop()
        {
            lock (_lock)
            {
                if (_data != null)
                {
                    Directory.CreateDirectory(LuaHelper.PlayerSavePath);
                    File.WriteAllText(FilePath, _data);
                    _data = null;
                }
            }
        }
    }
}
