/*
 * Exposes TaskHelper to Lua as tolua's generator would, for what the Lua panels call: GetCurRewardId and
 * CompleteAward (the milestone reward panel gives the current reward and takes it), ChangeCurMilestone(sceneId)
 * (the home's entry and the scene cards make the scene's milestone current), IsCurMilestoneComplete (the
 * scene cards bring the main panel back after the milestone's last task). Lua reaches it as
 * IxneLix.Common.Task.TaskHelper.
 */
using System;
using IxneLix.Common.Task;
using LuaInterface;

public class IxneLix_Common_Task_TaskHelperWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(TaskHelper), typeof(object));
        L.RegFunction("GetCurRewardId", new LuaCSFunction(IxneLix_Common_Task_TaskHelperWrap.GetCurRewardId));
        L.RegFunction("CompleteAward", new LuaCSFunction(IxneLix_Common_Task_TaskHelperWrap.CompleteAward));
        L.RegFunction("ChangeCurMilestone", new LuaCSFunction(IxneLix_Common_Task_TaskHelperWrap.ChangeCurMilestone));
        L.RegFunction("IsCurMilestoneComplete", new LuaCSFunction(IxneLix_Common_Task_TaskHelperWrap.IsCurMilestoneComplete));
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
    private static int GetCurRewardId(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            LuaDLL.lua_pushinteger(L, TaskHelper.GetCurRewardId());
            return 1;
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

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int IsCurMilestoneComplete(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            LuaDLL.lua_pushboolean(L, TaskHelper.IsCurMilestoneComplete());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
