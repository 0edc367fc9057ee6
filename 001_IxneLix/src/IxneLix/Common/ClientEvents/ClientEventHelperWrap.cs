/*
 * Exposes ClientEventHelper to Lua, as tolua's generator makes it, for what the scripts call:
 * PushEvent(eventId, ...), which raises a C# event now with the given arguments (the Lua layer pushes
 * E_StartLogin with it; the level's panels push the start and the continue answer). Integer arguments
 * reach the handlers as int, the type the C# pushes its ids and counts with. RegisterEvent(eventId, func):
 * func(eve) runs on each push of the event (the main panel follows a furniture's long press).
 * Lua reaches it as IxneLix.Common.ClientEvents.ClientEventHelper.
 */
using System;
using LuaInterface;

namespace IxneLix.Common.ClientEvents
{
    public class ClientEventHelperWrap
    {
        public static void Register(LuaState L)
        {
            L.BeginClass(typeof(ClientEventHelper), typeof(object));
            L.RegFunction("PushEvent", new LuaCSFunction(ClientEventHelperWrap.PushEvent));
            L.RegFunction("RegisterEvent", new LuaCSFunction(ClientEventHelperWrap.RegisterEvent));
            L.EndClass();
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int PushEvent(IntPtr L)
        {
            try
            {
                int count = LuaDLL.lua_gettop(L);
                int eventId = (int)LuaDLL.luaL_checknumber(L, 1);
                object[] args = new object[Math.Max(count - 1, 0)];
                for (int i = 0; i < args.Length; i++)
                {
                    object arg = ToLua.ToVarObject(L, i + 2);
                    args[i] = arg is long ? (object)(int)(long)arg : arg;
                }
                ClientEventHelper.PushEvent(eventId, args);
                return 0;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int RegisterEvent(IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 2);
                int eventId = (int)LuaDLL.luaL_checknumber(L, 1);
                LuaFunction func = ToLua.CheckLuaFunction(L, 2);
                ClientEventHelper.RegisterEvent(eventId, eve => func.Call(eve));
                return 0;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
    }
}
