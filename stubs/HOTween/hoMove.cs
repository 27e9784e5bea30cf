// Stand-in for Simple Waypoint System's HOTween mover (hoMove, PathManager, MessageOptions) and the bit of HOTween it exposes (Tweener):
// an object walks its path's waypoints (a Catmull-Rom curve through them, at even pace) over the frames, waits where StopAtPoint
// says (its tween paused meanwhile), and at each waypoint sends that waypoint's messages by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

namespace Holoville.HOTween
{

    public partial class Tweener
    {
        public float timeScale = 1f;
        public float duration, elapsed;
        public bool isPaused { get; internal set; }
        public bool isComplete { get; internal set; }
        public bool destroyed { get; internal set; }
        public void Pause() => isPaused = true;
        public void Play() => isPaused = false;
        /// <summary>
        /// Kill only sets the destroyed flag, which the mover's Update and waypoint handling check;
        /// HOTween's own Kill also takes the tween out of its manager.
        /// </summary>
        public void Kill() => destroyed = true;
    }
}

public partial class PathManager : MonoBehaviour
{
    Transform[] mWaypoints;
    // The waypoints are the path's children in order unless set.
    public Transform[] waypoints
    {
        get { if (mWaypoints == null || mWaypoints.Length == 0) mWaypoints = transform.Cast<Transform>().ToArray(); return mWaypoints; }
        set => mWaypoints = value;
    }
}

[Serializable]
public partial class MessageOptions
{
    public enum ValueType { None, Object, Text, Numeric, Vector2, Vector3 }
    public List<string> message = new List<string>();
    public List<ValueType> type = new List<ValueType>();
    public List<UnityEngine.Object> obj = new List<UnityEngine.Object>();
    public List<string> text = new List<string>();
    public List<float> num = new List<float>();
    public List<Vector2> vect2 = new List<Vector2>();
    public List<Vector3> vect3 = new List<Vector3>();
    internal MessageOptions Copy() => new MessageOptions { message = new List<string>(message), type = new List<ValueType>(type), obj = new List<UnityEngine.Object>(obj), text = new List<string>(text), num = new List<float>(num), vect2 = new List<Vector2>(vect2), vect3 = new List<Vector3>(vect3) };
    internal void AddMessage() { message.Add(""); type.Add(ValueType.None); obj.Add(null); text.Add(null); num.Add(0); vect2.Add(Vector2.zero); vect3.Add(Vector3.zero); }
    internal object Value(int i) => type[i] switch
    {
        ValueType.Object => obj[i], ValueType.Text => text[i], ValueType.Numeric => num[i],
        ValueType.Vector2 => vect2[i], ValueType.Vector3 => (object)vect3[i], _ => null,
    };
}

public partial class hoMove : MonoBehaviour
{
    public enum TimeValue { time, speed }
    public enum LoopType { none, loop, pingPong, random }
    public PathManager pathContainer;
    public bool onStart, moveToPath, orientToPath = true, local;
    // With TimeValue.time, speed is the seconds the whole path takes; with TimeValue.speed, units per second.
    public TimeValue timeValue = TimeValue.time;
    public float speed = 5f;
    public LoopType loopType = LoopType.none;
    public float[] StopAtPoint;
    public List<MessageOptions> _messages = new List<MessageOptions>();
    public Transform[] waypoints;
    public int currentPoint;
    public Tweener tween;
    float originSpeed, distance, total, waitLeft;
    int nextPoint, dir = 1;
    List<Vector3> curve = new List<Vector3>();
    List<float> lengths = new List<float>();
    float[] pointAt;

    void Start() { if (onStart) StartMove(); }
    // A copy gets its own messages, stops and path state, as the engine's copy of serialized fields gives.
    internal override Component CloneFor(GameObject g)
    {
        hoMove c = (hoMove)base.CloneFor(g);
        c._messages = _messages.Select(m => m.Copy()).ToList();
        c.StopAtPoint = (float[])StopAtPoint?.Clone();
        c.curve = new List<Vector3>(); c.lengths = new List<float>(); c.tween = null;
        return c;
    }

    public void StartMove()
    {
        if (pathContainer == null) { Debug.LogWarning(name + " has no path! Please set Path Container."); return; }
        waypoints = pathContainer.waypoints;
        originSpeed = speed;
        if (StopAtPoint == null) StopAtPoint = new float[waypoints.Length];
        else if (StopAtPoint.Length < waypoints.Length) { float[] s = new float[waypoints.Length]; Array.Copy(StopAtPoint, s, StopAtPoint.Length); StopAtPoint = s; }
        InitializeMessageOptions();
        BuildCurve();
        tween = new Tweener { duration = timeValue == TimeValue.time ? speed : total / Math.Max(speed, 1e-4f) };
        distance = 0; dir = 1; currentPoint = 0; nextPoint = 1; waitLeft = 0;
        Place(moveToPath ? transform.position : curve[0], 1);
        OnWaypointChange(0);
    }

    void BuildCurve()
    {
        Vector3[] p = waypoints.Select(w => local ? w.localPosition : w.position).ToArray();
        curve.Clear(); lengths.Clear();
        pointAt = new float[p.Length];
        int steps = 10;
        for (int i = 0; i < p.Length; i++)
        {
            pointAt[i] = i == 0 ? 0 : lengths[lengths.Count - 1];
            if (i == 0) { curve.Add(p[0]); lengths.Add(0); }
            if (i == p.Length - 1) break;
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, p.Length - 1)];
            for (int s = 1; s <= steps; s++)
            {
                float u = (float)s / steps;
                Vector3 q = 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
                lengths.Add(lengths[lengths.Count - 1] + Vector3.Distance(curve[curve.Count - 1], q));
                curve.Add(q);
            }
        }
        if (p.Length > 0) pointAt[p.Length - 1] = lengths[lengths.Count - 1];
        total = lengths[lengths.Count - 1];
    }

    Vector3 At(float d)
    {
        int i = lengths.BinarySearch(d);
        if (i >= 0) return curve[i];
        i = ~i;
        if (i <= 0) return curve[0];
        if (i >= curve.Count) return curve[curve.Count - 1];
        float seg = lengths[i] - lengths[i - 1];
        return Vector3.Lerp(curve[i - 1], curve[i], seg <= 0 ? 1 : (d - lengths[i - 1]) / seg);
    }

    void Place(Vector3 pos, int facing)
    {
        Vector3 before = local ? transform.localPosition : transform.position;
        if (local) transform.localPosition = pos; else transform.position = pos;
        if (!orientToPath) return;
        Vector3 ahead = At(Mathf.Clamp(distance + facing * 0.5f, 0, total)) - pos;
        if (ahead.sqrMagnitude < 1e-8f) ahead = pos - before;
        if (ahead.sqrMagnitude <= 1e-8f) return;
        // Faces the way ahead with the world's up kept up (yaw, then pitch).
        Vector3 d = local && transform.parent != null ? transform.parent.TransformDirection(ahead) : ahead;
        transform.rotation = Quaternion.Euler(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
    }

    void Update()
    {
        if (tween == null || tween.isComplete || tween.destroyed) return;
        if (tween.isPaused)
        {
            if (waitLeft <= 0) return;
            waitLeft -= Time.deltaTime;
            if (waitLeft > 0) return;
            tween.Play();
        }
        float step = total / Math.Max(tween.duration, 1e-4f) * Time.deltaTime * tween.timeScale;
        tween.elapsed += Time.deltaTime * tween.timeScale;
        distance += dir * step;
        // Each waypoint passed this frame is reached in turn; a wait there holds the mover on it.
        while (nextPoint >= 0 && nextPoint < pointAt.Length && (dir > 0 ? distance >= pointAt[nextPoint] : distance <= pointAt[nextPoint]))
        {
            int reached = nextPoint;
            nextPoint += dir;
            OnWaypointChange(reached);
            if (tween == null || tween.destroyed) return;
            if (tween.isPaused || tween.isComplete) { distance = pointAt[reached]; break; }
        }
        if (tween != null && !tween.isComplete) Place(At(Mathf.Clamp(distance, 0, total)), dir);
    }

    void OnWaypointChange(int index)
    {
        currentPoint = index;
        bool end = dir > 0 ? index == waypoints.Length - 1 : index == 0;
        if (end && tween.elapsed > 0) EndReached();
        SendMessages(index);
        if (tween == null || tween.destroyed || tween.isComplete) return;
        if (index < StopAtPoint.Length && StopAtPoint[index] > 0) { waitLeft = StopAtPoint[index]; tween.Pause(); }
    }

    void EndReached()
    {
        Place(At(dir > 0 ? total : 0), dir);
        switch (loopType)
        {
            case LoopType.none: tween.isComplete = true; break;
            case LoopType.pingPong: dir = -dir; nextPoint = currentPoint + dir; break;
            default: distance = 0; nextPoint = 1; tween.elapsed = 0; break;
        }
    }

    void SendMessages(int index)
    {
        if (index >= _messages.Count) return;
        MessageOptions opt = _messages[index];
        for (int i = 0; i < opt.message.Count; i++)
            if (!string.IsNullOrEmpty(opt.message[i])) gameObject.SendMessage(opt.message[i], opt.Value(i), SendMessageOptions.DontRequireReceiver);
    }

    // Gives each waypoint its message options, with at least one (empty) message.
    public void InitializeMessageOptions()
    {
        int n = pathContainer != null ? pathContainer.waypoints.Length : waypoints?.Length ?? 0;
        while (_messages.Count < n) _messages.Add(new MessageOptions());
        foreach (MessageOptions opt in _messages) if (opt.message.Count == 0) opt.AddMessage();
    }
    public MessageOptions GetMessageOption(int waypointID, int messageID)
    {
        InitializeMessageOptions();
        MessageOptions opt = _messages[waypointID];
        while (opt.message.Count <= messageID) opt.AddMessage();
        return opt;
    }

    // Changes the pace relative to the speed the move started with, as SWS does through the tween's time scale.
    public void ChangeSpeed(float value)
    {
        float scale = timeValue == TimeValue.speed ? value / originSpeed : originSpeed / value;
        speed = value;
        if (tween != null) tween.timeScale = scale;
    }
    public void Stop()
    {
        StopAllCoroutines();
        tween?.Kill();
        tween = null;
    }
    public void Reset()
    {
        Stop();
        currentPoint = 0;
        if (pathContainer != null && pathContainer.waypoints.Length > 0)
        {
            Transform w = pathContainer.waypoints[0];
            if (local) transform.localPosition = w.localPosition; else transform.position = w.position;
        }
    }
}
