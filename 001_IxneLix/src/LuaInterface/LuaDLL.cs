/*
 * Native callback shapes: a Lua C function over the raw state pointer, and a debug hook.
 */
using System;

#pragma warning disable RCS1138

namespace LuaInterface
{
    #region Override Delegate

    public delegate int LuaCSFunction(IntPtr luaState);

    #endregion

    public delegate void LuaHookFunc(IntPtr L, ref Lua_Debug ar);
}
