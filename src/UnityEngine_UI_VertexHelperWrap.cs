/*
 * Exposes Unity's UI VertexHelper to Lua scripts through tolua. Register declares the class, its
 * methods, a constructor named New and two read-only count properties. Every other method is a
 * callback that Lua calls with the helper at stack slot 1, followed by the arguments. Each
 * callback converts Lua values into C# values and forwards them to the VertexHelper. It then
 * pushes any result and returns how many values it pushed. A C# exception thrown inside a callback
 * is caught and reported to the calling script as a Lua error.
 */
using System;
using LuaInterface;

public class UnityEngine_UI_VertexHelperWrap
{
	/// <summary>
	/// Called while setting up the Lua state, before any script uses the class; the name strings
	/// are what Lua code calls, and RegVar with a null setter makes currentVertCount and
	/// currentIndexCount read-only from Lua.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.VertexHelper), typeof(System.Object), null);
		L.RegFunction("Clear", Clear);
		L.RegFunction("PopulateUIVertex", PopulateUIVertex);
		L.RegFunction("SetUIVertex", SetUIVertex);
		L.RegFunction("FillMesh", FillMesh);
		L.RegFunction("Dispose", Dispose);
		L.RegFunction("AddVert", AddVert);
		L.RegFunction("AddTriangle", AddTriangle);
		L.RegFunction("AddUIVertexQuad", AddUIVertexQuad);
		L.RegFunction("AddUIVertexStream", AddUIVertexStream);
		L.RegFunction("AddUIVertexTriangleStream", AddUIVertexTriangleStream);
		L.RegFunction("GetUIVertexStream", GetUIVertexStream);
		L.RegFunction("New", _CreateUnityEngine_UI_VertexHelper);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("currentVertCount", get_currentVertCount, null);
		L.RegVar("currentIndexCount", get_currentIndexCount, null);
		L.EndClass();
	}

	/// <summary>
	/// The constructor is chosen by argument count: with no arguments it builds an empty helper,
	/// and with one Mesh it builds a helper from that mesh; any other count raises a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_UI_VertexHelper(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UnityEngine.UI.VertexHelper obj = new UnityEngine.UI.VertexHelper();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 1)
			{ 
				UnityEngine.Mesh arg0 = (UnityEngine.Mesh)ToLua.CheckObject(L, 1, typeof(UnityEngine.Mesh));
				UnityEngine.UI.VertexHelper obj = new UnityEngine.UI.VertexHelper(arg0);
				ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.UI.VertexHelper.New");
		}
		catch (Exception e)
		{
			// Turns the C# exception into a Lua error so the calling script sees it as an ordinary
			// error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		try
		{
			// CheckArgsCount raises a Lua error unless exactly one value, the helper itself, is on
			// the stack, so calling helper.Clear() with a dot instead of a colon fails here.
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PopulateUIVertex(IntPtr L)
	{
		try
		{
			// UIVertex is a struct passed by ref; Lua has no ref parameters, so the filled-in copy
			// is pushed back as the single return value, and scripts must use the result, as in v
			// = helper:PopulateUIVertex(v, 0).
			ToLua.CheckArgsCount(L, 3);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			UnityEngine.UIVertex arg0 = StackTraits<UnityEngine.UIVertex>.Check(L, 2);
			// The index arrives as a Lua number and the cast truncates it, so 2.9 selects vertex
			// 2.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.PopulateUIVertex(ref arg0, arg1);
			ToLua.PushValue(L, arg0);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUIVertex(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			UnityEngine.UIVertex arg0 = StackTraits<UnityEngine.UIVertex>.Check(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			// UIVertex is a struct, so the helper stores a copy; later changes to the Lua-side
			// value do not reach it unless SetUIVertex is called again.
			obj.SetUIVertex(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FillMesh(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			UnityEngine.Mesh arg0 = (UnityEngine.Mesh)ToLua.CheckObject(L, 2, typeof(UnityEngine.Mesh));
			// The helper's accumulated vertices and indices are written into the given mesh;
			// nothing is returned to Lua.
			obj.FillMesh(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Dispose(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			obj.Dispose();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddVert(IntPtr L)
	{
		try
		{
			// The overload is chosen by stack size including the helper: 2 means one whole
			// UIVertex, 4 means position, color and uv0, and 7 adds uv1, normal and tangent;
			// counts such as 3 or 5 fall through to the error below.
			int count = LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
				UnityEngine.UIVertex arg0 = StackTraits<UnityEngine.UIVertex>.Check(L, 2);
				obj.AddVert(arg0);
				return 0;
			}
			else if (count == 4)
			{
				UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				UnityEngine.Color32 arg1 = StackTraits<UnityEngine.Color32>.Check(L, 3);
				UnityEngine.Vector2 arg2 = ToLua.ToVector2(L, 4);
				obj.AddVert(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 7)
			{
				UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				UnityEngine.Color32 arg1 = StackTraits<UnityEngine.Color32>.Check(L, 3);
				UnityEngine.Vector2 arg2 = ToLua.ToVector2(L, 4);
				UnityEngine.Vector2 arg3 = ToLua.ToVector2(L, 5);
				UnityEngine.Vector3 arg4 = ToLua.ToVector3(L, 6);
				UnityEngine.Vector4 arg5 = ToLua.ToVector4(L, 7);
				obj.AddVert(arg0, arg1, arg2, arg3, arg4, arg5);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: UnityEngine.UI.VertexHelper.AddVert");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTriangle(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			// The three values are vertex indices into the helper's vertex list, each truncated
			// from a Lua number to int.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.AddTriangle(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUIVertexQuad(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			// Slot 2 is converted into a UIVertex array, and AddUIVertexQuad takes its vertices as
			// one quad.
			UnityEngine.UIVertex[] arg0 = ToLua.CheckStructArray<UnityEngine.UIVertex>(L, 2);
			obj.AddUIVertexQuad(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUIVertexStream(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			// Both arguments must already be C# List objects on the Lua side, because CheckObject
			// checks them against the exact List types.
			System.Collections.Generic.List<UnityEngine.UIVertex> arg0 = (System.Collections.Generic.List<UnityEngine.UIVertex>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UIVertex>));
			System.Collections.Generic.List<int> arg1 = (System.Collections.Generic.List<int>)ToLua.CheckObject(L, 3, typeof(System.Collections.Generic.List<int>));
			obj.AddUIVertexStream(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUIVertexTriangleStream(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			System.Collections.Generic.List<UnityEngine.UIVertex> arg0 = (System.Collections.Generic.List<UnityEngine.UIVertex>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UIVertex>));
			obj.AddUIVertexTriangleStream(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIVertexStream(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)ToLua.CheckObject<UnityEngine.UI.VertexHelper>(L, 1);
			System.Collections.Generic.List<UnityEngine.UIVertex> arg0 = (System.Collections.Generic.List<UnityEngine.UIVertex>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UIVertex>));
			// The vertex stream is written into the list passed from Lua rather than returned, so
			// the caller reads the results from that same list afterwards; the callback pushes
			// nothing.
			obj.GetUIVertexStream(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentVertCount(IntPtr L)
	{
		// o is declared outside the try so the handler can pass it to toluaL_exception, which uses
		// it to report a nil receiver with the given message.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)o;
			int ret = obj.currentVertCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index currentVertCount on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentIndexCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.VertexHelper obj = (UnityEngine.UI.VertexHelper)o;
			// This follows the same pattern as currentVertCount, and the index count is pushed as
			// a Lua integer.
			int ret = obj.currentIndexCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index currentIndexCount on a nil value");
		}
	}
}
