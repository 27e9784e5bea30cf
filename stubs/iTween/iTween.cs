// Stand-in for iTween: each call adds an iTween component to the target that waits out its delay, then moves / scales / runs a value
// over its time by the game clock with the chosen easing, and sends onstart / onupdate / oncomplete by SendMessage as iTween does
// (ints and doubles among the arguments become floats, as iTween's CleanArgs makes them).
using System;
using System.Collections;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
        easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public string type, method;
    public bool isRunning;
    Hashtable args;
    float time, delay, startAt, runningTime;
    bool started, isLocal;
    EaseType ease;
    Vector3 from, to;
    Vector3[] path;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length - 1; i += 2) h.Add(args[i], args[i + 1]);
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", "to");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", "to");
    public static void ScaleBy(GameObject target, Hashtable args) => Launch(target, args, "scale", "by");
    // Sets the scale to the given one at once and tweens back to the scale the object had.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        Vector3 original = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        args["scale"] = original;
        Launch(target, args, "scale", "to");
    }
    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to")) { Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property."); return; }
        // Only float from and to values run here, unlike iTween, whose ValueTo also tweens
        // Vector2, Vector3, Color and Rect values.
        if (!(args["from"] is float)) { Debug.LogError("iTween Error: ValueTo() only works with interpolating floats here!"); return; }
        Launch(target, args, "value", "float");
    }
    public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }

    static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry e in args)
            clean[e.Key.ToString().ToLower()] = e.Value is int i ? (float)i : e.Value is double d ? (float)d : e.Value;
        return clean;
    }
    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        args = CleanArgs(args);
        iTween t = target.AddComponent<iTween>();
        t.args = args; t.type = type; t.method = method;
        // Arguments such as looptype, speed and ignoretimescale are never read here, unlike
        // iTween, so each tween runs once over its time by the scaled game clock.
        t.time = args.Contains("time") ? (float)args["time"] : 1f;
        t.delay = args.Contains("delay") ? (float)args["delay"] : 0f;
        t.ease = args["easetype"] is EaseType e ? e : args["easetype"] is string s ? (EaseType)Enum.Parse(typeof(EaseType), s) : EaseType.easeOutExpo;
        t.isLocal = args["islocal"] is bool b && b;
        t.startAt = Time.time + t.delay;
    }

    void Update()
    {
        if (args == null) return;
        if (!started)
        {
            if (Time.time < startAt) return;
            TweenStart();
            if (!isRunning) return;
        }
        runningTime += Time.deltaTime;
        if (runningTime >= time) { TweenComplete(); return; }
        Apply(runningTime / time);
        CallBack("onupdate");
    }

    // At the start an older running tween of the same kind on the object gives way (an identical new one gives way instead).
    void TweenStart()
    {
        started = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || !other.isRunning || other.type != type || type == "value") continue;
            if (Same(other.args, args)) { Dispose(); return; }
            other.Dispose();
        }
        if (type == "move")
        {
            from = isLocal ? transform.localPosition : transform.position;
            if (args["path"] is Vector3[] p) BuildPath(p); else to = args["position"] is Transform tr ? tr.position : (Vector3)args["position"];
        }
        else if (type == "scale")
        {
            from = transform.localScale;
            to = method == "by" ? Vector3.Scale(from, (Vector3)args["amount"]) : args["scale"] is Transform tr ? tr.localScale : (Vector3)args["scale"];
        }
        else { from = new Vector3((float)args["from"], 0, 0); to = new Vector3((float)args["to"], 0, 0); }
        isRunning = true;
        CallBack("onstart");
    }
    static bool Same(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count) return false;
        foreach (DictionaryEntry e in b) if (!a.Contains(e.Key) || !Equals(a[e.Key], e.Value)) return false;
        return true;
    }
    // Catmull-Rom spline through the points, with an end control point mirrored on each side (as iTween's CRSpline).
    void BuildPath(Vector3[] supplied)
    {
        bool prepend = !(args["movetopath"] is bool m) || m;
        int extra = prepend && supplied[0] != from ? 1 : 0;
        path = new Vector3[supplied.Length + extra + 2];
        if (extra == 1) path[1] = from;
        Array.Copy(supplied, 0, path, 1 + extra, supplied.Length);
        int n = path.Length;
        path[0] = path[1] + (path[1] - path[2]);
        path[n - 1] = path[n - 2] + (path[n - 2] - path[n - 3]);
    }
    Vector3 Interp(float t)
    {
        int sections = path.Length - 3;
        int cur = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - cur;
        Vector3 a = path[cur], b = path[cur + 1], c = path[cur + 2], d = path[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    void Apply(float percentage)
    {
        float e = Ease(ease, percentage);
        Vector3 v = from + (to - from) * e;
        if (type == "move")
        {
            if (path != null) v = Interp(Mathf.Clamp01(e));
            if (isLocal) transform.localPosition = v; else transform.position = v;
        }
        else if (type == "scale") transform.localScale = v;
        else args["onupdateparams"] = v.x;
    }
    void TweenComplete()
    {
        isRunning = false;
        Apply(1f);
        if (type == "value") CallBack("onupdate");
        Dispose();
        CallBack("oncomplete");
    }
    void CallBack(string kind)
    {
        if (!args.Contains(kind)) return;
        GameObject target = args[kind + "target"] as GameObject ?? gameObject;
        if (args[kind] is string name) target.SendMessage(name, args[kind + "params"], SendMessageOptions.DontRequireReceiver);
        else { Debug.LogError("iTween Error: Callback method references must be passed as a String!"); Dispose(); }
    }
    void Dispose() { isRunning = false; enabled = false; Destroy(this); }

    static float Ease(EaseType e, float t)
    {
        if (e == EaseType.linear || e == EaseType.punch) return t;
        if (e == EaseType.spring) return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
        string n = e.ToString();
        bool inOut = n.StartsWith("easeInOut"), isIn = !inOut && n.StartsWith("easeIn");
        string family = n.Substring(inOut ? 9 : isIn ? 6 : 7);
        Func<float, float> f = x => EaseIn(family, x);
        if (isIn) return f(t);
        if (!inOut) return 1f - f(1f - t);
        return t < 0.5f ? f(2f * t) / 2f : 1f - f(2f - 2f * t) / 2f;
    }
    static float EaseIn(string family, float x)
    {
        switch (family)
        {
            case "Quad": return x * x;
            case "Cubic": return x * x * x;
            case "Quart": return x * x * x * x;
            case "Quint": return x * x * x * x * x;
            case "Sine": return 1f - Mathf.Cos(x * Mathf.PI / 2f);
            case "Expo": return x <= 0f ? 0f : Mathf.Pow(2f, 10f * (x - 1f));
            case "Circ": return 1f - Mathf.Sqrt(1f - x * x);
            case "Back": return x * x * (2.70158f * x - 1.70158f);
            case "Elastic": return x <= 0f || x >= 1f ? x : -Mathf.Pow(2f, 10f * (x - 1f)) * Mathf.Sin((x - 1.075f) * 2f * Mathf.PI / 0.3f);
            default: return 1f - BounceOut(1f - x);
        }
    }
    static float BounceOut(float x)
    {
        if (x < 1f / 2.75f) return 7.5625f * x * x;
        if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
        if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
        x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
    }
}
