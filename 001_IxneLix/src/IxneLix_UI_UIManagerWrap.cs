/*
 * Exposes the UI manager to Lua as tolua's generator would, for what the Lua panels call:
 * UIManager.Instance, OpenUI(id) (the main panel's task button), CloseUI(name) (a panel closes itself once
 * the player has answered) and PreloadUI(name) (the main panel loads the story's speech bubble ahead, which
 * BubbleNode opens and looks up in the same frame).
 */
using System;
using IxneLix.UI;
using LuaInterface;
using UnityEngine;

public class IxneLix_UI_UIManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(UIManager), typeof(MonoBehaviour), null);
        L.RegFunction("OpenUI", new LuaCSFunction(IxneLix_UI_UIManagerWrap.OpenUI));
        L.RegFunction("CloseUI", new LuaCSFunction(IxneLix_UI_UIManagerWrap.CloseUI));
        L.RegFunction("PreloadUI", new LuaCSFunction(IxneLix_UI_UIManagerWrap.PreloadUI));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.RegVar("Instance", new LuaCSFunction(IxneLix_UI_UIManagerWrap.get_Instance), null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int OpenUI(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UIManager obj = (UIManager)ToLua.CheckObject<UIManager>(L, 1);
            obj.OpenUI((int)LuaDLL.luaL_checknumber(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CloseUI(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UIManager obj = (UIManager)ToLua.CheckObject<UIManager>(L, 1);
            obj.CloseUI(ToLua.CheckString(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int PreloadUI(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UIManager obj = (UIManager)ToLua.CheckObject<UIManager>(L, 1);
            obj.PreloadUI(ToLua.CheckString(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_Instance(IntPtr L)
    {
        try
        {
            ToLua.Push(L, UIManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
