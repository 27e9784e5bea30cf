/// <summary>
/// Read-only Lua view of a message handed to Lua (WebSocketProxy OnData, Network.OnSocket): its length and bytes.
/// </summary>
public class SocketDataWrap
{
	/// <summary>
	/// Registers SocketData with tolua as a class whose two fields Lua can only read, since each
	/// RegVar gets a getter and a null setter.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(SocketData), typeof(System.Object), null);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("byteBuffer", get_byteBuffer, null);
		L.RegVar("length", get_length, null);
		L.EndClass();
	}

	/// <summary>
	/// Reads the SocketData at Lua stack slot 1 and pushes one result. A nil self fails at the
	/// field read and any other type fails at the cast; either exception goes to toluaL_exception,
	/// whose value the getter returns.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_byteBuffer(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SocketData obj = (SocketData)o;
			LuaInterface.ToLua.PushObject(L, obj.byteBuffer);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index byteBuffer on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_length(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SocketData obj = (SocketData)o;
			// length reaches Lua as an integer rather than as a boxed object.
			LuaInterface.LuaDLL.lua_pushinteger(L, obj.length);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index length on a nil value");
		}
	}
}
