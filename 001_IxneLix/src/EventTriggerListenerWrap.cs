/*
 * Exposes EventTriggerListener to Lua as tolua's generator would: Get(gameObject) gives the
 * object's listener, and setting onClick to a Lua function makes a click call it with the clicked
 * object (nil clears it). The Lua panels bind their buttons this way.
 */
using System;
using LuaInterface;
using UnityEngine;

public class EventTriggerListenerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(EventTriggerListener), typeof(MonoBehaviour), null);
        L.RegFunction("Get", new LuaCSFunction(EventTriggerListenerWrap.Get));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.RegVar("onClick", null, new LuaCSFunction(EventTriggerListenerWrap.set_onClick));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Get(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            GameObject go = (GameObject)ToLua.CheckObject<GameObject>(L, 1);
            ToLua.Push(L, EventTriggerListener.Get(go));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_onClick(IntPtr L)
    {
        object o = null;
        try
        {
            o = ToLua.ToObject(L, 1);
            EventTriggerListener obj = (EventTriggerListener)o;
            LuaFunction func = ToLua.CheckLuaFunction(L, 2);
            obj.onClick = func == null ? null : new EventTriggerListener.VoidDelegate(go => func.Call(go));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index onClick on a nil value");
        }
    }
}
