/*
 * Exposes LuaFramework.GameManager to Lua with Manager as its registered base. It covers resource
 * extraction, init progress reporting, restart, shutting down the Lua VM, and an __eq metamethod.
 * Each wrapper checks its arguments on the Lua stack, calls the matching GameManager member and
 * pushes at most one result, with exceptions turned into Lua errors.
 */
using System;
using System.Collections;
using LuaFramework;
using LuaInterface;
using UnityEngine;

public class LuaFramework_GameManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GameManager), typeof(Manager));
		L.RegFunction("CheckExtractResource", new LuaCSFunction(CheckExtractResource));
		L.RegFunction("OnResourceInited", new LuaCSFunction(OnResourceInited));
		L.RegFunction("UpdateInitProgress", new LuaCSFunction(UpdateInitProgress));
		L.RegFunction("Restart", new LuaCSFunction(Restart));
		L.RegFunction("CloseLuaVM", new LuaCSFunction(CloseLuaVM));
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CheckExtractResource(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameManager gameManager = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			// The IEnumerator from CheckExtractResource is pushed to Lua as an object. This
			// wrapper does not start it as a coroutine, so the caller decides how to drive it.
			// CloseLuaVM below is handled the same way.
			IEnumerator o = gameManager.CheckExtractResource();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnResourceInited(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameManager gameManager = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			gameManager.OnResourceInited();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateInitProgress(IntPtr L)
	{
		try
		{
			// The argument count picks the call. gm:UpdateInitProgress(stat) gives a count of 2
			// and reports a progress of 1f. gm:UpdateInitProgress(stat, 0.5) gives a count of 3
			// and passes 0.5. Any other count raises the method error.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				GameManager gameManager = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
				eInitStat stat = (eInitStat)ToLua.CheckObject(L, 2, typeof(eInitStat));
				gameManager.UpdateInitProgress(stat, 1f);
				return 0;
			}
			if (count == 3)
			{
				GameManager gameManager = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
				eInitStat stat = (eInitStat)ToLua.CheckObject(L, 2, typeof(eInitStat));
				// luaL_checknumber returns a double, which is narrowed to float here and raises a
				// Lua error if slot 3 is not a number.
				float progress = (float)LuaDLL.luaL_checknumber(L, 3);
				gameManager.UpdateInitProgress(stat, progress);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.GameManager.UpdateInitProgress");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Restart(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameManager gameManager = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			gameManager.Restart();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CloseLuaVM(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameManager gameManager = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			IEnumerator o = gameManager.CloseLuaVM();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject is used with no type check, so nil on either side becomes null. The
			// comparison uses UnityEngine.Object's == operator, which treats a destroyed object as
			// equal to null. A non-Unity value fails at the cast.
			UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = left == right;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
