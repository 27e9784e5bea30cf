/*
 * Exposes BombFish to Lua through ToLua. Register binds a constructor, SearchNearUnits and a
 * string conversion to a Lua class. Each callback reads its arguments from the Lua stack, calls
 * into C#, pushes one result, and turns exceptions into Lua errors.
 */
using System;

public class BombFishWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The registrations attach to the BombFish class only when placed between BeginClass and
		// EndClass.
		L.BeginClass(typeof(BombFish), typeof(System.Object), null);
		L.RegFunction("SearchNearUnits", new LuaInterface.LuaCSFunction(SearchNearUnits));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateBombFish));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateBombFish(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only a call with no arguments builds an object; New(1), for example, raises a Lua
			// error.
			if (count == 0)
			{
				BombFish obj = new BombFish();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: BombFish.New");
			}
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SearchNearUnits(System.IntPtr L)
	{
		try
		{
			// Slot 1 is the BombFish receiver, slot 2 a Vector3 and slot 3 a number narrowed to
			// float.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			BombFish obj = (BombFish)LuaInterface.ToLua.CheckObject<BombFish>(L, 1);
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			System.Single arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			System.String o = obj.SearchNearUnits(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			// The count tells Lua that one value, the string, was pushed.
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
