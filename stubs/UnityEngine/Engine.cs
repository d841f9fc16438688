// Stand-in for the Unity engine, which can't run here: time, input, saved settings, scene
// loading, and the few components the scripts touch. No renderer and no physics: a Rigidbody
// only keeps its fields and DrawTexture draws nothing. StandIn, at the end, is the stand-in's
// own way to drive it: it is not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        internal static double now;

        public static float deltaTime => StandIn.FrameTime * timeScale;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>From min up to, never including, max.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
    }

    /// <summary>Keeps its values for the life of the process.</summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue) => StandIn.Prefs.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public static void SetInt(string key, int value) => StandIn.Prefs[key] = value;

        public static void SetString(string key, string value) => StandIn.Prefs[key] = value;

        public static void DeleteAll() => StandIn.Prefs.Clear();
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;

        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) => LoadLevel(Index(name));

        /// <summary>Called during a frame, the scene changes before the next frame.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= StandIn.BuildOrder.Length) throw new ArgumentException("no scene " + index + " in the build order");
            if (StandIn.InFrame) StandIn.PendingLevel = index; else StandIn.Load(index);
        }

        /// <summary>The operation's progress rises a tenth a frame; when it is done, the scene loads.</summary>
        public static AsyncOperation LoadLevelAsync(string name) => StandIn.Loading = new AsyncOperation { level = Index(name) };

        static int Index(string name)
        {
            int index = Array.IndexOf(StandIn.BuildOrder, name);
            if (index < 0) throw new ArgumentException("no scene " + name + " in the build order");
            return index;
        }
    }

    public class AsyncOperation
    {
        internal int level, steps;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public static class Screen
    {
        public static int sleepTimeout;

        public static int width => 1280;

        public static int height => 720;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>A key is down, and a touch lasts, only in the frame after StandIn was told of it.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => StandIn.keys.Contains(key);

        public static int touchCount => StandIn.touch.HasValue ? 1 : 0;

        public static Touch GetTouch(int index) => index < touchCount ? StandIn.touch.Value : throw new ArgumentException("no touch " + index);

        public static float GetAxis(string axisName) => axisName == "Mouse X" ? StandIn.mouseX : 0;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotationX = 16,
        FreezeRotationZ = 64,
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public float mass = 1;
        public RigidbodyConstraints constraints;
    }

    public class AudioListener : Behaviour
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>A blank placeholder: nothing is drawn.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = new Color(1, 1, 1, 1);

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>
    /// The stand-in's own driving members, not Unity's: the scenes' build order and the function
    /// that builds a scene by name, the current scene's objects and saved settings, a key press or
    /// touch for the next frame, and the step of one frame of 1/60 s.
    /// </summary>
    public static class StandIn
    {
        public const float FrameTime = 1 / 60f;
        public static string[] BuildOrder = new string[0];
        public static Action<string> BuildScene = name => { };
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly SortedDictionary<string, object> Prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);

        internal record Call(MonoBehaviour Target, string Method, double Time, int Frame);
        internal static readonly List<Call> Invokes = new List<Call>();
        internal static bool Building, InFrame;
        internal static int FrameCount, PendingLevel = -1;
        internal static AsyncOperation Loading;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static Touch? touch, nextTouch;
        internal static float mouseX, nextMouseX;

        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        public static void MakeTouch(TouchPhase phase, float mouseXMove)
        {
            nextTouch = new Touch { phase = phase };
            nextMouseX = mouseXMove;
        }

        /// <summary>Drops every object of the current scene, builds the new one, then wakes its active objects.</summary>
        internal static void Load(int index)
        {
            Objects.Clear();
            Invokes.Clear();
            Loading = null;
            PendingLevel = -1;
            Application.loadedLevel = index;
            Application.loadedLevelName = BuildOrder[index];
            Building = true;
            BuildScene(BuildOrder[index]);
            Building = false;
            foreach (var component in Objects.ToArray().SelectMany(o => o.components.ToArray())) component.Refresh();
        }

        /// <summary>Start where due, Update, the due Invoke calls, LateUpdate, OnGUI; then a finished load.</summary>
        public static void Frame()
        {
            (keys, nextKeys, touch, nextTouch, mouseX, nextMouseX) = (nextKeys, new HashSet<KeyCode>(), nextTouch, null, nextMouseX, 0);
            FrameCount++;
            Time.now += Time.deltaTime;
            InFrame = true;
            var scripts = Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => s.Live && !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Send(scripts, "Update");
            var due = Invokes.Where(call => call.Frame < FrameCount && call.Time <= Time.now + 1e-6).OrderBy(call => call.Time).ToList();
            foreach (var call in due) if (Invokes.Remove(call)) call.Target.Send(call.Method);
            Send(scripts, "LateUpdate");
            Send(scripts, "OnGUI");
            if (Loading != null && (Loading.progress = Math.Min(1, ++Loading.steps / 10f)) >= 1)
            {
                Loading.isDone = true;
                PendingLevel = Loading.level;
            }
            InFrame = false;
            if (PendingLevel >= 0) Load(PendingLevel);
            (keys, touch, mouseX) = (new HashSet<KeyCode>(), null, 0);
        }

        static void Send(List<MonoBehaviour> scripts, string message)
        {
            foreach (var script in scripts) if (script.Live && script.started) script.Send(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
