/*
 * Exposes MilestoneTask to Lua as tolua's generator would, for what the home's entry calls: GetSceneId() (the
 * milestone's home scene). Lua reaches it as IxneLix.Common.Task.MilestoneTask.
 */
using System;
using IxneLix.Common.Task;
using LuaInterface;

public class IxneLix_Common_Task_MilestoneTaskWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(MilestoneTask), typeof(System.Object), null);
        L.RegFunction("GetSceneId", new LuaCSFunction(IxneLix_Common_Task_MilestoneTaskWrap.GetSceneId));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetSceneId(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MilestoneTask obj = (MilestoneTask)ToLua.CheckObject<MilestoneTask>(L, 1);
            LuaDLL.lua_pushinteger(L, obj.GetSceneId());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
