/*
 * Exposes LuaFramework.GameObjectPool to Lua with plain object as its registered base, so Lua
 * scripts can create a pool, take instances from it, return them and destroy it. Construction
 * needs all five arguments. The other methods take the pool as their first argument and forward
 * directly to the C# instance, turning exceptions into Lua errors.
 */
using System;
using LuaFramework;
using LuaInterface;
using UnityEngine;

public class LuaFramework_GameObjectPoolWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GameObjectPool), typeof(object));
		L.RegFunction("NewObjectInstance", new LuaCSFunction(NewObjectInstance));
		L.RegFunction("NextAvailableObject", new LuaCSFunction(NextAvailableObject));
		L.RegFunction("ReturnObjectToPool", new LuaCSFunction(ReturnObjectToPool));
		L.RegFunction("DestroyPool", new LuaCSFunction(DestroyPool));
		L.RegFunction("New", new LuaCSFunction(_CreateLuaFramework_GameObjectPool));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLuaFramework_GameObjectPool(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Only the five-argument form exists: name, prefab GameObject, initial size, maximum
			// size and parent Transform. Any other count raises the ctor error. The size arguments
			// are truncated by the int cast, so 3.7 becomes 3.
			if (count == 5)
			{
				string name = ToLua.CheckString(L, 1);
				GameObject prefab = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
				int initialPoolSize = (int)LuaDLL.luaL_checknumber(L, 3);
				int maxPoolSize = (int)LuaDLL.luaL_checknumber(L, 4);
				Transform parent = (Transform)ToLua.CheckObject<Transform>(L, 5);
				GameObjectPool o = new GameObjectPool(name, prefab, initialPoolSize, maxPoolSize, parent);
				ToLua.PushObject(L, o);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.GameObjectPool.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int NewObjectInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameObjectPool gameObjectPool = (GameObjectPool)ToLua.CheckObject<GameObjectPool>(L, 1);
			GameObject gameObject = gameObjectPool.NewObjectInstance();
			// PushSealed is tolua's push for sealed types such as GameObject. NextAvailableObject
			// below pushes its result the same way.
			ToLua.PushSealed(L, gameObject);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int NextAvailableObject(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameObjectPool gameObjectPool = (GameObjectPool)ToLua.CheckObject<GameObjectPool>(L, 1);
			GameObject gameObject = gameObjectPool.NextAvailableObject();
			ToLua.PushSealed(L, gameObject);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReturnObjectToPool(IntPtr L)
	{
		try
		{
			// Three arguments: the pool, a pool name string and the GameObject being returned.
			// Nothing is pushed back.
			ToLua.CheckArgsCount(L, 3);
			GameObjectPool gameObjectPool = (GameObjectPool)ToLua.CheckObject<GameObjectPool>(L, 1);
			string poolName = ToLua.CheckString(L, 2);
			GameObject go = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			// The pool name from slot 2 and the GameObject from slot 3 are passed to the pool
			// exactly as received from Lua.
			gameObjectPool.ReturnObjectToPool(poolName, go);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyPool(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameObjectPool gameObjectPool = (GameObjectPool)ToLua.CheckObject<GameObjectPool>(L, 1);
			// No result is pushed, and the Lua reference passed in still points to the same C#
			// pool object after this call.
			gameObjectPool.DestroyPool();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
