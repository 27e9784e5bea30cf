/*
 * Registers the C# types that Lua can use on a LuaState, grouping them into nested Lua tables with
 * BeginModule/EndModule pairs, such as LuaFramework, UnityEngine.UI, DG.Tweening, WebSocketSharp
 * and System. Types with their own members are registered through their Wrap classes' Register.
 * Types that only need a class entry with a base type use the local Class helper, and enums use
 * the local Enum helper. The outer BeginModule(null) and the final EndModule enclose everything,
 * so every Begin call must be closed in the same nesting order.
 */
using System;
using LuaInterface;
using LuaFramework;

/// <summary>
/// 注册 Lua 绑定: 每个 Wrap 一行, 放在其类型命名空间对应的模块里 (LuaFramework.X, UnityEngine.UI.X, WebSocketSharp.X, 其余在根)
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // A null module name means the root table; the EndModule that matches it is the last call
        // in Bind.
        L.BeginModule(null);
        // These entries give Lua the parent chain MonoBehaviour → Base → Manager/View, so derived
        // wrapped types can resolve inherited members.
        Class(L, typeof(Base), typeof(UnityEngine.MonoBehaviour));
        Class(L, typeof(Manager), typeof(Base));
        Class(L, typeof(View), typeof(Base));
        FishEnterWrap.Register(L);
        GetObjectWrap.Register(L);
        IphoneXDeviceWrap.Register(L);
        WebSocketProxyWrap.Register(L);
        SocketDataWrap.Register(L);
        ConvertByteBufferWrap.Register(L);
        BombFishWrap.Register(L);
        FishMovePathWrap.Register(L);
        LeanAudioWrap.Register(L);
        Class(L, typeof(LeanAudioOptions), typeof(object));
        Class(L, typeof(LeanAudioStream), typeof(object));
        // Nested modules build dotted names: DG then Tweening makes the enum visible as
        // DG.Tweening.PathType, and the two EndModule calls close both levels.
        L.BeginModule("DG");
        L.BeginModule("Tweening");
        Enum(L, typeof(DG.Tweening.PathType));
        Enum(L, typeof(DG.Tweening.PathMode));
        L.EndModule();
        L.EndModule();
        L.BeginModule("LuaFramework");
        Class(L, typeof(Singleton<EngineConfig>), typeof(object));
        Enum(L, typeof(eInitStat));
        LuaFramework_EngineConfigWrap.Register(L);
        LuaFramework_GameManagerWrap.Register(L);
        LuaFramework_GameObjectPoolWrap.Register(L);
        LuaFramework_HttpDownLoadWrap.Register(L);
        LuaFramework_LuaBehaviourWrap.Register(L);
        LuaFramework_PanelManagerWrap.Register(L);
        L.EndModule();
        L.BeginModule("UnityEngine");
        L.BeginModule("UI");
        Class(L, typeof(UnityEngine.UI.HorizontalOrVerticalLayoutGroup), typeof(UnityEngine.UI.LayoutGroup));
        UnityEngine_UI_VertexHelperWrap.Register(L);
        UnityEngine_UI_VerticalLayoutGroupWrap.Register(L);
        // A module named after a class holds its nested types, here InputField.OnChangeEvent.
        L.BeginModule("InputField");
        UnityEngine_UI_InputField_OnChangeEventWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("Events");
        Class(L, typeof(UnityEngine.Events.UnityEvent<string>), typeof(UnityEngine.Events.UnityEventBase));
        L.EndModule();
        L.EndModule();
        L.BeginModule("WebSocketSharp");
        WebSocketSharp_CloseEventArgsWrap.Register(L);
        WebSocketSharp_CloseStatusCodeWrap.Register(L);
        WebSocketSharp_ErrorEventArgsWrap.Register(L);
        WebSocketSharp_MessageEventArgsWrap.Register(L);
        L.EndModule();
        L.BeginModule("System");
        Class(L, typeof(EventArgs), typeof(object));
        L.EndModule();
        L.EndModule();
    }

    /// <summary>
    /// 没有自己成员的基类: 成员与 __eq / __tostring 用默认的
    /// </summary>
    static void Class(LuaState L, Type t, Type baseType)
    {
        // An empty Begin/End pair registers only the type and its base type.
        L.BeginClass(t, baseType);
        L.EndClass();
    }

    /// <summary>
    /// 枚举: 每个值一个只读变量, 加 IntToEnum
    /// </summary>
    static void Enum(LuaState L, Type t)
    {
        L.BeginEnum(t);
        // Each enum value becomes a getter that pushes the boxed value; the null setter makes it
        // read-only from Lua.
        foreach (object v in System.Enum.GetValues(t))
            L.RegVar(v.ToString(), p => { ToLua.Push(p, v); return 1; }, null);
        // Lua's number argument is cast to int, which drops any fraction, and then converted to
        // the enum. For example, eInitStat.IntToEnum(2) returns Inited, because Extract, Update
        // and Inited are 0, 1 and 2.
        L.RegFunction("IntToEnum", p => { ToLua.Push(p, System.Enum.ToObject(t, (int)LuaDLL.lua_tonumber(p, 1))); return 1; });
        L.EndEnum();
    }
}
