// Stand-in for tolua's LuaTable: a handle on a Lua table, used to fetch the functions it holds.
namespace LuaInterface
{
    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state) : base(reference, state)
        {
        }

        // Null when the field is not a function; the lookup follows the table's __index.
        public LuaFunction GetLuaFunction(string name)
        {
            int r = luaState.Lookup(KeraLua.LuaType.Function, reference, name);
            return r == 0 ? null : new LuaFunction(r, luaState);
        }
    }
}
