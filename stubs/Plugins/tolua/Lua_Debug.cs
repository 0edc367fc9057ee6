// Stand-in for tolua's Lua_Debug: the record a debug hook receives. The project only names it in the
// LuaHookFunc delegate and sets no hook, so it carries no fields.
namespace LuaInterface
{
    public struct Lua_Debug
    {
    }
}
