/*
 * Exposes TaskHelper to Lua as tolua's generator would, for what the Lua panels call: CompleteAward
 * (the milestone reward panel takes the current reward). Lua reaches it as IxneLix.Common.Task.TaskHelper.
 */
using System;
using IxneLix.Common.Task;
using LuaInterface;

public class IxneLix_Common_Task_TaskHelperWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(TaskHelper), typeof(object));
        L.RegFunction("CompleteAward", new LuaCSFunction(IxneLix_Common_Task_TaskHelperWrap.CompleteAward));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CompleteAward(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            TaskHelper.CompleteAward();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
