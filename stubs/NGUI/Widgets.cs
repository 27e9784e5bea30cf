// Stand-in for NGUI's widgets and containers (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel, UIRoot, UIButton,
// UIToggle, UIInput, UIProgressBar, UIGrid, UIScrollView, UIStretch, NGUIDebug): plain components holding their state, with no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public partial class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public override float alpha { get => color.a; set => color.a = value; }
    public virtual Material material { get; set; }
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public partial class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public int fontSize { get; set; } = 16;
}

[Serializable]
public partial class UISpriteData
{
    public string name = "Sprite";
    public int width, height, paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public partial class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList { get; set; } = new List<UISpriteData>();
    public Material spriteMaterial { get; set; }
    public UISpriteData GetSprite(string name) => string.IsNullOrEmpty(name) ? null : spriteList.FirstOrDefault(s => s.name == name);
}

public partial class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public Type type = Type.Simple;
    float fill = 1f;
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; } = "";
    public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    public bool invert { get; set; }
    public override Material material { get => atlas?.spriteMaterial; set { } }
    public UISpriteData GetAtlasSprite() => atlas?.GetSprite(spriteName);
    // Sizes the sprite to its atlas rectangle plus padding.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd == null || type == Type.Sliced || type == Type.Tiled) return;
        width = Math.Max(2, sd.width + sd.paddingLeft + sd.paddingRight);
        height = Math.Max(2, sd.height + sd.paddingTop + sd.paddingBottom);
    }
}

public partial class UITexture : UIWidget
{
    Texture mTex;
    Material mMat;
    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    public override Material material { get => mMat; set => mMat = value; }
    public Texture mainTexture { get => mTex ?? mMat?.mainTexture; set => mTex = value; }
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture t = mainTexture;
        if (t == null) return;
        width = Mathf.RoundToInt(t.width * uvRect.width); height = Mathf.RoundToInt(t.height * uvRect.height);
    }
}

public partial class UIPanel : UIRect
{
    float mAlpha = 1f;
    public int depth { get; set; }
    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
}

public partial class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public Scaling scalingStyle = Scaling.Constrained;
    public int manualHeight = 720;
    public int minimumHeight = 320, maximumHeight = 1536;
    /// <summary>
    /// ConstrainedOnMobiles acts like Constrained on every platform in this stub, whereas NGUI's
    /// UIRoot treats it as Flexible on non-mobile platforms.
    /// </summary>
    public int activeHeight => scalingStyle == Scaling.Flexible ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight;
    // The root scales its tree so that activeHeight virtual pixels span two world units, the height an orthographic size-1 UI camera sees.
    void Awake() => UpdateScale();
    void Update() => UpdateScale();
    public void UpdateScale()
    {
        float s = 2f / activeHeight;
        transform.localScale = new Vector3(s, s, s);
    }
}

public partial class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormal;
    public string disabledSprite;
    UISprite Sprite => GetComponent<UISprite>();
    public string normalSprite
    {
        get => mNormal ?? Sprite?.spriteName;
        set { mNormal = value; UISprite sp = Sprite; if (sp != null && isEnabled) sp.spriteName = value; }
    }
    // Enabled when this component and its collider (if any) are enabled; setting it turns the collider on or off.
    public bool isEnabled
    {
        get { if (!enabled) return false; Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
        set
        {
            if (isEnabled == value) return;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value; else enabled = value;
            UISprite sp = Sprite;
            if (sp != null) sp.spriteName = value ? (mNormal ?? sp.spriteName) : (disabledSprite ?? mNormal ?? sp.spriteName);
        }
    }
    internal override Component CloneFor(GameObject g) { UIButton c = (UIButton)base.CloneFor(g); c.onClick = new List<EventDelegate>(onClick); return c; }
    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); } finally { current = null; }
    }
}

public partial class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public static readonly List<UIToggle> list = new List<UIToggle>();
    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive, mSet;
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    internal override Component CloneFor(GameObject g) { UIToggle c = (UIToggle)base.CloneFor(g); c.onChange = new List<EventDelegate>(onChange); return c; }
    void OnDisable() => list.Remove(this);
    public bool value
    {
        get => mSet ? mIsActive : startsActive;
        set => Set(value, true);
    }
    void OnClick() { if (enabled && (!value || group == 0 || optionCanBeNone)) value = !value; }
    // A toggle turned on switches off the others of its group; each change runs onChange with current set to the toggle.
    public void Set(bool state, bool notify = true)
    {
        if (!state && !optionCanBeNone && group != 0 && value && !list.Any(t => t != this && t.group == group && t.value)) return;
        if (mSet && mIsActive == state) return;
        bool changed = value != state || !mSet;
        mSet = true; mIsActive = state;
        if (state && group != 0)
            foreach (UIToggle t in list.ToList()) if (t != this && t.group == group && t.value) t.Set(false, notify);
        if (!changed || !notify || current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); } finally { current = null; }
    }
}

public partial class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public static UIInput current;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public Validation validation = Validation.None;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    string mValue = "", mDefault = "";
    UILabel Label => GetComponentInChildren<UILabel>();
    public string defaultText { get => mDefault; set { mDefault = value; if (mValue.Length == 0 && Label != null) Label.text = value; } }
    // Typed text keeps only the characters the validation allows, up to the character limit; the label shows it, or the default text.
    public string value
    {
        get => mValue;
        set
        {
            string v = Validate(value ?? "");
            if (v == mValue) return;
            mValue = v;
            if (Label != null) Label.text = v.Length == 0 ? mDefault : v;
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = null; }
        }
    }
    internal override Component CloneFor(GameObject g) { UIInput c = (UIInput)base.CloneFor(g); c.onChange = new List<EventDelegate>(onChange); c.onSubmit = new List<EventDelegate>(onSubmit); return c; }
    string Validate(string s)
    {
        var sb = new System.Text.StringBuilder();
        foreach (char c in s)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            // Name validation lets every character through here, whereas NGUI keeps only letters,
            // spaces and apostrophes and capitalises each word. Username keeps upper-case letters
            // as typed, whereas NGUI lowercases them. Alphanumeric and the digit checks accept any
            // Unicode letter or digit, whereas NGUI allows only ASCII ones.
            bool ok = validation switch
            {
                Validation.Integer => char.IsDigit(c) || (c == '-' && sb.Length == 0),
                Validation.Float => char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && !sb.ToString().Contains('.')),
                Validation.Alphanumeric => char.IsLetterOrDigit(c),
                Validation.Username => char.IsLetterOrDigit(c) || c == '_',
                Validation.Filename => Array.IndexOf(System.IO.Path.GetInvalidFileNameChars(), c) < 0,
                _ => true,
            };
            if (ok) sb.Append(c);
        }
        return sb.ToString();
    }
}

public partial class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    internal override Component CloneFor(GameObject g) { UIProgressBar c = (UIProgressBar)base.CloneFor(g); c.onChange = new List<EventDelegate>(onChange); return c; }
}

public partial class UIGrid : MonoBehaviour { }

public partial class UIScrollView : MonoBehaviour
{
    Vector3 start; bool started;
    void Awake() { start = transform.localPosition; started = true; }
    // Scrolls back to where the content began.
    public void ResetPosition() { if (started) transform.localPosition = start; }
}

public partial class UIStretch : MonoBehaviour
{
    public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight, FillKeepingRatio, FitInternalKeepingRatio }
    public Style style = Style.None;
    public Vector2 relativeSize = Vector2.one;
    public Vector2 borderPadding = Vector2.zero;
    // Stretches the widget on this object over the screen (in the root's virtual pixels) times relativeSize.
    void Update()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (style == Style.None || w == null) return;
        UIRoot root = GetComponentInParent<UIRoot>();
        float h = root != null ? root.activeHeight : Screen.height, wd = h * Screen.width / Screen.height;
        if (style == Style.Horizontal || style == Style.Both) w.width = Mathf.RoundToInt(wd * relativeSize.x - borderPadding.x * 2);
        if (style == Style.Vertical || style == Style.Both) w.height = Mathf.RoundToInt(h * relativeSize.y - borderPadding.y * 2);
        // FillKeepingRatio and FitInternalKeepingRatio change nothing in this stub, whereas NGUI's
        // UIStretch scales the widget to cover, or to fit inside, the screen while keeping its
        // starting aspect ratio.
        if (style == Style.BasedOnHeight) { w.height = Mathf.RoundToInt(h * relativeSize.y); w.width = Mathf.RoundToInt(h * relativeSize.x); }
    }
}

public static partial class NGUIDebug
{
    public static void Log(params object[] objs) => Debug.Log(string.Join(", ", objs.Select(o => o?.ToString() ?? "null")));
}
