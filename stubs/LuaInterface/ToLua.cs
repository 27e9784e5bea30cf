// Stands in for ToLua's LuaInterface.ToLua, TypeChecker, TypeTraits and StackTraits: moving C# values to and from the Lua stack.
using System;
using System.Collections.Generic;
using System.Reflection;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static class ToLua
    {
        internal static LuaException ArgError(Lua l, int pos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, l.TypeName(pos)));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = Lua.FromIntPtr(L).GetTop();
            if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
        }

        public static object ToObject(IntPtr L, int pos) { return LuaState.Get(L).ToObject(Lua.FromIntPtr(L), pos); }

        public static object CheckObject(IntPtr L, int pos, Type t)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.IsNil(pos)) return null;
            object o = ToObject(L, pos);
            if (!t.IsInstanceOfType(o)) throw ArgError(l, pos, t.FullName);
            return o;
        }

        public static object CheckObject<T>(IntPtr L, int pos) { return CheckObject(L, pos, typeof(T)); }

        public static string ToString(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            return l.IsStringOrNumber(pos) ? l.ToString(pos, false) : null;
        }

        public static string CheckString(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.IsNil(pos)) return null;
            if (!l.IsStringOrNumber(pos)) throw ArgError(l, pos, "string");
            return l.ToString(pos, false);
        }

        public static string[] ToParamsString(IntPtr L, int pos, int count)
        {
            string[] r = new string[Math.Max(count, 0)];
            for (int i = 0; i < r.Length; i++) r[i] = ToString(L, pos + i);
            return r;
        }

        static T Ref<T>(IntPtr L, int pos, LuaType type, bool check) where T : class
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.Type(pos) == type)
            {
                l.PushCopy(pos);
                LuaState s = LuaState.Get(L);
                int r = l.Ref(LuaRegistry.Index);
                return (T)(object)(type == LuaType.Table ? new LuaTable(s, r) : new LuaFunction(s, r));
            }
            if (check && !l.IsNil(pos)) throw ArgError(l, pos, type.ToString().ToLower());
            return null;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int pos) { return Ref<LuaFunction>(L, pos, LuaType.Function, true); }

        public static LuaTable CheckLuaTable(IntPtr L, int pos) { return Ref<LuaTable>(L, pos, LuaType.Table, true); }

        public static LuaTable ToLuaTable(IntPtr L, int pos) { return Ref<LuaTable>(L, pos, LuaType.Table, false); }

        // Any Lua value as C#: numbers as double, tables and functions as references, userdata as their object.
        public static object ToVarObject(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            switch (l.Type(pos))
            {
                case LuaType.Number: return l.ToNumber(pos);
                case LuaType.String: return l.ToString(pos, false);
                case LuaType.Boolean: return l.ToBoolean(pos);
                // A table always comes back as a LuaTable, whereas ToLua first reads the table's
                // value type and returns a Vector3, Quaternion, Color and the like for tables made
                // by its Lua-side classes.
                case LuaType.Table: return ToLuaTable(L, pos);
                case LuaType.Function: return CheckLuaFunction(L, pos);
                case LuaType.UserData: return ToObject(L, pos);
                default: return null;
            }
        }

        public static byte[] CheckByteBuffer(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.IsNil(pos)) return null;
            if (l.Type(pos) != LuaType.String) throw ArgError(l, pos, "string");
            return l.ToBuffer(pos, false);
        }

        // A struct from a Lua table of its public fields (or from a userdata holding one).
        internal static object ToStruct(IntPtr L, int pos, Type t)
        {
            Lua l = Lua.FromIntPtr(L);
            pos = l.AbsIndex(pos);
            if (l.Type(pos) == LuaType.UserData && t.IsInstanceOfType(ToObject(L, pos))) return ToObject(L, pos);
            if (l.Type(pos) == LuaType.Number) return Convert.ChangeType(l.ToNumber(pos), t);
            if (l.Type(pos) != LuaType.Table) throw ArgError(l, pos, t.Name);
            object o = Activator.CreateInstance(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (l.GetField(pos, f.Name) != LuaType.Nil) f.SetValue(o, ToStruct(L, -1, f.FieldType));
                l.Pop(1);
            }
            return o;
        }

        public static Vector2 ToVector2(IntPtr L, int pos) { return (Vector2)ToStruct(L, pos, typeof(Vector2)); }

        public static Vector3 ToVector3(IntPtr L, int pos) { return (Vector3)ToStruct(L, pos, typeof(Vector3)); }

        public static Vector4 ToVector4(IntPtr L, int pos) { return (Vector4)ToStruct(L, pos, typeof(Vector4)); }

        static T[] CheckArray<T>(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.IsNil(pos)) return null;
            if (ToObject(L, pos) is T[] a) return a;
            if (l.Type(pos) != LuaType.Table) throw ArgError(l, pos, typeof(T).Name + "[]");
            T[] r = new T[l.RawLen(pos)];
            for (int i = 0; i < r.Length; i++)
            {
                l.RawGetInteger(pos, i + 1);
                r[i] = (T)ToStruct(L, -1, typeof(T));
                l.Pop(1);
            }
            return r;
        }

        public static T[] CheckStructArray<T>(IntPtr L, int pos) where T : struct { return CheckArray<T>(L, pos); }

        public static T[] CheckNumberArray<T>(IntPtr L, int pos) { return CheckArray<T>(L, pos); }

        // Strings, numbers, bools and byte[] (as a string) by value, plain structs as tables, Lua references as themselves, the rest as objects.
        public static void Push(IntPtr L, object o)
        {
            Lua l = Lua.FromIntPtr(L);
            switch (o)
            {
                case null: l.PushNil(); break;
                case string s: l.PushString(s); break;
                case bool b: l.PushBoolean(b); break;
                case byte[] bytes: l.PushBuffer(bytes); break;
                case LuaBaseRef r: l.RawGetInteger(LuaRegistry.Index, r.reference); break;
                case Enum _: PushObject(L, o); break;
                case double or float or decimal: l.PushNumber(Convert.ToDouble(o)); break;
                // Long and ulong go to Lua as plain Lua 5.4 integers, whereas ToLua, built on
                // LuaJIT, pushes them as its own int64 and uint64 userdata.
                case IConvertible c when o.GetType().IsPrimitive: l.PushInteger(Convert.ToInt64(c)); break;
                default:
                    if (!o.GetType().IsValueType) { PushObject(L, o); break; }
                    // The struct becomes a plain table of its public fields with no metatable, so
                    // Lua sees no methods on it, whereas ToLua pushes Unity types such as Vector3
                    // as instances of its Lua classes (Vector3.lua and the like).
                    l.NewTable();
                    foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        Push(L, f.GetValue(o));
                        l.SetField(-2, f.Name);
                    }
                    break;
            }
        }

        public static void PushObject(IntPtr L, object o) { LuaState.Get(L).PushObject(Lua.FromIntPtr(L), o); }

        public static void PushSealed<T>(IntPtr L, T o) { PushObject(L, o); }

        public static void PushValue<T>(IntPtr L, T o) where T : struct { Push(L, o); }

        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            Lua.FromIntPtr(L).PushString(o == null ? "nil" : o.ToString());
            return 1;
        }
    }

    public static class TypeTraits<T>
    {
        public static Func<IntPtr, int, bool> Check;
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push;

        public static T Check(IntPtr L, int pos) { return (T)ToLua.ToStruct(L, pos, typeof(T)); }
    }

    public static class TypeChecker
    {
        static bool Is(IntPtr L, int pos, Type t)
        {
            Lua l = Lua.FromIntPtr(L);
            if (t == typeof(object)) return true;
            switch (l.Type(pos))
            {
                case LuaType.Nil: return !t.IsValueType;
                case LuaType.Number: return t.IsPrimitive && t != typeof(bool);
                case LuaType.String: return t == typeof(string) || t == typeof(byte[]);
                case LuaType.Boolean: return t == typeof(bool);
                case LuaType.Table: return t == typeof(LuaTable) || (t.IsValueType && !t.IsPrimitive && !t.IsEnum) || t.IsArray;
                case LuaType.Function: return t == typeof(LuaFunction);
                case LuaType.UserData: return t.IsInstanceOfType(ToLua.ToObject(L, pos));
                default: return false;
            }
        }

        static bool Check<T>(IntPtr L, int pos)
        {
            return TypeTraits<T>.Check != null ? TypeTraits<T>.Check(L, pos) : Is(L, pos, typeof(T));
        }

        public static bool CheckTypes<T>(IntPtr L, int pos) { return Check<T>(L, pos); }

        public static bool CheckTypes<T1, T2>(IntPtr L, int pos) { return Check<T1>(L, pos) && Check<T2>(L, pos + 1); }

        public static bool CheckParamsType<T>(IntPtr L, int pos, int count)
        {
            for (int i = 0; i < count; i++) if (!Check<T>(L, pos + i)) return false;
            return true;
        }

        public static bool CheckEnumType(Type t, IntPtr L, int pos)
        {
            object o = ToLua.ToObject(L, pos);
            return o != null && o.GetType() == t;
        }
    }
}
