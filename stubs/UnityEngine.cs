// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain replacement of the
// engine parts that the game's scripts call, so that they build and run in the console host of example/.
// It is not the engine: no rendering, no sound, colliders are axis-aligned boxes. Engine is the host's
// side: the objects, one frame at a time, the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>As in the engine, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);
        /// <summary>
        /// Only a GameObject can be kept here: a component throws an invalid cast, whereas Unity
        /// keeps the component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add((GameObject)target);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Copy(original, position, rotation);
        public static T[] FindObjectsOfType<T>() =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Activation only runs Awake on parts not yet awoken. Unlike Unity, no OnEnable or
            // OnDisable is called.
            Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once; WaitForSeconds resumes after that much game time, null the next frame.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
    }

    /// <summary>A child's position follows its parent's; rotation is the object's own.</summary>
    public class Transform : Component
    {
        internal Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent is null ? local : parent.position + local;
            set => local = parent is null ? value : value - parent.position;
        }

        /// <summary>x pitches down, y turns, as in the engine.</summary>
        public Vector3 forward
        {
            get
            {
                float x = rotation.eulerAngles.x * MathF.PI / 180, y = rotation.eulerAngles.y * MathF.PI / 180;
                return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
            }
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Attach(p);
            position = world;
        }

        internal void Attach(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);
    }

    /// <summary>A box collider: size around the object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public bool isTrigger;
    }

    public class Camera : Behaviour
    {
        /// <summary>Every point gives the camera's forward ray, which is the screen centre's.</summary>
        public Ray ScreenPointToRay(Vector2 position) => new Ray(transform.position, transform.forward);
    }

    public class Light : Behaviour { public float intensity; }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// Play only sets the flag. There is no sound, and no Stop to clear it.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1280 by 720, whereas Unity reports the real one, so the centre is
        /// always (640, 360).
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class RenderSettings { public static bool fog; }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    /// <summary>The host sets the mouse: pressed this frame, held, and where (in GUI coordinates).</summary>
    public static class Input
    {
        public static bool mouseDown, mouseHeld;
        public static Vector2 mousePosition;
        /// <summary>
        /// Only the left button can read as down, whereas Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    /// <summary>Kept in a file in the working directory, so a save outlives the program.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static void Write(string key, IConvertible value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
            // Each set rewrites the whole file at once, whereas Unity writes its prefs on quit or
            // on Save.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out string v) ? int.Parse(v) : 0;
        public static float GetFloat(string key) => Read().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Write(key, value);
        public static void SetFloat(string key, float value) => Write(key, value);
    }

    public enum SystemLanguage { English, Russian, Portuguese, German, Italian, Japanese, Unknown }

    public static class Application
    {
        static readonly string[] codes = { "en", "ru", "pt", "de", "it", "ja" };

        /// <summary>Follows the machine's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                int i = Array.IndexOf(codes, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                // Any other culture gives Unknown, though Unity's enum names many more languages.
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class GUIStyle { }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }

        /// <summary>The value under a held mouse inside the Rect, else the value given.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) =>
            Input.mouseHeld && position.Contains(Input.mousePosition)
                ? leftValue + (rightValue - leftValue) * (Input.mousePosition.x - position.x) / position.width
                : value;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>The nearest enabled collider of an active object within the distance; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Engine.Colliders())
            {
                Vector3 min = c.transform.position - c.size * 0.5f, max = c.transform.position + c.size * 0.5f;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    inside &= origin[i] >= min[i] && origin[i] <= max[i];
                    if (dir[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    maxDistance = near;
                    hitInfo = new RaycastHit { point = origin + dir * near, collider = c };
                }
            }
            return hitInfo.collider is object;
        }
    }

    /// <summary>The host's side of the stand-in: the objects, one frame at a time, the scenes.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float time, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Action pendingScene;
        static bool loading;
        static int frame;

        /// <summary>Destroys every object and forgets the scenes and the time: a fresh start.</summary>
        public static void Reset()
        {
            Objects.ToList().ForEach(Kill);
            kept.Clear();
            destroyed.Clear();
            invokes.Clear();
            routines.Clear();
            touching.Clear();
            scenes.Clear();
            pendingScene = null;
            Time.time = 0;
        }

        /// <summary>One frame of the given length: a pending scene, Start, Update, triggers, Invokes, coroutines, OnGUI, then the Destroys.</summary>
        public static void Frame(float deltaTime)
        {
            if (pendingScene != null) Load();
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Objects made in a Start start in the same frame.
            for (List<Behaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
                foreach (Behaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (Behaviour b in Behaviours().Where(b => b.started)) Call(b, "Update");
            Triggers();
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (var r in routines.Where(r => r.frame < frame && r.time <= Time.time).ToList())
            {
                routines.Remove(r);
                if (Alive(r.owner)) Resume(r.owner, r.routine);
            }
            // OnGUI runs once per frame here, whereas Unity calls it for each GUI event, several
            // times a frame.
            foreach (Behaviour b in Behaviours()) Call(b, "OnGUI");
            destroyed.ToList().ForEach(Kill);
            destroyed.Clear();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // A yielded IEnumerator is not run as a nested coroutine as in Unity. Like any value
            // other than WaitForSeconds, it just resumes next frame.
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        static bool Alive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        static List<Behaviour> Behaviours() => Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled).ToList();

        internal static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

        static void Call(Component target, string name, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), name), out MethodInfo method))
                methods[(target.GetType(), name)] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A disabled behaviour gets no call at all, OnTriggerEnter included, which Unity still
            // sends to disabled scripts.
            if (method != null && Alive(target) && (!(target is Behaviour b) || b.enabled))
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
        }

        /// <summary>Awake for the components of an active object that have had none, its children's too.</summary>
        internal static void Awaken(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            go.transform.children.ToList().ForEach(t => Awaken(t.gameObject));
        }

        /// <summary>OnTriggerEnter(other) on a trigger's object when another collider starts to overlap it.</summary>
        static void Triggers()
        {
            List<Collider> colliders = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Only OnTriggerEnter is sent, with no Stay or Exit, and unlike Unity no Rigidbody is
            // needed.
            foreach (Collider t in colliders.Where(c => c.isTrigger))
                foreach (Collider c in colliders.Where(c => c.gameObject != t.gameObject && Overlap(t, c)))
                {
                    now.Add((t, c));
                    if (!touching.Contains((t, c)))
                        t.gameObject.components.ToList().ForEach(b => Call(b, "OnTriggerEnter", c));
                }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        static void Kill(GameObject go)
        {
            go.transform.children.ToList().ForEach(t => Kill(t.gameObject));
            go.transform.Attach(null);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            Objects.Remove(go);
        }

        /// <summary>Destroys what is not kept and builds the scene; Awake follows for all that it holds.</summary>
        static void Load()
        {
            Objects.Where(o => !kept.Contains(Root(o))).ToList().ForEach(Kill);
            loading = true;
            pendingScene();
            pendingScene = null;
            loading = false;
            Objects.Where(o => o.transform.parent is null).ToList().ForEach(Awaken);
        }

        static GameObject Root(GameObject go) => go.transform.parent is null ? go : Root(go.transform.parent.gameObject);

        /// <summary>Copies the hierarchy and its components' fields; references inside it point at the copy. The copy is active.</summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject Clone(GameObject o, Transform parent)
            {
                var c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
                c.transform.local = o.transform.local;
                c.transform.rotation = o.transform.rotation;
                c.transform.Attach(parent);
                map[o] = c;
                map[o.transform] = c.transform;
                foreach (Component k in o.components.Skip(1))
                {
                    var copy = (Component)Activator.CreateInstance(k.GetType());
                    copy.gameObject = c;
                    c.components.Add(copy);
                    map[k] = copy;
                }
                o.transform.children.ForEach(t => Clone(t.gameObject, c.transform));
                return c;
            }
            object Remap(object v)
            {
                if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
                if (!(v is Array a)) return v;
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i)), i);
                return b;
            }

            GameObject root = Clone(original, null);
            // Every field is copied, private ones too, whereas Unity's Instantiate copies only
            // serialized fields.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key)));
            root.transform.position = position;
            root.transform.rotation = rotation;
            root.SetActive(true);
            return root;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host's: a scene's builder, by name; the build index is the order of registration.</summary>
        public static void Register(string name, Action build) => Engine.scenes.Add((name, build));

        /// <summary>The scene is built before the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = Engine.scenes[sceneBuildIndex].build;
        /// <summary>
        /// An unknown name throws from First, whereas Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = Engine.scenes.First(s => s.name == sceneName).build;
    }
}
