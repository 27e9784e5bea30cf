// Stands in for ToLua's LuaInterface.LuaState: the Lua 5.4 VM of the KeraLua package, with class/enum/module registration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t) { }
    }

    public class LuaException : Exception
    {
        public LuaException(string msg) : base(msg) { }
    }

    public class LuaState : IDisposable
    {
        // A bound function reports a Lua error by returning (ERR, message); the Lua-side wrapper raises it,
        // so no longjmp ever crosses managed frames.
        const string Boot = @"
local log = ...
function print(...)
  local t = table.pack(...)
  for i = 1, t.n do t[i] = tostring(t[i]) end
  log(table.concat(t, '\t'))
end
local ERR, rawget, rawset, getmetatable, error, tostring = {}, rawget, rawset, getmetatable, error, tostring
local function chk(...) if ... == ERR then error((select(2, ...)), 2) end return ... end
local function wrap(f) return function(...) return chk(f(...)) end end
local function find(c, k)
  while c do
    local v = rawget(c, k) if v ~= nil then return v end
    local g = rawget(c, '.get')[k] if g then return nil, g end
    c = rawget(c, '.base')
  end
end
local function setter(c, k)
  while c do
    local s = rawget(c, '.set')[k] if s then return s end
    c = rawget(c, '.base')
  end
end
local function index(o, k)
  local v, g = find(getmetatable(o), k)
  if g then return g(o) end
  if v == nil then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
  return v
end
local function newindex(o, k, v)
  local s = setter(getmetatable(o), k)
  if not s then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
  s(o, v)
end
local smeta = {
  __call = function(c, ...) return c.New(...) end,
  __index = function(c, k) local v, g = find(c, k) if g then return g(c) end return v end,
  __newindex = function(c, k, v) local s = setter(c, k) if s then s(c, v) else rawset(c, k, v) end end }
local ubox = setmetatable({}, { __mode = 'v' })
return ERR, wrap, index, newindex, smeta, ubox";

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        static readonly List<Delegate> keep = new List<Delegate>();
        static readonly LuaCSFunction gc = Gc, eq = Eq;
        static readonly KeraLua.LuaFunction log = p =>
        {
            UnityEngine.Debug.Log(Lua.FromIntPtr(p).ToString(1, false));
            return 0;
        };

        internal Lua L;
        internal readonly Dictionary<int, object> objs = new Dictionary<int, object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly HashSet<Type> registered = new HashSet<Type>();
        int nextId = 1, errRef, wrapRef, indexRef, newindexRef, smetaRef, uboxRef;
        static readonly string LuaPath = Path.Combine(AppContext.BaseDirectory, "Lua");
        readonly List<string> searchPaths = new List<string> { LuaPath };

        public LuaState()
        {
            L = new Lua();
            L.Encoding = System.Text.Encoding.UTF8;
            lock (states) states[L.Handle] = this;
            L.LoadString(Boot, "=[LuaState]");
            L.PushCFunction(log);
            L.Call(1, 6);
            uboxRef = L.Ref(LuaRegistry.Index); smetaRef = L.Ref(LuaRegistry.Index); newindexRef = L.Ref(LuaRegistry.Index);
            indexRef = L.Ref(LuaRegistry.Index); wrapRef = L.Ref(LuaRegistry.Index); errRef = L.Ref(LuaRegistry.Index);
        }

        public void Start()
        {
            L.GetGlobal("package");
            L.PushString(string.Join(";", searchPaths.Select(p => Path.Combine(p, "?.lua"))));
            L.SetField(-2, "path");
            L.Pop(1);
        }

        // A folder searched, by require and DoFile, before those added earlier and the shipped Lua folder.
        public void AddSearchPath(string fullPath)
        {
            searchPaths.Insert(0, fullPath);
            Start();
        }

        internal static LuaState Get(IntPtr p)
        {
            lock (states) return states[Lua.FromIntPtr(p).MainThread.Handle];
        }

        internal void PushRef(int r) { L.RawGetInteger(LuaRegistry.Index, r); }

        internal void PushError(Lua l, string msg)
        {
            l.RawGetInteger(LuaRegistry.Index, errRef);
            l.PushString(msg);
        }

        // Pushes f as a Lua function; an exception escaping f becomes a Lua error.
        internal void PushFunction(LuaCSFunction f)
        {
            KeraLua.LuaFunction t = p =>
            {
                try { return f(p); }
                catch (Exception e) { return LuaDLL.toluaL_exception(p, e); }
            };
            lock (keep) keep.Add(t);
            PushRef(wrapRef);
            L.PushCFunction(t);
            L.Call(1, 1);
        }

        int ClassRef(Type t)
        {
            if (classes.TryGetValue(t, out int r)) return r;
            L.NewTable();
            L.NewTable(); L.SetField(-2, ".get");
            L.NewTable(); L.SetField(-2, ".set");
            L.PushString(t.FullName); L.SetField(-2, ".name");
            PushRef(indexRef); L.SetField(-2, "__index");
            PushRef(newindexRef); L.SetField(-2, "__newindex");
            PushFunction(gc); L.SetField(-2, "__gc");
            PushFunction(eq); L.SetField(-2, "__eq");
            PushFunction(ToLua.op_ToString); L.SetField(-2, "__tostring");
            PushRef(smetaRef); L.SetMetaTable(-2);
            r = L.Ref(LuaRegistry.Index);
            classes[t] = r;
            return r;
        }

        public void BeginModule(string name)
        {
            if (name == null) { L.PushGlobalTable(); return; }
            if (L.GetField(-1, name) == LuaType.Table) return;
            L.Pop(1);
            L.NewTable();
            L.PushCopy(-1);
            L.SetField(-3, name);
        }

        public void EndModule() { L.Pop(1); }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            if (L.GetTop() == 0) L.PushGlobalTable();
            registered.Add(t);
            PushRef(ClassRef(t));
            if (baseType != null)
            {
                PushRef(ClassRef(baseType));
                L.SetField(-2, ".base");
            }
            L.PushCopy(-1);
            L.SetField(-3, name ?? ClassName(t));
        }

        static string ClassName(Type t)
        {
            if (!t.IsGenericType) return t.Name;
            string n = t.Name.Substring(0, t.Name.IndexOf('`'));
            foreach (Type a in t.GetGenericArguments()) n += "_" + a.Name;
            return n;
        }

        public void EndClass() { L.Pop(1); }

        public void BeginEnum(Type t) { BeginClass(t, null); }

        public void EndEnum() { EndClass(); }

        public void RegFunction(string name, LuaCSFunction f)
        {
            L.PushString(name);
            PushFunction(f);
            L.RawSet(-3);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null) { L.GetField(-1, ".get"); L.PushString(name); PushFunction(get); L.RawSet(-3); L.Pop(1); }
            if (set != null) { L.GetField(-1, ".set"); L.PushString(name); PushFunction(set); L.RawSet(-3); L.Pop(1); }
        }

        internal void PushObject(Lua l, object o)
        {
            if (o == null) { l.PushNil(); return; }
            if (ids.TryGetValue(o, out int id))
            {
                l.RawGetInteger(LuaRegistry.Index, uboxRef);
                if (l.RawGetInteger(-1, id) == LuaType.UserData) { l.Remove(-2); return; }
                l.Pop(2);
            }
            id = nextId++;
            objs[id] = o;
            ids[o] = id;
            System.Runtime.InteropServices.Marshal.WriteInt32(l.NewUserData(4), id);
            Type t = o.GetType();
            while (!registered.Contains(t) && t.BaseType != null) t = t.BaseType;
            l.RawGetInteger(LuaRegistry.Index, ClassRef(t));
            l.SetMetaTable(-2);
            l.RawGetInteger(LuaRegistry.Index, uboxRef);
            l.PushCopy(-2);
            l.RawSetInteger(-2, id);
            l.Pop(1);
        }

        // The object behind a userdata this state made, or null.
        internal object ToObject(Lua l, int pos)
        {
            if (l.Type(pos) != LuaType.UserData || l.GetMetaField(pos, ".name") == LuaType.Nil) return null;
            l.Pop(1);
            objs.TryGetValue(System.Runtime.InteropServices.Marshal.ReadInt32(l.ToUserData(pos)), out object o);
            return o;
        }

        static int Gc(IntPtr p)
        {
            LuaState s = Get(p);
            Lua l = Lua.FromIntPtr(p);
            int id = System.Runtime.InteropServices.Marshal.ReadInt32(l.ToUserData(1));
            if (s.objs.Remove(id, out object o) && s.ids.TryGetValue(o, out int cur) && cur == id) s.ids.Remove(o);
            return 0;
        }

        static int Eq(IntPtr p)
        {
            object a = ToLua.ToObject(p, 1), b = ToLua.ToObject(p, 2);
            LuaDLL.lua_pushboolean(p, a == b || (a != null && a.Equals(b)));
            return 1;
        }

        internal object[] PCall(int nargs, int top)
        {
            if (L.PCall(nargs, -1, 0) != LuaStatus.OK)
            {
                string msg = L.ToString(-1);
                L.SetTop(top);
                throw new LuaException(msg);
            }
            object[] r = new object[L.GetTop() - top];
            for (int i = 0; i < r.Length; i++) r[i] = ToLua.ToVarObject(L.Handle, top + 1 + i);
            L.SetTop(top);
            return r;
        }

        public object[] DoString(string chunk, string name = "chunk")
        {
            int top = L.GetTop();
            if (L.LoadString(chunk, name) != LuaStatus.OK)
            {
                string msg = L.ToString(-1);
                L.SetTop(top);
                throw new LuaException(msg);
            }
            return PCall(0, top);
        }

        public object[] DoFile(string file)
        {
            // A file found in no search folder is still read from the shipped Lua folder, so a
            // missing file throws File.ReadAllText's FileNotFoundException, whereas ToLua throws a
            // LuaException ("cannot open ...").
            string path = searchPaths.Select(p => Path.Combine(p, file)).FirstOrDefault(File.Exists) ?? Path.Combine(LuaPath, file);
            return DoString(File.ReadAllText(path), "@" + file);
        }

        // A global function by dotted name ("Network.OnSocket"), or null.
        public LuaFunction GetFunction(string name)
        {
            int top = L.GetTop();
            L.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (L.Type(-1) != LuaType.Table) break;
                L.GetField(-1, part);
                L.Remove(-2);
            }
            // Each call takes a new registry reference, and a missing name returns null without a
            // word, whereas ToLua caches the LuaFunction per name, hands back that same object,
            // and logs a warning when the function does not exist.
            LuaFunction f = L.Type(-1) == LuaType.Function ? new LuaFunction(this, L.Ref(LuaRegistry.Index)) : null;
            L.SetTop(top);
            return f;
        }

        public void Dispose()
        {
            if (L == null) return;
            L.Close();
            lock (states) states.Remove(L.Handle);
            L = null;
        }
    }
}
