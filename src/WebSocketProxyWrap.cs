/// <summary>
/// Exposes WebSocketProxy to Lua as a class whose base is System.Object. Register declares a
/// constructor named New, the proxy's methods, a __tostring metamethod and a read-only webSocket
/// field. Each callback reads its arguments from the Lua stack, calls the matching WebSocketProxy
/// member, and returns how many values it pushed back. Register must run on a LuaState before Lua
/// code can call WebSocketProxy.New. The method callbacks expect the proxy in stack slot 1, which a
/// colon call such as proxy:SendString(s) supplies. Any exception on the C# side is caught and
/// handed to toluaL_exception, so it does not escape into native code.
/// </summary>
public class WebSocketProxyWrap
{
	/// <summary>
	/// The RegFunction and RegVar calls attach to the class opened by BeginClass, so they must stay
	/// between BeginClass and EndClass. A null setter leaves webSocket readable but not assignable
	/// from Lua.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(WebSocketProxy), typeof(System.Object), null);
		L.RegFunction("startConnect", startConnect);
		L.RegFunction("OnOpen", OnOpen);
		L.RegFunction("OnMessage", OnMessage);
		L.RegFunction("OnError", OnError);
		L.RegFunction("OnClose", OnClose);
		L.RegFunction("SendBuff", SendBuff);
		L.RegFunction("SendString", SendString);
		L.RegFunction("Close", Close);
		L.RegFunction("New", _CreateWebSocketProxy);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("webSocket", get_webSocket, null);
		L.EndClass();
	}
	/// <summary>
	/// Picks a constructor by the shape of the arguments. Exactly two arguments, a table then a
	/// string, use the two-parameter constructor. A table and a string followed by further strings
	/// use the overload that takes a string array. Any other shape raises a Lua error naming
	/// WebSocketProxy.New. On success the new proxy is pushed and 1 is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateWebSocketProxy(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes<LuaInterface.LuaTable, System.String>(L, 1))
			{
				LuaInterface.LuaTable arg0 = LuaInterface.ToLua.ToLuaTable(L, 1);
				System.String arg1 = LuaInterface.ToLua.ToString(L, 2);
				WebSocketProxy obj = new WebSocketProxy(arg0, arg1);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (LuaInterface.TypeChecker.CheckTypes<LuaInterface.LuaTable, System.String>(L, 1) && LuaInterface.TypeChecker.CheckParamsType<System.String>(L, 3, count - 2))
			{
				LuaInterface.LuaTable arg0 = LuaInterface.ToLua.ToLuaTable(L, 1);
				System.String arg1 = LuaInterface.ToLua.ToString(L, 2);
				// Collects the count - 2 trailing arguments, starting at slot 3. For New(t, url,
				// "a", "b") the count is 4, so arg2 holds the two strings.
				System.String[] arg2 = LuaInterface.ToLua.ToParamsString(L, 3, count - 2);
				WebSocketProxy obj = new WebSocketProxy(arg0, arg1, arg2);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: WebSocketProxy.New");
			}
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Needs only the proxy itself. It returns 0 because nothing is pushed back to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int startConnect(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			obj.startConnect();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lets Lua call the open handler directly with (proxy, sender, args). The sender may be any
	/// Lua value, read with ToVarObject. The third slot must hold a System.EventArgs, or
	/// CheckObject raises an error. OnMessage, OnError and OnClose use the same three-slot shape,
	/// each with its own WebSocketSharp event-args type.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnOpen(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			System.EventArgs arg1 = (System.EventArgs)LuaInterface.ToLua.CheckObject<System.EventArgs>(L, 3);
			obj.OnOpen(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			WebSocketSharp.MessageEventArgs arg1 = (WebSocketSharp.MessageEventArgs)LuaInterface.ToLua.CheckObject<WebSocketSharp.MessageEventArgs>(L, 3);
			obj.OnMessage(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnError(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			WebSocketSharp.ErrorEventArgs arg1 = (WebSocketSharp.ErrorEventArgs)LuaInterface.ToLua.CheckObject<WebSocketSharp.ErrorEventArgs>(L, 3);
			obj.OnError(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnClose(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			WebSocketSharp.CloseEventArgs arg1 = (WebSocketSharp.CloseEventArgs)LuaInterface.ToLua.CheckObject<WebSocketSharp.CloseEventArgs>(L, 3);
			obj.OnClose(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SendBuff(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			// The byte array is built before the send. An argument that cannot be converted throws
			// here, so SendBuff is never reached.
			System.Byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 2);
			obj.SendBuff(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SendString(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.SendString(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Like startConnect, this takes exactly one argument and pushes no results.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Close(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			WebSocketProxy obj = (WebSocketProxy)LuaInterface.ToLua.CheckObject<WebSocketProxy>(L, 1);
			obj.Close();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_webSocket(System.IntPtr L)
	{
		// o is declared outside the try so the catch can pass toluaL_exception the receiver, or
		// null if none was read, together with the nil-index message.
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// A nil receiver leaves obj null, and the next line then throws. A receiver of another
			// type makes this cast throw. Both cases end in the catch.
			WebSocketProxy obj = (WebSocketProxy)o;
			WebSocketSharp.WebSocket result = obj.webSocket;
			LuaInterface.ToLua.PushObject(L, result);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index webSocket on a nil value");
		}
	}
}
