// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): enabled tweens advance each frame by the game
// clock from their start delay over their duration, apply the eased value and, when a one-shot tween ends, run onFinished with
// UITweener.current set.
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool mStarted;
    float mStartTime, mDuration, mAmountPerDelta = 1000f, mFactor;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration) { mDuration = duration; mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta); }
            return mAmountPerDelta;
        }
    }
    public float tweenFactor { get => mFactor; set => mFactor = Mathf.Clamp01(value); }

    protected virtual void Start() => Update();
    protected void Update()
    {
        // Only the scaled game clock is read, whereas NGUI's UITweener has ignoreTimeScale, on by
        // default, and then advances by real time regardless of Time.timeScale.
        float delta = Time.deltaTime, time = Time.time;
        if (!mStarted) { delta = 0; mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;
        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                try { EventDelegate.Execute(onFinished); } finally { current = before; }
            }
        }
        else Sample(mFactor, false);
    }
    internal override Component CloneFor(GameObject g) { UITweener c = (UITweener)base.CloneFor(g); c.onFinished = new List<EventDelegate>(onFinished); return c; }
    public void AddOnFinished(EventDelegate.Callback del) => EventDelegate.Add(onFinished, del);
    void OnDisable() => mStarted = false;

    // Applies the tween at the given factor (0..1) through its easing method.
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
            case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
            case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
            case Method.BounceIn: val = 1f - Bounce(1f - val); break;
            case Method.BounceOut: val = Bounce(val); break;
        }
        // The eased value goes straight to OnUpdate, whereas NGUI also passes it through the
        // tweener's animationCurve when one is set.
        OnUpdate(val, isFinished);
    }
    static float Bounce(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f; return 7.5625f * val * val + 0.984375f;
    }
    public void PlayForward() => Play(true);
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) { enabled = true; mStarted = false; }
        Update();
    }
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
    protected abstract void OnUpdate(float factor, bool isFinished);
}

public partial class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value
    {
        get => worldSpace ? transform.position : transform.localPosition;
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }
    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
}

public partial class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }
    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
}

public partial class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mAlpha = 1f;
    // The alpha goes to the widget or panel on this object (kept here when there is none).
    public float value
    {
        // Only a UIRect on this very object is used, whereas NGUI's TweenAlpha also drives a
        // SpriteRenderer or renderer material and otherwise looks for a UIRect among the children.
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mAlpha; }
        set { mAlpha = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }
    protected override void OnUpdate(float factor, bool isFinished) => value = Mathf.Lerp(from, to, factor);
}
