// Stand-in for tolua's marker attributes: NoToLua keeps a member out of the generated wraps (read by
// nothing at run time here), MonoPInvokeCallback marks the static functions Lua calls (as on IL2CPP).
using System;

namespace LuaInterface
{
    public class NoToLuaAttribute : Attribute
    {
    }

    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
