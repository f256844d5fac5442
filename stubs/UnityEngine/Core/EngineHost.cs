// Stand-in for the engine's player loop: scenes from registered builders, messages, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<int, (string name, Action builder)> builders = new Dictionary<int, (string, Action)>();
        static readonly SceneData ddol = new SceneData(-1, "DontDestroyOnLoad") { isLoaded = true };
        static readonly SceneData prefabs = new SceneData(-1, "Prefabs");
        static readonly List<Func<bool>> work = new List<Func<bool>>();
        static readonly List<Object> doomed = new List<Object>();
        static MainThreadContext context;
        static int inFlight, screenWidth = -1, screenHeight = -1;
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active, building;
        internal static int frame, suppress;

        public static float FrameTime = 1f / 30f;
        public static string ResourcesPath;
        public static int RequestsInFlight => Volatile.Read(ref inFlight);
        internal static void RequestStarted() => Interlocked.Increment(ref inFlight);
        internal static void RequestEnded() => Interlocked.Decrement(ref inFlight);

        public static void RegisterScene(int buildIndex, string name, Action builder) => builders[buildIndex] = (name, builder);

        public static GameObject CreatePrefab(string name)
        {
            var outer = building;
            building = prefabs;
            try { return new GameObject(name); }
            finally { building = outer; }
        }

        public static void Start(int buildIndex)
        {
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            work.Clear();
            doomed.Clear();
            SceneManager.Reset();
            foreach (var root in ddol.roots.ToArray()) DestroyNow(root);
            LoadNow(buildIndex, LoadSceneMode.Single);
        }

        public static void Frame()
        {
            context ??= new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            var wait = Stopwatch.StartNew();
            // The frame is held back, for up to 30 seconds, while requests are counted as in
            // flight, with posted callbacks run meanwhile; Unity never holds a frame back for
            // pending web requests.
            while (RequestsInFlight > 0 && wait.Elapsed.TotalSeconds < 30) { context.Pump(); Thread.Sleep(2); }
            frame++;
            foreach (var w in work.ToArray()) if (w()) work.Remove(w);
            // Time is advanced by the fixed FrameTime whatever real time the frame took, where
            // Unity advances it by the real frame duration.
            Time.Advance(FrameTime);
            var all = LoadedObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in all)
                if (b.enabledCalled && !b.started)
                {
                    b.started = true;
                    if (Messages.Send(b, "Start") is IEnumerator routine && b.enabledCalled) b.StartCoroutine(routine);
                }
            // Only Start, Update and LateUpdate are sent each frame; FixedUpdate, which Unity also
            // calls, is never sent here.
            foreach (var b in all) if (b.enabledCalled && b.started) Messages.Send(b, "Update");
            foreach (var b in all) if (b.enabledCalled && b.started) Messages.Send(b, "LateUpdate");
            // OnRectTransformDimensionsChange goes out only when the screen size changed since the
            // last frame, to every enabled behaviour on a RectTransform; Unity also sends it when
            // a rect changes size for other reasons.
            if (screenWidth >= 0 && (Screen.width != screenWidth || Screen.height != screenHeight))
                foreach (var b in all) if (b.enabledCalled && b.transform is RectTransform) Messages.Send(b, "OnRectTransformDimensionsChange");
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            // Coroutines resume after LateUpdate here, while Unity resumes those waiting on null
            // or WaitForSeconds after Update and before LateUpdate.
            Coroutines.StepAll();
            for (int round = 0; round < 10 && doomed.Count > 0; round++)
            {
                var due = doomed.ToList();
                doomed.Clear();
                foreach (var d in due) DestroyNow(d);
            }
            context.Pump();
        }

        internal static void Load(int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (op == null) { work.Add(() => { LoadNow(index, mode); return true; }); return; }
            SceneData built = null;
            work.Add(() =>
            {
                if (built == null) { built = Build(index); op.progress = 0.9f; return built == null; }
                if (!op.allowSceneActivation) return false;
                Activate(built, mode);
                op.Finish();
                return true;
            });
        }

        static void LoadNow(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToArray()) UnloadNow(s);
            var built = Build(index);
            if (built != null) Activate(built, mode);
        }

        static SceneData Build(int index)
        {
            if (!builders.TryGetValue(index, out var b)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered"); return null; }
            var s = new SceneData(index, b.name);
            var outer = building;
            building = s;
            try { b.builder(); }
            finally { building = outer; }
            return s;
        }

        static void Activate(SceneData s, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var other in loaded.ToArray()) UnloadNow(other);
            loaded.Add(s);
            s.isLoaded = true;
            if (mode == LoadSceneMode.Single || active == null) active = s;
            Refresh(loaded.Append(ddol).SelectMany(x => x.roots).ToList());
            try { SceneManager.Loaded(s, mode); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static AsyncOperation Unload(SceneData s)
        {
            var op = new AsyncOperation();
            work.Add(() => { UnloadNow(s); op.Finish(); return true; });
            return op;
        }

        static void UnloadNow(SceneData s)
        {
            if (!loaded.Contains(s)) return;
            foreach (var root in s.roots.ToArray()) DestroyNow(root);
            s.isLoaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault();
        }

        internal static IEnumerable<GameObject> LoadedObjects()
        {
            foreach (var s in loaded.Append(ddol).ToArray())
                foreach (var root in s.roots.ToArray())
                    foreach (var g in Subtree(root)) yield return g;
        }

        static IEnumerable<GameObject> Subtree(GameObject g) => new[] { g }.Concat(g.tr.children.ToArray().SelectMany(c => Subtree(c.go)));

        internal static void Created(GameObject g)
        {
            g.home = building ?? active;
            g.home?.roots.Add(g);
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g == null) return;
            if (g.tr.parentTr != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.home?.roots.Remove(g);
            g.home = ddol;
            ddol.roots.Add(g);
            Refresh(g);
        }

        static bool Live(GameObject g) => building == null && !g.destroyed && g.activeInHierarchy && g.Root.home != null && g.Root.home.isLoaded;

        internal static void Refresh(GameObject root) => Refresh(new List<GameObject> { root });

        static void Refresh(List<GameObject> roots)
        {
            if (building != null || suppress > 0) return;
            var all = roots.SelectMany(Subtree).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in all)
                if (!b.awoken && !b.destroyed && Live(b.go))
                {
                    b.awoken = true;
                    if (b is MonoBehaviour) Messages.Send(b, "Awake");
                }
            foreach (var b in all)
            {
                bool want = !b.destroyed && b.awoken && b.enabled && Live(b.go);
                if (want != b.enabledCalled)
                {
                    b.enabledCalled = want;
                    if (b is MonoBehaviour) Messages.Send(b, want ? "OnEnable" : "OnDisable");
                }
                if (b is MonoBehaviour m && b.go != null && !b.go.activeInHierarchy) Coroutines.Stop(m, c => true);
            }
        }

        internal static void ScheduleDestroy(Object obj) => doomed.Add(obj);

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            var gos = obj is GameObject g ? Subtree(g).ToList() : new List<GameObject>();
            var parts = obj is Component c ? new List<Component> { c } : gos.SelectMany(x => x.components).ToList();
            foreach (var b in parts.OfType<Behaviour>())
                if (b.enabledCalled) { b.enabledCalled = false; if (b is MonoBehaviour) Messages.Send(b, "OnDisable"); }
            foreach (var b in parts.OfType<MonoBehaviour>())
            {
                if (b.awoken) Messages.Send(b, "OnDestroy");
                Coroutines.Stop(b, x => true);
            }
            if (obj is ScriptableObject) { Messages.Send(obj, "OnDisable"); Messages.Send(obj, "OnDestroy"); }
            foreach (var p in parts) p.destroyed = true;
            foreach (var x in gos) x.destroyed = true;
            obj.destroyed = true;
            if (obj is Component comp) comp.go.components.Remove(comp);
            else if (obj is GameObject root)
            {
                if (root.tr.parentTr != null) root.tr.parentTr.children.Remove(root.tr);
                else root.home?.roots.Remove(root);
            }
        }
    }
}
