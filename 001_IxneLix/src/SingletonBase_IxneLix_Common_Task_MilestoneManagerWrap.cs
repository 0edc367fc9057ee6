/*
 * Exposes SingletonBase<MilestoneManager> to Lua as the class SingletonBase_IxneLix_Common_Task_MilestoneManager
 * (tolua's name for the generic), the base of MilestoneManager's class table: MilestoneManager.GetInstance()
 * reaches the milestone manager from a script. Register must run before IxneLix_Common_Task_MilestoneManagerWrap's.
 */
using System;
using IxneLix.Common.Task;
using LuaInterface;

public class SingletonBase_IxneLix_Common_Task_MilestoneManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SingletonBase<MilestoneManager>), typeof(System.Object), "SingletonBase_IxneLix_Common_Task_MilestoneManager");
        L.RegFunction("GetInstance", new LuaCSFunction(SingletonBase_IxneLix_Common_Task_MilestoneManagerWrap.GetInstance));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetInstance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            MilestoneManager o = SingletonBase<MilestoneManager>.GetInstance();
            ToLua.PushObject(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
