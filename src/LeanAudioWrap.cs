/// <summary>
/// Exposes the static audio API of LeanAudio to Lua scripts through the ToLua binding layer.
/// Register has to run while the Lua state is building its bindings: it opens a class table for
/// LeanAudio, maps each Lua name to one of the static callbacks below, and then closes the table.
/// Each callback reads its arguments from the Lua stack and picks an overload by argument count,
/// and for play also by the type of the second argument. It then calls LeanAudio, pushes the result
/// and returns how many values it pushed. Four static fields of LeanAudio are exposed as Lua
/// properties through getter and setter pairs, so a write from Lua changes the value that every C#
/// caller sees.
/// </summary>
public class LeanAudioWrap {

	public LeanAudioWrap ()
	{
	}

	public static void Register (LuaInterface.LuaState L)
	{
		// Registrations between BeginClass and EndClass go into the LeanAudio table, whose base is
		// object. EndClass has to come last, or later registrations would land in this class.
		L.BeginClass (typeof(LeanAudio), typeof(object), null);
		L.RegFunction ("options", options);
		L.RegFunction ("createAudioStream", createAudioStream);
		L.RegFunction ("createAudio", createAudio);
		L.RegFunction ("generateAudioFromCurve", generateAudioFromCurve);
		L.RegFunction ("play", play);
		L.RegFunction ("playClipAt", playClipAt);
		L.RegFunction ("printOutAudioClip", printOutAudioClip);
		// Lua code builds an instance with LeanAudio.New(), which is routed to _CreateLeanAudio.
		L.RegFunction ("New", _CreateLeanAudio);
		L.RegFunction ("__tostring", LuaInterface.ToLua.op_ToString);
		// RegVar pairs a getter with a setter, so reading or assigning this property in Lua runs
		// those callbacks. The name is spelled exactly as the LeanAudio field it mirrors.
		L.RegVar ("MIN_FREQEUNCY_PERIOD", get_MIN_FREQEUNCY_PERIOD, set_MIN_FREQEUNCY_PERIOD);
		L.RegVar ("PROCESSING_ITERATIONS_MAX", get_PROCESSING_ITERATIONS_MAX, set_PROCESSING_ITERATIONS_MAX);
		L.RegVar ("generatedWaveDistances", get_generatedWaveDistances, set_generatedWaveDistances);
		L.RegVar ("generatedWaveDistancesCount", get_generatedWaveDistancesCount, set_generatedWaveDistancesCount);
		L.EndClass ();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateLeanAudio (System.IntPtr L)
	{
		try {
			// lua_gettop returns the number of values on the stack, which is the number of
			// arguments the Lua caller passed.
			int count = LuaInterface.LuaDLL.lua_gettop (L);

			if (count == 0) {
				LeanAudio obj = new LeanAudio ();
				LuaInterface.ToLua.PushObject (L, obj);
				return 1;
			} else {
				// Any argument at all is rejected, because only the parameterless constructor is
				// bound. luaL_throw raises a Lua error instead of returning normally.
				return LuaInterface.LuaDLL.luaL_throw (L, "invalid arguments to ctor method: LeanAudio.New");
			}
		} catch (System.Exception e) {
			// Every callback ends this way: a C# exception is turned into a Lua error, so it does
			// not unwind through the native Lua call frames.
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int options (System.IntPtr L)
	{
		try {
			// CheckArgsCount raises a Lua error unless exactly zero arguments were passed.
			LuaInterface.ToLua.CheckArgsCount (L, 0);
			LeanAudioOptions o = LeanAudio.options ();
			LuaInterface.ToLua.PushObject (L, o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int createAudioStream (System.IntPtr L)
	{
		try {
			int count = LuaInterface.LuaDLL.lua_gettop (L);

			if (count == 2) {
				UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AnimationCurve));
				UnityEngine.AnimationCurve arg1 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 2, typeof(UnityEngine.AnimationCurve));
				// In the two-argument form, null is passed for the options argument, so LeanAudio
				// decides what an absent options object means.
				LeanAudioStream o = LeanAudio.createAudioStream (arg0, arg1,null);
				LuaInterface.ToLua.PushObject (L, o);
				return 1;
			} else if (count == 3) {
				UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AnimationCurve));
				UnityEngine.AnimationCurve arg1 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 2, typeof(UnityEngine.AnimationCurve));
				// The third argument must be a LeanAudioOptions object, or CheckObject raises a
				// Lua error.
				LeanAudioOptions arg2 = (LeanAudioOptions)LuaInterface.ToLua.CheckObject<LeanAudioOptions> (L, 3);
				LeanAudioStream o = LeanAudio.createAudioStream (arg0, arg1, arg2);
				LuaInterface.ToLua.PushObject (L, o);
				return 1;
			} else {
				return LuaInterface.LuaDLL.luaL_throw (L, "invalid arguments to method: LeanAudio.createAudioStream");
			}
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int createAudio (System.IntPtr L)
	{
		try {
			int count = LuaInterface.LuaDLL.lua_gettop (L);

			if (count == 2) {
				UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AnimationCurve));
				UnityEngine.AnimationCurve arg1 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 2, typeof(UnityEngine.AnimationCurve));
				UnityEngine.AudioClip o = LeanAudio.createAudio (arg0, arg1,null);
				// The clip is pushed with PushSealed, the push call used for the sealed Unity
				// types returned here.
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else if (count == 3) {
				UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AnimationCurve));
				UnityEngine.AnimationCurve arg1 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 2, typeof(UnityEngine.AnimationCurve));
				LeanAudioOptions arg2 = (LeanAudioOptions)LuaInterface.ToLua.CheckObject<LeanAudioOptions> (L, 3);
				UnityEngine.AudioClip o = LeanAudio.createAudio (arg0, arg1, arg2);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else {
				return LuaInterface.LuaDLL.luaL_throw (L, "invalid arguments to method: LeanAudio.createAudio");
			}
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int generateAudioFromCurve (System.IntPtr L)
	{
		try {
			int count = LuaInterface.LuaDLL.lua_gettop (L);

			if (count == 1) {
				UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AnimationCurve));
				// When the caller omits the frequency, 44100 is passed in its place.
				UnityEngine.AudioClip o = LeanAudio.generateAudioFromCurve (arg0, 44100);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else if (count == 2) {
				UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AnimationCurve));
				// luaL_checknumber returns a double, and the cast to int truncates toward zero.
				// For example, 22050.9 becomes 22050.
				int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber (L, 2);
				UnityEngine.AudioClip o = LeanAudio.generateAudioFromCurve (arg0, arg1);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else {
				return LuaInterface.LuaDLL.luaL_throw (L, "invalid arguments to method: LeanAudio.generateAudioFromCurve");
			}
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int play (System.IntPtr L)
	{
		try {
			int count = LuaInterface.LuaDLL.lua_gettop (L);

			if (count == 1) {
				UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
				UnityEngine.AudioSource o = LeanAudio.play (arg0);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Vector3> (L, 2)) {
				UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
				UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3 (L, 2);
				UnityEngine.AudioSource o = LeanAudio.play (arg0, arg1);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<System.Single> (L, 2)) {
				UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
				// lua_tonumber is used without a further check because CheckTypes has already
				// confirmed that index 2 is a number.
				float arg1 = (float)LuaInterface.LuaDLL.lua_tonumber (L, 2);
				UnityEngine.AudioSource o = LeanAudio.play (arg0, arg1);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else if (count == 3) {
				UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
				// With three arguments, the second is read as a Vector3 without the CheckTypes
				// test that the two-argument branches use.
				UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3 (L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber (L, 3);
				UnityEngine.AudioSource o = LeanAudio.play (arg0, arg1, arg2);
				LuaInterface.ToLua.PushSealed (L, o);
				return 1;
			} else {
				return LuaInterface.LuaDLL.luaL_throw (L, "invalid arguments to method: LeanAudio.play");
			}
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int playClipAt (System.IntPtr L)
	{
		try {
			// playClipAt has a single overload, so exactly two arguments are required.
			LuaInterface.ToLua.CheckArgsCount (L, 2);
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
			UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3 (L, 2);
			UnityEngine.AudioSource o = LeanAudio.playClipAt (arg0, arg1);
			LuaInterface.ToLua.PushSealed (L, o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int printOutAudioClip (System.IntPtr L)
	{
		try {
			int count = LuaInterface.LuaDLL.lua_gettop (L);

			if (count == 2) {
				UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
				UnityEngine.AnimationCurve arg1 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 2, typeof(UnityEngine.AnimationCurve));
				// The curve is passed by ref, so LeanAudio may replace it. When the caller gives
				// no third argument, 1f is used for it.
				LeanAudio.printOutAudioClip (arg0, ref arg1, 1f);
				// The variable holding the curve is pushed after the call, so Lua receives the
				// curve as it stands after printOutAudioClip, which may be a different object from
				// the one passed in.
				LuaInterface.ToLua.PushSealed (L, arg1);
				return 1;
			} else if (count == 3) {
				UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject (L, 1, typeof(UnityEngine.AudioClip));
				UnityEngine.AnimationCurve arg1 = (UnityEngine.AnimationCurve)LuaInterface.ToLua.CheckObject (L, 2, typeof(UnityEngine.AnimationCurve));
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber (L, 3);
				LeanAudio.printOutAudioClip (arg0, ref arg1, arg2);
				LuaInterface.ToLua.PushSealed (L, arg1);
				return 1;
			} else {
				return LuaInterface.LuaDLL.luaL_throw (L, "invalid arguments to method: LeanAudio.printOutAudioClip");
			}
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MIN_FREQEUNCY_PERIOD (System.IntPtr L)
	{
		try {
			// The getter pushes the field's current value each time it is read. Changes made on
			// the C# side are therefore visible in Lua straight away.
			LuaInterface.LuaDLL.lua_pushnumber (L, LeanAudio.MIN_FREQEUNCY_PERIOD);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PROCESSING_ITERATIONS_MAX (System.IntPtr L)
	{
		try {
			// The int field is pushed as a Lua integer.
			LuaInterface.LuaDLL.lua_pushinteger (L, LeanAudio.PROCESSING_ITERATIONS_MAX);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_generatedWaveDistances (System.IntPtr L)
	{
		try {
			// The cast to System.Array selects the Push overload for arrays.
			LuaInterface.ToLua.Push (L, (System.Array)LeanAudio.generatedWaveDistances);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_generatedWaveDistancesCount (System.IntPtr L)
	{
		try {
			// This count is read and written on its own and is not derived from the length of
			// generatedWaveDistances.
			LuaInterface.LuaDLL.lua_pushinteger (L, LeanAudio.generatedWaveDistancesCount);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_MIN_FREQEUNCY_PERIOD (System.IntPtr L)
	{
		try {
			// The new value is read from stack index 2. The setter returns 0 because it pushes
			// nothing.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber (L, 2);
			LeanAudio.MIN_FREQEUNCY_PERIOD = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_PROCESSING_ITERATIONS_MAX (System.IntPtr L)
	{
		try {
			// A fractional Lua number is truncated toward zero, so 3.7 is stored as 3.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber (L, 2);
			LeanAudio.PROCESSING_ITERATIONS_MAX = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_generatedWaveDistances (System.IntPtr L)
	{
		try {
			// CheckNumberArray turns the Lua argument into a float[] or raises a Lua error. The
			// field is then set to point at that array.
			float[] arg0 = LuaInterface.ToLua.CheckNumberArray<float> (L, 2);
			LeanAudio.generatedWaveDistances = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_generatedWaveDistancesCount (System.IntPtr L)
	{
		try {
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber (L, 2);
			// Assigning the count does not resize or touch generatedWaveDistances, because the two
			// fields are set independently.
			LeanAudio.generatedWaveDistancesCount = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception (L, e);
		}
	}
}
