// Stand-in for the Unity engine's scene management (SceneManager, Scene, LoadSceneMode, Application.LoadLevelAsync): there are no scene
// files; a load registers the scene and completes on the next frame, root objects made while it completes
// belong to it, a Single load first destroys every root object not kept by DontDestroyOnLoad, and an unload destroys the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        internal int id;
        internal SceneManager.Record Rec { get { int h = id; return SceneManager.scenes.FirstOrDefault(r => r.handle == h); } }
        public string name => Rec?.name;
        public override bool Equals(object o) => o is Scene s && s.id == id;
        public override int GetHashCode() => id;
    }

    public static partial class SceneManager
    {
        internal class Record { public string name; public int handle; public bool loaded; public readonly List<GameObject> roots = new List<GameObject>(); }
        internal static readonly List<Record> scenes = new List<Record>();
        static int nextHandle;
        static Record active;
        static Record Active => active ??= NewRecord("Main", true);
        static Record NewRecord(string name, bool loaded) { var r = new Record { name = name, handle = ++nextHandle, loaded = loaded }; scenes.Add(r); return r; }


        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        // The scene loads on the next frame: a Single load first clears the other scenes' objects and becomes the active scene.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Action hook = null;
            hook = () => { EngineLoop.frameHooks.Remove(hook); Load(sceneName, mode); op.Complete(); };
            EngineLoop.frameHooks.Add(hook);
            return op;
        }
        static void Load(string sceneName, LoadSceneMode mode)
        {
            Record old = Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in GameObject.live.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) Object.DestroyImmediate(g);
                foreach (Record r in scenes) r.loaded = false;
            }
            var before = new HashSet<GameObject>(GameObject.live);
            Record rec = NewRecord(sceneName, true);
            if (mode == LoadSceneMode.Single) active = rec;
            sceneLoaded?.Invoke(new Scene { id = rec.handle }, mode);
            rec.roots.AddRange(GameObject.live.Where(g => g.transform.parent == null && !before.Contains(g)));
            foreach (GameObject g in rec.roots) old.roots.Remove(g);
        }
        // Runs as each scene finishes loading; root objects made here belong to that scene.
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) => Unload(sceneName);
        static bool Unload(string sceneName)
        {
            _ = Active;
            Record rec = scenes.LastOrDefault(r => r.name == sceneName && r.loaded);
            if (rec == null || scenes.Count(r => r.loaded) < 2) { Debug.LogError("Scene '" + sceneName + "' cannot be unloaded"); return false; }
            rec.loaded = false;
            foreach (GameObject g in rec.roots.ToList()) if (g != null) Object.Destroy(g);
            rec.roots.Clear();
            if (active == rec) active = scenes.First(r => r.loaded);
            return true;
        }
    }
}

namespace UnityEngine
{
    public static partial class Application
    {
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName) => SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
    }
}
