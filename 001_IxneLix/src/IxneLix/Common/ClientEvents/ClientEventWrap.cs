/*
 * Exposes ClientEvent to Lua as tolua's generator would, for what the scripts read from an event their
 * handler gets (ClientEventHelper.RegisterEvent): GetParams(), the pushed arguments as an array (eve:GetParams()[0]).
 */
using System;
using LuaInterface;

namespace IxneLix.Common.ClientEvents
{
    public class ClientEventWrap
    {
        public static void Register(LuaState L)
        {
            L.BeginClass(typeof(ClientEvent), typeof(object));
            L.RegFunction("GetParams", new LuaCSFunction(ClientEventWrap.GetParams));
            L.EndClass();
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int GetParams(IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 1);
                ClientEvent obj = (ClientEvent)ToLua.CheckObject<ClientEvent>(L, 1);
                ToLua.Push(L, obj.GetParams());
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
    }
}
