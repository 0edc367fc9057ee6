/*
 * Exposes TaskHelper to Lua as tolua's generator would, for what the Lua panels call: CompleteAward
 * (the milestone reward panel takes the current reward) and ChangeCurMilestone(sceneId) (the home's entry makes
 * the scene's milestone current). Lua reaches it as IxneLix.Common.Task.TaskHelper.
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
        L.RegFunction("ChangeCurMilestone", new LuaCSFunction(IxneLix_Common_Task_TaskHelperWrap.ChangeCurMilestone));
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

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ChangeCurMilestone(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            TaskHelper.ChangeCurMilestone((int)LuaDLL.luaL_checknumber(L, 1));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
