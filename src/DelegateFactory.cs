/*
 * Declares one private static delegate field per callback signature, spanning plain System
 * delegates, DOTween getters, setters and callbacks, Unity camera, application, audio, scene,
 * event-system and UI callbacks, LTDescr delegates, Spine skeleton and animation-state delegates,
 * and WebSocketSharp event handlers. None of the fields has an initializer, so each holds null
 * until a member of DelegateFactory stores a delegate, and being private they are reachable only
 * from DelegateFactory across its partial declarations. Because they are static, every caller
 * shares one value per field for the life of the application domain. Init is the public entry
 * point and hands straight to Register.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using DG.Tweening;
using DG.Tweening.Core;

public partial class DelegateFactory
{
    /// <summary>
    /// Static fields without an initializer default to null, so any code reading these slots must
    /// expect null until a delegate has been stored.
    /// </summary>
    private static Action action;

    private static UnityAction unityAction;

    private static Predicate<int> predicateInt;

    private static Action<int> actionInt;

    private static Comparison<int> comparisonInt;

    private static Func<int, int> funcIntInt;

    private static TweenCallback tweenCallback;

    private static UnityAction<Scene, Scene> unityActionSceneScene;

    /// <summary>
    /// DOSetter&lt;T&gt; takes the new value and DOGetter&lt;T&gt; returns the current one, and
    /// DOTween tweens a value through such a read and write pair; the pairs are not declared side
    /// by side, e.g. setterFloat here matches getterFloat further down.
    /// </summary>
    private static DOSetter<float> setterFloat;

    private static DOSetter<int> setterInt;

    private static DOSetter<Vector2> setterVector2;

    private static DOSetter<Vector3> setterVector3;

    private static DOGetter<float> getterFloat;

    private static DOGetter<double> getterDouble;

    private static DOSetter<double> setterDouble;

    private static DOGetter<int> getterInt;

    private static DOGetter<uint> getterUInt;

    private static DOSetter<uint> setterUInt;

    private static DOGetter<long> getterLong;

    private static DOSetter<long> setterLong;

    private static DOGetter<ulong> getterULong;

    private static DOSetter<ulong> setterULong;

    private static DOGetter<string> getterString;

    private static DOSetter<string> setterString;

    private static DOGetter<Vector2> getterVector2;

    private static DOGetter<Vector3> getterVector3;

    private static DOGetter<Vector4> getterVector4;

    private static DOSetter<Vector4> setterVector4;

    private static DOGetter<Quaternion> getterQuaternion;

    private static DOSetter<Quaternion> setterQuaternion;

    private static DOGetter<Color> getterColor;

    private static DOSetter<Color> setterColor;

    private static DOGetter<Rect> getterRect;

    private static DOSetter<Rect> setterRect;

    private static DOGetter<RectOffset> getterRectOffset;

    private static DOSetter<RectOffset> setterRectOffset;

    /// <summary>
    /// Camera.CameraCallback receives the Camera it runs for, and
    /// RectTransform.ReapplyDrivenProperties receives the RectTransform whose driven values must be
    /// set again.
    /// </summary>
    private static Camera.CameraCallback cameraCallback;

    private static RectTransform.ReapplyDrivenProperties reapplyDrivenProperties;

    private static LTDescr.EaseTypeDelegate easeTypeDelegate;

    private static LTDescr.ActionMethodDelegate actionMethodDelegate;

    private static Action<object> actionObject;

    private static Action<float> actionFloat;

    private static Action<float, float> actionFloatFloat;

    private static Action<float, object> actionFloatObject;

    private static Action<Vector2> actionVector2;

    private static Action<Vector3> actionVector3;

    private static Action<Color> actionColor;

    private static Action<Color, object> actionColorObject;

    private static Action<Vector3, object> actionVector3Object;

    private static Action<LTEvent> actionLTEvent;

    /// <summary>
    /// Application.LogCallback receives the log message, its stack trace and the LogType, while
    /// LowMemoryCallback takes no arguments.
    /// </summary>
    private static Application.LowMemoryCallback lowMemoryCallback;

    private static Application.AdvertisingIdentifierCallback advertisingIdentifierCallback;

    private static Application.LogCallback logCallback;

    /// <summary>
    /// PCMReaderCallback is handed a float array to fill with samples, and PCMSetPositionCallback
    /// is handed the new sample position as an int.
    /// </summary>
    private static AudioClip.PCMReaderCallback pcmReaderCallback;

    private static AudioClip.PCMSetPositionCallback pcmSetPositionCallback;

    private static UnityAction<Scene, LoadSceneMode> unityActionSceneLoadSceneMode;

    private static UnityAction<Scene> unityActionScene;

    private static UnityAction<BaseEventData> unityActionBaseEventData;

    /// <summary>
    /// Each EventFunction&lt;T&gt; takes a handler of interface T plus a BaseEventData, the shape
    /// ExecuteEvents.Execute uses to deliver one pointer, drag, selection or navigation event to a
    /// handler.
    /// </summary>
    private static ExecuteEvents.EventFunction<IPointerEnterHandler> pointerEnterFunction;

    private static ExecuteEvents.EventFunction<IPointerExitHandler> pointerExitFunction;

    private static ExecuteEvents.EventFunction<IPointerDownHandler> pointerDownFunction;

    private static ExecuteEvents.EventFunction<IPointerUpHandler> pointerUpFunction;

    private static ExecuteEvents.EventFunction<IPointerClickHandler> pointerClickFunction;

    private static ExecuteEvents.EventFunction<IInitializePotentialDragHandler> initializePotentialDragFunction;

    private static ExecuteEvents.EventFunction<IBeginDragHandler> beginDragFunction;

    private static ExecuteEvents.EventFunction<IDragHandler> dragFunction;

    private static ExecuteEvents.EventFunction<IEndDragHandler> endDragFunction;

    private static ExecuteEvents.EventFunction<IDropHandler> dropFunction;

    private static ExecuteEvents.EventFunction<IScrollHandler> scrollFunction;

    private static ExecuteEvents.EventFunction<IUpdateSelectedHandler> updateSelectedFunction;

    private static ExecuteEvents.EventFunction<ISelectHandler> selectFunction;

    private static ExecuteEvents.EventFunction<IDeselectHandler> deselectFunction;

    private static ExecuteEvents.EventFunction<IMoveHandler> moveFunction;

    private static ExecuteEvents.EventFunction<ISubmitHandler> submitFunction;

    private static ExecuteEvents.EventFunction<ICancelHandler> cancelFunction;

    private static UnityAction<int> unityActionInt;

    /// <summary>
    /// OnValidateInput receives the current text, the insertion index and the typed char, and
    /// returns the char that is actually inserted.
    /// </summary>
    private static InputField.OnValidateInput onValidateInput;

    private static UnityAction<string> unityActionString;

    private static UnityAction<float> unityActionFloat;

    private static UnityAction<bool> unityActionBool;

    /// <summary>
    /// Func&lt;ILayoutElement, float&gt; matches the selector LayoutUtility uses to read one size
    /// value, such as minWidth, from a layout element.
    /// </summary>
    private static Func<ILayoutElement, float> funcLayoutElementFloat;

    private static Canvas.WillRenderCanvases willRenderCanvases;

    private static Action<NotiData> actionNotiData;

    private static Action<int, byte[]> actionIntBytes;

    private static Action<LuaFramework.MudleAssetBundleProgress> actionBundleProgress;

    private static Action<string> actionString;

    /// <summary>
    /// The global:: prefix resolves EventManager from the root namespace, so a nested or same-named
    /// type elsewhere cannot take its place.
    /// </summary>
    private static global::EventManager.EventHandler eventManagerHandler;

    private static Spine.Unity.UpdateBonesDelegate updateBonesDelegate;

    private static Spine.Unity.MeshGeneratorDelegate meshGeneratorDelegate;

    private static Spine.Unity.SkeletonRenderer.InstructionDelegate instructionDelegate;

    private static Spine.Unity.SkeletonRenderer.SkeletonRendererDelegate skeletonRendererDelegate;

    private static Func<string, bool> funcStringBool;

    private static Spine.Unity.SkeletonUtility.SkeletonUtilityDelegate skeletonUtilityDelegate;

    private static Spine.AnimationState.TrackEntryDelegate trackEntryDelegate;

    private static Spine.AnimationState.TrackEntryEventDelegate trackEntryEventDelegate;

    /// <summary>
    /// These three generic handlers take WebSocketSharp's close, error and message event args;
    /// eventHandler below is the non-generic form with plain EventArgs.
    /// </summary>
    private static EventHandler<WebSocketSharp.CloseEventArgs> closeEventHandler;

    private static EventHandler<WebSocketSharp.ErrorEventArgs> errorEventHandler;

    private static EventHandler<WebSocketSharp.MessageEventArgs> messageEventHandler;

    private static EventHandler eventHandler;

    private static Action<bool> actionBool;

    public static void Init()
    {
        // Init adds nothing of its own, so calling it more than once runs Register each time.
        Register();
    }
}
