// Stands in for ToLua's LuaInterface.LuaFunction and LuaTable: C# handles on Lua values kept in the registry.
using System;
using KeraLua;

namespace LuaInterface
{
    public abstract class LuaBaseRef
    {
        internal readonly LuaState state;
        internal readonly int reference;

        internal LuaBaseRef(LuaState s, int r) { state = s; reference = r; }

        internal Lua Push()
        {
            if (state.L == null) throw new LuaException("the Lua state is closed");
            state.L.RawGetInteger(LuaRegistry.Index, reference);
            return state.L;
        }

        /// <summary>
        /// Frees the registry slot at once, whereas ToLua's LuaBaseRef keeps a count raised by
        /// AddRef and releases the reference only when Dispose brings that count to zero.
        /// </summary>
        public void Dispose()
        {
            if (state.L != null) state.L.Unref(LuaRegistry.Index, reference);
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState s, int r) : base(s, r) { }

        public object[] Call(params object[] args)
        {
            Lua l = state.L;
            int top = l == null ? 0 : l.GetTop();
            Push();
            foreach (object a in args ?? new object[0]) ToLua.Push(l.Handle, a);
            return state.PCall(args == null ? 0 : args.Length, top);
        }

        public void Call<T1>(T1 arg1) { Call(new object[] { arg1 }); }
    }

    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState s, int r) : base(s, r) { }

        public object this[string key]
        {
            get
            {
                Lua l = Push();
                l.GetField(-1, key);
                object o = ToLua.ToVarObject(l.Handle, -1);
                l.Pop(2);
                return o;
            }
            set
            {
                Lua l = Push();
                ToLua.Push(l.Handle, value);
                l.SetField(-2, key);
                l.Pop(1);
            }
        }

        public LuaFunction GetLuaFunction(string name)
        {
            return this[name] as LuaFunction;
        }
    }
}
