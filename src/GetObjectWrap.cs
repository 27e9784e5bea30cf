/*
 * Exposes GetObject to Lua: Register declares the class and its functions, and each callback reads
 * typed arguments from the Lua stack, calls the matching GetObject method and pushes any result.
 * Callbacks return the number of values they pushed, and exceptions become Lua errors through
 * toluaL_exception rather than escaping into native code.
 */
using System;
using LuaInterface;
using UnityEngine;

public class GetObjectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GetObject), typeof(object), null);
		L.RegFunction("CreatObject", new LuaCSFunction(GetObjectWrap.CreatObject));
		L.RegFunction("AutoRecycle", new LuaCSFunction(GetObjectWrap.AutoRecycle));
		L.RegFunction("Clear", new LuaCSFunction(GetObjectWrap.Clear));
		L.RegFunction("New", new LuaCSFunction(GetObjectWrap._CreateGetObject));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateGetObject(IntPtr L)
	{
		int count;
		int result;
		GetObject pool;
		try
		{
			// New takes no arguments, so GetObject.New(1) sees a count of 1 and raises the error
			// below.
			count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				pool = new GetObject();
				ToLua.PushObject(L, pool);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GetObject.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreatObject(IntPtr L)
	{
		int result;
		string name;
		try
		{
			// Index 1 holds the GetObject instance, followed by the name and then the prefab.
			ToLua.CheckArgsCount(L, 3);
			GetObject pool = (GetObject)ToLua.CheckObject<GetObject>(L, 1);
			name = ToLua.CheckString(L, 2);
			GameObject prefab = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			GameObject instance = pool.CreatObject(name, prefab);
			ToLua.PushSealed(L, instance);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AutoRecycle(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GetObject pool = (GetObject)ToLua.CheckObject<GetObject>(L, 1);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			// Here the GameObject comes before the name, the reverse of CreatObject's order, so
			// Lua callers must swap them between the two calls.
			string name = ToLua.CheckString(L, 3);
			pool.AutoRecycle(gameObject, name);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GetObject pool = (GetObject)ToLua.CheckObject<GetObject>(L, 1);
			pool.Clear();
			// Returning zero means Lua receives no return value from Clear.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
