// A stand-in for the Unity engine, not the engine: the frame loop with its messages, time, input,
// scene loading and the console, written from what the game's scripts call and what the start
// needs to run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Only in this stand-in: the start plays the game a frame at a time through Frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> unawake = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<(GameObject obj, float time)> doomed = new();
        internal static int frameCount, loading;
        static double now, fixedNow;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();

        internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => g.Live && g.activeInHierarchy);

        /// <summary>
        /// One frame: a pending scene load, the fixed steps that scaled time has reached, each with
        /// FixedUpdate and physics, then Update, coroutines, LateUpdate and the due Destroys.
        /// </summary>
        public static void Frame(float seconds)
        {
            SceneManager.LoadPending();
            float step = seconds * Time.timeScale;
            now += step;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedNow + Time.fixedDeltaTime <= now + 1e-6)
            {
                fixedNow += Time.fixedDeltaTime;
                Time.time = (float)fixedNow;
                Each("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.time = (float)now;
            Time.deltaTime = step;
            Each("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
                coroutine.Resume();
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            foreach (var due in doomed.ToArray())
                if (due.time <= Time.time)
                {
                    doomed.Remove(due);
                    DestroyNow(due.obj);
                }
            Input.down.Clear();
            frameCount++;
        }

        // Start goes once to each enabled script of an active object before its first call.
        static void Each(string message)
        {
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.enabled).ToArray();
            foreach (MonoBehaviour script in scripts)
                if (!script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (MonoBehaviour script in scripts)
                if (script.isActiveAndEnabled)
                    Send(script, message);
        }

        // Awake waits while a scene or a copy is being built, so that it sees the whole object.
        internal static void Awaken()
        {
            if (loading > 0) return;
            MonoBehaviour[] scripts = unawake.ToArray();
            unawake.Clear();
            foreach (MonoBehaviour script in scripts)
                if (script.gameObject.Live)
                    Send(script, "Awake");
        }

        /// <summary>Calls the script's method of that name, private ones too, if it has one.</summary>
        internal static void Send(MonoBehaviour script, string message, object argument = null)
        {
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
        }

        internal static void DestroyNow(GameObject obj)
        {
            if (obj.destroyed) return;
            Component[] tree = obj.GetComponentsInChildren<Component>();
            if (obj.Live)
                foreach (MonoBehaviour script in tree.OfType<MonoBehaviour>())
                    Send(script, "OnDestroy");
            foreach (Component component in tree)
                component.destroyed = component.gameObject.destroyed = true;
            obj.transform.parent = null;
            objects.RemoveAll(o => o.destroyed);
        }
    }

    public static class Time
    {
        /// <summary>Scaled seconds; in a fixed step, the time of that step.</summary>
        public static float time, deltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Space = 32, Mouse0 = 323 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new();
        static float horizontal, vertical;

        /// <summary>Only in this stand-in: the movement keys held from now on.</summary>
        public static void Hold(float x, float y) => (horizontal, vertical) = (x, y);
        /// <summary>Only in this stand-in: a key or mouse button pressed for the next frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);

        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : axis == "Vertical" ? vertical : 0f;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new();
        static int active = -1, pending = -1;

        /// <summary>Only in this stand-in: the start adds each scene with the code that builds it.</summary>
        public static void AddToBuild(string name, Action build) => buildList.Add((name, build));
        public static int sceneCountInBuildSettings => buildList.Count;

        public static Scene GetActiveScene() => new Scene { name = buildList[active].name, buildIndex = active };

        /// <summary>Takes effect at the next frame.</summary>
        public static void LoadScene(int buildIndex) => pending = buildIndex;

        public static void LoadScene(string name)
        {
            int index = buildList.FindIndex(s => s.name == name);
            if (index < 0)
                Debug.LogError($"Scene '{name}' is not in the build list");
            else
                pending = index;
        }

        // Every object of the current scene is destroyed, then the new one is built and woken.
        internal static void LoadPending()
        {
            if (pending < 0) return;
            foreach (GameObject obj in Engine.objects.ToArray())
                Engine.DestroyNow(obj);
            Engine.doomed.Clear();
            (active, pending) = (pending, -1);
            Engine.loading++;
            buildList[active].build();
            Engine.loading--;
            Engine.Awaken();
        }
    }
}
