// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, Component,
// MonoBehaviour, Transform), camera, renderers, audio, particles, Time, Input and PlayerPrefs.
// Written for this project from what its scripts call; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDestroyed { get { return destroyed; } }

        static bool IsNull(Object o) { return o is null || o.IsDestroyed; }

        // Like Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other == null ? IsDestroyed : ReferenceEquals(this, other); }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            Transform t = go.transform;
            while (t.parentT is not null) t = t.parentT;
            t.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, position, rotation);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return Engine.objects.Where(go => Engine.InScene(go) && go.activeInHierarchy).Cast<T>().ToArray();
            return Engine.components.OfType<T>()
                .Where(c => { var go = (c as Component).gameObject; return !(c as Component).IsDestroyed && Engine.InScene(go) && go.activeInHierarchy; })
                .ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, persistent, active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = new Transform();
            Engine.Attach(this, transform);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool isStatic { get; set; }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Unlike Unity, toggling active sends neither OnEnable nor OnDisable; activation only
            // runs Awake calls that are still pending.
            if (value && activeInHierarchy) Engine.AwakeSubtree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Engine.InitSerializedFields(c);
            Engine.Attach(this, c);
            if (activeInHierarchy) Engine.AwakeSubtree(this);
            return c;
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.IsDestroyed && Engine.FindMethod(c.GetType(), methodName, null) != null)
                {
                    received = true;
                    Engine.Call(c, methodName, null, null);
                }
            }
            if (!received) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
        }

        // "A/B/C": an active object named A anywhere in the scene, then its active child B, then C.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.name != parts[0] || !Engine.InScene(go) || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t is not null; i++)
                    t = t.children.FirstOrDefault(ch => ch.gameObject.name == parts[i] && ch.gameObject.activeInHierarchy && !ch.IsDestroyed);
                if (t is not null) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, while Unity throws a
            // UnityException for a tag missing from its tag list.
            return Engine.objects.FirstOrDefault(go => go.tag == tag && Engine.InScene(go) && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(go => go.tag == tag && Engine.InScene(go) && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal long seq;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        internal override bool IsDestroyed { get { return destroyed || (owner is not null && owner.destroyed); } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        // Instantiate: copies the stand-in's own state of a component (script fields are copied by reflection).
        internal virtual void CopyStubState(Component src, Func<object, object> remap) { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            enabled = ((Behaviour)src).enabled;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing and starts even on an inactive GameObject; Unity's StartCoroutine
        /// returns a Coroutine and refuses, with an error, on an inactive object.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        /// <summary>
        /// Writes to standard error instead of Unity's console log.
        /// </summary>
        public static void print(object message) { Console.Error.WriteLine(message); }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        // Rotation is kept as raw euler angles and does not carry to children.
        public Vector3 eulerAngles { get; set; }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        internal Vector3 lossyScale
        {
            get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT is null) { localPosition = value; return; }
                Vector3 d = value - parentT.position, s = parentT.lossyScale;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (ReferenceEquals(value, parentT)) return;
                for (Transform p = value; p is not null; p = p.parentT)
                    if (ReferenceEquals(p, this)) throw new InvalidOperationException("A transform cannot be parented under itself or its child");
                Vector3 world = position;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = world;
                if (gameObject.activeInHierarchy) Engine.AwakeSubtree(gameObject);
            }
        }


        // World-space translation.
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

        /// <summary>
        /// The angles are simply added to the stored euler angles; Unity's Rotate defaults to the
        /// object's local space and composes rotations as quaternions.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles += new Vector3(xAngle, yAngle, zAngle); }

        public void Rotate(Vector3 eulers) { eulerAngles += eulers; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        // Fixed stand-in screen: a 480 x 800 portrait phone.
        public int pixelWidth { get { return 480; } }
        public int pixelHeight { get { return 800; } }
        float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>
        /// The camera is treated as orthographic, unrotated and looking along +z, whereas Unity's
        /// version also handles perspective cameras and camera rotation. Example: with
        /// orthographicSize 5 and aspect 0.6, the screen point (480, 800) gives an offset of (3, 5)
        /// from the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            float x = (pos.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect;
            float y = (pos.y / pixelHeight - 0.5f) * 2 * orthographicSize;
            return new Ray(new Vector3(c.x + x, c.y + y, c.z), Vector3.forward);
        }

        /// <summary>
        /// Uses the same orthographic, unrotated model, and the returned z is only the z difference
        /// from the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float sx = ((position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth;
            float sy = ((position.y - c.y) / (2 * orthographicSize) + 0.5f) * pixelHeight;
            return new Vector3(sx, sy, position.z - c.z);
        }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            base.CopyStubState(src, remap);
            orthographicSize = ((Camera)src).orthographicSize;
        }
    }

    public class Material : Object
    {
        internal Material() { name = "Material"; }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; } = true;

        public Material material { get { return mat ?? (mat = new Material()); } }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            Renderer r = (Renderer)src;
            enabled = r.enabled;
            if (r.mat is not null) mat = new Material { name = r.mat.name, color = r.mat.color };
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        double born = Time.now;

        public float duration { get; set; } = 1;

        /// <summary>
        /// True only for duration seconds after the component was created or copied, with no
        /// particles, looping or emission considered, unlike Unity's IsAlive.
        /// </summary>
        public bool IsAlive() { return Time.now - born < duration; }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            duration = ((ParticleSystem)src).duration;
            born = Time.now;
        }
    }

    // A clip is its name.
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true from here on, since the stub has no Stop and clips never finish; in
        /// Unity a non-looping clip stops playing at its end.
        /// </summary>
        public void Play() { isPlaying = true; }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            base.CopyStubState(src, remap);
            AudioSource a = (AudioSource)src;
            clip = a.clip;
            loop = a.loop;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns nothing, where Unity's version returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static double now;
        internal static float frameDelta = FrameSeconds;

        public static float deltaTime { get { return frameDelta; } }
        public static float timeScale { get; set; } = 1;
        public static float time { get { return (float)now; } }

        internal static void Reset()
        {
            now = 0;
            timeScale = 1;
            frameDelta = FrameSeconds;
        }
    }

    // Mouse state, set by the host through Engine.MoveMouse/Press/Release and latched each frame.
    public static class Input
    {
        internal static Vector3 mouse, pendingMouse;
        internal static bool held, down, up, pendingHeld, pendingDown, pendingUp;

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 exists, so other buttons always read false, while Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void Latch()
        {
            mouse = pendingMouse;
            held = pendingHeld;
            down = pendingDown;
            up = pendingUp;
            pendingDown = pendingUp = false;
        }

        internal static void Reset()
        {
            mouse = pendingMouse = Vector3.zero;
            held = down = up = pendingHeld = pendingDown = pendingUp = false;
        }
    }

    // Ints and strings kept in memory, loaded lazily from the file named by PLAYERPREFS_PATH
    // (default "PlayerPrefs.txt"). File format: one entry a line, "key<TAB>i|s<TAB>value", with
    // backslash, tab, CR and LF escaped in key and value.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
            }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null) prefs = Load();
                return prefs;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static void Save() { Write(); }

        internal static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs.OrderBy(kv => kv.Key, StringComparer.Ordinal))
            {
                bool isInt = kv.Value is int;
                string value = isInt ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(Escape(kv.Key)).Append('\t').Append(isInt ? 'i' : 's').Append('\t').Append(Escape(value)).Append('\n');
            }
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        // Forget the in-memory values; they are read from the file again on next access.
        internal static void Unload() { prefs = null; }

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return d;
            foreach (string line in File.ReadAllText(path).Split('\n'))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string key = Unescape(f[0]), value = Unescape(f[2]);
                if (f[1] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) d[key] = i;
                else if (f[1] == "s") d[key] = value;
            }
            return d;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
