/*
 * Exposes LuaFramework.HttpDownLoad to Lua through tolua bindings. Register builds the class
 * table, and each static callback does the same steps: it reads arguments from the Lua stack,
 * calls the matching C# member, pushes any result and returns how many values it pushed. From Lua,
 * a script creates an instance with New, starts a transfer with Download using two or three
 * strings after the instance, reads state, progress and newStat, and can call Close. A C#
 * exception inside a callback is caught and raised as a Lua error by toluaL_exception instead of
 * escaping through the native call.
 */
using System;
using LuaInterface;

public class LuaFramework_HttpDownLoadWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar call between BeginClass and EndClass lands in this class's
		// table; System.Object is given as the base type.
		L.BeginClass(typeof(LuaFramework.HttpDownLoad), typeof(System.Object));
		L.RegFunction("Download", new LuaCSFunction(LuaFramework_HttpDownLoadWrap.Download));
		L.RegFunction("Close", new LuaCSFunction(LuaFramework_HttpDownLoadWrap.Close));
		L.RegFunction("New", new LuaCSFunction(LuaFramework_HttpDownLoadWrap._CreateLuaFramework_HttpDownLoad));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("newStat", new LuaCSFunction(LuaFramework_HttpDownLoadWrap.get_newStat), new LuaCSFunction(LuaFramework_HttpDownLoadWrap.set_newStat));
		L.RegVar("state", new LuaCSFunction(LuaFramework_HttpDownLoadWrap.get_state), new LuaCSFunction(LuaFramework_HttpDownLoadWrap.set_state));
		// The setter is null, so progress is read-only from Lua.
		L.RegVar("progress", new LuaCSFunction(LuaFramework_HttpDownLoadWrap.get_progress), null);
		L.EndClass();
	}

	/// <summary>
	/// This attribute lets an ahead-of-time compiled build hand the static method to native Lua as
	/// a callback.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLuaFramework_HttpDownLoad(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Only a call with an empty stack builds an instance, as in HttpDownLoad.New();
			// calling it with a colon puts one value on the stack and raises a Lua error.
			if (count == 0)
			{
				LuaFramework.HttpDownLoad o = new LuaFramework.HttpDownLoad();
				ToLua.PushObject(L, o);
				// Returning 1 tells Lua that one value, the new object, is on the stack.
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.HttpDownLoad.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Download(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The count includes the instance at index 1. For example, obj:Download(url, path)
			// gives 3 and calls the two-string overload, while adding a middle string gives 4 and
			// calls the three-string overload.
			if (count == 3)
			{
				LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)ToLua.CheckObject<LuaFramework.HttpDownLoad>(L, 1);
				string url = ToLua.CheckString(L, 2);
				string filePath = ToLua.CheckString(L, 3);
				httpDownLoad.Download(url, filePath);
				result = 0;
			}
			else if (count == 4)
			{
				LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)ToLua.CheckObject<LuaFramework.HttpDownLoad>(L, 1);
				string url = ToLua.CheckString(L, 2);
				string downFile = ToLua.CheckString(L, 3);
				string filePath = ToLua.CheckString(L, 4);
				httpDownLoad.Download(url, downFile, filePath);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.HttpDownLoad.Download");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Close(IntPtr L)
	{
		int result;
		try
		{
			// Exactly one value, the instance, must be on the stack.
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)ToLua.CheckObject<LuaFramework.HttpDownLoad>(L, 1);
			httpDownLoad.Close();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_newStat(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Getters and setters use unchecked ToObject. A nil receiver becomes null and fails on
			// member access, and the catch passes obj and a field-specific message to
			// toluaL_exception.
			obj = ToLua.ToObject(L, 1);
			LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)obj;
			bool newStat = httpDownLoad.newStat;
			LuaDLL.lua_pushboolean(L, newStat);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index newStat on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_state(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)obj;
			int state = httpDownLoad.state;
			LuaDLL.lua_pushinteger(L, state);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index state on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_progress(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)obj;
			float progress = httpDownLoad.progress;
			LuaDLL.lua_pushnumber(L, progress);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index progress on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_newStat(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)obj;
			// luaL_checkboolean raises a Lua error when argument 2 is not a boolean, so numbers
			// and nil are not accepted.
			bool newStat = LuaDLL.luaL_checkboolean(L, 2);
			httpDownLoad.newStat = newStat;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index newStat on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_state(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.HttpDownLoad httpDownLoad = (LuaFramework.HttpDownLoad)obj;
			// luaL_checknumber yields a double, and the int cast truncates toward zero. For
			// example, 2.9 stores 2 and -1.5 stores -1.
			httpDownLoad.state = (int)LuaDLL.luaL_checknumber(L, 2);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index state on a nil value");
		}
		return result;
	}
}
