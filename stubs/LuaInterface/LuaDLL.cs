// Stands in for ToLua's LuaInterface.LuaDLL: the raw stack calls the wraps make, over KeraLua.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L) { return Lua.FromIntPtr(L).GetTop(); }

        public static double lua_tonumber(IntPtr L, int i) { return Lua.FromIntPtr(L).ToNumber(i); }

        public static double luaL_checknumber(IntPtr L, int i)
        {
            Lua l = Lua.FromIntPtr(L);
            if (!l.IsNumber(i)) throw ToLua.ArgError(l, i, "number");
            return l.ToNumber(i);
        }

        public static bool luaL_checkboolean(IntPtr L, int i)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.Type(i) != LuaType.Boolean) throw ToLua.ArgError(l, i, "boolean");
            return l.ToBoolean(i);
        }

        public static void lua_pushboolean(IntPtr L, bool b) { Lua.FromIntPtr(L).PushBoolean(b); }

        public static void lua_pushinteger(IntPtr L, long n) { Lua.FromIntPtr(L).PushInteger(n); }

        public static void lua_pushnumber(IntPtr L, double n) { Lua.FromIntPtr(L).PushNumber(n); }

        public static void lua_pushstring(IntPtr L, string s) { Lua.FromIntPtr(L).PushString(s); }

        // Raises msg as a Lua error once the bound function returns this count.
        public static int luaL_throw(IntPtr L, string msg)
        {
            LuaState.Get(L).PushError(Lua.FromIntPtr(L), msg);
            // ToLua's luaL_throw raises the error at once through lua_error; here nothing is
            // raised until the Lua-side wrapper sees this return.
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            return luaL_throw(L, e.Message);
        }

        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg)
        {
            return luaL_throw(L, o == null && e is NullReferenceException ? msg : e.Message);
        }
    }
}
