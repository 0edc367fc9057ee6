// Stand-in for tolua's LuaException: a Lua error seen from C# (a failed chunk or call, with its traceback),
// or a bad argument found by a ToLua/LuaDLL check, which the wrap's catch hands back to Lua as an error.
using System;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }
}
