/// <summary>
/// Exposes WebSocketSharp.CloseEventArgs to Lua as a subclass of System.EventArgs with three
/// read-only fields. Each getter reads the event object from stack slot 1 and pushes one converted
/// value.
/// </summary>
public class WebSocketSharp_CloseEventArgsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(WebSocketSharp.CloseEventArgs), typeof(System.EventArgs), null);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("Code", get_Code, null);
		L.RegVar("Reason", get_Reason, null);
		L.RegVar("WasClean", get_WasClean, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Code(System.IntPtr L)
	{
		// o stays null if slot 1 held no object, and the catch passes it on with the field's name
		// so a nil receiver is reported as such.
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.CloseEventArgs obj = (WebSocketSharp.CloseEventArgs)o;
			System.UInt16 result = obj.Code;
			// The UInt16 close code becomes a Lua number without loss, because every value from 0
			// to 65535 is exact in a double.
			LuaInterface.LuaDLL.lua_pushnumber(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Code on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Reason(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.CloseEventArgs obj = (WebSocketSharp.CloseEventArgs)o;
			System.String result = obj.Reason;
			LuaInterface.LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Reason on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WasClean(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.CloseEventArgs obj = (WebSocketSharp.CloseEventArgs)o;
			System.Boolean result = obj.WasClean;
			// WasClean reaches Lua as a real boolean, not as a number.
			LuaInterface.LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index WasClean on a nil value");
		}
	}
}
