/*
 * Exposes SingletonBase<LevelManager> to Lua as the class SingletonBase_IxneLix_Common_Game_LevelManager
 * (tolua's name for the generic), the base of LevelManager's class table: LevelManager.GetInstance() reaches
 * the level manager from a script. Register must run before IxneLix_Common_Game_LevelManagerWrap's.
 */
using System;
using IxneLix.Common.Game;
using LuaInterface;

public class SingletonBase_IxneLix_Common_Game_LevelManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(SingletonBase<LevelManager>), typeof(System.Object), "SingletonBase_IxneLix_Common_Game_LevelManager");
        L.RegFunction("GetInstance", new LuaCSFunction(SingletonBase_IxneLix_Common_Game_LevelManagerWrap.GetInstance));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetInstance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            LevelManager o = SingletonBase<LevelManager>.GetInstance();
            ToLua.PushObject(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
