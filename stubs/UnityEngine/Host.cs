// The UnityEngine stand-in's host API: not part of Unity. The start program, the tests and the DOTween
// stand-in drive the engine stand-in through it (scene loading, frames, input, scene reload). It also
// holds the life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), which Unity
// runs inside its player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>While true (the scene builder sets it), new objects and components get no life-cycle calls.</summary>
        public static bool Loading;

        /// <summary>SceneManager.LoadScene calls it (with the build index as text) at the end of the frame.</summary>
        public static Action<string> SceneLoader;

        /// <summary>Called once a frame with the unscaled dt, after the coroutines and before the trigger physics.</summary>
        public static event Action<float> Tick;

        static string persistentDataPath;

        /// <summary>Application.persistentDataPath; default: the "data" folder in the working directory.</summary>
        public static string PersistentDataPath
        {
            get => persistentDataPath ??= Path.Combine(Directory.GetCurrentDirectory(), "data");
            set => persistentDataPath = value;
        }

        // Registries, in creation order (destroyed ones and prefabs are dropped at the end of each frame).
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, double at)> timedDestroy = new List<(Object, double)>();
        internal static string pendingScene;

        /// <summary>Every scene object (roots and children) in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed && !o.isPrefab).ToList();

        /// <summary>Ends loading: Awake and OnEnable on every component of every active scene object, in creation order.</summary>
        public static void EndLoading()
        {
            Loading = false;
            MainThreadContext.Install();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.isPrefab) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            }
        }

        /// <summary>Takes the hierarchy out of the scene and makes it a prefab asset (Instantiate makes scene copies).</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.m_Transform.AttachTo(null);
            MarkPrefab(go.m_Transform);
            Compact();
            return go;
        }

        static void MarkPrefab(Transform t)
        {
            t.m_GameObject.isPrefab = true;
            foreach (Component c in t.m_GameObject.components)
                if (c is MonoBehaviour mb)
                {
                    mb.isLive = false;
                    mb.StopAllCoroutines();
                }
            foreach (Transform child in t.children) MarkPrefab(child);
        }

        /// <summary>One frame of dt seconds (unscaled).</summary>
        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.timeD += Time.deltaTime;
            Time.frameCount++;

            RunStarts();
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.isLive && mb.started && mb.messages.Update != null) Send(mb, mb.messages.Update);
            }
            MainThreadContext.RunPosted();
            Coroutine.RunAll(false);
            if (Tick != null)
                foreach (Action<float> handler in Tick.GetInvocationList())
                {
                    try { handler(dt); }
                    catch (Exception e) { LogException(handler.Method.DeclaringType?.Name + "." + handler.Method.Name, e); }
                }
            Physics2D.Simulate();
            n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.isLive && mb.started && mb.messages.LateUpdate != null) Send(mb, mb.messages.LateUpdate);
            }
            Coroutine.RunAll(true);

            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (timedDestroy[i].at <= Time.timeD)
                {
                    QueueDestroy(timedDestroy[i].obj, 0);
                    timedDestroy.RemoveAt(i);
                }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Compact();

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SceneLoader?.Invoke(scene);
            }
            Input.EndFrame();
        }

        /// <summary>Destroys every scene object except DontDestroyOnLoad ones (OnDisable/OnDestroy sent) and restarts the clock.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isPrefab && go.m_Transform.m_Parent is null && !go.dontDestroy) DestroyNow(go);
            destroyQueue.RemoveAll(o => o.destroyed);
            timedDestroy.RemoveAll(d => d.obj.destroyed);
            for (int i = 0; i < timedDestroy.Count; i++) timedDestroy[i] = (timedDestroy[i].obj, timedDestroy[i].at - Time.timeD);
            Coroutine.ShiftClock(Time.frameCount, Time.timeD);
            Physics2D.pairs.Clear();
            Compact();
            Time.timeD = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
        }

        /// <summary>Calls the named method (private too) on every active, enabled MonoBehaviour that has it.</summary>
        public static void SendMessageToAll(string method, params object[] args)
        {
            int argc = args?.Length ?? 0;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.isLive) continue;
                MethodInfo m = FindMessage(mb.GetType(), method, argc);
                if (m != null) Send(mb, m, argc == 0 ? null : args);
            }
        }

        // ---- input feeding (seen by Input in the next frame) ----

        public static void PointerDown(Vector3 screenPos)
        {
            Input.mousePos = screenPos;
            Input.held = true;
            Input.down = true;
        }

        public static void PointerMove(Vector3 screenPos) => Input.mousePos = screenPos;

        public static void PointerUp()
        {
            Input.held = false;
            Input.up = true;
        }

        public static void KeyDown(KeyCode k) => Input.keys.Add(k);

        // ================= life cycle (internal) =================

        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter2D, OnTriggerStay2D;
        }

        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>A message method by name and argument count, private too, on the class or its bases (most derived first).</summary>
        static MethodInfo FindMessage(Type type, string name, int argc)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name, argc), out MethodInfo found)) return found;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                return methodCache[(type, name, argc)] = found;
            }
        }

        static Messages MessagesOf(Type type)
        {
            lock (messageCache)
            {
                if (messageCache.TryGetValue(type, out Messages m)) return m;
                return messageCache[type] = new Messages
                {
                    Awake = FindMessage(type, "Awake", 0),
                    OnEnable = FindMessage(type, "OnEnable", 0),
                    Start = FindMessage(type, "Start", 0),
                    Update = FindMessage(type, "Update", 0),
                    LateUpdate = FindMessage(type, "LateUpdate", 0),
                    OnDisable = FindMessage(type, "OnDisable", 0),
                    OnDestroy = FindMessage(type, "OnDestroy", 0),
                    OnTriggerEnter2D = FindMessage(type, "OnTriggerEnter2D", 1),
                    OnTriggerStay2D = FindMessage(type, "OnTriggerStay2D", 1),
                };
            }
        }

        internal static void LogException(string where, Exception e) => Debug.LogError(where + ": " + e);

        /// <summary>Invokes a message; an exception is printed as an error and the frame goes on.</summary>
        internal static object Send(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(mb.GetType().Name + "." + m.Name, e.InnerException ?? e); }
            return null;
        }

        /// <summary>A component was attached to an object: it joins the registries.</summary>
        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb:
                    mb.messages = MessagesOf(mb.GetType());
                    behaviours.Add(mb);
                    break;
                case Collider2D col:
                    colliders.Add(col);
                    break;
                case Camera cam:
                    cameras.Add(cam);
                    break;
            }
        }

        /// <summary>Awake once, then OnEnable when enabled; Start is queued for the next frame.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                if (mb.messages.Awake != null) Send(mb, mb.messages.Awake);
            }
            if (mb.m_Enabled && !mb.isLive && !mb.destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.isLive = true;
                if (mb.messages.OnEnable != null) Send(mb, mb.messages.OnEnable);
                if (!mb.started) pendingStart.Add(mb);
            }
        }

        static void Unlive(MonoBehaviour mb)
        {
            if (mb.isLive)
            {
                mb.isLive = false;
                if (mb.messages.OnDisable != null) Send(mb, mb.messages.OnDisable);
            }
        }

        /// <summary>The object just became active in the hierarchy: wakes it and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (Transform child in go.m_Transform.children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy) Activate(child.m_GameObject);
        }

        /// <summary>The object just became inactive in the hierarchy: OnDisable, coroutines stopped, contacts dropped.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Unlive(mb);
                    mb.StopAllCoroutines();
                }
                else if (c is Collider2D col) col.epoch++;
            }
            foreach (Transform child in go.m_Transform.children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        /// <summary>After SetActive or SetParent: runs the life cycle if activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (Loading || go.isPrefab || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is Collider2D col && !b.m_Enabled) col.epoch++;
            if (!(b is MonoBehaviour mb) || Loading || mb.m_GameObject is null || mb.m_GameObject.isPrefab || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Wake(mb);
            else Unlive(mb);
        }

        static void RunStarts()
        {
            List<MonoBehaviour> list = pendingStart;
            pendingStart = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.isLive || mb.started || mb.destroyed) continue;
                mb.started = true;
                // Unity sends OnApplicationPause(false) to each script as it starts up, before its Start.
                MethodInfo pause = FindMessage(mb.GetType(), "OnApplicationPause", 1);
                if (pause != null) Send(mb, pause, new object[] { false });
                if (mb.messages.Start == null) continue;
                if (Send(mb, mb.messages.Start) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0) timedDestroy.Add((obj, Time.timeD + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    SendDestroy(go);
                    MarkDestroyed(go);
                    go.m_Transform.AttachTo(null);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        Unlive(mb);
                        mb.StopAllCoroutines();
                        if (mb.awoken && mb.messages.OnDestroy != null) Send(mb, mb.messages.OnDestroy);
                    }
                    if (c is Collider2D col) col.epoch++;
                    c.destroyed = true;
                    c.m_GameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.messages.OnDestroy != null) Send(mb, mb.messages.OnDestroy);
            foreach (Transform child in go.m_Transform.children.ToArray()) SendDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    mb.isLive = false;
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.m_Transform.children) MarkDestroyed(child.m_GameObject);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed || o.isPrefab);
            behaviours.RemoveAll(b => b.destroyed || b.m_GameObject.isPrefab);
            colliders.RemoveAll(c => c.destroyed || c.m_GameObject.isPrefab);
            cameras.RemoveAll(c => c.destroyed || c.m_GameObject.isPrefab);
        }
    }
}
