/*
 * Exposes PBMilestone to Lua as tolua's generator would, for what the scene cards read: scene_id (the milestone's
 * home scene). Lua reaches it as IxneLix.Common.Config.PBMilestone.
 */
using System;
using IxneLix.Common.Config;
using LuaInterface;

public class IxneLix_Common_Config_PBMilestoneWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(PBMilestone), typeof(System.Object), null);
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.RegVar("scene_id", new LuaCSFunction(IxneLix_Common_Config_PBMilestoneWrap.get_scene_id), null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_scene_id(IntPtr L)
    {
        object o = null;
        try
        {
            o = ToLua.ToObject(L, 1);
            PBMilestone obj = (PBMilestone)o;
            LuaDLL.lua_pushinteger(L, obj.scene_id);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index scene_id on a nil value");
        }
    }
}
