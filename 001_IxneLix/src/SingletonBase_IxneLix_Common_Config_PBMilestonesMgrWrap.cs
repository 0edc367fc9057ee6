/*
 * Exposes SingletonBase<PBMilestonesMgr> to Lua as the class SingletonBase_IxneLix_Common_Config_PBMilestonesMgr
 * (tolua's name for the generic), the base of PBMilestonesMgr's class table: PBMilestonesMgr.GetInstance() reaches
 * the milestone table from a script. Register must run before IxneLix_Common_Config_PBMilestonesMgrWrap's.
 */
using System;
using IxneLix.Common.Config;
using LuaInterface;

public class SingletonBase_IxneLix_Common_Config_PBMilestonesMgrWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SingletonBase<PBMilestonesMgr>), typeof(System.Object), "SingletonBase_IxneLix_Common_Config_PBMilestonesMgr");
        L.RegFunction("GetInstance", new LuaCSFunction(SingletonBase_IxneLix_Common_Config_PBMilestonesMgrWrap.GetInstance));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetInstance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            ToLua.PushObject(L, SingletonBase<PBMilestonesMgr>.GetInstance());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
