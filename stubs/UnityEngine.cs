// Stand-in for the Unity engine (UnityEngine), not the engine itself: only the members that the
// game's scripts call, written from how they use them, plus the host side (marked so below) with
// which the example and the tests build scenes, run frames and deliver physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object, GameObject, Component and Transform imitate UnityEngine's scene types with fewer
    /// messages and a flat position model; Engine drives them and has no Unity counterpart.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object tests false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.doomed.Add((obj, Engine.now + t));

        public static T FindObjectOfType<T>() where T : class =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        // Host side: a scene builds its objects with this.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake on the new component inside AddComponent; this stub calls no
            // Awake, and only Start runs, on the next frame.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // An object made inactive stops the coroutines and Invoke timers of its behaviours and of
        // its children's.
        public void SetActive(bool value)
        {
            // Unity sends OnEnable or OnDisable to the behaviours when activity changes; this stub
            // sends neither.
            activeSelf = value;
            Engine.Prune();
        }

        // Host side: calls the method on each behaviour, with no argument where it takes none.
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// Unity treats a name containing '/' as a path through the hierarchy; this stub only
        /// compares whole names.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        // Looks at this object, then at its active children.
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf)
                .Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Position is a plain field here: moving a parent does not move its children, as it does
        /// in Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion localRotation;
        /// <summary>
        /// In Unity forward is derived from the rotation; here it is a stored vector that only
        /// LookAt changes.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public void LookAt(Transform target) => forward = (target.position - position).normalized;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the coroutine at once, up to its first yield.
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);

        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public void StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Start(this, Repeat(methodName, time, repeatRate), methodName);

        public void CancelInvoke(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.invoke == methodName);

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName, null);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Collider : Behaviour { }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 1, FreezeRotation = 2, FreezeAll = 3 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public RigidbodyConstraints constraints;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Texture : Object { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 0 ? new Vector3(x / magnitude, y / magnitude, z / magnitude) : this;

        public static float Magnitude(Vector3 vector) => vector.magnitude;

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        // Host side: what is saved.
        public static IReadOnlyDictionary<string, object> Saved => prefs;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) ? (int)v : defaultValue;

        public static void SetString(string key, string value) => prefs[key] = value;

        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) ? (string)v : defaultValue;

        internal static void Clear() => prefs.Clear();
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void OpenURL(string url) => Console.WriteLine("opening " + url);

        // The scene loads at the start of the next frame.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var operation = new AsyncOperation();
            Engine.loading = (index, operation);
            return operation;
        }
    }

    // Host side: the part of the engine that runs frames and loads scenes.
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string invoke;
            public double until;
            public AsyncOperation operation;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        internal static (int index, AsyncOperation operation)? loading;
        internal static double now;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        // Every object of the scene, inactive ones too.
        public static IReadOnlyList<GameObject> Objects => objects;

        // Registers the builder of a scene's build index.
        public static void AddScene(int index, Action build) => scenes[index] = build;

        // Forgets the scene, its timers and the saved prefs, and lets time run again.
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            loading = null;
            PlayerPrefs.Clear();
            Time.timeScale = 1f;
        }

        // One frame: a scene load asked for, Start of the newly active behaviours, Update, then
        // coroutines, Invoke timers and Destroy timers.
        public static void Tick(float seconds)
        {
            if (loading is { } load)
            {
                loading = null;
                foreach (var g in objects.ToList()) Remove(g);
                Application.loadedLevel = load.index;
                Console.WriteLine($"scene {load.index} loaded");
                scenes[load.index]();
                load.operation.isDone = true;
            }
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var b in Behaviours().Where(b => !b.started).ToList())
                if (Live(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            foreach (var b in Behaviours().ToList())
                if (Live(b)) Call(b, "Update", null);
            now += Time.deltaTime;
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && (r.operation?.isDone ?? now >= r.until - 1e-4)) Step(r);
            foreach (var d in doomed.Where(d => now >= d.at - 1e-4).ToList())
            {
                doomed.Remove(d);
                if (d.obj) Remove(d.obj);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(Live);

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static object Call(object target, string methodName, object value)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method is null) return null;
            return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Start(MonoBehaviour owner, IEnumerator steps, string invoke)
        {
            var r = new Routine { owner = owner, steps = steps, invoke = invoke };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.operation = r.steps.Current as AsyncOperation;
            r.until = now + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Prune() => routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);

        static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
            Prune();
        }
    }
}
