// Stand-in for the Unity engine, not the engine: a small frame loop in place of the player loop,
// with Time and SceneManager, written from how src/ calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>One frame is 1/64 s, a step that adds up without rounding.</summary>
        public const float FrameTime = 1f / 64;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;
        internal static string activeScene = "";
        internal static double time;
        internal static int frameCount;

        /// <summary>Runs frames for that many seconds of unscaled time, at least one.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 0.001));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Destroys every object, kept ones too, and starts time anew.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            destroyQueue.Clear();
            coroutines.Clear();
            pendingScene = null;
            Time.timeScale = 1;
        }

        static void Frame()
        {
            frameCount++;
            // deltaTime is always 1/64 s times timeScale in this stub; in Unity it follows real
            // frame time.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            MonoBehaviour[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
            // Awake waits here for the next frame and runs for every new behaviour before any
            // Start; Unity calls Awake as soon as an active object's component is added or
            // instantiated.
            foreach (MonoBehaviour m in live.Where(m => !m.awoken))
            {
                m.awoken = true;
                m.Send("Awake");
            }
            foreach (MonoBehaviour m in live.Where(m => !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            foreach (MonoBehaviour m in live) m.Send("Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && frameCount > c.yieldFrame && time >= c.resumeAt) c.Step();
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(go);
                activeScene = pendingScene;
                pendingScene = null;
                SceneManager.RaiseLoaded();
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.transform.SetParent(null);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) Gone(c);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                Gone(c);
            }
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m && m.awoken) m.Send("OnDestroy");
            coroutines.ForEach(r => r.done |= ReferenceEquals(r.owner, c));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => EngineLoop.activeScene;

        /// <summary>
        /// Objects kept by DontDestroyOnLoad are returned here as roots of the active scene; Unity
        /// moves them to a separate scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() => EngineLoop.objects.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        /// <summary>Raised after a load, so that the host can build the scene by its name.</summary>
        public static event Action<Scene> sceneLoaded;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.pendingScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene();

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(new Scene());
    }
}
