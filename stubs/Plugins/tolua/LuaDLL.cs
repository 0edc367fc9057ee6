// Stand-in for tolua's LuaDLL class (the delegates LuaCSFunction/LuaHookFunc are the project's own, in
// src/LuaInterface): the Lua C API calls the generated wraps make, handed on to KeraLua. The checks throw
// LuaException instead of raising a Lua error from C#; luaL_throw and toluaL_exception return what the
// Lua wrapper of the C function turns into error(message) in the calling script.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return Lua.FromIntPtr(L).GetTop();
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            Lua.FromIntPtr(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long n)
        {
            Lua.FromIntPtr(L).PushInteger(n);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            Lua l = LuaState.LuaOf(L);
            if (str == null)
            {
                l.PushNil();
            }
            else
            {
                l.PushString(str);
            }
        }

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            double? d = l.ToNumberX(stackPos);
            if (d == null)
            {
                throw ToLua.ArgError(l, stackPos, "number");
            }
            return d.Value;
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.Type(stackPos) != LuaType.Boolean)
            {
                throw ToLua.ArgError(l, stackPos, "boolean");
            }
            return l.ToBoolean(stackPos);
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            return LuaState.RaiseError(L, message);
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            return LuaState.RaiseError(L, e.Message);
        }

        // From a property accessor: o is the object it read at index 1, msg the error for a nil object.
        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg)
        {
            return LuaState.RaiseError(L, o == null ? msg : e.Message);
        }
    }
}
