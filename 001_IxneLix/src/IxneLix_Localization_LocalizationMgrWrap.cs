/*
 * Exposes LocalizationMgr to Lua as tolua's generator would, for what the settings panel calls:
 * ChangeLanguage(lang) (a language of const's MultiLanguages). Lua reaches it as IxneLix.Localization.LocalizationMgr.
 */
using System;
using IxneLix.Localization;
using LuaInterface;

public class IxneLix_Localization_LocalizationMgrWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LocalizationMgr), typeof(SingletonBase<LocalizationMgr>), null);
        L.RegFunction("ChangeLanguage", new LuaCSFunction(IxneLix_Localization_LocalizationMgrWrap.ChangeLanguage));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ChangeLanguage(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            LocalizationMgr obj = (LocalizationMgr)ToLua.CheckObject<LocalizationMgr>(L, 1);
            obj.ChangeLanguage(ToLua.CheckString(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
