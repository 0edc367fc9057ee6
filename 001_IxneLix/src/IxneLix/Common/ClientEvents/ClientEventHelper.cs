/*
 * Routes game events between C# and the Lua layer. Register, unregister and push calls go to the
 * ClientEventManager instance taken from MonoBehaviourSingle, and the GameEventID registration
 * overloads cast the id to int first. The PostEventToLua and PostTableEventToLua families instead
 * call two global Lua functions, which are looked up by name on first use and cached in static
 * fields, so the Lua manager must be running before the first post.
 */
using IxneLix.Common.Utility;
using LuaInterface;

namespace IxneLix.Common.ClientEvents
{
    public class ClientEventHelper
    {
        /// <summary>
        /// Cached handle to the Lua function PostCsEvent: it is null until the first PostEventToLua
        /// call, then reused for every later post.
        /// </summary>
        static LuaFunction _postEvent;
        /// <summary>
        /// The same lazy cache for PostCsTableEvent, filled by CheckPostTableEvent and shared by
        /// every PostTableEventToLua overload.
        /// </summary>
        static LuaFunction _postTableEvent;

        /// <summary>
        /// The int-keyed overloads have no NoToLua attribute, so tolua exposes these to Lua
        /// scripts.
        /// </summary>
        public static void RegisterEvent(int eventId, ClientEventManager.EventDelegate handler)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(eventId, handler);
        }

        public static void UnRegisterEvent(int eventId, ClientEventManager.EventDelegate handler)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(eventId, handler, true);
        }

        public static void PushEvent(int eventId, params object[] arms)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(eventId, arms);
        }

        /// <summary>
        /// NoToLua keeps this overload, and every GameEventID and post method after it, out of the
        /// generated Lua bindings, so they can be called only from C#.
        /// </summary>
        [NoToLua]
        public static void PushEvent(GameEventID eventId, params object[] arms)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(eventId, arms);
        }

        [NoToLua]
        public static void RegisterEvent(GameEventID eventId, ClientEventManager.EventDelegate handler)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)eventId, handler);
        }

        [NoToLua]
        public static void UnRegisterEvent(GameEventID eventId, ClientEventManager.EventDelegate handler)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)eventId, handler, true);
        }

        /// <summary>
        /// This overload passes the whole params array as one argument after the name. The generic
        /// overloads below pass each typed argument separately and build no array.
        /// </summary>
        [NoToLua]
        public static void PostEventToLua(string luaFunc, params object[] arms)
        {
            CheckPostEvent();
            _postEvent.Call<string, object[]>(luaFunc, arms);
        }

        [NoToLua]
        public static void PostEventToLua(string luaFunc)
        {
            CheckPostEvent();
            _postEvent.Call<string>(luaFunc);
        }

        [NoToLua]
        public static void PostEventToLua<T>(string luaFunc, T arg)
        {
            CheckPostEvent();
            _postEvent.Call<string, T>(luaFunc, arg);
        }

        [NoToLua]
        public static void PostEventToLua<T1, T2>(string luaFunc, T1 arg1, T2 arg2)
        {
            CheckPostEvent();
            _postEvent.Call<string, T1, T2>(luaFunc, arg1, arg2);
        }

        [NoToLua]
        public static void PostEventToLua<T1, T2, T3>(string luaFunc, T1 arg1, T2 arg2, T3 arg3)
        {
            CheckPostEvent();
            _postEvent.Call<string, T1, T2, T3>(luaFunc, arg1, arg2, arg3);
        }

        /// <summary>
        /// Works like PostEventToLua with a table name in front, so PostCsTableEvent receives the
        /// table, then the function name, then the arguments.
        /// </summary>
        [NoToLua]
        public static void PostTableEventToLua(string table, string luaFunc, params object[] arms)
        {
            CheckPostTableEvent();
            _postTableEvent.Call<string, string, object[]>(table, luaFunc, arms);
        }

        [NoToLua]
        public static void PostTableEventToLua(string table, string luaFunc)
        {
            CheckPostTableEvent();
            _postTableEvent.Call<string, string>(table, luaFunc);
        }

        [NoToLua]
        public static void PostTableEventToLua<T>(string table, string luaFunc, T arg)
        {
            CheckPostTableEvent();
            _postTableEvent.Call<string, string, T>(table, luaFunc, arg);
        }

        [NoToLua]
        public static void PostTableEventToLua<T1, T2>(string table, string luaFunc, T1 arg1, T2 arg2)
        {
            CheckPostTableEvent();
            _postTableEvent.Call<string, string, T1, T2>(table, luaFunc, arg1, arg2);
        }

        [NoToLua]
        public static void PostTableEventToLua<T1, T2, T3>(string table, string luaFunc, T1 arg1, T2 arg2, T3 arg3)
        {
            CheckPostTableEvent();
            _postTableEvent.Call<string, string, T1, T2, T3>(table, luaFunc, arg1, arg2, arg3);
        }

        /// <summary>
        /// The global is looked up only while the cache is null. Once set, it is never refreshed,
        /// so every later post calls the same LuaFunction.
        /// </summary>
        static void CheckPostEvent()
        {
            if (_postEvent == null)
            {
                var lua = AppFacade.Instance.LuaManager;
                _postEvent = lua.GetFunction("PostCsEvent");
            }
        }

        static void CheckPostTableEvent()
        {
            if (_postTableEvent == null)
            {
                var lua = AppFacade.Instance.LuaManager;
                _postTableEvent = lua.GetFunction("PostCsTableEvent");
            }
        }
    }
}
