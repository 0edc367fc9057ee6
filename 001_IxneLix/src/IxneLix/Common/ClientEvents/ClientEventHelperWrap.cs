/*
 * Exposes ClientEventHelper to Lua, as tolua's generator makes it, for what the scripts call:
 * PushEvent(eventId), which raises a C# event now (the Lua layer pushes E_StartLogin with it).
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
            L.EndClass();
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int PushEvent(IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 1);
                int eventId = (int)LuaDLL.luaL_checknumber(L, 1);
                ClientEventHelper.PushEvent(eventId);
                return 0;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
    }
}
