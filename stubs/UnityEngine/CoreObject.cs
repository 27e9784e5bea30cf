// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform, Behaviour, MonoBehaviour,
// ScriptableObject): a plain in-memory scene of objects with their components, driven by the frame loop in CoreLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        string _name;
        internal bool destroyed;
        static int nextId;
        readonly int id = ++nextId;
        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            // When t is 0 and no frame is running, this stub destroys the object at once, unlike
            // Unity, whose Destroy always waits until after the current Update loop before the
            // object is gone.
            if (t > 0 || EngineLoop.InFrame) EngineLoop.DestroyLater(obj, t); else DestroyImmediate(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform tr) tr.gameObject.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For an object that has a parent, this stub marks its root to survive, unlike Unity,
            // whose DontDestroyOnLoad works only on root GameObjects and warns for any other.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// The search looks only at components on live, active objects, so asking for GameObject or
        /// ScriptableObject finds nothing here, unlike Unity, which also returns loaded GameObjects
        /// and ScriptableObjects of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray<Object>();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldStays) where T : Object
        {
            T o = Instantiate(original);
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            go?.transform.SetParent(parent, worldStays);
            return o;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T o = Instantiate(original);
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.CloneTree(null);
            if (original is Component c)
            {
                GameObject copy = c.gameObject.CloneTree(null);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            Object o = (Object)original.MemberwiseClone();
            o.name = original.name + "(Clone)";
            return o;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, dontDestroy;
        bool active = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true) { foreach (Type t in types) AddComponent(t); }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform(); transform.gameObject = this;
            components.Add(transform);
            if (inScene) live.Add(this);
        }
                public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (inScene && was != activeInHierarchy) OnHierarchyActiveChanged(!was);
        }
        internal void OnHierarchyActiveChanged(bool nowActive)
        {
            foreach (GameObject g in SelfAndDescendants().ToList())
            {
                if (g != this && !g.active) continue;
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour b)
                    {
                        if (nowActive) { b.EnsureAwake(); if (b.enabled) b.Call("OnEnable"); }
                        else if (b.awoken && b.enabled) b.Call("OnDisable");
                    }
            }
        }
        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform ch in transform.children.ToList())
                foreach (GameObject g in ch.gameObject.SelfAndDescendants()) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform nt)
            {
                // A Transform kind (RectTransform) takes the place of the object's Transform.
                nt.CopyLocal(transform);
                foreach (Transform ch in transform.children.ToList()) ch.SetParentRaw(nt);
                Transform p = transform.parent; transform.SetParentRaw(null); nt.SetParentRaw(p);
                components[0] = transform = nt;
                return nt;
            }
            components.Add(c);
            if (inScene && activeInHierarchy && c is Behaviour b) { b.EnsureAwake(); if (b.enabled && !b.destroyed) b.Call("OnEnable"); }
            return c;
        }
        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b && b.awoken && inScene) { if (b.enabled && activeInHierarchy) b.Call("OnDisable"); b.Call("OnDestroy"); }
            c.destroyed = true;
            components.Remove(c);
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>() { for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }

        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb) found |= mb.Call(method, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and a missing receiver is never reported, unlike
            // Unity, which logs an error under RequireReceiver when no object in the hierarchy has
            // the method.
            foreach (GameObject g in SelfAndDescendants().ToList()) g.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in live)
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform; int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.parent; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!path.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => live.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        internal void DestroyNow()
        {
            foreach (GameObject g in SelfAndDescendants().ToList().AsEnumerable().Reverse())
            {
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour b && b.awoken && g.inScene)
                    {
                        if (b.enabled && g.activeInHierarchy) b.Call("OnDisable");
                        b.Call("OnDestroy");
                    }
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
                live.Remove(g);
            }
            transform.SetParent(null, false);
        }

        // Copies this object and its children: components are shallow copies whose references into the copied tree are re-pointed.
        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneNode(parent, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Repoint(c, map);
            copy.name = name + "(Clone)";
            if (copy.activeInHierarchy) copy.OnHierarchyActiveChanged(true);
            return copy;
        }
        GameObject CloneNode(Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(name, true) { active = active, tag = tag, layer = layer };
            if (transform.GetType() != typeof(Transform))
            {
                g.AddComponent(transform.GetType());
                for (Type t = transform.GetType(); t != typeof(Transform); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(g.transform, f.GetValue(transform));
            }
            map[this] = g; map[transform] = g.transform;
            g.transform.CopyLocal(transform);
            if (parent != null) g.transform.SetParentRaw(parent);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component cc = c.CloneFor(g);
                g.components.Add(cc); map[c] = cc;
            }
            foreach (Transform ch in transform.children) ch.gameObject.CloneNode(g.transform, map);
            return g;
        }
        static void Repoint(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v != null && !(v is string) && map.TryGetValue(v, out object nv)) f.SetValue(c, nv);
                }
        }
    }

    public partial class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject != null ? gameObject.name : base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, o);
        // As the engine copies serialized state only: a serialized collection is copied, any other collection or delegate
        // starts as a fresh instance has it.
        internal virtual Component CloneFor(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is Behaviour b) b.ResetRuntimeState();
            Component fresh = null;
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (f.IsInitOnly || v == null || v is string || v is Object || !(v is IEnumerable || v is Delegate)) continue;
                    bool serialized = !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !(v is Delegate);
                    // Only collections are copied, and only one level deep, while other reference
                    // fields stay shared with the source, unlike Unity, which deep-copies
                    // serializable class fields. A private field that is not serialized keeps the
                    // source's value here unless it holds a collection or delegate, whereas Unity
                    // leaves such fields at their initial values.
                    if (serialized) f.SetValue(c, v is Array a ? a.Clone() : Activator.CreateInstance(v.GetType(), v));
                    else f.SetValue(c, f.GetValue(fresh ??= (Component)Activator.CreateInstance(GetType(), true)));
                }
            return c;
        }
    }

    public partial class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.inScene && gameObject.activeInHierarchy && awoken) Call(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
        internal virtual void ResetRuntimeState() { awoken = false; started = false; }
        internal void EnsureAwake() { if (awoken) return; awoken = true; Call("Awake"); }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo[] m)) return m;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == mi.GetBaseDefinition())));
                return methods[(type, name)] = list.ToArray();
            }
        }
        // Calls the named message method (private ones too), as the engine does; returns whether it exists.
        internal bool Call(string method, object arg = null)
        {
            MethodInfo[] ms = Find(GetType(), method);
            if (ms.Length == 0) return false;
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) };
            try
            {
                object r = m.Invoke(this, args);
                if (r is IEnumerator e && this is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal readonly List<(string method, float at, float repeat)> invokes = new List<(string, float, float)>();
        internal override void ResetRuntimeState() { base.ResetRuntimeState(); }
        internal override Component CloneFor(GameObject g)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneFor(g);
            typeof(MonoBehaviour).GetField(nameof(routines), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, new List<Coroutine>());
            typeof(MonoBehaviour).GetField(nameof(invokes), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, new List<(string, float, float)>());
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(routine, this, null);
            routines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Find(GetType(), methodName).FirstOrDefault();
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            Coroutine co = new Coroutine(e, this, methodName);
            routines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.Where(c => c.MethodName == methodName).ToList()) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToList()) c.Stop(); }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);

        internal void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.at > Time.time) continue;
                if (inv.repeat >= 0) invokes[i] = (inv.method, inv.at + Math.Max(inv.repeat, 1e-4f), inv.repeat); else invokes.RemoveAt(i--);
                Call(inv.method);
            }
        }
    }

    public partial class ScriptableObject : Object
    {
    }

    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// On a root object this does nothing, unlike Unity, where the sibling index of a root sets
        /// its place among the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int i) { if (_parent == null) return; _parent.children.Remove(this); _parent.children.Insert(Mathf.Clamp(i, 0, _parent.children.Count), this); }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                position = wp; rotation = wr; localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            if (gameObject.inScene && was != gameObject.activeInHierarchy) gameObject.OnHierarchyActiveChanged(!was);
        }
        internal void SetParentRaw(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }
        internal void CopyLocal(Transform o) { localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale; }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = FromTo(Vector3.up, value); }
        public Vector3 forward => rotation * Vector3.forward;
        static Quaternion FromTo(Vector3 a, Vector3 b)
        {
            Vector3 axis = Vector3.Cross(a, b);
            Vector3 side = Mathf.Abs(a.x) < 0.9f ? Vector3.Cross(a, Vector3.right) : Vector3.Cross(a, Vector3.up);
            return axis.sqrMagnitude < 1e-10f ? (Vector3.Dot(a, b) > 0 ? Quaternion.identity : Quaternion.AngleAxis(180, side)) : Quaternion.AngleAxis(Vector3.Angle(a, b), axis);
        }

        /// <summary>
        /// World space is built from world rotation times lossy scale, so skew from non-uniform
        /// scale under rotated parents is lost, unlike Unity, which applies the full local-to-world
        /// matrix.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Translate(Vector3 t, Space space) => position += space == Space.World ? t : TransformDirection(t);
        public void LookAt(Vector3 target)
        {
            Vector3 d = (target - position).normalized;
            // Only forward is aimed at the target, and the roll around it is whatever the shortest
            // turn from Vector3.forward gives, unlike Unity's LookAt, which also keeps the
            // object's up toward Vector3.up.
            if (d.sqrMagnitude > 0) rotation = FromTo(Vector3.forward, d);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public enum Space { World, Self }
}
