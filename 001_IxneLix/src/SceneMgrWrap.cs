/*
 * Exposes SceneMgr to Lua as tolua's generator would, for what the Lua layer calls: SceneMgr.Instance,
 * GetBornSceneId() (the home scene a new player starts in) and LoadScene, by name (the main panel's Play loads
 * "Portrait_Game") or by home scene id with a function called once the scene is up (the home is entered), and
 * IsEditorScene() (the editor's scene does not enter the home); for the scene cards GetCurSceneId() and
 * GetMilestoneByScene(sceneId) (the next milestone's home scene).
 */
using System;
using LuaInterface;

/// <summary>
/// Register builds a Lua class table for SceneMgr, pairing each Lua name with a static callback
/// that reads its arguments from the Lua stack. The methods are called with a colon, so stack slot
/// 1 holds the SceneMgr object that the Instance getter pushed, and the real arguments start at
/// slot 2. Each callback returns how many values it pushed. Any C# exception is turned into a Lua
/// error by toluaL_exception.
/// </summary>
public class SceneMgrWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SceneMgr), typeof(System.Object), null);
        L.RegFunction("GetBornSceneId", new LuaCSFunction(SceneMgrWrap.GetBornSceneId));
        L.RegFunction("GetCurSceneId", new LuaCSFunction(SceneMgrWrap.GetCurSceneId));
        L.RegFunction("GetMilestoneByScene", new LuaCSFunction(SceneMgrWrap.GetMilestoneByScene));
        L.RegFunction("LoadScene", new LuaCSFunction(SceneMgrWrap.LoadScene));
        L.RegFunction("IsEditorScene", new LuaCSFunction(SceneMgrWrap.IsEditorScene));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        // A null setter makes Instance read-only: Lua can read SceneMgr.Instance but cannot assign
        // it.
        L.RegVar("Instance", new LuaCSFunction(SceneMgrWrap.get_Instance), null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetBornSceneId(IntPtr L)
    {
        try
        {
            // The count includes the object itself, so SceneMgr.Instance:GetBornSceneId() with no
            // arguments passes 1.
            ToLua.CheckArgsCount(L, 1);
            SceneMgr obj = (SceneMgr)ToLua.CheckObject<SceneMgr>(L, 1);
            LuaDLL.lua_pushinteger(L, obj.GetBornSceneId());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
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
            // luaL_checknumber gives a double, and the cast truncates it: a Lua value of 3.7 looks
            // up scene 3. A non-number raises a Lua error.
            LuaDLL.lua_pushinteger(L, obj.GetMilestoneByScene((int)LuaDLL.luaL_checknumber(L, 2)));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int IsEditorScene(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            SceneMgr obj = (SceneMgr)ToLua.CheckObject<SceneMgr>(L, 1);
            LuaDLL.lua_pushboolean(L, obj.IsEditorScene());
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
            // The overload is chosen by stack size. 2 means the object plus a scene name. 3 means
            // the object, a scene id and a callback, so Instance:LoadScene(5, fn) gives 3.
            int count = LuaDLL.lua_gettop(L);
            SceneMgr obj = (SceneMgr)ToLua.CheckObject<SceneMgr>(L, 1);
            if (count == 2)
            {
                obj.LoadScene(ToLua.CheckString(L, 2));
                return 0;
            }
            else if (count == 3)
            {
                int sceneId = (int)LuaDLL.luaL_checknumber(L, 2);
                LuaFunction func = ToLua.CheckLuaFunction(L, 3);
                // The Lua function is wrapped in an Action so that SceneMgr can call it once the
                // scene is up. When CheckLuaFunction gives null, the scene loads with no callback.
                obj.LoadScene(sceneId, func == null ? null : new Action(() => func.Call()));
                return 0;
            }
            else
            {
                // Any other argument count raises a Lua error with this message.
                return LuaDLL.luaL_throw(L, "invalid arguments to method: SceneMgr.LoadScene");
            }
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
            // Reading SceneMgr.Instance creates the manager on first use, and its constructor also
            // hooks the scene-loaded handler.
            ToLua.PushObject(L, SceneMgr.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
