// Stand-in for tolua's LuaFunction: a handle on a Lua function, called in protected mode with the
// arguments pushed as ToLua pushes them. A Lua error comes back as a LuaException with its traceback.
namespace LuaInterface
{
    public class LuaFunction : LuaBaseRef
    {
        public LuaFunction(int reference, LuaState state) : base(reference, state)
        {
        }

        public void Call()
        {
            luaState.Call(reference, new object[0]);
        }

        public void Call<T1>(T1 arg1)
        {
            luaState.Call(reference, new object[] { arg1 });
        }

        public void Call<T1, T2>(T1 arg1, T2 arg2)
        {
            luaState.Call(reference, new object[] { arg1, arg2 });
        }

        public void Call<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3)
        {
            luaState.Call(reference, new object[] { arg1, arg2, arg3 });
        }

        public void Call<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            luaState.Call(reference, new object[] { arg1, arg2, arg3, arg4 });
        }

        public void Call<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
        {
            luaState.Call(reference, new object[] { arg1, arg2, arg3, arg4, arg5 });
        }

        public R Invoke<T1, R>(T1 arg1)
        {
            return luaState.Invoke<R>(reference, new object[] { arg1 });
        }

        public R Invoke<T1, T2, R>(T1 arg1, T2 arg2)
        {
            return luaState.Invoke<R>(reference, new object[] { arg1, arg2 });
        }
    }
}
