// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.AI), which is not rebuilt:
// only the members that the scripts in src/ call, plus Engine, the host's part of running them one
// frame at a time. Nothing is rendered, simulated or path-found.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// Marks the object destroyed at once, so it tests false and leaves the scene in the same
        /// frame, unlike Unity, which destroys it after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.DestroyLater(obj, t);
        }

        /// <summary>
        /// Only a GameObject original works here, and its components are copied member by member,
        /// so their reference fields stay shared with the original; Unity also accepts a component
        /// original and clones by serializing it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.components.Clear();
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneComponents().OfType<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.SceneComponents().Where(type.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            if (!components.Contains(typeof(RectTransform)))
            {
                AddComponent<Transform>();
            }
            foreach (var type in components)
            {
                AddComponent(type);
            }
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;
        public Transform transform => GetComponent<Transform>();

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The new component is not woken here: its Awake runs at the next Engine.Step, whereas
        /// Unity calls Awake inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            float left = -pivot.x * sizeDelta.x, bottom = -pivot.y * sizeDelta.y;
            float right = left + sizeDelta.x, top = bottom + sizeDelta.y;
            fourCornersArray[0] = new Vector3(left, bottom, 0);
            fourCornersArray[1] = new Vector3(left, top, 0);
            fourCornersArray[2] = new Vector3(right, top, 0);
            fourCornersArray[3] = new Vector3(right, bottom, 0);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, and reseeded so by Engine.Reset, so the draws repeat from run to run,
        /// unlike Unity, whose generator gets a different seed at each start.
        /// </summary>
        internal static System.Random source = new System.Random(0);

        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory and are never written out, unlike Unity, which
        /// saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key) => values.TryGetValue(key, out var v) ? v as string ?? "" : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// No scene or page can be shown here: every scene and address asked for is added to requested,
    /// in order (a scene index as its number).
    /// </summary>
    public static class Application
    {
        public static readonly List<string> requested = new List<string>();
        public static int loadedLevel;

        public static void LoadLevel(string name) => requested.Add(name);
        public static void LoadLevel(int index) => requested.Add(index.ToString());
        public static void OpenURL(string url) => requested.Add(url);
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) =>
            Engine.assets.TryGetValue(path, out var asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    public class Animation : Behaviour
    {
        public string crossFaded;

        public void CrossFade(string animation, float fadeLength)
        {
            crossFaded = animation;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public enum KeyCode { None, Escape }

    /// <summary>
    /// Does nothing here; in Unity, adding a component that carries this attribute also adds the
    /// required component.
    /// </summary>
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// The engine's own part, called by the host: Step runs one frame, Reset clears everything
    /// between runs, AddAsset fills the table that Resources.Load serves.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<Object, double> pendingDestroys = new Dictionary<Object, double>();
        static double now;

        /// <summary>An asset is not a scene object: it gets no frames and Find does not see it.</summary>
        public static void AddAsset(string path, GameObject asset)
        {
            scene.Remove(asset);
            assets[path] = asset;
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.started && b.enabled).ToList())
            {
                if (b && b.gameObject.activeSelf)
                {
                    Call(b, "Update");
                }
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeSelf)
                {
                    coroutines.Remove(c);
                }
                else if (c.due <= now)
                {
                    coroutines.Remove(c);
                    Run(c.owner, c.routine);
                }
            }
            foreach (var pending in pendingDestroys.Where(p => p.Value <= now).ToList())
            {
                DestroyNow(pending.Key);
            }
        }

        public static void Reset()
        {
            scene.Clear();
            assets.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            PlayerPrefs.DeleteAll();
            Application.requested.Clear();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            now = 0;
            Random.source = new System.Random(0);
            ControlFreak2.CF2Input.heldKeys.Clear();
            Advertisements.Advertisement.shown.Clear();
        }

        internal static IEnumerable<GameObject> ActiveObjects() => scene.Where(g => g.activeSelf);

        internal static IEnumerable<Component> SceneComponents() => ActiveObjects().SelectMany(g => g.components);

        static IEnumerable<MonoBehaviour> Behaviours() => SceneComponents().OfType<MonoBehaviour>();

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine, routine.Current is WaitForSeconds wait ? now + wait.seconds : now));
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            double due = now + delay;
            if (!pendingDestroys.TryGetValue(obj, out var earlier) || due < earlier)
            {
                pendingDestroys[obj] = due;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            pendingDestroys.Remove(obj);
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                scene.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        public Vector3 destination;

        /// <summary>
        /// Always returns true, and the agent never moves its transform, unlike Unity, where the
        /// agent walks toward the destination and false comes back when the request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
