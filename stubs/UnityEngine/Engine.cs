// Stand-in for the Unity engine's player loop, which these machines lack: the host registers the
// scenes and drives the frames; scripts get Awake, Start, Update, coroutines and trigger messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal double until;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroys = new List<Object>();
        internal static Scene active;
        internal static int pendingLoad = -1;
        internal static int frame;
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static double now;

        // Scenes are registered in build order, each a name and the code that builds its objects.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // Begins afresh: no objects, no scenes.
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
                Kill(o);
            destroys.Clear();
            scenes.Clear();
            routines.Clear();
            touching.Clear();
            active = default;
            pendingLoad = -1;
            frame = 0;
            now = 0;
            Input.Reset();
            Application.quitRequested = false;
        }

        // One frame: Start and Update, coroutines, triggers, the physics step, destroys, then a pending scene load.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                if (!script.started && Running(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                if (script.started && Running(script))
                    Call(script, "Update");

            foreach (Routine routine in routines.ToList())
                if (now >= routine.until - 1e-4)
                    Resume(routine);

            List<Collider2D> colliders = Live<Collider2D>();
            HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders)
                foreach (Collider2D b in colliders)
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                        overlaps.Add((a, b));
            foreach ((Collider2D a, Collider2D b) in overlaps)
                Send(a, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", b);
            foreach ((Collider2D a, Collider2D b) in touching)
                if (!overlaps.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Send(a, "OnTriggerExit2D", b);
            touching = overlaps;

            foreach (Rigidbody2D body in Live<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * deltaTime);

            Flush();
            if (pendingLoad >= 0)
                Load();
            frame++;
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.owner == null || !routine.body.MoveNext())
                return;
            routine.until = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(routine);
        }

        internal static void Call(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static int IndexOf(string sceneName) => scenes.FindIndex(s => s.name == sceneName);

        static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static bool Running(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

        static void Send(Collider2D receiver, string message, Collider2D other)
        {
            foreach (MonoBehaviour script in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(script, message, other);
        }

        static void Flush()
        {
            foreach (GameObject o in destroys.OfType<GameObject>().ToList())
                Kill(o);
            destroys.Clear();
        }

        static void Kill(GameObject o)
        {
            foreach (GameObject child in o.Children())
                Kill(child);
            objects.Remove(o);
            o.destroyed = true;
            foreach (Component component in o.components)
                component.destroyed = true;
        }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the new scene.
        static void Load()
        {
            int index = pendingLoad;
            pendingLoad = -1;
            foreach (GameObject o in objects.Where(o => !o.kept && o.transform.parent == null).ToList())
                Kill(o);
            active = new Scene(scenes[index].name, index);
            scenes[index].build();
            Flush();
        }
    }

    public static class Input
    {
        // The frame on which each held button went down.
        static Dictionary<string, int> held = new Dictionary<string, int>();

        // Set by the host between frames.
        public static void SetButton(string buttonName, bool down)
        {
            if (!down)
                held.Remove(buttonName);
            else if (!held.ContainsKey(buttonName))
                held[buttonName] = Engine.frame;
        }

        /// <summary>
        /// Only names set through SetButton count here, and any other name just reads as not
        /// pressed; Unity throws for a button missing from its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
        public static bool GetButtonDown(string buttonName) => held.TryGetValue(buttonName, out int down) && down == Engine.frame;
        internal static void Reset() => held.Clear();
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        // The engine's player log.
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // Ends the host's loop.
        public static bool quitRequested;
        /// <summary>
        /// Unity's Quit ends the player; here it only sets the flag that stops Program.Run.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly record struct Scene(string name, int buildIndex);

    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingLoad = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives index -1, which leaves no load pending, so nothing happens; Unity
        /// logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Engine.IndexOf(sceneName));
        public static Scene GetActiveScene() => Engine.active;
        public static Scene GetSceneByName(string name) => Engine.active.name == name ? Engine.active : new Scene(null, -1);
    }
}
