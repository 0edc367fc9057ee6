/*
 * Exposes UIMainCtrl to Lua as tolua's generator would, for what the main panel calls:
 * CheckRecoverConfirm() when it shows (offers a level left mid-play), and RequestShow() for the home's entry once
 * the home scene is up and for the scene cards in the next scene (the main panel opens unless a panel or story
 * that excludes it is on; true when it opened).
 */
using System;
using LuaInterface;

public class UIMainCtrlWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(UIMainCtrl), typeof(System.Object), null);
        L.RegFunction("CheckRecoverConfirm", new LuaCSFunction(UIMainCtrlWrap.CheckRecoverConfirm));
        L.RegFunction("RequestShow", new LuaCSFunction(UIMainCtrlWrap.RequestShow));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CheckRecoverConfirm(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            UIMainCtrl.CheckRecoverConfirm();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int RequestShow(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            LuaDLL.lua_pushboolean(L, UIMainCtrl.RequestShow());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
