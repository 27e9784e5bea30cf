/// <summary>
/// Read-only Lua view of a message's bytes; buffer reaches Lua as a string.
/// </summary>
public class ConvertByteBufferWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ConvertByteBuffer), typeof(System.Object), null);
		L.RegVar("buffer", get_buffer, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_buffer(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ConvertByteBuffer obj = (ConvertByteBuffer)o;
			LuaInterface.ToLua.Push(L, obj.buffer);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index buffer on a nil value");
		}
	}
}
