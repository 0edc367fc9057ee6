/*
 * The writer thread of the player's resource data outside levels. The values themselves are kept
 * by the Lua layer, so this thread has nothing of its own to write; the level scene pauses it
 * while a level runs (so it does not compete with ReplayLogWriter) and resumes it afterwards.
 */
namespace IxneLix.FileWriter
{
    public class PlayerResDataWriter : CustomThreadManager
    {
        private static PlayerResDataWriter _instance;

        public static PlayerResDataWriter GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PlayerResDataWriter();
            }
            return _instance;
        }

        protected override void WriteLoop()
        {
        }
    }
}
