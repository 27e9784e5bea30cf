/// <summary>
/// Exposes WebSocketSharp.MessageEventArgs to Lua as an EventArgs subclass with five read-only
/// fields. These give Lua handlers a message's text, its bytes and its kind flags. Every getter
/// follows one pattern: read the receiver from slot 1, cast it, read one property, push it with the
/// matching push call and return 1. Failures, including a nil receiver, go to toluaL_exception with
/// the field's name.
/// </summary>
public class WebSocketSharp_MessageEventArgsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(WebSocketSharp.MessageEventArgs), typeof(System.EventArgs), null);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("Data", get_Data, null);
		L.RegVar("IsBinary", get_IsBinary, null);
		L.RegVar("IsPing", get_IsPing, null);
		L.RegVar("IsText", get_IsText, null);
		L.RegVar("RawData", get_RawData, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Data(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.MessageEventArgs obj = (WebSocketSharp.MessageEventArgs)o;
			System.String result = obj.Data;
			// Data is pushed with lua_pushstring, so Lua receives it as a string.
			LuaInterface.LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Data on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IsBinary(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.MessageEventArgs obj = (WebSocketSharp.MessageEventArgs)o;
			// IsBinary, IsPing and IsText are pushed as Lua booleans, so a handler can branch on
			// them before choosing Data or RawData.
			System.Boolean result = obj.IsBinary;
			LuaInterface.LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index IsBinary on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IsPing(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.MessageEventArgs obj = (WebSocketSharp.MessageEventArgs)o;
			System.Boolean result = obj.IsPing;
			LuaInterface.LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index IsPing on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IsText(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.MessageEventArgs obj = (WebSocketSharp.MessageEventArgs)o;
			System.Boolean result = obj.IsText;
			LuaInterface.LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index IsText on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_RawData(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.MessageEventArgs obj = (WebSocketSharp.MessageEventArgs)o;
			System.Byte[] result = obj.RawData;
			// Unlike Data, the payload goes through the Byte[] overload of ToLua.Push rather than
			// lua_pushstring.
			LuaInterface.ToLua.Push(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index RawData on a nil value");
		}
	}
}
