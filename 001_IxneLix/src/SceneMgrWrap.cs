/*
 * Exposes SceneMgr to Lua as tolua's generator would, for what the scene cards call: SceneMgr.Instance,
 * GetCurSceneId(), GetMilestoneByScene(sceneId) and LoadScene(sceneId, func) (the next milestone's home scene;
 * func runs once it has loaded).
 */
using System;
using LuaInterface;

public class SceneMgrWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SceneMgr), typeof(System.Object), null);
        L.RegFunction("GetCurSceneId", new LuaCSFunction(SceneMgrWrap.GetCurSceneId));
        L.RegFunction("GetMilestoneByScene", new LuaCSFunction(SceneMgrWrap.GetMilestoneByScene));
        L.RegFunction("LoadScene", new LuaCSFunction(SceneMgrWrap.LoadScene));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.RegVar("Instance", new LuaCSFunction(SceneMgrWrap.get_Instance), null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCurSceneId(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            SceneMgr obj = (SceneMgr)ToLua.CheckObject<SceneMgr>(L, 1);
            LuaDLL.lua_pushinteger(L, obj.GetCurSceneId());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetMilestoneByScene(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            SceneMgr obj = (SceneMgr)ToLua.CheckObject<SceneMgr>(L, 1);
            LuaDLL.lua_pushinteger(L, obj.GetMilestoneByScene((int)LuaDLL.luaL_checknumber(L, 2)));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int LoadScene(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            SceneMgr obj = (SceneMgr)ToLua.CheckObject<SceneMgr>(L, 1);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
            LuaFunction func = ToLua.CheckLuaFunction(L, 3);
            obj.LoadScene(arg0, func == null ? null : new Action(() => func.Call()));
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
            ToLua.PushObject(L, SceneMgr.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
