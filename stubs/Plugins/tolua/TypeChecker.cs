// Stand-in for tolua's TypeChecker: tells which overload a wrap should take from the Lua value's type.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class TypeChecker
    {
        // nil matches any reference type; a userdata matches when its object is a T.
        public static bool CheckTypes<T>(IntPtr L, int pos)
        {
            Lua l;
            LuaState s = LuaState.Get(L, out l);
            if (l.Type(pos) == LuaType.Nil)
            {
                return !typeof(T).IsValueType;
            }
            return s.ToObject(l, pos) is T;
        }
    }
}
