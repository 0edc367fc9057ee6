/*
 * Exposes SingletonBase<GlobalProfileData> to Lua as the class SingletonBase_GlobalProfileData (tolua's name
 * for the generic), the base of GlobalProfileData's class table: GlobalProfileData.GetInstance() reaches the
 * profile from a script. Register must run before GlobalProfileDataWrap's, so that class finds its base.
 */
using System;
using LuaInterface;

public class SingletonBase_GlobalProfileDataWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SingletonBase<GlobalProfileData>), typeof(System.Object), "SingletonBase_GlobalProfileData");
        L.RegFunction("GetInstance", new LuaCSFunction(SingletonBase_GlobalProfileDataWrap.GetInstance));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetInstance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            GlobalProfileData o = SingletonBase<GlobalProfileData>.GetInstance();
            ToLua.PushObject(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
