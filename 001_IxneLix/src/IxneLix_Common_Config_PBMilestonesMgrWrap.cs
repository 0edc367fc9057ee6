/*
 * Exposes PBMilestonesMgr to Lua as tolua's generator would, for what the scene cards call: GetNext(id) (the
 * milestone after this one, or nil). Lua reaches it as IxneLix.Common.Config.PBMilestonesMgr.
 */
using System;
using IxneLix.Common.Config;
using LuaInterface;

public class IxneLix_Common_Config_PBMilestonesMgrWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(PBMilestonesMgr), typeof(PBTableMgr<PBMilestonesMgr, int, PBMilestone>), null);
        L.RegFunction("GetNext", new LuaCSFunction(IxneLix_Common_Config_PBMilestonesMgrWrap.GetNext));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetNext(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            PBMilestonesMgr obj = (PBMilestonesMgr)ToLua.CheckObject<PBMilestonesMgr>(L, 1);
            ToLua.PushObject(L, obj.GetNext((int)LuaDLL.luaL_checknumber(L, 2)));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
