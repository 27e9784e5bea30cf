/*
 * Exposes LuaFramework.EngineConfig to Lua through the tolua binding layer, registered as a class
 * whose Lua-side base is Singleton<EngineConfig>. Register must run against a LuaState before Lua
 * scripts can use the class. It wires up a constructor, an Init method, a tostring handler and a
 * set of read-only fields. Each field getter takes the instance at stack slot 1, reads one
 * property and pushes it as a Lua boolean, string or integer. Failures in every entry point are
 * caught and turned into Lua errors, so a managed exception never travels back into native code.
 */
using System;
using LuaInterface;

public class LuaFramework_EngineConfigWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar call must sit between BeginClass and EndClass, which
		// bracket the Lua class table being filled for EngineConfig.
		L.BeginClass(typeof(LuaFramework.EngineConfig), typeof(LuaFramework.Singleton<LuaFramework.EngineConfig>));
		L.RegFunction("Init", new LuaCSFunction(Init));
		L.RegFunction("New", new LuaCSFunction(_CreateLuaFramework_EngineConfig));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each field passes null as its setter, so Lua scripts can read these values but have no
		// setter to call; the getters below are the only link to the C# properties.
		L.RegVar("DebugMode", new LuaCSFunction(get_DebugMode), null);
		L.RegVar("UpdateMode", new LuaCSFunction(get_UpdateMode), null);
		L.RegVar("LuaByteMode", new LuaCSFunction(get_LuaByteMode), null);
		L.RegVar("LuaBundleMode", new LuaCSFunction(get_LuaBundleMode), null);
		L.RegVar("UseEncrypt", new LuaCSFunction(get_UseEncrypt), null);
		L.RegVar("WithResIn", new LuaCSFunction(get_WithResIn), null);
		L.RegVar("UseUmeng", new LuaCSFunction(get_UseUmeng), null);
		L.RegVar("MsgUrl", new LuaCSFunction(get_MsgUrl), null);
		L.RegVar("AppName", new LuaCSFunction(get_AppName), null);
		L.RegVar("ExtName", new LuaCSFunction(get_ExtName), null);
		L.RegVar("AssetDir", new LuaCSFunction(get_AssetDir), null);
		L.RegVar("Version", new LuaCSFunction(get_Version), null);
		L.RegVar("ChannelNo", new LuaCSFunction(get_ChannelNo), null);
		L.RegVar("SocketAddress", new LuaCSFunction(get_SocketAddress), null);
		L.RegVar("SocketPort", new LuaCSFunction(get_SocketPort), null);
		L.RegVar("GameFrameRate", new LuaCSFunction(get_GameFrameRate), null);
		L.RegVar("TimerInterval", new LuaCSFunction(get_TimerInterval), null);
		L.RegVar("IsDevelop", new LuaCSFunction(get_IsDevelop), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks a static method that native code calls back into, which AOT platforms
	/// such as IL2CPP need; every entry point in these wrappers carries it. Return values follow
	/// the Lua C API rule and give the number of results pushed on the stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLuaFramework_EngineConfig(IntPtr L)
	{
		try
		{
			// Only a no-argument call is accepted. EngineConfig.New() gives a count of 0 and
			// builds a fresh object with the public constructor rather than going through the
			// Singleton base. EngineConfig.New(x) gives a count of 1 and falls through to the ctor
			// error.
			int count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				LuaFramework.EngineConfig engineConfig = new LuaFramework.EngineConfig();
				ToLua.PushObject(L, engineConfig);
				return 1;
			}
			// luaL_throw raises a Lua error instead of returning a normal result count.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.EngineConfig.New");
		}
		catch (Exception e)
		{
			// Any managed exception from the constructor is turned into a Lua error here, because
			// it must not escape a method entered from native code.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		try
		{
			// Exactly one argument is allowed, and that argument is the instance, so Lua must call
			// config:Init(). Calling config.Init() with no receiver fails the count check, and
			// CheckObject then rejects anything that is not an EngineConfig.
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)ToLua.CheckObject<LuaFramework.EngineConfig>(L, 1);
			engineConfig.Init();
			// Init produces no Lua value, so zero results are reported.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DebugMode(IntPtr L)
	{
		// obj is declared outside the try so that the catch block can still hand it to
		// toluaL_exception along with the nil-index message.
		object obj = null;
		try
		{
			// Unlike Init, the getters use ToObject with no type check. A nil receiver yields
			// null, the cast keeps it null, and reading DebugMode throws NullReferenceException. A
			// value of another type fails at the cast with InvalidCastException. Both cases end in
			// the catch block.
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool debugMode = engineConfig.DebugMode;
			// Boolean properties go out through lua_pushboolean, and each getter reports exactly
			// one result.
			LuaDLL.lua_pushboolean(L, debugMode);
			return 1;
		}
		catch (Exception e)
		{
			// The message names the field being read, so a nil-receiver error in Lua points at the
			// access that failed.
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index DebugMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UpdateMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool updateMode = engineConfig.UpdateMode;
			LuaDLL.lua_pushboolean(L, updateMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index UpdateMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LuaByteMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool luaByteMode = engineConfig.LuaByteMode;
			LuaDLL.lua_pushboolean(L, luaByteMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index LuaByteMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LuaBundleMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool luaBundleMode = engineConfig.LuaBundleMode;
			LuaDLL.lua_pushboolean(L, luaBundleMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index LuaBundleMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UseEncrypt(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool useEncrypt = engineConfig.UseEncrypt;
			LuaDLL.lua_pushboolean(L, useEncrypt);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index UseEncrypt on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_WithResIn(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool withResIn = engineConfig.WithResIn;
			LuaDLL.lua_pushboolean(L, withResIn);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index WithResIn on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UseUmeng(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool useUmeng = engineConfig.UseUmeng;
			LuaDLL.lua_pushboolean(L, useUmeng);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index UseUmeng on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MsgUrl(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string msgUrl = engineConfig.MsgUrl;
			// String properties such as MsgUrl, AppName, Version and SocketAddress go through
			// lua_pushstring with no conversion in this wrapper.
			LuaDLL.lua_pushstring(L, msgUrl);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index MsgUrl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AppName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string appName = engineConfig.AppName;
			LuaDLL.lua_pushstring(L, appName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index AppName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ExtName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string extName = engineConfig.ExtName;
			LuaDLL.lua_pushstring(L, extName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index ExtName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AssetDir(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string assetDir = engineConfig.AssetDir;
			LuaDLL.lua_pushstring(L, assetDir);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index AssetDir on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Version(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string version = engineConfig.Version;
			LuaDLL.lua_pushstring(L, version);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index Version on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ChannelNo(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string channelNo = engineConfig.ChannelNo;
			LuaDLL.lua_pushstring(L, channelNo);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index ChannelNo on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SocketAddress(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			string socketAddress = engineConfig.SocketAddress;
			LuaDLL.lua_pushstring(L, socketAddress);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index SocketAddress on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SocketPort(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			int socketPort = engineConfig.SocketPort;
			// SocketPort is a C# int, so it goes out as a Lua integer through lua_pushinteger;
			// GameFrameRate and TimerInterval follow the same path.
			LuaDLL.lua_pushinteger(L, socketPort);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index SocketPort on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GameFrameRate(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			int gameFrameRate = engineConfig.GameFrameRate;
			LuaDLL.lua_pushinteger(L, gameFrameRate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index GameFrameRate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TimerInterval(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			int timerInterval = engineConfig.TimerInterval;
			LuaDLL.lua_pushinteger(L, timerInterval);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index TimerInterval on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsDevelop(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			LuaFramework.EngineConfig engineConfig = (LuaFramework.EngineConfig)obj;
			bool isDevelop = engineConfig.IsDevelop;
			// IsDevelop is a bool and is pushed like DebugMode, closing the list of fields
			// registered above.
			LuaDLL.lua_pushboolean(L, isDevelop);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsDevelop on a nil value");
		}
	}
}
