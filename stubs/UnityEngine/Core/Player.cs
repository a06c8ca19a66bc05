// Stand-in for the Unity player's runtime: the objects of the loaded scenes, the messages it sends them in Unity's
// order, coroutines, scene loading and the frame loop. A start program registers the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public object wait;
            public int waitFrame;
            public float until;
        }

        private enum Phase { FixedUpdate, Update, EndOfFrame }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool building;
        private static Scene loadingScene, activeScene;
        private static readonly Scene keptScene = new Scene("DontDestroyOnLoad", -1, -1);
        private static int sceneHandles;
        private static (int index, AsyncOperation operation, int frame)? pendingLoad;

        /// <summary>The length of one frame in unscaled seconds.</summary>
        public static float FrameStep = 0.02f;
        public static bool QuitRequested { get; internal set; }
        internal static bool inFixedUpdate;

        /// <summary>Sets the folders Application reports.</summary>
        public static void Configure(string persistentDataPath, string streamingAssetsPath)
        {
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
        }

        /// <summary>Adds a scene to the build list; build makes its objects, as loading a scene file would.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>The layer names by index, for LayerMask.NameToLayer.</summary>
        public static void SetLayers(params string[] names) { LayerMask.names = names; }

        /// <summary>Loads scene 0, as the player does at launch.</summary>
        public static void Start() { Load(0, null); }

        /// <summary>Destroys every object and forgets the scenes, input and time, so that a test starts afresh.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); routines.Clear(); toDestroy.Clear(); scenes.Clear(); messages.Clear();
            pendingLoad = null; activeScene = default; QuitRequested = false; FrameStep = 0.02f;
            SceneManager.ClearEvents(); Input.Clear(); GuiFrame.Clear(); Time.Reset(); PlayerPrefs.Unload(); Physics2D.Clear();
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(go => !go.destroyed); } }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.CeilToInt(seconds / FrameStep - 1e-4f); i > 0 && !QuitRequested; i--) Frame();
        }

        /// <summary>One frame: Start, FixedUpdate steps, Update, coroutines, LateUpdate, OnGUI, end of frame, destruction and scene loads.</summary>
        public static void Frame()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            SendStarts();
            while (Time.NextFixedStep())
            {
                inFixedUpdate = true;
                SendStarts();
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Resume(Phase.FixedUpdate);
                inFixedUpdate = false;
            }
            SendStarts();
            Broadcast("Update");
            Resume(Phase.Update);
            Broadcast("LateUpdate");
            DestroyPending();
            GuiFrame.BeginPass();
            Broadcast("OnGUI");
            GuiFrame.EndPass();
            Resume(Phase.EndOfFrame);
            DestroyPending();
            if (pendingLoad.HasValue && (pendingLoad.Value.operation == null || pendingLoad.Value.frame < Time.frameCount))
            {
                var load = pendingLoad.Value;
                pendingLoad = null;
                Load(load.index, load.operation);
            }
        }

        /// <summary>What GUI.Label, Button, Toggle and TextField drew in the last OnGUI pass, one "Kind: text" line each
        /// (toggles as "Toggle [x]" or "Toggle [ ]", text fields as "TextField name" when GUI.SetNextControlName named them).</summary>
        public static IReadOnlyList<string> GuiLines { get { return GuiFrame.lines; } }

        /// <summary>In the next frame's OnGUI pass, the first GUI.Button with this text returns true (a GUI.Toggle with it flips).</summary>
        public static void ClickGuiButton(string text) { GuiFrame.QueueClick(text); }

        /// <summary>In the next frame's OnGUI pass, the GUI.TextField named controlName (GUI.SetNextControlName) returns text.</summary>
        public static void TypeGuiText(string controlName, string text) { GuiFrame.QueueTyping(controlName, text); }

        /// <summary>Sends OnApplicationQuit to the active behaviours.</summary>
        public static void Quit() { Broadcast("OnApplicationQuit"); }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause to the active behaviours.</summary>
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

        /// <summary>Sends a message to the active, enabled behaviours of an object, as Unity's physics and input do.</summary>
        public static void SendMessage(GameObject go, string message, params object[] args)
        {
            // Only behaviours that have had OnEnable and are not destroyed get the message here,
            // whereas Unity also sends collision and trigger messages to disabled MonoBehaviours
            // so that they can enable themselves in response.
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.enableSent && !mb.destroyed) Send(mb, message, args);
        }

        internal static void Register(GameObject go)
        {
            go.owningScene = building ? loadingScene : activeScene;
            objects.Add(go);
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (!building && mb.gameObject.activeInHierarchy) Awake(mb);
            }
        }

        private static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.enableSent)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive && !mb.awoken) Awake(mb);
                else if (nowActive && mb.enabled && !mb.enableSent) { mb.enableSent = true; Send(mb, "OnEnable"); }
                else if (!nowActive)
                {
                    StopRoutines(mb);
                    if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.enableSent) { mb.enableSent = true; Send(mb, "OnEnable"); }
            else if (!mb.enabled && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
        }

        internal static IEnumerable<T> FindLive<T>(bool includeInactive)
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T t) yield return t;
                foreach (var c in go.components.OfType<T>()) yield return c;
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null || go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            foreach (var o in go.Hierarchy()) o.owningScene = keptScene;
        }

        internal static void DestroyLater(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }

        private static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                var obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj != null) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb);
                if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            // Destroying a Transform on its own still marks it destroyed, so it compares equal to
            // null, though it stays in the object's component list; Unity instead refuses with an
            // error and leaves the Transform alive.
            if (!(c is Transform) || c.gameObject.destroyed) c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        private static void SendStarts()
        {
            foreach (var mb in behaviours.ToList())
            {
                if (mb.started || !mb.enableSent || mb.destroyed) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToList())
                if ((mb.started || message.StartsWith("OnApplication")) && mb.enableSent && !mb.destroyed) Send(mb, message, args);
        }

        /// <summary>
        /// Calls the most derived method of that name, private ones included, as Unity's messages do: one taking the
        /// message's arguments, or else one taking none.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                foreach (int arity in args.Length > 0 ? new[] { args.Length, 0 } : new[] { 0 })
                    for (var t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arity);
                messages[key] = method;
            }
            if (method == null) return;
            // The return value is dropped, so a Start or other message declared as returning
            // IEnumerator never runs its body here, whereas Unity runs such a Start as a
            // coroutine.
            try { method.Invoke(mb, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        private static void StopRoutines(MonoBehaviour mb)
        {
            foreach (var r in routines.Where(r => r.owner == (object)mb).ToList()) Finish(r);
        }

        private static void Finish(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        private static void Advance(Routine r)
        {
            while (!r.handle.done)
            {
                var top = r.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        r.stack.Pop();
                        if (r.stack.Count == 0) Finish(r);
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                r.waitFrame = Time.frameCount;
                if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
                else if (r.wait is WaitForSecondsRealtime rt) r.until = Time.realtimeSinceStartup + rt.seconds;
                return;
            }
        }

        private static bool Ready(Routine r, Phase phase)
        {
            switch (r.wait)
            {
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= r.until;
                case WaitForSecondsRealtime _: return phase == Phase.Update && Time.realtimeSinceStartup >= r.until;
                case Coroutine c: return phase == Phase.Update && c.done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update && Time.frameCount > r.waitFrame;
            }
        }

        private static void Resume(Phase phase)
        {
            foreach (var r in routines.ToList())
                if (!r.handle.done && Ready(r, phase)) Advance(r);
        }

        internal static Scene ActiveScene { get { return activeScene; } }

        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return null; }
            return RequestLoad(index, async);
        }

        internal static AsyncOperation RequestLoad(int index, bool async)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return null; }
            var operation = async ? new AsyncOperation() : null;
            pendingLoad = (index, operation, Time.frameCount);
            return operation;
        }

        /// <summary>Destroys the objects of the active scene, builds the next, wakes its objects, then raises the scene events.</summary>
        private static void Load(int index, AsyncOperation operation)
        {
            var previous = activeScene;
            foreach (var go in objects.Where(go => go.owningScene.handle == previous.handle && go.transform.parent == null).ToList()) DestroyNow(go);
            loadingScene = new Scene(scenes[index].Key, index, ++sceneHandles);
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            activeScene = loadingScene;
            foreach (var go in objects.Where(go => go.owningScene.handle == activeScene.handle).ToList())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && !mb.destroyed && go.activeInHierarchy) Awake(mb);
            SceneManager.Loaded(previous, activeScene);
            if (operation != null) operation.isDone = true;
        }
    }
}
