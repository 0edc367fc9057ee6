// Stand-in for tolua's LuaBaseRef: a C# handle on a Lua value kept alive by a registry reference.
// Each Get... hands out a handle with one count; AddRef adds one, Dispose drops one and frees the
// reference at zero.
using System;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        internal readonly int reference;
        protected readonly LuaState luaState;
        private int count = 1;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
        }

        public void AddRef()
        {
            ++count;
        }

        public void Dispose()
        {
            if (--count == 0)
            {
                luaState.Unref(reference);
            }
        }
    }
}
