/// <summary>
/// Makes InputField.OnChangeEvent usable from Lua. Register declares it with
/// UnityEvent&lt;string&gt; as its base and binds "New" and string conversion; the constructor
/// callback accepts only a call with no arguments and returns one new event object.
/// </summary>
public class UnityEngine_UI_InputField_OnChangeEventWrap
{
	public UnityEngine_UI_InputField_OnChangeEventWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.InputField.OnChangeEvent), typeof(UnityEngine.Events.UnityEvent<string>), null);
		L.RegFunction("New", _CreateUnityEngine_UI_InputField_OnChangeEvent);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateUnityEngine_UI_InputField_OnChangeEvent(System.IntPtr L)
	{
		try
		{
			// The stack height at entry equals the number of arguments Lua passed.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UnityEngine.UI.InputField.OnChangeEvent obj = new UnityEngine.UI.InputField.OnChangeEvent();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Any argument, for example New(x), raises a Lua error instead of being ignored.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.UI.InputField.OnChangeEvent.New");
			}
		}
		catch(System.Exception e)
		{
			// Any .NET exception is handed to toluaL_exception rather than left to propagate.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
