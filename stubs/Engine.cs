// Stand-in for the Unity engine's player loop and scene loading (UnityEngine): the host-facing
// driver that builds scenes, plays frames and feeds input. Written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int lastFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static int pendingLoad = -1;
        static bool buildMode;
        static int frame;
        static long nextSeq;
        internal static int activeScene = -1;

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        public static void LoadFirstScene(int buildIndex) { Load(buildIndex); }

        // go and its descendants leave the scene for good: no lookup, Update, physics or raycast,
        // never awoken. Instantiate of it makes an in-scene copy.
        public static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
        }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(InScene).ToList(); } }

        public static void MoveMouse(Vector3 screenPoint) { Input.pendingMouse = screenPoint; }

        public static void Press() { Input.pendingDown = true; Input.pendingHeld = true; }

        public static void Release() { Input.pendingUp = true; Input.pendingHeld = false; }

        // Plays one frame. Exceptions from scripts propagate; the rest of that frame is then skipped.
        public static void Frame()
        {
            frame++;
            // Each frame advances by a fixed 1/60 second times timeScale, however much real time
            // has passed, while Unity measures the real frame time.
            Time.frameDelta = Time.FrameSeconds * Time.timeScale;
            Time.now += Time.frameDelta;
            Input.Latch();

            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.started || !mb.awoken || !Runs(mb)) continue;
                mb.started = true;
                Call(mb, "Start", null, null);
            }

            Physics.Step(Time.frameDelta);

            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                if (mb.started && Runs(mb)) Call(mb, "Update", null, null);

            foreach (Routine r in routines.ToArray())
            {
                // Coroutines stop here only once their owner is destroyed; in Unity they also stop
                // when the owner's GameObject is deactivated.
                if (r.owner.IsDestroyed) { routines.Remove(r); continue; }
                if (r.lastFrame == frame || Time.now < r.resumeAt - 1e-6) continue;
                Step(r);
            }

            ProcessDestroys();

            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                Load(index);
            }
        }

        // A "program restart" for tests: everything goes (objects compare to null afterwards) and
        // PlayerPrefs are read from the file again on next access. Registered scenes stay.
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            routines.Clear();
            pendingDestroy.Clear();
            pendingLoad = -1;
            buildMode = false;
            activeScene = -1;
            frame = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Unload();
            EventSystem.current = null;
        }

        public static void Quit() { PlayerPrefs.Write(); }

        // ---- internals used by the rest of the stand-in ----

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.IsDestroyed && mb.enabled && mb.gameObject.activeInHierarchy && InScene(mb.gameObject);
        }

        internal static bool InScene(GameObject go)
        {
            if (go.destroyed) return false;
            for (Transform t = go.transform; t is not null; t = t.parentT)
                if (t.gameObject.prefab) return false;
            return true;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            c.seq = nextSeq++;
            go.components.Add(c);
            components.Add(c);
        }

        // Public array and List fields of scripts start empty, not null (as after Unity's deserialisation).
        internal static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null) continue;
                    if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1)
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        // Awake for every not yet awoken script in go's subtree that is active in hierarchy, in
        // creation order. Deferred while a scene builder runs; never for prefabs.
        internal static void AwakeSubtree(GameObject go)
        {
            if (buildMode || !InScene(go)) return;
            var found = new List<MonoBehaviour>();
            Collect(go.transform, found);
            AwakeAll(found.OrderBy(mb => mb.seq));
        }

        static void Collect(Transform t, List<MonoBehaviour> found)
        {
            found.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        static void AwakeAll(IEnumerable<MonoBehaviour> candidates)
        {
            foreach (MonoBehaviour mb in candidates.ToArray())
            {
                if (mb.awoken || mb.IsDestroyed || !mb.gameObject.activeInHierarchy || !InScene(mb.gameObject)) continue;
                mb.awoken = true;
                // Only Awake is sent; unlike Unity, the stub never follows it with OnEnable.
                Call(mb, "Awake", null, null);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            if (methods.TryGetValue((type, name, argType), out MethodInfo m)) return m;
            Type[] args = argType == null ? Type.EmptyTypes : new[] { argType };
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            methods[(type, name, argType)] = m;
            return m;
        }

        internal static void Call(Component target, string name, object arg, Type argType)
        {
            MethodInfo m = FindMethod(target.GetType(), name, argType);
            if (m == null) return;
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, argType == null ? null : new[] { arg }, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.lastFrame = frame;
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            // Any yielded value other than WaitForSeconds resumes on the next frame, so a yielded
            // IEnumerator is not run as a nested coroutine the way Unity runs it.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.IsDestroyed || obj is Transform) return;
            pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            routines.RemoveAll(r => r.owner.IsDestroyed);
        }

        /// <summary>
        /// Destroying removes the object without sending OnDestroy, which Unity sends to the
        /// scripts of a destroyed object.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.IsDestroyed) return;
            if (o is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void RequestLoad(int buildIndex) { pendingLoad = buildIndex; }

        static void Load(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out Action build))
                throw new InvalidOperationException("No scene registered for build index " + buildIndex);
            ProcessDestroys();
            foreach (GameObject go in objects)
                if (go.transform.parentT is null && !go.persistent) MarkDestroyed(go);
            ProcessDestroys();
            // Unlike Unity, which writes PlayerPrefs on Save and when the application quits, the
            // stub also writes them at every scene load.
            PlayerPrefs.Write();
            activeScene = buildIndex;
            buildMode = true;
            try { build(); }
            finally { buildMode = false; }
            AwakeAll(components.OfType<MonoBehaviour>());
            ProcessDestroys();
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root is null) throw new ArgumentException("Instantiate: only a GameObject or a Component can be copied");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject copy = CloneTree(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            Func<object, object> remap = v => Remap(v, map);
            foreach (var (src, dst) in pairs)
            {
                // Every instance field of the script is copied, private ones included; Unity's
                // Instantiate copies only serialised fields and leaves the rest at their defaults.
                for (Type t = src.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(dst, remap(f.GetValue(src)));
                dst.CopyStubState(src, remap);
            }
            if (copy.activeInHierarchy) AwakeSubtree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, isStatic = src.isStatic };
            go.active = src.active;
            Transform t = go.transform;
            if (parent is not null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.eulerAngles = src.transform.eulerAngles;
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        // References into the original hierarchy go to the copy; arrays and Lists are copied.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
            if (v is Array a && a.Rank == 1)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }
    }
}
