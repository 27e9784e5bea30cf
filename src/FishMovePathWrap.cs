/*
 * Exposes FishMovePath to Lua through the ToLua binding layer: Register declares the class, its
 * three methods, a zero-argument constructor and four read/write properties, each mapped to a
 * static callback. Each callback reads its arguments from the Lua stack by position, with slot 1
 * holding the FishMovePath instance, calls the matching member, and returns how many values it
 * pushed back. Exceptions thrown while checking arguments or inside the called member are caught
 * and passed to toluaL_exception, which reports them to Lua. Register must run against a LuaState
 * before Lua scripts can use FishMovePath.
 */
using System;
using LuaInterface;
using DG;
using DG.Tweening;

public class FishMovePathWrap
{
	public static void Register(LuaState L)
	{
		// Opens the class table with object as its base type; every RegFunction and RegVar call
		// must come before EndClass closes it.
		L.BeginClass(typeof(FishMovePath), typeof(object), null);
		L.RegFunction("DoMovePath", new LuaCSFunction(FishMovePathWrap.DoMovePath));
		L.RegFunction("DoMovePathNoVector", new LuaCSFunction(FishMovePathWrap.DoMovePathNoVector));
		L.RegFunction("RayFindGameObject", new LuaCSFunction(FishMovePathWrap.RayFindGameObject));
		L.RegFunction("New", new LuaCSFunction(FishMovePathWrap._CreateFishMovePath));
		// String conversion uses the generic ToLua helper rather than a FishMovePath-specific
		// callback.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter and a setter, so both reading and assigning the field from
		// Lua go through the get_ and set_ callbacks below.
		L.RegVar("pathType", new LuaCSFunction(FishMovePathWrap.get_pathType), new LuaCSFunction(FishMovePathWrap.set_pathType));
		L.RegVar("pathMode", new LuaCSFunction(FishMovePathWrap.get_pathMode), new LuaCSFunction(FishMovePathWrap.set_pathMode));
		L.RegVar("pathMode_1", new LuaCSFunction(FishMovePathWrap.get_pathMode_1), new LuaCSFunction(FishMovePathWrap.set_pathMode_1));
		L.RegVar("name", new LuaCSFunction(FishMovePathWrap.get_name), new LuaCSFunction(FishMovePathWrap.set_name));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateFishMovePath(IntPtr L)
	{
		int result;
		try
		{
			// Only a call with no arguments builds an instance; any other count, such as
			// FishMovePath.New(1), raises a Lua error through luaL_throw.
			int count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				FishMovePath obj = new FishMovePath();
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FishMovePath.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoMovePath(IntPtr L)
	{
		int result;
		try
		{
			// The count of 4 includes the instance itself, so a colon call such as
			// obj:DoMovePath(go, pts, 2.5) fills slots 1 to 4.
			ToLua.CheckArgsCount(L, 4);
			FishMovePath fishMovePath = (FishMovePath)ToLua.CheckObject<FishMovePath>(L, 1);
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			// The Lua table in slot 3 is converted into a Vector3 array before the call.
			UnityEngine.Vector3[] points = ToLua.CheckStructArray<UnityEngine.Vector3>(L, 3);
			float duration = (float)LuaDLL.luaL_checknumber(L, 4);
			fishMovePath.DoMovePath(gameObject, points, duration);
            // Nothing is pushed, so the Lua call returns no values.
            result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoMovePathNoVector(IntPtr L)
	{
		int result;
		try
		{
			// Takes the same four arguments as DoMovePath and differs only in which FishMovePath
			// method it calls.
			ToLua.CheckArgsCount(L, 4);
			FishMovePath fishMovePath = (FishMovePath)ToLua.CheckObject<FishMovePath>(L, 1);
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			UnityEngine.Vector3[] points = ToLua.CheckStructArray<UnityEngine.Vector3>(L, 3);
			float duration = (float)LuaDLL.luaL_checknumber(L, 4);
			fishMovePath.DoMovePathNoVector(gameObject, points, duration);
            result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RayFindGameObject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FishMovePath fishMovePath = (FishMovePath)ToLua.CheckObject<FishMovePath>(L, 1);
			UnityEngine.Camera camera = (UnityEngine.Camera)ToLua.CheckObject(L, 2, typeof(UnityEngine.Camera));
			string hitName = fishMovePath.RayFindGameObject(camera);
			// The string returned by RayFindGameObject is pushed as the single Lua return value.
			LuaDLL.lua_pushstring(L, hitName);
            result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_pathType(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// ToObject is used rather than CheckObject, so a nil instance is not rejected here.
			// The cast or field access then throws, and the catch passes obj together with the
			// "attempt to index ... on a nil value" message to toluaL_exception.
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			PathType pathType = fishMovePath.pathType;
			ToLua.Push(L, pathType);
            result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index pathType on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_pathMode(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			PathMode pathMode = fishMovePath.pathMode;
			ToLua.Push(L, pathMode);
            result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index pathMode on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_pathMode_1(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			// pathMode_1 is a separate field that shares the PathMode type with pathMode.
			PathMode pathMode = fishMovePath.pathMode_1;
			ToLua.Push(L, pathMode);
            result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index pathMode_1 on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_name(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			string name = fishMovePath.name;
			LuaDLL.lua_pushstring(L, name);
            result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index name on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_pathType(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			// CheckObject requires slot 2 to hold a PathType value; a value of any other type
			// raises a Lua error before the field changes.
			PathType pathType = (PathType)ToLua.CheckObject(L, 2, typeof(PathType));
			fishMovePath.pathType = pathType;
			// Setters push nothing, so they return 0.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index pathType on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_pathMode(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			PathMode pathMode = (PathMode)ToLua.CheckObject(L, 2, typeof(PathMode));
			fishMovePath.pathMode = pathMode;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index pathMode on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_pathMode_1(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			PathMode pathMode = (PathMode)ToLua.CheckObject(L, 2, typeof(PathMode));
			fishMovePath.pathMode_1 = pathMode;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index pathMode_1 on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_name(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FishMovePath fishMovePath = (FishMovePath)obj;
			// CheckString requires slot 2 to be a string before name is assigned.
			string name = ToLua.CheckString(L, 2);
			fishMovePath.name = name;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index name on a nil value");
		}
		return result;
	}
}
