/*
 * Exposes MilestoneManager to Lua as tolua's generator would, for what the home's entry calls: Init() (the
 * saved task profile is read), GetLatestMilestone() (the player's current milestone in it) and FindMilestone(id)
 * (that milestone's task data, or nil). Lua reaches it as IxneLix.Common.Task.MilestoneManager.
 */
using System;
using IxneLix.Common.Task;
using LuaInterface;

/// <summary>
/// Registered by LuaManager.Awake inside the IxneLix.Common.Task module, which gives the class its
/// dotted Lua name.
/// </summary>
public class IxneLix_Common_Task_MilestoneManagerWrap
{
    public static void Register(LuaState L)
    {
        // The base named here is SingletonBase<MilestoneManager>, whose wrap LuaManager.Awake
        // registers earlier at global level, before this class.
        L.BeginClass(typeof(MilestoneManager), typeof(SingletonBase<MilestoneManager>), null);
        L.RegFunction("Init", new LuaCSFunction(IxneLix_Common_Task_MilestoneManagerWrap.Init));
        L.RegFunction("GetLatestMilestone", new LuaCSFunction(IxneLix_Common_Task_MilestoneManagerWrap.GetLatestMilestone));
        L.RegFunction("FindMilestone", new LuaCSFunction(IxneLix_Common_Task_MilestoneManagerWrap.FindMilestone));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Init(IntPtr L)
    {
        try
        {
            // One argument means the instance itself, so Lua calls this with colon syntax,
            // manager:Init(); a dot call without the instance fails the count check.
            ToLua.CheckArgsCount(L, 1);
            MilestoneManager obj = (MilestoneManager)ToLua.CheckObject<MilestoneManager>(L, 1);
            obj.Init();
            // Zero results: nothing is pushed back to Lua.
            return 0;
        }
        catch (Exception e)
        {
            // The C# exception is turned into a Lua error raised in the calling script.
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetLatestMilestone(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MilestoneManager obj = (MilestoneManager)ToLua.CheckObject<MilestoneManager>(L, 1);
            // The int from GetLatestMilestone goes back as a Lua integer, the one result.
            LuaDLL.lua_pushinteger(L, obj.GetLatestMilestone());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int FindMilestone(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            MilestoneManager obj = (MilestoneManager)ToLua.CheckObject<MilestoneManager>(L, 1);
            // The Lua number is cast to int, which drops any fraction: 3.7 asks for milestone 3.
            ToLua.PushObject(L, obj.FindMilestone((int)LuaDLL.luaL_checknumber(L, 2)));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
