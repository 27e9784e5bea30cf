// Stand-in for the Unity engine's animation, sound, particles and rendering state (Animator, AnimatorStateInfo, AudioSource, AudioClip,
// ParticleSystem, Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, Material, Shader): everything runs by the game clock with
// nothing drawn or heard. An Animator's bool parameters drive the states of the same names; a clip plays for its length; audio files
// in Resources load as blank clips whose length comes from the file, images as blank textures or sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string tagName;
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsTag(string tag) => tagName == tag;
    }

    public partial class Animator : Behaviour
    {
        // The state the controller starts in (its bool reads true), each state's length in seconds, and the playback speed.
        public string state = "idle";
        public float length = 1f;
        public float speed = 1f;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string cur, pending;
        int curHash, pendingFrame;
        float enteredAt, startNorm, extra;
        bool ready;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }
        void Init() { if (ready) return; ready = true; bools.Clear(); bools[state] = true; Enter(state, StringToHash("Base Layer." + state), 0f); pending = null; }
        void OnDisable() => ready = false;
        internal override Component CloneFor(GameObject g) { Animator c = (Animator)base.CloneFor(g); c.bools = new Dictionary<string, bool>(); c.ready = false; return c; }
        void Enter(string name, int hash, float norm) { cur = name; curHash = hash; startNorm = norm; enteredAt = Time.time; extra = 0; }
        // A requested state is entered on the next frame (or by Update), as the engine moves between states after the scripts' Update.
        void Settle(bool now = false) { Init(); if (pending != null && (now || Time.frameCount > pendingFrame)) { string p = pending; pending = null; if (p != cur) Enter(p, StringToHash("Base Layer." + p), 0f); } }
        void Request(string name) { pending = name; pendingFrame = Time.frameCount; }

        public bool GetBool(string name) { Init(); return bools.TryGetValue(name, out bool v) && v; }
        // A bool set true moves to the state of that name; the current state's bool set false moves to another true bool's state or the start.
        public void SetBool(string name, bool value)
        {
            Init();
            bools[name] = value;
            if (value) Request(name);
            else if ((pending ?? cur) == name) Request(bools.Where(b => b.Value && b.Key != name).Select(b => b.Key).LastOrDefault() ?? state);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(stateNameHash, layer, normalizedTime, null);
        void Play(int hash, int layer, float normalizedTime, string name)
        {
            Init();
            pending = null;
            if (float.IsNegativeInfinity(normalizedTime) && hash == curHash) return;
            Enter(name, hash, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }
        public void Update(float deltaTime) { Settle(true); extra += deltaTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Settle();
            return new AnimatorStateInfo
            {
                tagName = cur, fullPathHash = curHash, shortNameHash = StringToHash(cur ?? ""), length = length, loop = true,
                normalizedTime = startNorm + (Time.time - enteredAt + extra) * speed / Math.Max(length, 1e-4f),
            };
        }
    }

    public sealed partial class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
        public float length { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public int samples => (int)(length * frequency);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };

        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterLoader() => Resources.RegisterMediaLoader((file, ext, type) =>
            audioExt.Contains(ext) && type.IsAssignableFrom(typeof(AudioClip)) ? FromFile(file, ext) : null);
        // A blank clip as long as the file says: a WAV header's data size over its byte rate, else the size at a typical bit rate;
        // an empty placeholder file lasts one second.
        internal static AudioClip FromFile(string file, string ext)
        {
            byte[] d = File.ReadAllBytes(file);
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = 1f };
            if (ext == ".wav" && d.Length >= 44 && d[0] == 'R' && d[8] == 'W')
            {
                clip.channels = BitConverter.ToInt16(d, 22); clip.frequency = BitConverter.ToInt32(d, 24);
                for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
                    if (d[i] == 'd' && d[i + 1] == 'a' && d[i + 2] == 't' && d[i + 3] == 'a') { clip.length = (float)BitConverter.ToInt32(d, i + 4) / Math.Max(1, BitConverter.ToInt32(d, 28)); break; }
            }
            else if (d.Length > 0) clip.length = d.Length * 8f / (ext == ".mp3" ? 128000f : 112000f);
            return clip;
        }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        float playStart = float.NaN, oneShotEnd = float.NegativeInfinity;
        AudioClip playing;
        float Span(AudioClip c) => c == null ? 0f : c.length / Math.Max(Math.Abs(pitch), 1e-4f);
        // Playing while active and enabled, and the clip (looping, or within its length) or a one-shot is still sounding.
        public bool isPlaying => isActiveAndEnabled &&
            ((!float.IsNaN(playStart) && playing != null && (loop || Time.time < playStart + Span(playing))) || Time.time < oneShotEnd);
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
        public void Play() { playing = clip; playStart = Time.time; }
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShotEnd = Math.Max(oneShotEnd, Time.time + Span(c)); }
        public void Stop() { playStart = float.NaN; oneShotEnd = float.NegativeInfinity; playing = null; }
    }

    public partial class ParticleSystem : Component
    {
        // How long a burst runs (seconds) and whether it loops.
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        float started = float.NaN;
        public bool isPlaying => !float.IsNaN(started) && gameObject.activeInHierarchy && (loop || Time.time < started + duration);
        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (!p.isPlaying) p.started = Time.time; }
    }

    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        int queue = -1;
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? "Material"; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; queue = source.queue; CopyTextures(source);
            colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats); offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        void CopyTextures(Material source) { textures = new Dictionary<string, Texture>(source.textures); }
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Texture GetTexture(string prop) => textures.TryGetValue(prop, out Texture t) ? t : null;
        public void SetTexture(string prop, Texture t) => textures[prop] = t;
        public Color GetColor(string prop) => colors.TryGetValue(prop, out Color c) ? c : Color.white;
        public void SetColor(string prop, Color c) => colors[prop] = c;
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 GetTextureOffset(string prop) => offsets.TryGetValue(prop, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string prop, Vector2 v) => offsets[prop] = v;
        // -1 means the shader's queue (Geometry, 2000).
        public int renderQueue { get => queue >= 0 ? queue : 2000; set => queue = value; }
    }

    public partial class Renderer : Component
    {
        Material[] shared;
        bool instanced;
        // A renderer without materials from its view gets one default material.
        public Material[] sharedMaterials { get => shared ??= new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } }; set { shared = value; instanced = false; } }
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
        // The renderer's own copies of its materials, made on first use.
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public Material material { get => materials.FirstOrDefault(); set => materials = new[] { value }; }
        internal override Component CloneFor(GameObject g) { Renderer r = (Renderer)base.CloneFor(g); r.instanced = false; return r; }
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    // Images in Resources load as blank textures of the size their header gives, or as sprites over the whole texture.
    static class ImageLoader
    {
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() => Resources.RegisterMediaLoader((file, ext, type) =>
        {
            if (!imageExt.Contains(ext)) return null;
            Texture2D tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
            tex.LoadImage(File.ReadAllBytes(file));
            if (type.IsAssignableFrom(typeof(Texture2D))) return tex;
            return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : null;
        });
    }
    public partial class SkinnedMeshRenderer : Renderer { }
}
