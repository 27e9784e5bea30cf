/*
 * Forwards Unity lifecycle callbacks to functions of the same name in the attached Lua table, each
 * one only when its bit is set in funcMask. Each forwarded call goes through Util.CallTableMethod
 * with the table and, for most callbacks, this component as arguments. Start also sets the table's
 * 'inited' field to true and then calls InitParam if the table defines it. OnDestroy sets 'inited'
 * to false before forwarding.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;
using LuaFramework;

public class LuaTableBehaviour : MonoBehaviour {
    public LuaTable luaTable;
    /// <summary>
    /// Holds bits from the Mask constants below; with a zero mask nothing is forwarded, but Start
    /// and OnDestroy still set 'inited'.
    /// </summary>
    public uint funcMask = 0u;

    public const uint MaskStart = 2;
    public const uint MaskUpdate = 4;
    public const uint MaskFixedUpdate = 8;
    public const uint MaskLateUpate = 16;
    public const uint MaskOnGUI = 32;
    public const uint MaskOnEnable = 128;
    public const uint MaskOnDisable = 256;
    public const uint MaskOnDestroy = 512;
    public const uint MaskOnApplicationFocus = 1024;
    public const uint MaskOnApplicationPause = 2048;
    public const uint MaskOnApplicationQuit = 4096;

    void Start() {
        if ((funcMask & MaskStart) > 0) {
            Util.CallTableMethod(luaTable, "Start", luaTable, this);
        }
        // This is set after Start is forwarded and before InitParam runs, so InitParam already
        // sees inited as true.
        luaTable["inited"] = true;
        LuaFunction initFunc = luaTable.GetLuaFunction("InitParam"); 
        if (initFunc != null) {
            Util.CallTableMethod(luaTable, "InitParam", luaTable);
        }
    }

    void Update() {
        if ((funcMask & MaskUpdate) > 0) {
            Util.CallTableMethod(luaTable, "Update", luaTable, this);
        }
    }

    void FixedUpdate() {
        if ((funcMask & MaskFixedUpdate) > 0) {
            Util.CallTableMethod(luaTable, "FixedUpdate", luaTable, this);
        }
    }

    void LateUpdate() {
        if ((funcMask & MaskLateUpate) > 0) {
            // The Lua function is looked up as 'LateUpate', so the table must define it under that
            // spelling.
            Util.CallTableMethod(luaTable, "LateUpate", luaTable, this);
        }
    }

    void OnGUI() {
        if ((funcMask & MaskOnGUI) > 0) {
            Util.CallTableMethod(luaTable, "OnGUI", luaTable, this);
        }
    }

    void OnEnable() {
        if ((funcMask & MaskOnEnable) > 0) {
            Util.CallTableMethod(luaTable, "OnEnable", luaTable, this);
        }
    }

    void OnDisable() {
        if ((funcMask & MaskOnDisable) > 0) {
            Util.CallTableMethod(luaTable, "OnDisable", luaTable, this);
        }
    }

    void OnDestroy() {
        luaTable["inited"] = false;

        if ((funcMask & MaskOnDestroy) > 0) {
            Util.CallTableMethod(luaTable, "OnDestroy", luaTable, this);
        }
    }

    void OnApplicationPause() {
        if ((funcMask & MaskOnApplicationPause) > 0) {
            Util.CallTableMethod(luaTable, "OnApplicationPause", luaTable, this);
        }
    }

    void OnApplicationFocus() {
        if ((funcMask & MaskOnApplicationFocus) > 0) {
            Util.CallTableMethod(luaTable, "OnApplicationFocus", luaTable, this);
        }
    }

    void OnApplicationQuit() {
        if ((funcMask & MaskOnApplicationQuit) > 0) {
            Util.CallTableMethod(luaTable, "OnApplicationQuit", luaTable, this);
        }
    }

    /// <summary>
    /// The coroutine calls the Lua function once with args, then waits one frame and ends.
    /// </summary>
    public void StartCoroutine(LuaFunction luaFunc, object[] args) {
        StartCoroutine(DoLuaCoroutine(luaFunc, args));
    }

    IEnumerator DoLuaCoroutine(LuaFunction luaFunc, object[] args) {
        luaFunc.Call(args);


        yield return 0;
    }
}
