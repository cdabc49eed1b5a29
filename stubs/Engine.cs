// Stand-in for the Unity engine: objects, components, their messages, Invoke, coroutines, a frame
// clock and input handed in by the host. It draws nothing; what a phone would show or play is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// True for any non-null reference here; Unity's operator also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null;

        /// <summary>The active, enabled behaviours of a type.</summary>
        public static T[] FindObjectsOfType<T>() where T : MonoBehaviour => Engine.all.OfType<T>().Where(b => b.isActiveAndEnabled).ToArray();
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool self = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform in this stub, whereas Unity gives a plain
            // Transform unless a RectTransform is added.
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy)
                Refresh();
        }

        /// <summary>Sends Awake, OnEnable or OnDisable down the hierarchy where its activity changed.</summary>
        internal void Refresh()
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                behaviour.Refresh();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.self)
                    child.gameObject.Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.all.Add(behaviour);
                behaviour.Refresh();
            }
            return component;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponent<T>() where T : class => GetComponents<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>(includeInactive)).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// A method with no receiver is skipped silently here, whereas Unity's BroadcastMessage by
        /// default requires a receiver and logs an error without one.
        /// </summary>
        public void BroadcastMessage(string methodName)
        {
            if (!activeInHierarchy)
                return;
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                Engine.Send(behaviour, methodName);
            foreach (var child in transform.children.ToList())
                child.gameObject.BroadcastMessage(methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentInChildren<T>(includeInactive);
        public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator<Transform> GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (was != gameObject.activeInHierarchy)
                gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: switching it sends neither OnDisable nor OnEnable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal void Refresh()
        {
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (live == isActiveAndEnabled)
                return;
            live = !live;
            if (!live)
                Engine.routines.RemoveAll(r => r.owner == this);
            Engine.Send(this, live ? "OnEnable" : "OnDisable");
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time - 1e-3f));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        /// <summary>
        /// Returns nothing here; Unity's StartCoroutine returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine, this);
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
    }

    /// <summary>The host's side of the engine: a frame step and a reset for tests.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public object wait;
            public float due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>One frame: Starts, Updates, due Invokes, coroutines, then end-of-frame waits. Input lasts one frame.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            foreach (var b in all.ToList())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in all.ToList())
                if (b.live && b.started)
                    Send(b, "Update");
            foreach (var i in invokes.ToList())
                if (Time.time >= i.due && invokes.Remove(i))
                    Send(i.owner, i.method);
            Resume(false);
            Resume(true);
            Input.touches = new Touch[0];
            Input.keyUp = null;
        }

        public static void Reset()
        {
            objects.Clear();
            all.Clear();
            routines.Clear();
            invokes.Clear();
            Time.time = 0;
            Screen.orientation = ScreenOrientation.Portrait;
            ScreenshotManager.Clear();
            AppStore.paidForTest = null;
        }

        internal static void Run(IEnumerator routine, MonoBehaviour owner) => Advance(new Routine { routine = routine, owner = owner });

        static void Advance(Routine r)
        {
            routines.Remove(r);
            if (!r.routine.MoveNext())
                return;
            r.wait = r.routine.Current;
            r.due = Time.time + (r.wait is WaitForSeconds w ? w.seconds - 1e-3f : 1e-3f);
            routines.Add(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && (r.wait is WaitForEndOfFrame) == endOfFrame && (endOfFrame || Time.time >= r.due))
                    Advance(r);
        }

        /// <summary>Calls a message by name, public or not, as Unity does; nothing when there is none.</summary>
        internal static void Send(MonoBehaviour target, string method)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethod(method, flags, Type.EmptyTypes);
                if (m != null)
                {
                    m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// This stays a fixed step in this stub, while Unity measures deltaTime anew each frame.
        /// </summary>
        public static float deltaTime = 1f / 30f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Set by the host for one frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static KeyCode? keyUp;
        public static int touchCount => touches.Length;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }
    public enum FullScreenMovieControlMode { Full }
    public enum FullScreenMovieScalingMode { AspectFit }

    public static class Screen
    {
        static ScreenOrientation turned;
        public static int width = 1080, height = 1920;
        public static bool fullScreen;

        public static ScreenOrientation orientation
        {
            get => turned;
            set { turned = value; Debug.Log("Screen: " + value); }
        }
    }

    /// <summary>The phone's movie player.</summary>
    public static class Handheld
    {
        /// <summary>
        /// Only logs the path, while Unity plays the movie full screen over the app.
        /// </summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => Debug.Log("Movie: " + path);
    }

    /// <summary>Kept in a file in the working folder, so a second start sees the first one's.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;
        static Dictionary<string, string> Prefs => prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void DeleteAll() => Save(Prefs.Clear);

        /// <summary>
        /// Every change is written to the file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value) => Save(() => Prefs[key] = value);

        static void Save(Action change)
        {
            change();
            File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z = 0f);
    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Sprite : Object { }
    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The stand-in screen has no pixels to read.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>
        /// This is empty, while Unity's Apply uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public class Canvas : Behaviour { }
    public class Camera : Behaviour { }
    public class BoxCollider : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    /// <summary>The speaker: Play prints the clip's name; it plays until Stop or the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        float end = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + clip.length;
            Debug.Log("Speaker: " + clip.name);
        }

        public void Stop() => end = -1f;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Rewind and Sample do nothing here, while Unity rewinds and samples the animation state.
        /// </summary>
        public void Rewind() { }
        public void Sample() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored. Unity adds the required component automatically, but this stub
        /// leaves that to the caller.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public static class Resources
    {
        /// <summary>An object per file in Resources/path beside the program, named after the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object, new() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void RemoveAllListeners() => calls = null;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Button handles no pointer events in this stub, unlike Unity's, which raises onClick from
        /// its own click handler.
        /// </summary>
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public class PointerEventData { }
    public class StandaloneInputModule : Behaviour { }
    public class TouchInputModule : Behaviour { }
}
