/*
 * Last of the managers: starts the Lua layer once the other managers are awake, starts the session (Lua
 * Login.Start) once every script has loaded, and then reports the client initialized. Also answers the HP
 * countdown that the UI shows, and has the player's values written when the app stops.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.FileWriter;

namespace LuaFramework
{
    public class GameManager : Manager
    {
        /// <summary>
        /// True once the Lua scripts have run; UI and level loading wait for it.
        /// </summary>
        public static bool initialize = false;

        /// <summary>
        /// Set while the pointer is over a furniture piece.
        /// </summary>
        public static bool MouseInFurniture = false;

        void Start()
        {
            AppFacade.Instance.LuaManager.InitStart();
            AppFacade.Instance.LuaManager.GetFunction("Login.Start").Call();
            initialize = true;
        }

        void OnApplicationQuit()
        {
            PlayerResDataWriter.GetInstance().Flush();
        }

        /// <summary>
        /// Seconds until HP is full again: 0 when it is full; while infinite HP lasts, the seconds it
        /// has left; otherwise what is left of the current recovery interval, counted from the HP
        /// timestamp PlayerData saves.
        /// </summary>
        public int GetCountDownTime()
        {
            PlayerData player = SingletonBase<PlayerData>.GetInstance();
            long now = ClientTime.GetCurTimeStamp();
            if (player.HaveInfiniteHP())
            {
                long infiniteLeft = PlayerData.GetInfiniteHpTimestamp() - now;
                if (infiniteLeft > 0)
                {
                    return (int)infiniteLeft;
                }
            }
            if (player.GetHp() >= player.GetLimit(EResourceType.RT_HP))
            {
                return 0;
            }
            long left = player.GetHpCountDown() - (now - PlayerData.GetHpTimestamp());
            return left > 0 ? (int)left : 0;
        }
    }
}
