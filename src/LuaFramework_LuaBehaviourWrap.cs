/*
 * Lets Lua scripts bind their functions as handlers on GameObjects through
 * LuaFramework.LuaBehaviour, and remove them again. The bindings cover clicks with or without a
 * delay, value changes, end of editing, and events that carry a parameter. Every callback treats
 * stack index 1 as the behaviour instance. It checks and converts the remaining slots into
 * GameObject, LuaTable, LuaFunction, number or string values, then forwards them to the C# method
 * of the same name and returns 0 because nothing is pushed back. AddClick, AddEvent_parameter and
 * AddClick_parameter choose an overload by stack size, while the other methods require an exact
 * count through CheckArgsCount. The __eq entry makes Lua's == compare these objects with
 * UnityEngine.Object equality.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaFramework_LuaBehaviourWrap
{
	public static void Register(LuaState L)
	{
		// View is registered as the base type of this class table.
		L.BeginClass(typeof(LuaFramework.LuaBehaviour), typeof(View));
		L.RegFunction("AddClick", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.AddClick));
		L.RegFunction("AddClickWithDelay", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.AddClickWithDelay));
		L.RegFunction("AddClick_NoDelay", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.AddClick_NoDelay));
		L.RegFunction("OnValueChanged", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.OnValueChanged));
		L.RegFunction("OnEndEdit", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.OnEndEdit));
		L.RegFunction("AddEvent_parameter", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.AddEvent_parameter));
		L.RegFunction("AddClick_parameter", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.AddClick_parameter));
		L.RegFunction("OnEvent_parameter", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.OnEvent_parameter));
		L.RegFunction("RemoveClick", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.RemoveClick));
		L.RegFunction("ClearClick", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.ClearClick));
		// __eq is the metamethod Lua uses for ==, so comparing two behaviours in Lua runs
		// op_Equality below.
		L.RegFunction("__eq", new LuaCSFunction(LuaFramework_LuaBehaviourWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddClick(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// With 3 values (instance, GameObject, function), for example b:AddClick(btn, fn), it
			// calls the two-argument overload. With 4 values, a Lua table comes before the
			// GameObject and is passed as self.
			if (count == 3)
			{
				LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
				// CheckObject with typeof(GameObject) raises a Lua error when slot 2 does not hold
				// a GameObject, so no bad cast reaches AddClick.
				GameObject gameObject = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
				// CheckLuaFunction raises a Lua error for a non-function and wraps the function as
				// a LuaFunction for the C# side.
				LuaFunction func = ToLua.CheckLuaFunction(L, 3);
				luaBehaviour.AddClick(gameObject, func);
				result = 0;
			}
			else if (count == 4)
			{
				LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				luaBehaviour.AddClick(self, gameObject, func);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.LuaBehaviour.AddClick");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddClickWithDelay(IntPtr L)
	{
		int result;
		try
		{
			// Five values are required: the instance, the self table, the GameObject, the handler
			// and the delay t.
			ToLua.CheckArgsCount(L, 5);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			LuaTable self = ToLua.CheckLuaTable(L, 2);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			// The Lua number is read as a double and narrowed to float before it is passed as the
			// delay.
			float t = (float)LuaDLL.luaL_checknumber(L, 5);
			luaBehaviour.AddClickWithDelay(self, gameObject, func, t);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddClick_NoDelay(IntPtr L)
	{
		int result;
		try
		{
			// The argument shape matches the four-value AddClick form, but the call goes to
			// AddClick_NoDelay.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			LuaTable self = ToLua.CheckLuaTable(L, 2);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			luaBehaviour.AddClick_NoDelay(self, gameObject, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnValueChanged(IntPtr L)
	{
		int result;
		try
		{
			// The layout is instance, self table, GameObject, then handler, and any other count
			// raises a Lua error.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			LuaTable self = ToLua.CheckLuaTable(L, 2);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			luaBehaviour.OnValueChanged(self, gameObject, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnEndEdit(IntPtr L)
	{
		int result;
		try
		{
			// The argument layout is the same as OnValueChanged: instance, self table, GameObject,
			// handler.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			LuaTable self = ToLua.CheckLuaTable(L, 2);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			luaBehaviour.OnEndEdit(self, gameObject, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddEvent_parameter(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Leaving out the fifth argument passes null as the parameter. With five values, slot
			// 5 must be a table or a Lua error is raised.
			if (count == 4)
			{
				LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				luaBehaviour.AddEvent_parameter(self, gameObject, func, null);
				result = 0;
			}
			else if (count == 5)
			{
				LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				LuaTable parameter = ToLua.CheckLuaTable(L, 5);
				luaBehaviour.AddEvent_parameter(self, gameObject, func, parameter);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.LuaBehaviour.AddEvent_parameter");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddClick_parameter(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The same split as AddEvent_parameter: 4 values send a null parameter, and 5 values
			// require a table at index 5.
			if (count == 4)
			{
				LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				luaBehaviour.AddClick_parameter(self, gameObject, func, null);
				result = 0;
			}
			else if (count == 5)
			{
				LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				LuaTable parameter = ToLua.CheckLuaTable(L, 5);
				luaBehaviour.AddClick_parameter(self, gameObject, func, parameter);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.LuaBehaviour.AddClick_parameter");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnEvent_parameter(IntPtr L)
	{
		int result;
		try
		{
			// The order differs from the other handlers: the function is at index 3, the
			// GameObject at index 4, and the parameter is a string, not a table.
			ToLua.CheckArgsCount(L, 5);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			LuaTable self = ToLua.CheckLuaTable(L, 2);
			LuaFunction func = ToLua.CheckLuaFunction(L, 3);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 4, typeof(GameObject));
			string parameter = ToLua.CheckString(L, 5);
			luaBehaviour.OnEvent_parameter(self, func, gameObject, parameter);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveClick(IntPtr L)
	{
		int result;
		try
		{
			// Only the instance and the GameObject whose handler is removed are allowed on the
			// stack.
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			luaBehaviour.RemoveClick(gameObject);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearClick(IntPtr L)
	{
		int result;
		try
		{
			// ClearClick takes only the instance and no other arguments.
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.LuaBehaviour luaBehaviour = (LuaFramework.LuaBehaviour)ToLua.CheckObject<LuaFramework.LuaBehaviour>(L, 1);
			luaBehaviour.ClearClick();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are read without checks and cast to UnityEngine.Object. A value of
			// another type makes the cast throw, and the catch turns that into a Lua error.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, which compares by the underlying
			// native object and treats a destroyed object as equal to null.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			// The boolean result is the single value returned to Lua.
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
