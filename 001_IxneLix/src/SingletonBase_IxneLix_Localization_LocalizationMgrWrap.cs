/*
 * Exposes SingletonBase<LocalizationMgr> to Lua as the class SingletonBase_IxneLix_Localization_LocalizationMgr
 * (tolua's name for the generic), the base of LocalizationMgr's class table: LocalizationMgr.GetInstance()
 * reaches the localization manager from a script. Register must run before IxneLix_Localization_LocalizationMgrWrap's.
 */
using System;
using IxneLix.Localization;
using LuaInterface;

public class SingletonBase_IxneLix_Localization_LocalizationMgrWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SingletonBase<LocalizationMgr>), typeof(System.Object), "SingletonBase_IxneLix_Localization_LocalizationMgr");
        L.RegFunction("GetInstance", new LuaCSFunction(SingletonBase_IxneLix_Localization_LocalizationMgrWrap.GetInstance));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetInstance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            LocalizationMgr o = SingletonBase<LocalizationMgr>.GetInstance();
            ToLua.PushObject(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
