/*
 * Stand-in for the Unity engine (UnityEngine), which can't be had here. It holds only the members that the
 * game's scripts, the host in example/ and the tests call, and behaves as Unity does where the scripts rely on it:
 * objects with tags, parents and components, scripts' messages sent by name on every frame, coroutines and
 * Invoke on game time, touches with a 1:1 camera and raycasts on box colliders, and PlayerPrefs kept in a file.
 * The frame loop itself is run by the host through Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public void Normalize()
        {
            float length = Distance(this, new Vector3(0, 0, 0));
            if (length > 1e-5f) { x /= length; y /= length; z /= length; } else { x = y = z = 0; }
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Ray(Vector3 origin) { this.origin = origin; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public enum Space { World }
    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Touch(TouchPhase phase, float x, float y) { this.phase = phase; this.position = new Vector2(x, y); }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            t = Math.Max(0, Math.Min(1, t));
            return a + (b - a) * t;
        }
    }

    public static class Debug
    {
        /* Unity's console: nothing here shows it to a player */
        public static void Log(object message) { }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here, whereas Unity reports the size of the real
        /// screen or window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static string lastOpenedURL;
        /// <summary>
        /// This only records the address; Unity opens it in the browser or another app.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        public static Touch[] touches { get { return currentTouches; } }
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && currentTouches.Any(t => t.phase == TouchPhase.Ended);
        }
        /* There is no keyboard here: the host's commands stand for the touches and buttons */
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        /* The title of the window drawn in the last frame, or null when none was drawn */
        public static string windowTitle;
        internal static string windowTitleThisFrame;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            // The window function is never called, so nothing inside the window runs; Unity calls
            // it to lay out the window's contents.
            windowTitleThisFrame = text;
            return clientRect;
        }
    }

    /// <summary>
    /// Unlike Unity's Object, no equality operator is defined here. A destroyed object does not
    /// compare equal to null, so null checks such as the one in Destroy catch only real nulls.
    /// </summary>
    public class Object
    {
        public string name = string.Empty;

        public static Object Instantiate(Object original)
        {
            GameObject prefab = original as GameObject;
            if (prefab == null)
            {
                // Unity can instantiate any Object, components included; this stub throws for
                // anything but a game object.
                throw new ArgumentException("Only game objects can be instantiated here");
            }
            GameObject clone = new GameObject(prefab.name + "(Clone)");
            clone.tag = prefab.tag;
            clone.transform.position = prefab.transform.position;
            clone.transform.localScale = prefab.transform.localScale;
            clone.transform.rotation = prefab.transform.rotation;
            // Child objects are not cloned and components are copied shallowly, while Unity clones
            // the whole hierarchy.
            foreach (Component component in prefab.components)
            {
                if (component is Transform) continue;
                Component copy = (Component)component.MemberwiseCloneComponent();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (MonoBehaviour script in clone.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.SendMessage(script, "Awake");
            }
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        internal object MemberwiseCloneComponent() { return MemberwiseClone(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        private bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            active = value;
            /* Scripts added while the object was inactive wake when it becomes active */
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => !s.awake && activeInHierarchy).ToList())
            {
                Engine.SendMessage(script, "Awake");
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            // Only Awake is sent here. Unity would also send OnEnable, which this stub never
            // sends, nor does it send OnDisable on deactivation.
            if (component is MonoBehaviour script && activeInHierarchy)
            {
                Engine.SendMessage(script, "Awake");
            }
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() where T : class { return gameObject.GetComponentInParent<T>(); }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// This is a plain world position, so moving a parent leaves its children where they are;
        /// in Unity children move with their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        /* Nothing here draws the rotation */
        public void Rotate(Vector3 eulerAngles) { }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }

        public Transform FindChild(string childName)
        {
            // This matches only a direct child's name; Unity also takes a path such as a/b to
            // reach deeper children.
            return children.FirstOrDefault(c => c.gameObject.name == childName);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /* Nothing here plays sound */
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Canvas : Behaviour { }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }

        /* Screen points are world points here */
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Physics
    {
        /* Hits the nearest active object whose box collider holds the ray's point */
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            BoxCollider nearest = null;
            foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy))
            {
                BoxCollider box = obj.GetComponent<BoxCollider>();
                if (box == null) continue;
                Vector3 centre = obj.transform.position;
                // The collider's size is used unscaled and the box's own z extent is ignored.
                // Unity scales a box collider by its transform and tests along the ray's
                // direction.
                if (Math.Abs(ray.origin.x - centre.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - centre.y) <= box.size.y / 2
                    && (nearest == null || centre.z < nearest.transform.position.z))
                {
                    nearest = box;
                }
            }
            hitInfo.collider = nearest;
            return nearest != null;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.routine == routine)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, dueAt = Time.time + time, repeatRate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, dueAt = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Engine.Invocation i in Engine.invokes.Where(i => i.owner == this && i.method == methodName)) i.cancelled = true;
        }
    }

    public static class PlayerPrefs
    {
        /* The file named by this environment variable keeps the preferences between starts */
        public const string FILE_SETTING = "THUNEE_PLAYER_PREFS";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    string file = Environment.GetEnvironmentVariable(FILE_SETTING);
                    if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return HasKey(key) && int.TryParse(Values[key], out int v) ? v : 0; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key) { return HasKey(key) ? Values[key] : string.Empty; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        /// <summary>
        /// This writes only when called and only when the environment variable names a file; Unity
        /// also saves the preferences on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            string file = Environment.GetEnvironmentVariable(FILE_SETTING);
            if (!string.IsNullOrEmpty(file))
            {
                File.WriteAllLines(file, Values.Select(kv => kv.Key + "\t" + kv.Value));
            }
        }

        /* Forget what was read, so that the next use reads the file again (a new start) */
        public static void Reload() { values = null; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /* The host puts the project's assets here; a game object put here is a prefab, not part of the scene */
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab) Engine.objects.Remove(prefab);
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset) && asset is T found) return found;
            // For a sprite path that was never registered, this returns a new, empty sprite named
            // after the last part of the path, where Unity returns null.
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite(path.Substring(path.LastIndexOf('/') + 1));
            return null;
        }
    }

    /*
     * Unity's player loop, run by the host: one call of RunFrame is one frame.
     */
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float dueAt;
            internal float repeatRate;
            internal bool cancelled;
        }

        private class PendingDestroy
        {
            internal Object target;
            internal float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static readonly Queue<Touch[]> queuedTouches = new Queue<Touch[]>();
        private static readonly HashSet<string> loggedErrors = new HashSet<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /* Run at the start of every frame, before the scripts (the room stand-in delivers messages here) */
        public static event Action frameStarted;

        /* Where a message that throws is logged */
        public static TextWriter errorLog = Console.Error;

        /* The touches of one frame each; a frame takes the next set */
        public static void QueueTouches(params Touch[] touches) { queuedTouches.Enqueue(touches); }
        public static bool HasQueuedInput { get { return queuedTouches.Count > 0; } }

        /* Empties the scene and the engine's time, for a new scene */
        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            queuedTouches.Clear();
            Input.currentTouches = new Touch[0];
            Time.time = 0;
            Time.timeScale = 1f;
            GUI.windowTitle = null;
        }

        public static void RunFrame(float seconds)
        {
            try
            {
                if (frameStarted != null) frameStarted();
            }
            catch (Exception e)
            {
                LogError("frameStarted", e);
            }
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.currentTouches = queuedTouches.Count > 0 ? queuedTouches.Dequeue() : new Touch[0];
            GUI.windowTitleThisFrame = null;

            List<MonoBehaviour> scripts = LiveScripts();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                SendMessage(script, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whatever the frame's length; Unity
            // runs it zero or more times per frame on a fixed timestep.
            foreach (MonoBehaviour script in LiveScripts()) SendMessage(script, "FixedUpdate");
            foreach (Touch touch in Input.currentTouches)
            {
                if (touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Ended) continue;
                if (Physics.Raycast(new Ray(touch.position), out RaycastHit hit))
                {
                    foreach (MonoBehaviour script in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        // OnMouseOver is sent once when a touch begins, whereas Unity sends it
                        // every frame the pointer stays over the collider.
                        SendMessage(script, touch.phase == TouchPhase.Began ? "OnMouseOver" : "OnMouseUp");
                    }
                }
            }
            foreach (MonoBehaviour script in LiveScripts()) SendMessage(script, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour script in LiveScripts()) SendMessage(script, "OnGUI");
            GUI.windowTitle = GUI.windowTitleThisFrame;

            foreach (PendingDestroy pending in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(pending);
                Remove(pending.target);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (delay <= 0 && target is GameObject obj)
            {
                /* Gone for the scripts at once, removed at the end of the frame */
                obj.destroyed = true;
            }
            destroys.Add(new PendingDestroy { target = target, at = Time.time + delay });
        }

        private static void Remove(Object target)
        {
            if (target is GameObject obj)
            {
                obj.destroyed = true;
                objects.Remove(obj);
                foreach (Transform child in obj.transform.children.ToList()) Remove(child.gameObject);
            }
            else if (target is Component component && component.gameObject != null)
            {
                component.gameObject.components.Remove(component);
            }
        }

        private static List<MonoBehaviour> LiveScripts()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(s => s.enabled).ToList();
        }

        private static bool IsLive(MonoBehaviour script)
        {
            // Being inactive does not count against a script here, so its coroutines go on; Unity
            // stops them when the game object is deactivated.
            return script.gameObject != null && !script.gameObject.destroyed && script.gameObject.components.Contains(script);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.resumeAt <= Time.time && IsLive(coroutine.owner)) Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done || !IsLive(c.owner));
        }

        internal static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    // Any other yielded value, a Coroutine included, resumes on the next frame;
                    // Unity waits until a yielded coroutine has finished.
                    WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                    /* a wait of game time, or the next frame */
                    coroutine.resumeAt = wait != null ? Time.time + wait.seconds : Time.time + 1e-6f;
                }
                else
                {
                    coroutine.done = true;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                LogError(coroutine.owner.GetType().Name + " coroutine", e);
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.cancelled || invocation.dueAt > Time.time || !IsLive(invocation.owner)) continue;
                if (invocation.repeatRate > 0) invocation.dueAt += invocation.repeatRate; else invocation.cancelled = true;
                SendMessage(invocation.owner, invocation.method);
            }
            invokes.RemoveAll(i => i.cancelled || !IsLive(i.owner));
        }

        /* Calls the script's method of that name, public or not, as Unity sends a message */
        public static void SendMessage(MonoBehaviour script, string methodName)
        {
            if (methodName == "Awake") script.awake = true;
            Type type = script.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                methods[(type, methodName)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(method.IsStatic ? null : script, null);
            }
            catch (TargetInvocationException e)
            {
                LogError(type.Name + "." + methodName, e.InnerException);
            }
        }

        /* Logs what a message (or a button's handler) threw, once per distinct error; the frame goes on */
        public static void LogError(string where, Exception e)
        {
            string key = where + ": " + e.GetType().Name + ": " + e.Message;
            if (loggedErrors.Add(key))
            {
                errorLog.WriteLine(key + Environment.NewLine + e.StackTrace);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string lastLoadedScene;
        /// <summary>
        /// This only records the name; Unity unloads the current scene's objects and loads the new
        /// one.
        /// </summary>
        public static void LoadScene(string sceneName) { lastLoadedScene = sceneName; }
    }
}

namespace UnityEngine.UI
{
    using System;

    public class Text : Behaviour
    {
        /* Told of every change of a text, for the host to show */
        public static Action<Text> changed;
        private string value = string.Empty;

        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                if (changed != null) changed(this);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// An instance is always present here; in Unity current is null until an EventSystem in the
        /// scene becomes enabled.
        /// </summary>
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
