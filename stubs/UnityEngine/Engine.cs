// A plain stand-in for the Unity engine, not Unity: the player loop that Unity runs and no script calls
// (scenes, frames on a simulated clock, coroutines, key presses), and the static services the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int sceneToLoad = -1;
        internal static string activeScene;
        internal static KeyCode keyDown;
        static bool building;

        // Set by Application.Quit: the host's loop ends
        public static bool quit { get; internal set; }

        public static void Reset()
        {
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            scenes.Clear();
            sceneToLoad = -1;
            activeScene = null;
            quit = false;
            Time.time = 0;
        }

        // The build list: scene index i is the i-th scene added
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // Takes an object out of the scene: a prefab is never found nor updated, only instantiated
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            keyDown = key;
            Frame();
            keyDown = KeyCode.None;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> starting;
            while ((starting = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
                if (Live(behaviour)) Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (Time.time < coroutine.wake) continue;
                coroutines.Remove(coroutine);
                Resume(coroutine.owner, coroutine.routine);
            }
            foreach (Object obj in destroyQueue.ToList())
                Remove(obj);
            destroyQueue.Clear();
            if (sceneToLoad >= 0) Load();
            // An object's coroutines end with it
            coroutines.RemoveAll(c => c.owner == null);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        // Awake (once) and OnEnable for the active behaviours of an object and its children
        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled) Call(behaviour, "OnEnable");
            }
            foreach (Transform child in go.transform)
                Awaken(child.gameObject);
        }

        // The active objects of the loaded scene and the kept ones, parents before their children
        internal static IEnumerable<GameObject> Loaded() => roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject go) => go.activeInHierarchy
            ? go.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)).Prepend(go)
            : Enumerable.Empty<GameObject>();

        static IEnumerable<MonoBehaviour> Behaviours() => Loaded().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(Live);

        static bool Live(MonoBehaviour behaviour) => behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);

        static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
                Kill(go);
            }
            obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
                component.destroyed = true;
            foreach (Transform child in go.transform)
                Kill(child.gameObject);
        }

        // Replaces the scene: every object that is not kept goes, then the scene's builder makes the new one
        static void Load()
        {
            foreach (GameObject go in roots.Where(r => !r.kept).ToList())
            {
                roots.Remove(go);
                Kill(go);
            }
            int kept = roots.Count;
            (activeScene, Action build) = scenes[sceneToLoad];
            sceneToLoad = -1;
            building = true;
            build();
            building = false;
            foreach (GameObject go in roots.Skip(kept).ToList())
                Awaken(go);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 seconds in this stub, unlike Unity, where it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Log writes the message to standard output in this stub, unlike Unity, which sends it to
        /// the Console window and the player log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The maximum is left out
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        // The maximum is included
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)((maxInclusive - minInclusive) * (random.Next() / (double)(int.MaxValue - 1)));
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Replaces the scene at the end of the frame
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }
}
