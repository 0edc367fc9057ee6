// Stand-in for tolua's ToLua: the static helpers the generated wraps call to move values between the Lua
// stack and C#. A failed check throws LuaException, which the wrap's catch returns to Lua as an error.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        // Any value: nil, boolean, number, string, a LuaTable/LuaFunction, bytes, or an object as userdata.
        public static void Push(IntPtr L, object obj)
        {
            Lua l;
            LuaState.Get(L, out l).PushVar(l, obj);
        }

        public static void PushObject(IntPtr L, object obj)
        {
            Lua l;
            LuaState.Get(L, out l).PushObject(l, obj);
        }

        public static void PushSealed<T>(IntPtr L, T obj)
        {
            PushObject(L, obj);
        }

        // The object behind a userdata; null for nil and for any other Lua value.
        public static object ToObject(IntPtr L, int stackPos)
        {
            Lua l;
            return LuaState.Get(L, out l).ToObject(l, stackPos);
        }

        public static object CheckObject<T>(IntPtr L, int stackPos)
        {
            return CheckObject(L, stackPos, typeof(T));
        }

        // nil gives null; an enum also takes a Lua number.
        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            Lua l;
            LuaState s = LuaState.Get(L, out l);
            LuaType t = l.Type(stackPos);
            if (t == LuaType.Nil)
            {
                return null;
            }
            object o = s.ToObject(l, stackPos);
            if (type.IsInstanceOfType(o))
            {
                return o;
            }
            if (type.IsEnum && t == LuaType.Number)
            {
                return Enum.ToObject(type, l.ToInteger(stackPos));
            }
            throw ArgError(l, stackPos, type.FullName);
        }

        // The Lua function at stackPos (nil gives null), as a reference C# can call later.
        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            Lua l;
            LuaState s = LuaState.Get(L, out l);
            LuaType t = l.Type(stackPos);
            if (t == LuaType.Nil)
            {
                return null;
            }
            if (t != LuaType.Function)
            {
                throw ArgError(l, stackPos, "function");
            }
            return (LuaFunction)s.ToVar(l, stackPos);
        }

        // Any Lua value as an object (see LuaState.ToVar).
        public static object ToVarObject(IntPtr L, int stackPos)
        {
            Lua l;
            return LuaState.Get(L, out l).ToVar(l, stackPos);
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            Lua l = LuaState.LuaOf(L);
            LuaType t = l.Type(stackPos);
            if (t == LuaType.Nil)
            {
                return null;
            }
            if (t != LuaType.String && t != LuaType.Number)
            {
                throw ArgError(l, stackPos, "string");
            }
            return l.ToString(stackPos, false);
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = Lua.FromIntPtr(L).GetTop();
            if (n != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }

        internal static LuaException ArgError(Lua l, int stackPos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", stackPos, expected, l.TypeName(l.Type(stackPos))));
        }

        // A value read from Lua (see LuaState.ToVar) as the C# type a caller asks for.
        internal static T ConvertTo<T>(object v)
        {
            if (v == null)
            {
                return default(T);
            }
            if (v is T)
            {
                return (T)v;
            }
            if (typeof(T).IsEnum)
            {
                return (T)Enum.ToObject(typeof(T), v);
            }
            return (T)Convert.ChangeType(v, typeof(T));
        }
    }
}
