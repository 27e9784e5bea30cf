/// <summary>
/// Exposes PanelManager to Lua scripts. Register declares the class in a Lua state, with Manager as
/// its base, and binds each Lua-visible name to a static callback. Each callback reads its
/// arguments off the Lua stack, calls the matching C# method, and returns how many values it pushed
/// back. Slot 1 holds the PanelManager instance and later slots hold the method's arguments. A C#
/// exception inside a callback is passed to toluaL_exception, so it surfaces as a Lua error.
/// </summary>
public class LuaFramework_PanelManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Every RegFunction between BeginClass and EndClass goes into this class's table, and
		// Manager is declared as its base type.
		L.BeginClass(typeof(LuaFramework.PanelManager), typeof(Manager), null);
		L.RegFunction("CreatePanel", CreatePanel);
		L.RegFunction("LoadPanel", LoadPanel);
		L.RegFunction("ShowGoldEffect", ShowGoldEffect);
		L.RegFunction("HideGoldEffect", HideGoldEffect);
		L.RegFunction("ClosePanel", ClosePanel);
		// __eq is Lua's metamethod for ==, so comparing two wrapped objects in Lua runs
		// op_Equality below.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CreatePanel(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			// The argument count picks the form. Three slots (self and two strings) pass a null
			// callback, four also pass the Lua function in slot 4, and any other count raises a
			// Lua error.
			if (count == 3)
			{
				LuaFramework.PanelManager obj = (LuaFramework.PanelManager)LuaInterface.ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				string arg0 = LuaInterface.ToLua.CheckString(L, 2);
				string arg1 = LuaInterface.ToLua.CheckString(L, 3);
				obj.CreatePanel(arg0, arg1, null);
				// Returning 0 tells Lua that the call pushed no results.
				return 0;
			}
			else if (count == 4)
			{
				LuaFramework.PanelManager obj = (LuaFramework.PanelManager)LuaInterface.ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				string arg0 = LuaInterface.ToLua.CheckString(L, 2);
				string arg1 = LuaInterface.ToLua.CheckString(L, 3);
				LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
				obj.CreatePanel(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.CreatePanel");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadPanel(System.IntPtr L)
	{
		try
		{
			// Exactly four slots are accepted here: self, two strings and a Lua function. Unlike
			// CreatePanel, there is no form without the callback.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.PanelManager obj = (LuaFramework.PanelManager)LuaInterface.ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
			obj.LoadPanel(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ShowGoldEffect(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.PanelManager obj = (LuaFramework.PanelManager)LuaInterface.ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			obj.ShowGoldEffect();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int HideGoldEffect(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.PanelManager obj = (LuaFramework.PanelManager)LuaInterface.ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			obj.HideGoldEffect();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ClosePanel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.PanelManager obj = (LuaFramework.PanelManager)LuaInterface.ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.ClosePanel(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// If either value is not a UnityEngine.Object, the cast throws and the catch turns
			// that into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// UnityEngine.Object's overloaded == is used, so a destroyed object compares equal to
			// null. The bool is the single value returned to Lua.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
