// Stands in for Unity's player loop and scene loading: the start and the tests drive the game through this class.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 60;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<string> tags = new HashSet<string> { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<long> overlapping = new HashSet<long>();
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static List<GameObject> leaving;
        internal static bool loading;

        // Every error and exception the game logged, so that a test can tell a clean run from one that only kept going.
        public static readonly List<string> Errors = new List<string>();

        public static bool QuitRequested { get; internal set; }

        // A reset starts the program anew: the stand-ins of services that live for the whole process start over too.
        internal static event Action Resetting;

        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        // Clears the scene, the timers, the registries and the input, and points the saves at a folder.
        public static void Reset(string persistentDataPath)
        {
            if (Resetting != null)
                Resetting();
            foreach (GameObject go in scene.ToArray())
                go.DestroyNow();
            scene.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            overlapping.Clear();
            scenes.Clear();
            Errors.Clear();
            pendingScene = null;
            pendingLoad = null;
            leaving = null;
            QuitRequested = false;
            Resources.registry.Clear();
            Time.Reset();
            Input.Reset();
            Application.persistentDataPath0 = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reload();
        }

        public static void AddTag(string tag)
        {
            tags.Add(tag);
        }

        public static void AddLayer(string name, int index)
        {
            layers[name] = index;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            Resources.registry[path] = asset;
        }

        // Takes an object out of the scene and keeps it as an asset, as a prefab is kept.
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
            MoveToScene(go, false);
            return obj;
        }

        // Builds a registered scene at once, as the scene the player starts with: objects first, then Awake and OnEnable.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad)
                    go.DestroyNow();
            Build(name);
        }

        static void Build(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            List<GameObject> before = new List<GameObject>(scene);
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null && !before.Contains(go))
                    go.Activate();
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        internal static void MoveToScene(GameObject go, bool inScene)
        {
            go.inScene = inScene;
            if (inScene)
            {
                if (!scene.Contains(go))
                    scene.Add(go);
            }
            else
                scene.Remove(go);
            foreach (Transform child in go.transform.children)
                MoveToScene(child.gameObject, inScene);
        }

        internal static void Adopt(GameObject go)
        {
            MoveToScene(go, true);
        }

        internal static GameObject[] SceneObjects()
        {
            return scene.ToArray();
        }

        static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (!c.destroyed && c.IsEnabled)
                            list.Add(c);
            return list;
        }

        static void SendAll(List<Component> list, string message)
        {
            foreach (Component c in list)
                if (!c.destroyed && c.started && c.IsEnabled && c.gameObject.activeInHierarchy)
                    Messages.Send(c, message);
        }

        // One frame of the player loop.
        public static void Step()
        {
            Time.BeginFrame();
            foreach (Component c in LiveComponents())
                if (c.awoken && !c.started && !c.destroyed && c.IsEnabled && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Messages.Send(c, "Start");
                }
            List<Component> live = LiveComponents();
            // FixedUpdate is sent exactly once per frame here whenever time runs. Unity runs it on
            // its own fixed step, fifty times a second by default, so zero or several times in a
            // frame.
            if (Time.timeScale > 0)
                SendAll(live, "FixedUpdate");
            SendAll(live, "Update");
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready)
                    c.Advance();
            foreach (Component c in LiveComponents())
                c.Tick(Time.deltaTime);
            SendAll(LiveComponents(), "LateUpdate");
            // Triggers are checked once per frame, after LateUpdate. Unity reports them from its
            // physics step, right after FixedUpdate.
            CheckTriggers();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame)
                    c.Advance();
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in pendingDestroy.ToArray())
                DestroyImmediateSafe(o);
            pendingDestroy.Clear();
            Input.EndFrame();
            FinishLoading();
        }

        static void FinishLoading()
        {
            if (leaving != null)
            {
                foreach (GameObject go in leaving)
                    go.DestroyNow();
                leaving = null;
            }
            if (pendingScene != null)
            {
                leaving = new List<GameObject>();
                foreach (GameObject go in scene)
                    if (go.transform.parent == null && !go.keepOnLoad)
                        leaving.Add(go);
                string name = pendingScene;
                pendingScene = null;
                Build(name);
                pendingLoad.isDone = true;
            }
        }

        static void DestroyImmediateSafe(Object o)
        {
            try
            {
                Object.DestroyImmediate(o);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        // Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every live script.
        public static void SendToAll(string message, params object[] args)
        {
            foreach (Component c in LiveComponents())
                Messages.Send(c, message, args);
        }

        static void RunInvokes()
        {
            List<PendingInvoke> due = invokes.FindAll(i => i.due <= Time.time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke i in due)
            {
                if (!invokes.Contains(i))
                    continue;
                if (i.repeat > 0)
                    i.due += i.repeat;
                else
                    invokes.Remove(i);
                if (i.target.destroyed)
                    continue;
                if (Messages.Find(i.target.GetType(), i.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else
                    Messages.Send(i.target, i.method);
            }
        }

        internal static void CancelInvokes(Component target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner)
                    c.done = true;
        }

        // Unity's trigger callback: OnTriggerEnter on both objects when two enabled colliders, one of them on a rigidbody, begin to overlap.
        static void CheckTriggers()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Component c in LiveComponents())
                if (c is Collider)
                    colliders.Add((Collider)c);
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // isTrigger is never consulted, so two solid colliders that overlap also get
                    // OnTriggerEnter here, where Unity would send collision messages instead.
                    // OnTriggerStay and OnTriggerExit are never sent by this stub.
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null))
                        continue;
                    if (!a.bounds.Intersects(b.bounds))
                        continue;
                    long key = Math.Min(a.GetInstanceID(), b.GetInstanceID()) * 1000000007L + Math.Max(a.GetInstanceID(), b.GetInstanceID());
                    now.Add(key);
                    if (overlapping.Contains(key))
                        continue;
                    // Disabled scripts are skipped here. Unity sends trigger messages to disabled
                    // MonoBehaviours too, so that they can enable themselves in response.
                    foreach (Component s in a.gameObject.GetComponents<MonoBehaviour>())
                        if (!a.destroyed && !b.destroyed && s.IsEnabled)
                            Messages.Send(s, "OnTriggerEnter", b);
                    foreach (Component s in b.gameObject.GetComponents<MonoBehaviour>())
                        if (!a.destroyed && !b.destroyed && s.IsEnabled)
                            Messages.Send(s, "OnTriggerEnter", a);
                }
            overlapping.Clear();
            overlapping.UnionWith(now);
        }
    }
}
