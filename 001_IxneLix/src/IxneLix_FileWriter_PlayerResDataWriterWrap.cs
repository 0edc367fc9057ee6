/*
 * Exposes PlayerResDataWriter to Lua as tolua's generator would, for what PlayerData.lua calls: GetInstance(),
 * Write(text) (the player's values handed to the writer thread) and Read() (the values written last, or nil).
 * Lua reaches it as IxneLix.FileWriter.PlayerResDataWriter.
 */
using System;
using IxneLix.FileWriter;
using LuaInterface;

/// <summary>
/// Registered by LuaManager.Awake inside the IxneLix.FileWriter module.
/// </summary>
public class IxneLix_FileWriter_PlayerResDataWriterWrap
{
    public static void Register(LuaState L)
    {
        // CustomThreadManager is named as the base type of the Lua class.
        L.BeginClass(typeof(PlayerResDataWriter), typeof(CustomThreadManager), null);
        L.RegFunction("GetInstance", new LuaCSFunction(IxneLix_FileWriter_PlayerResDataWriterWrap.GetInstance));
        L.RegFunction("Write", new LuaCSFunction(IxneLix_FileWriter_PlayerResDataWriterWrap.Write));
        L.RegFunction("Read", new LuaCSFunction(IxneLix_FileWriter_PlayerResDataWriterWrap.Read));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetInstance(IntPtr L)
    {
        try
        {
            // GetInstance is static: it takes no arguments and is called with a dot,
            // PlayerResDataWriter.GetInstance().
            ToLua.CheckArgsCount(L, 0);
            ToLua.PushObject(L, PlayerResDataWriter.GetInstance());
            return 1;
        }
        catch (Exception e)
        {
            // An exception here becomes a Lua error, as in the other two wrappers.
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Write(IntPtr L)
    {
        try
        {
            // Two arguments, the instance and the text, so Lua calls writer:Write(text) with colon
            // syntax.
            ToLua.CheckArgsCount(L, 2);
            PlayerResDataWriter obj = (PlayerResDataWriter)ToLua.CheckObject<PlayerResDataWriter>(L, 1);
            obj.Write(ToLua.CheckString(L, 2));
            // Nothing is returned to Lua.
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Read(IntPtr L)
    {
        try
        {
            // Only the instance is expected: writer:Read().
            ToLua.CheckArgsCount(L, 1);
            PlayerResDataWriter obj = (PlayerResDataWriter)ToLua.CheckObject<PlayerResDataWriter>(L, 1);
            // The string from Read is pushed as the single result.
            LuaDLL.lua_pushstring(L, obj.Read());
            return 1;
        }
        catch (Exception e)
        {
            // Any exception from the wrapped call becomes a Lua error in the calling script.
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
