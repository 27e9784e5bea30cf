/// <summary>
/// Maps the WebSocketSharp.CloseStatusCode enum into Lua. Register publishes each named member as a
/// read-only field whose getter pushes that constant. It also adds IntToEnum to turn a number into
/// the enum. Finally it installs Push and CheckType in the TypeTraits and StackTraits slots for
/// this enum type. Register has to run before these values cross between Lua and C# through those
/// traits.
/// </summary>
public class WebSocketSharp_CloseStatusCodeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginEnum takes only the enum type. The class wrappers pass a base type to BeginClass,
		// but here there is none.
		L.BeginEnum(typeof(WebSocketSharp.CloseStatusCode));
		L.RegVar("Normal", get_Normal, null);
		L.RegVar("Away", get_Away, null);
		L.RegVar("ProtocolError", get_ProtocolError, null);
		L.RegVar("UnsupportedData", get_UnsupportedData, null);
		L.RegVar("Undefined", get_Undefined, null);
		L.RegVar("NoStatus", get_NoStatus, null);
		L.RegVar("Abnormal", get_Abnormal, null);
		L.RegVar("InvalidData", get_InvalidData, null);
		L.RegVar("PolicyViolation", get_PolicyViolation, null);
		L.RegVar("TooBig", get_TooBig, null);
		L.RegVar("MandatoryExtension", get_MandatoryExtension, null);
		L.RegVar("ServerError", get_ServerError, null);
		L.RegVar("TlsHandshakeFailure", get_TlsHandshakeFailure, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		// These assignments sit after EndEnum because they set static delegates keyed by the
		// generic type argument, not entries in the Lua enum table.
		LuaInterface.TypeTraits<WebSocketSharp.CloseStatusCode>.Check = CheckType;
		LuaInterface.StackTraits<WebSocketSharp.CloseStatusCode>.Push = Push;
	}

	static void Push(System.IntPtr L, WebSocketSharp.CloseStatusCode arg)
	{
		LuaInterface.ToLua.Push(L, arg);
	}

	/// <summary>
	/// Whether a stack slot counts as a CloseStatusCode is decided entirely by CheckEnumType.
	/// </summary>
	static bool CheckType(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckEnumType(typeof(WebSocketSharp.CloseStatusCode), L, pos);
	}

	/// <summary>
	/// Each constant getter ignores the stack contents, pushes one enum value and returns 1. The
	/// getters differ only in which member they push.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Normal(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.Normal);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Away(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.Away);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ProtocolError(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.ProtocolError);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_UnsupportedData(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.UnsupportedData);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Undefined(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.Undefined);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_NoStatus(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.NoStatus);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Abnormal(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.Abnormal);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_InvalidData(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.InvalidData);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_PolicyViolation(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.PolicyViolation);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_TooBig(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.TooBig);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_MandatoryExtension(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.MandatoryExtension);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ServerError(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.ServerError);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_TlsHandshakeFailure(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, WebSocketSharp.CloseStatusCode.TlsHandshakeFailure);
		return 1;
	}

	/// <summary>
	/// lua_tonumber yields a double. The Int32 cast drops any fraction, and the UInt16 cast keeps
	/// only the low 16 bits in the default unchecked context. So 1000.9 becomes 1000, -1 becomes
	/// 65535 and 65537 becomes 1.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IntToEnum(System.IntPtr L)
	{
		System.Int32 arg0 = (System.Int32)LuaInterface.LuaDLL.lua_tonumber(L, 1);
		// There is no range check, so a number that matches no named member still produces a
		// CloseStatusCode value for Lua.
		WebSocketSharp.CloseStatusCode o = (WebSocketSharp.CloseStatusCode)(System.UInt16)arg0;
		LuaInterface.ToLua.Push(L, o);
		return 1;
	}
}
