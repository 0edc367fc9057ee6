/*
 * Mirrors Lua C API constants for thread status, hook events, hook masks and collector options,
 * plus EventOp for adding and subtracting event handlers.
 */
namespace LuaInterface
{
    #region Enums

    public enum LuaThreadStatus
    {
        /// <summary>
        /// 0, the success status, has no member, so default(LuaThreadStatus) is an unnamed value.
        /// </summary>
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }
    /*
    * Event codes       
    */
    public enum LuaHookFlag
    {
        LUA_HOOKCALL = 0,	    
        LUA_HOOKRET = 1,
        LUA_HOOKLINE = 2,
        LUA_HOOKCOUNT = 3,
        LUA_HOOKTAILRET = 4,
    }

    /*
    * hook event masks
    */
    public enum LuaMask
    {
        /// <summary>
        /// Each mask is 1 shifted by its hook code, giving 1, 2, 4 and 8; LUA_HOOKTAILRET has no
        /// mask.
        /// </summary>
        LUA_MASKCALL = (1 << (int)LuaHookFlag.LUA_HOOKCALL),
        LUA_MASKRET = (1 << (int)LuaHookFlag.LUA_HOOKRET),
        LUA_MASKLINE = (1 << (int)LuaHookFlag.LUA_HOOKLINE),
        LUA_MASKCOUNT = (1 << (int)LuaHookFlag.LUA_HOOKCOUNT)
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    public enum EventOp
    {
        None,
        Add,
        Sub,
    }
    #endregion
}
