/// <summary>
/// Exposes WebSocketSharp.ErrorEventArgs to Lua as an EventArgs subclass with two read-only fields.
/// Each getter takes the event object from stack slot 1 and pushes one value.
/// </summary>
public class WebSocketSharp_ErrorEventArgsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(WebSocketSharp.ErrorEventArgs), typeof(System.EventArgs), null);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("Exception", get_Exception, null);
		L.RegVar("Message", get_Message, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Exception(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.ErrorEventArgs obj = (WebSocketSharp.ErrorEventArgs)o;
			System.Exception result = obj.Exception;
			// The exception is pushed as a C# object with PushObject. Message below, by contrast,
			// is pushed as a plain Lua string.
			LuaInterface.ToLua.PushObject(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			// Naming the field in the message lets a nil-receiver error point at Exception rather
			// than at a generic index failure.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Exception on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Message(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			WebSocketSharp.ErrorEventArgs obj = (WebSocketSharp.ErrorEventArgs)o;
			System.String result = obj.Message;
			LuaInterface.LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Message on a nil value");
		}
	}
}
