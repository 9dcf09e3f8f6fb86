// Stands in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): a plain
// stand-in of the part of its API that the game's scripts call, with the meaning they rely on, so
// that they run without the engine. Host is the stand-in's own door for the program that does the
// engine's part (example/): it hands in the scenes, runs the frames and passes on the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Destroys a game object at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Any Object can be queued here, but the frame casts each due target to GameObject, so
            // destroying a component throws at that point; Unity removes just the component.
            Host.destroys.Add(new Host.Timer { target = obj, time = t });
        }

        /// <summary>
        /// The target is cast to GameObject, so passing a component throws here, whereas Unity
        /// keeps that component's game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so FindObjectsOfType<GameObject>() gives an empty
            // array, where Unity gives every active game object.
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// This gives the bare name; Unity's ToString adds the type in brackets, as in "clock
        /// (UnityEngine.AudioClip)", so printed sound lines read differently.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type type in components)
                if (type != typeof(RectTransform))
                    AddComponent(type);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Host.Activate(this, !was);
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            // The name is copied once, so renaming the game object later leaves its components'
            // names as they were; in Unity a component's name is always its game object's.
            component.name = name;
            components.Add(component);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Host.Added(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                if (transform.GetChild(i).gameObject.activeInHierarchy)
                    found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject Find(string name)
        {
            // Only whole names are compared; Unity's Find also follows a path such as
            // "Canvas/Panel".
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal bool awake;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy)
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method, private ones included, after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Timer { target = this, method = methodName, time = time });
        }

        /// <summary>Runs to the first yield now, then on later frames; it stops when its object goes inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.Resume(coroutine);
            return coroutine;
        }

        /// <summary>Calls the named method on every behaviour of this object and its active children.</summary>
        public void BroadcastMessage(string methodName)
        {
            Host.Broadcast(gameObject, methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>Translation only: a child's world position is its parent's plus its local position.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        /// <summary>Keeps the world position when the parent changes.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The size is used unscaled and rotation is ignored; Unity's bounds are the world box
        /// after the transform's scale and rotation.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    /// <summary>Looks along -x: world z is the viewport's x and world y its y, 20 units across.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// This takes the first enabled camera whatever its tag; Unity's Camera.main looks only at
        /// cameras tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(0.5f + d.z / 20f, 0.5f + d.y / 20f, -d.x);
        }
    }

    /// <summary>The sound device is not rebuilt: a sound played prints its clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop or Pause, since no clip length is played out; in
            // Unity it turns false when a non-looping clip ends.
            isPlaying = true;
            Debug.Log("Sound: " + clip);
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Debug.Log("Sound: " + clip + " (volume " + volumeScale + ")");
        }
    }

    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public override string ToString() { return $"({x:F1}, {y:F1})"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float length = d.magnitude;
            return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
        }

        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return $"({x:F1}, {y:F1}, {z:F1})"; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself is never returned, unlike Unity's float
        /// Range, which can return it; InitState also gives System.Random's sequence rather than
        /// Unity's.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive; }
    }

    public static class Time
    {
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Escape, R, Y }

    /// <summary>The host sets a key and the mouse for one frame.</summary>
    public static class Input
    {
        internal static string key;
        internal static bool mouseDown, mouseHeld, mouseUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(string name) { return key == name; }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }
        /// <summary>
        /// The button number is ignored, so every button reads the one mouse state the host sets,
        /// where Unity tracks each button apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetMouseButton(int button) { return mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return mouseUp; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>The folder named by the ARCHERY_DATA environment variable, else ~/.local/share/archery.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ARCHERY_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "archery");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This is a fixed value; Unity returns the identifier set in the player settings.
        /// </summary>
        public static string identifier { get { return "com.example.game"; } }
        /// <summary>
        /// This only prints; Unity opens the URL with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

        /// <summary>Sends OnApplicationQuit and ends the host's loop.</summary>
        public static void Quit()
        {
            if (Host.hasQuit)
                return;
            Host.hasQuit = true;
            Debug.Log("Quit");
            foreach (Behaviour behaviour in Host.Behaviours())
                if (behaviour.awake && behaviour.gameObject.activeInHierarchy)
                    Host.Send(behaviour, "OnApplicationQuit");
        }
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            /// <summary>
            /// Each type keeps its own dictionary, so one key can hold an int and a string at once;
            /// in Unity a key holds one value, and setting it with another type replaces it.
            /// </summary>
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Application.persistentDataPath + "/PlayerPrefs.json"; } }

        static Store Data
        {
            get { return store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), Host.json) : new Store(); }
        }

        internal static void Reload() { store = null; }

        static TValue Get<TValue>(Dictionary<string, TValue> values, string key, TValue defaultValue)
        {
            return values.TryGetValue(key, out TValue value) ? value : defaultValue;
        }

        static void Set<TValue>(Dictionary<string, TValue> values, string key, TValue value)
        {
            values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(Data.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
        public static void SetString(string key, string value) { Set(Data.strings, key, value); }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, Host.json)); }
    }

    /// <summary>Hands on to System.Text.Json, public fields included.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties and handles dictionaries, neither of
        /// which Unity's JsonUtility does.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Host.json); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Host.json); }
    }

    /// <summary>
    /// The stand-in's door for the host program. Start loads scene 0; each Frame runs Start where it is
    /// due, then the invokes, Update, the coroutines, and at its end the destroys, a scene load and
    /// the quit. A scene's builder fills the inspector fields; Awake and OnEnable follow it.
    /// </summary>
    public static class Host
    {
        internal class Timer
        {
            public Object target;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> invokes = new List<Timer>(), destroys = new List<Timer>();
        internal static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, Action build)[] scenes;
        static bool building;
        static int frameCount;
        internal static int sceneIndex, nextScene = -1;

        public static bool hasQuit { get; internal set; }

        /// <summary>Messages that threw, as the engine's console would log them.</summary>
        public static int errors { get; private set; }

        internal static string[] SceneNames { get { return scenes.Select(s => s.name).ToArray(); } }

        /// <summary>Starts a run, as a new start of the program: the scenes in build order, index 0 first.</summary>
        public static void Start(params (string name, Action build)[] buildOrder)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent is null).ToList())
                DestroyNow(root);
            invokes.Clear();
            destroys.Clear();
            routines.Clear();
            hasQuit = false;
            errors = 0;
            Time.timeScale = 1f;
            PlayerPrefs.Reload();
            scenes = buildOrder;
            Load(0);
        }

        /// <summary>Holds a key (by name: escape, r, y) during the next frame.</summary>
        public static void Key(string name) { Input.key = name; }

        /// <summary>Sets the mouse for the next frame.</summary>
        public static void Mouse(Vector3 position, bool down, bool held, bool up)
        {
            Input.mousePosition = position;
            Input.mouseDown = down;
            Input.mouseHeld = held;
            Input.mouseUp = up;
        }

        public static void Frame(float seconds)
        {
            if (hasQuit)
                return;
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (Behaviour behaviour in Behaviours())
                if (!behaviour.started && Runs(behaviour, false))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (Timer call in invokes.ToList())
            {
                call.time -= Time.deltaTime;
                if (call.target.destroyed || call.time <= 0f)
                    invokes.Remove(call);
                if (!call.target.destroyed && call.time <= 0f)
                    Send((Component)call.target, call.method);
            }
            foreach (Behaviour behaviour in Behaviours())
                if (Runs(behaviour, true))
                    Send(behaviour, "Update");
            foreach (Coroutine coroutine in routines.ToList())
            {
                if (coroutine.frame == frameCount)
                    continue;
                routines.Remove(coroutine);
                coroutine.wait -= Time.deltaTime;
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                    continue;
                if (coroutine.wait > 0f)
                    routines.Add(coroutine);
                else
                    Resume(coroutine);
            }
            foreach (Timer doomed in destroys.ToList())
            {
                doomed.time -= Time.deltaTime;
                if (doomed.time <= 0f)
                {
                    destroys.Remove(doomed);
                    DestroyNow((GameObject)doomed.target);
                }
            }
            if (nextScene >= 0)
            {
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    DestroyNow(root);
                Load(nextScene);
            }
            Input.key = null;
            Input.mouseDown = Input.mouseHeld = Input.mouseUp = false;
        }

        static bool Runs(Behaviour behaviour, bool started)
        {
            return !behaviour.destroyed && behaviour.awake && behaviour.started == started
                && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static List<Behaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
        }

        static void Load(int index)
        {
            nextScene = -1;
            sceneIndex = index;
            building = true;
            scenes[index].build();
            building = false;
            foreach (GameObject gameObject in objects.ToList())
                if (gameObject.activeInHierarchy)
                    foreach (Component component in gameObject.components.ToList())
                        if (!component.awake)
                            Wake(component);
            Debug.Log("Scene: " + scenes[index].name);
        }

        internal static void Added(Component component)
        {
            if (!building && component.gameObject.activeInHierarchy)
                Wake(component);
        }

        static void Wake(Component component)
        {
            component.awake = true;
            Send(component, "Awake");
            if (component is Behaviour behaviour && behaviour.enabled)
                Send(component, "OnEnable");
        }

        /// <summary>Sends Awake and OnEnable, or OnDisable, to the part of the tree whose state changed.</summary>
        internal static void Activate(GameObject gameObject, bool active)
        {
            if (building)
                return;
            foreach (Component component in gameObject.components.ToList())
            {
                if (active && !component.awake)
                    Wake(component);
                else if (component is Behaviour behaviour && behaviour.awake && behaviour.enabled)
                    Send(component, active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in gameObject.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, active);
        }

        static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            if (gameObject.activeInHierarchy)
                Activate(gameObject, false);
            gameObject.transform.parent = null;
            // No OnDestroy is sent here, while Unity calls OnDestroy on each awake component of a
            // destroyed object after OnDisable.
            Remove(gameObject);
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(child => Remove(child.gameObject));
        }

        internal static void Broadcast(GameObject gameObject, string methodName)
        {
            foreach (Component component in gameObject.components.ToList())
                if (component is MonoBehaviour)
                    Send(component, methodName);
            foreach (Transform child in gameObject.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Broadcast(child.gameObject, methodName);
        }

        /// <summary>Calls a method without parameters by name, private ones included, as the engine's messages do.</summary>
        internal static void Send(Component component, string methodName)
        {
            var key = (component.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = component.GetType(); method == null && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator runs none of
                // its body; Unity runs such a Start as a coroutine.
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                LogError(e.InnerException);
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                LogError(e);
                return;
            }
            // Any yield other than WaitForSeconds, including a nested IEnumerator or a Coroutine,
            // waits one frame; Unity waits for a nested coroutine to finish.
            coroutine.wait = coroutine.routine.Current is WaitForSeconds w ? w.seconds : 0f;
            coroutine.frame = frameCount;
            routines.Add(coroutine);
        }

        public static void LogError(Exception e)
        {
            errors++;
            Console.WriteLine(e);
        }

        internal static void Load(string name)
        {
            int index = Array.IndexOf(SceneNames, name);
            if (index < 0)
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build.");
            else
                nextScene = index;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name { get { return Host.SceneNames[buildIndex]; } }

        public GameObject[] GetRootGameObjects()
        {
            return Host.objects.Where(o => o.transform.parent is null && !o.keep).ToArray();
        }
    }

    /// <summary>The load happens at the end of the frame; objects kept by DontDestroyOnLoad stay.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.sceneIndex }; }
        /// <summary>
        /// The index is not checked: one outside the build throws in Load at the end of the frame,
        /// where Unity logs an error and stays in the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Host.nextScene = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { Host.Load(sceneName); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        float fill = 1f;
        public Color color = Color.white;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Any value is taken as is and no listener is called; Unity's Slider clamps it to its
        /// minValue and maxValue, 0 and 1 by default, and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class Dropdown : MonoBehaviour
    {
        /// <summary>
        /// Unity's Dropdown clamps the value to its option count and raises onValueChanged; this
        /// field does neither.
        /// </summary>
        public int value;
    }

    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// Setting the text raises nothing here; Unity's InputField raises onValueChanged.
        /// </summary>
        public string text = "";
    }
}
