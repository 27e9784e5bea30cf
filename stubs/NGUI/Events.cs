// Stand-in for NGUI's event side (UICamera, UIEventListener, EventDelegate): UICamera.Notify delivers an event (OnClick, OnPress, ...)
// to an object as NGUI does, which reaches its UIEventListener delegates and its UIButton / UIToggle; no input is read from devices.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject current;
    }
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static Camera currentCamera;
    public static readonly List<UICamera> list = new List<UICamera>();
    public Camera cachedCamera => GetComponent<Camera>();
    void Awake() { list.Add(this); if (currentCamera == null) currentCamera = cachedCamera; }
    void OnDestroy() => list.Remove(this);

    // Sends the event to the object as NGUI does: only to an active object whose collider (if it has one) is on, and only while
    // some UI camera is enabled (or none exists).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        Collider c = go.GetComponent<Collider>();
        if (c != null && !c.enabled) return;
        if (list.Count > 0 && !list.Exists(u => u != null && u.isActiveAndEnabled)) return;
        GameObject before = currentTouch.current;
        currentTouch.current = go;
        try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
        finally { currentTouch.current = before; }
    }
}

public partial class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() => onClick?.Invoke(gameObject);
    void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public partial class EventDelegate
{
    public delegate void Callback();
    Callback mCallback;
    public bool oneShot;
    public EventDelegate(Callback call) { mCallback = call; }
    public override bool Equals(object obj) => obj is EventDelegate d ? Equals(d.mCallback, mCallback) : obj is Callback c && Equals(c, mCallback);
    public override int GetHashCode() => mCallback?.GetHashCode() ?? 0;
    public bool Execute() { if (mCallback == null) return false; mCallback(); return true; }

    // Runs each delegate of the list in order; one-shot delegates are dropped after they run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del == null) { list.RemoveAt(i); continue; }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) list.RemoveAt(i); else ++i;
        }
    }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);
    // Adds the callback unless the list already holds it.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        EventDelegate found = list.Find(d => d != null && d.Equals(callback));
        if (found != null) return found;
        var ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }
}
