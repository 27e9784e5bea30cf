/*
 * Exposes IphoneXDevice to Lua with a zero-argument New constructor, a __tostring entry, and two
 * getters that each take only the instance and push its width or height back as a Lua integer.
 * Every callback returns the count of values it pushed and converts exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class IphoneXDeviceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(IphoneXDevice), typeof(object), null);
		L.RegFunction("GetIphoneXDeviceWidth", new LuaCSFunction(IphoneXDeviceWrap.GetIphoneXDeviceWidth));
		L.RegFunction("GetIphoneXDeviceHeight", new LuaCSFunction(IphoneXDeviceWrap.GetIphoneXDeviceHeight));
		L.RegFunction("New", new LuaCSFunction(IphoneXDeviceWrap._CreateIphoneXDevice));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateIphoneXDevice(IntPtr L)
	{
		int count;
		int result;
		IphoneXDevice device;
		try
		{
			// lua_gettop gives the number of arguments passed, and any count other than 0 is
			// rejected.
			count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				device = new IphoneXDevice();
				ToLua.PushObject(L, device);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: IphoneXDevice.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetIphoneXDeviceWidth(IntPtr L)
	{
		int result;
		try
		{
			// The instance must be the only argument, so calling the getter with a dot instead of
			// a colon, or with extra values, fails this count check.
			ToLua.CheckArgsCount(L, 1);
			IphoneXDevice device = (IphoneXDevice)ToLua.CheckObject<IphoneXDevice>(L, 1);
			int iphoneXDeviceWidth = device.GetIphoneXDeviceWidth();
			LuaDLL.lua_pushinteger(L, iphoneXDeviceWidth);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetIphoneXDeviceHeight(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			IphoneXDevice device = (IphoneXDevice)ToLua.CheckObject<IphoneXDevice>(L, 1);
			int iphoneXDeviceHeight = device.GetIphoneXDeviceHeight();
			LuaDLL.lua_pushinteger(L, iphoneXDeviceHeight);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
