// Stand-in for tolua's LuaState, on KeraLua (real Lua 5.4). It registers C# classes the way tolua's
// generated wraps ask (BeginModule/BeginClass/RegFunction/RegVar/RegConstant/EndClass), runs Lua text,
// hands out LuaFunction/LuaTable references, and keeps the C# objects that Lua holds as userdata.
//
// How the pieces fit:
// - A class is a Lua table holding its functions and constants; it is also the metatable of its instances.
//   Its __index/__newindex look in the table, then in the property getters/setters, then in the base class.
// - A C# object is a userdata holding an id into this state's object table; the same object is pushed as
//   the same userdata while Lua holds it, and its __gc drops the id.
// - A registered C# function never raises a Lua error itself (that would unwind native frames through .NET):
//   on failure it returns a sentinel and the message, and a small Lua wrapper around it calls error().
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        private const string Bootstrap = @"
local G, gmatch, traceback = _G, string.gmatch, debug.traceback
local err = {}
local function check(first, ...)
    if first == err then
        error((...), 2)
    end
    return first, ...
end
local function wrap(f)
    return function(...)
        return check(f(...))
    end
end
local function newclass()
    local cls = { ['.get'] = {}, ['.set'] = {} }
    cls.__index = function(t, k)
        local c = cls
        repeat
            local v = rawget(c, k)
            if v ~= nil then
                return v
            end
            local g = rawget(c, '.get')[k]
            if g then
                return g(t)
            end
            c = rawget(c, '.base')
        until c == nil
    end
    cls.__newindex = function(t, k, v)
        local c = cls
        repeat
            local s = rawget(c, '.set')[k]
            if s then
                return s(t, v)
            end
            c = rawget(c, '.base')
        until c == nil
        error('field or property ' .. tostring(k) .. ' does not exist', 2)
    end
    return setmetatable(cls, { __index = cls.__index, __newindex = cls.__newindex })
end
local function find(v, path)
    v = v or G
    for k in gmatch(path, '[^%.]+') do
        if type(v) ~= 'table' then
            return nil
        end
        v = v[k]
    end
    return v
end
return {
    err = err, wrap = wrap, newclass = newclass, find = find,
    traceback = function(msg) return traceback(msg, 2) end,
    ubox = setmetatable({}, { __mode = 'v' }),
}";

        private static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        private Lua lua;
        private readonly List<KeraLua.LuaFunction> keepAlive = new List<KeraLua.LuaFunction>();
        private readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        private readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        private readonly Dictionary<Type, int> metaOfType = new Dictionary<Type, int>();
        private readonly KeraLua.LuaFunction collect;
        private int nextId = 1;
        private int errRef, wrapRef, newclassRef, findRef, tracebackRef, uboxRef, objectMetaRef, arrayMetaRef;
        private int moduleDepth;
        private Type classType, classBase;
        private string className;

        public LuaState()
        {
            lua = new Lua(true);
            lua.Encoding = Encoding.UTF8;
            states[lua.Handle] = this;
            collect = Collect;

            lua.LoadString(Bootstrap, "=tolua");
            lua.PCall(0, 1, 0);
            errRef = RefField("err");
            wrapRef = RefField("wrap");
            newclassRef = RefField("newclass");
            findRef = RefField("find");
            tracebackRef = RefField("traceback");
            uboxRef = RefField("ubox");
            lua.Pop(1);

            objectMetaRef = NewMeta(ToLua.op_ToString, null);
            arrayMetaRef = NewMeta(ToLua.op_ToString, ArrayIndex);
        }

        public void BeginModule(string name)
        {
            if (moduleDepth == 0)
            {
                lua.PushGlobalTable();
            }
            if (name != null)
            {
                lua.GetSubTable(-1, name);
                if (moduleDepth == 0)
                {
                    lua.Remove(-2);
                }
            }
            ++moduleDepth;
        }

        public void EndModule()
        {
            --moduleDepth;
            lua.Pop(1);
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            classType = t;
            classBase = baseType;
            className = name ?? t.Name;
            NewClass();
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            lua.PushString(name);
            PushCSFunction(func);
            lua.RawSet(-3);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null)
            {
                SetAccessor(".get", name, get);
            }
            if (set != null)
            {
                SetAccessor(".set", name, set);
            }
        }

        // A whole number stays a Lua integer, so a script reads 10000 and not 10000.0.
        public void RegConstant(string name, double d)
        {
            lua.PushString(name);
            if (d == Math.Floor(d) && Math.Abs(d) < 1e15)
            {
                lua.PushInteger((long)d);
            }
            else
            {
                lua.PushNumber(d);
            }
            lua.RawSet(-3);
        }

        public void EndClass()
        {
            lua.PushString("__gc");
            lua.PushCFunction(collect);
            lua.RawSet(-3);
            for (Type b = classBase; b != null; b = b.BaseType)
            {
                int baseRef;
                if (classes.TryGetValue(b, out baseRef))
                {
                    lua.PushString(".base");
                    lua.RawGetInteger(LuaRegistry.Index, baseRef);
                    lua.RawSet(-3);
                    break;
                }
            }
            lua.PushCopy(-1);
            classes[classType] = lua.Ref(LuaRegistry.Index);
            metaOfType.Clear();

            // The class table goes into the open module, or into the globals when none is open.
            if (moduleDepth == 0)
            {
                lua.PushGlobalTable();
                lua.Insert(-2);
            }
            lua.PushString(className);
            lua.Insert(-2);
            lua.RawSet(-3);
            if (moduleDepth == 0)
            {
                lua.Pop(1);
            }
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            if (lua.LoadString(chunk, "@" + chunkName) != LuaStatus.OK || lua.PCall(0, 0, top + 1) != LuaStatus.OK)
            {
                ThrowError(top);
            }
            lua.SetTop(top);
        }

        public void DoFile(string fileName)
        {
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            // The file is loaded from the path exactly as given, whereas tolua's DoFile reads it
            // through its LuaFileUtils search paths.
            if (lua.LoadFile(fileName) != LuaStatus.OK || lua.PCall(0, 0, top + 1) != LuaStatus.OK)
            {
                ThrowError(top);
            }
            lua.SetTop(top);
        }

        // name may be dotted: "PlayerData.CsCall". Null when it is not a function.
        public LuaFunction GetFunction(string name)
        {
            int reference = Lookup(LuaType.Function, 0, name);
            // Each call makes a new handle with its own registry reference, and a missing name
            // gives null without a log; tolua keeps one cached handle per name, adds a count to it
            // on each call and logs a missing function.
            return reference == 0 ? null : new LuaFunction(reference, this);
        }

        public LuaTable GetTable(string name)
        {
            int reference = Lookup(LuaType.Table, 0, name);
            return reference == 0 ? null : new LuaTable(reference, this);
        }

        public int LuaGC(LuaGCOptions what, int data = 0)
        {
            return lua.GarbageCollector((LuaGC)what, data);
        }

        public void Dispose()
        {
            if (lua == null)
            {
                return;
            }
            states.Remove(lua.Handle);
            lua.Close();
            lua = null;
            objects.Clear();
            objectIds.Clear();
            keepAlive.Clear();
        }

        // The state a C function runs in, and KeraLua's view of the (main or coroutine) stack it was called on.
        internal static LuaState Get(IntPtr L, out Lua l)
        {
            l = LuaOf(L);
            return states[l.MainThread.Handle];
        }

        internal static Lua LuaOf(IntPtr L)
        {
            Lua l = Lua.FromIntPtr(L);
            l.Encoding = Encoding.UTF8;
            return l;
        }

        // Reference to the value at key (dotted path) of the table at reference table (0: the globals), or 0.
        internal int Lookup(LuaType type, int table, string key)
        {
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, findRef);
            if (table == 0)
            {
                lua.PushNil();
            }
            else
            {
                lua.RawGetInteger(LuaRegistry.Index, table);
            }
            lua.PushString(key);
            if (lua.PCall(2, 1, 0) == LuaStatus.OK && lua.Type(-1) == type)
            {
                return lua.Ref(LuaRegistry.Index);
            }
            lua.SetTop(top);
            return 0;
        }

        internal void Unref(int reference)
        {
            if (lua != null)
            {
                lua.Unref(LuaRegistry.Index, reference);
            }
        }

        // Calls the function at reference with args; throws LuaException on a Lua error.
        internal void Call(int reference, object[] args)
        {
            int top = PCall(reference, 0, args);
            lua.SetTop(top);
        }

        internal R Invoke<R>(int reference, object[] args)
        {
            int top = PCall(reference, 1, args);
            try
            {
                return ToLua.ConvertTo<R>(ToVar(lua, -1));
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        internal void PushVar(Lua l, object o)
        {
            if (o == null)
            {
                l.PushNil();
                return;
            }
            if (o is Enum)
            {
                PushObject(l, o);
                return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Boolean:
                    l.PushBoolean((bool)o);
                    return;
                case TypeCode.String:
                    l.PushString((string)o);
                    return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    // Integral values become Lua 5.4 integers, so a uint above long.MaxValue
                    // cannot be pushed; under tolua's LuaJIT every number is a double and 64-bit
                    // values go through its int64/uint64 userdata.
                    l.PushInteger(Convert.ToInt64(o));
                    return;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    l.PushNumber(Convert.ToDouble(o));
                    return;
            }
            LuaBaseRef r = o as LuaBaseRef;
            LuaByteBuffer bytes = o as LuaByteBuffer;
            if (r != null)
            {
                l.RawGetInteger(LuaRegistry.Index, r.reference);
            }
            else if (bytes != null)
            {
                l.PushBuffer(bytes.buffer);
            }
            else
            {
                // Every other value, Unity structs such as Vector3 and Color included, becomes
                // userdata here; tolua pushes those structs as Lua tables handled by its Lua-side
                // types.
                PushObject(l, o);
            }
        }

        internal object ToVar(Lua l, int index)
        {
            switch (l.Type(index))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(index);
                case LuaType.Number:
                    // A Lua integer comes back as a long and a float as a double, so a C# caller
                    // must allow for both; tolua's ToVar gives a double for every Lua number.
                    return l.IsInteger(index) ? (object)l.ToInteger(index) : l.ToNumber(index);
                case LuaType.String:
                    return l.ToString(index, false);
                case LuaType.Table:
                    l.PushCopy(index);
                    return new LuaTable(l.Ref(LuaRegistry.Index), this);
                case LuaType.Function:
                    l.PushCopy(index);
                    return new LuaFunction(l.Ref(LuaRegistry.Index), this);
                case LuaType.UserData:
                    return ToObject(l, index);
            }
            return null;
        }

        // A C# object as userdata with the metatable of its class (or of the nearest registered base class).
        internal void PushObject(Lua l, object o)
        {
            if (o == null)
            {
                l.PushNil();
                return;
            }
            int id;
            if (objectIds.TryGetValue(o, out id))
            {
                l.RawGetInteger(LuaRegistry.Index, uboxRef);
                l.RawGetInteger(-1, id);
                l.Remove(-2);
                if (!l.IsNil(-1))
                {
                    return;
                }
                // Lua dropped it and its __gc has not run yet: that __gc frees only the old id.
                l.Pop(1);
            }
            id = nextId++;
            objects[id] = o;
            objectIds[o] = id;
            Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
            l.RawGetInteger(LuaRegistry.Index, MetaOf(o.GetType()));
            l.SetMetaTable(-2);
            l.RawGetInteger(LuaRegistry.Index, uboxRef);
            l.PushCopy(-2);
            l.RawSetInteger(-2, id);
            l.Pop(1);
        }

        internal object ToObject(Lua l, int index)
        {
            object o;
            if (l.Type(index) == LuaType.UserData && objects.TryGetValue(Marshal.ReadInt32(l.ToUserData(index)), out o))
            {
                return o;
            }
            return null;
        }

        // Pushes the sentinel and message that the Lua wrapper of a C function turns into error(message).
        internal static int RaiseError(IntPtr L, string message)
        {
            Lua l;
            LuaState s = Get(L, out l);
            l.RawGetInteger(LuaRegistry.Index, s.errRef);
            l.PushString(message);
            return 2;
        }

        private int RefField(string name)
        {
            lua.GetField(-1, name);
            return lua.Ref(LuaRegistry.Index);
        }

        private void NewClass()
        {
            lua.RawGetInteger(LuaRegistry.Index, newclassRef);
            lua.PCall(0, 1, 0);
        }

        private int NewMeta(LuaCSFunction toString, LuaCSFunction index)
        {
            NewClass();
            RegFunction("__tostring", toString);
            if (index != null)
            {
                RegFunction("__index", index);
                RegFunction("__len", ArrayLength);
            }
            lua.PushString("__gc");
            lua.PushCFunction(collect);
            lua.RawSet(-3);
            return lua.Ref(LuaRegistry.Index);
        }

        private void SetAccessor(string table, string name, LuaCSFunction func)
        {
            lua.PushString(table);
            lua.RawGet(-2);
            lua.PushString(name);
            PushCSFunction(func);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        private void PushCSFunction(LuaCSFunction func)
        {
            KeraLua.LuaFunction f = L =>
            {
                try
                {
                    return func(L);
                }
                catch (Exception e)
                {
                    return LuaDLL.toluaL_exception(L, e);
                }
            };
            keepAlive.Add(f);
            lua.RawGetInteger(LuaRegistry.Index, wrapRef);
            lua.PushCFunction(f);
            lua.PCall(1, 1, 0);
        }

        private int MetaOf(Type t)
        {
            int meta;
            if (metaOfType.TryGetValue(t, out meta))
            {
                return meta;
            }
            Type c = t;
            while (c != null && !classes.TryGetValue(c, out meta))
            {
                c = c.BaseType;
            }
            if (c == null)
            {
                meta = t.IsArray ? arrayMetaRef : objectMetaRef;
            }
            metaOfType[t] = meta;
            return meta;
        }

        private int PCall(int reference, int results, object[] args)
        {
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            lua.RawGetInteger(LuaRegistry.Index, reference);
            foreach (object a in args)
            {
                PushVar(lua, a);
            }
            if (lua.PCall(args.Length, results, top + 1) != LuaStatus.OK)
            {
                ThrowError(top);
            }
            return top;
        }

        private void ThrowError(int top)
        {
            string message = lua.ToString(-1, false) ?? "(error object is a " + lua.TypeName(lua.Type(-1)) + " value)";
            lua.SetTop(top);
            throw new LuaException(message);
        }

        // __gc of every object userdata.
        private int Collect(IntPtr L)
        {
            Lua l = Lua.FromIntPtr(L);
            int id = Marshal.ReadInt32(l.ToUserData(1));
            object o;
            int current;
            if (objects.TryGetValue(id, out o))
            {
                objects.Remove(id);
                if (objectIds.TryGetValue(o, out current) && current == id)
                {
                    objectIds.Remove(o);
                }
            }
            return 0;
        }

        // C# arrays reach Lua as userdata read as tolua reads them: a[0] is the first element, a.Length the size.
        private static int ArrayIndex(IntPtr L)
        {
            Array a = (Array)ToLua.ToObject(L, 1);
            Lua l;
            LuaState s = Get(L, out l);
            if (l.Type(2) == LuaType.Number)
            {
                s.PushVar(l, a.GetValue((int)l.ToInteger(2)));
            }
            else if (l.ToString(2, false) == "Length")
            {
                l.PushInteger(a.Length);
            }
            else
            {
                // Any other key reads as nil here, so scripts see no System.Array methods, which
                // tolua's array wrap does expose.
                l.PushNil();
            }
            return 1;
        }

        private static int ArrayLength(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, ((Array)ToLua.ToObject(L, 1)).Length);
            return 1;
        }
    }
}
