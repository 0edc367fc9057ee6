/*
 * Exposes LevelManager to Lua as tolua's generator would, for what the game panel calls:
 * UseInstantBooster(booster) (an eBoosterType number; true when the board took it).
 * Lua reaches it as IxneLix.Common.Game.LevelManager.
 */
using System;
using IxneLix.Common.Game;
using LuaInterface;

public class IxneLix_Common_Game_LevelManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LevelManager), typeof(SingletonBase<LevelManager>), null);
        L.RegFunction("UseInstantBooster", new LuaCSFunction(IxneLix_Common_Game_LevelManagerWrap.UseInstantBooster));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int UseInstantBooster(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            LevelManager obj = (LevelManager)ToLua.CheckObject<LevelManager>(L, 1);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
            bool o = obj.UseInstantBooster(arg0);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
