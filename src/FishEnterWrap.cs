using System;
using LuaInterface;

/// <summary>
/// Exposes FishEnter to Lua so the hall can enter the fish game.
/// </summary>
public class FishEnterWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FishEnter), null, null);
		L.RegFunction("EnterGame", new LuaCSFunction(FishEnterWrap.EnterGame));
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterGame(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			FishEnter.EnterGame(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
