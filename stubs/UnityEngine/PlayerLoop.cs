// Stand-in for Unity's player loop (no Unity counterpart as an API): the host registers scene builders, loads the
// first scene and steps frames here. A frame runs, in Unity's order: pending scene load, Start of new scripts,
// Update, Invoke calls that are due, coroutines, LateUpdate, OnGUI (nothing is drawn), end-of-frame coroutines,
// destruction of the objects Destroy marked, then Input's per-frame states are cleared.
// Lifecycle: Awake and OnEnable when a script is added to (or instantiated with, or activated in) an active
// object; OnDisable on deactivation; OnDestroy when a script that had Awake is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static AsyncOperation pendingLoad;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static string pendingScene;
        internal static string activeScene = "";
        internal static bool quitRequested;

        // ---- host API ----

        public static void RegisterScene(string sceneName, Action builder)
        {
            if (!sceneBuilders.ContainsKey(sceneName))
            {
                sceneOrder.Add(sceneName);
            }
            sceneBuilders[sceneName] = builder;
        }

        public static bool HasScene(string sceneName)
        {
            return sceneBuilders.ContainsKey(sceneName);
        }

        // Loads a scene at once (the host's first scene); SceneManager.LoadScene waits for the next frame.
        public static void LoadScene(string sceneName)
        {
            pendingScene = null;
            DoLoadScene(sceneName);
        }

        // Sends OnApplicationQuit to the scripts of the active objects (the host calls it when it stops).
        public static void Quit()
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                Message(mb, "OnApplicationQuit");
            }
        }

        // Every root object (the scene's and those kept by DontDestroyOnLoad).
        public static GameObject[] RootObjects
        {
            get { return roots.ToArray(); }
        }

        public static bool QuitRequested
        {
            get { return quitRequested; }
        }

        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            if (pendingScene != null)
            {
                string s = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                DoLoadScene(s);
                op.isDone = true;
            }
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
            RunPhase("Update");
            RunInvokes();
            RunCoroutines(false);
            RunPhase("LateUpdate");
            GUI.labels.Clear();
            // Each script's OnGUI runs once a frame here, while Unity calls it once per GUI event,
            // often several times a frame.
            RunPhase("OnGUI");
            GUI.clicks.Clear();
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        public static void Touch(int finger, TouchPhase phase, float x, float y)
        {
            Input.SetTouch(finger, new Vector2(x, y), phase);
        }

        // down: true pressed, false released, null moved.
        public static void Mouse(int button, bool? down, float x, float y)
        {
            Input.SetMouse(button, new Vector2(x, y), down);
        }

        public static void Key(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        // A click on an OnGUI button with this label in the next frame.
        public static void ClickGuiButton(string label)
        {
            GUI.clicks.Add(label);
        }

        // The texts that OnGUI labels and buttons showed in the last frame.
        public static string[] GuiTexts
        {
            get { return GUI.labels.ToArray(); }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.SetResolution(width, height, true);
        }

        // ---- scenes ----

        // Scene build index: the order in which the host registered the scenes.
        internal static int SceneIndex(string sceneName)
        {
            return sceneOrder.IndexOf(sceneName);
        }

        internal static string SceneName(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < sceneOrder.Count ? sceneOrder[buildIndex] : "#" + buildIndex;
        }

        internal static AsyncOperation RequestScene(string sceneName)
        {
            pendingScene = sceneName;
            pendingLoad = new AsyncOperation { isDone = false };
            return pendingLoad;
        }

        static void DoLoadScene(string sceneName)
        {
            Action builder;
            if (!sceneBuilders.TryGetValue(sceneName, out builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyGameObject(root);
                }
            }
            activeScene = sceneName;
            builder();
            SceneManagement.SceneManager.RaiseSceneLoaded();
        }

        // ---- traversal ----

        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Below(root, includeInactive))
                {
                    yield return go;
                }
            }
        }

        static IEnumerable<GameObject> Below(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelf))
            {
                yield break;
            }
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Below(child.gameObject, includeInactive))
                {
                    yield return g;
                }
            }
        }

        internal static IEnumerable<Component> SceneComponents(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneObjects(includeInactive))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || !(c is Behaviour) || ((Behaviour)c).enabled))
                    {
                        yield return c;
                    }
                }
            }
        }

        static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in SceneComponents(typeof(MonoBehaviour), false))
            {
                list.Add((MonoBehaviour)c);
            }
            return list;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;
        }

        static void RunPhase(string message)
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb.started && Live(mb) && FindMethod(mb.GetType(), message) != null)
                {
                    Message(mb, message);
                }
            }
        }

        // ---- lifecycle ----

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Message(c, "Awake");
                if (c.destroyed || !c.go.activeInHierarchy)
                {
                    return;
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.enabledCalled)
            {
                c.enabledCalled = true;
                Message(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c, bool objectInactive)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Message(c, "OnDisable");
            }
            if (objectInactive && c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c, null, null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (nowActive)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c, true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        // Awake/OnEnable for a hierarchy that has just been made (Instantiate, the view loader).
        internal static void Awaken(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                ActiveChanged(go, true);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = toDestroy.FindAll(p => p.Value <= Time.time);
            toDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject)
            {
                DestroyGameObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            // As in Unity, every component of the object is disabled before any is destroyed.
            Component[] components = go.components.ToArray();
            foreach (Component c in components)
            {
                Deactivate(c, false);
            }
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            roots.Remove(go);
            go.transform.destroyed = true;
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            Deactivate(c, false);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, null, null);
                CancelInvokes(mb, null);
            }
            if (c.awoken)
            {
                Message(c, "OnDestroy");
            }
            c.go.components.Remove(c);
            c.destroyed = true;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methodCache[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        if (found == null || m.GetParameters().Length == 0)
                        {
                            found = m;
                        }
                    }
                }
            }
            byName[name] = found;
            return found;
        }

        static object Invoke(MethodInfo m, object target, object arg, out bool threw)
        {
            threw = false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                threw = true;
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        // Calls a lifecycle message (no argument) if the component's class has it; a coroutine result is started.
        static void Message(Component c, string name)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
            {
                return;
            }
            bool threw;
            object result = Invoke(m, c, null, out threw);
            if (result is IEnumerator)
            {
                StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
            }
        }

        internal static bool CallMessage(Object c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            bool threw;
            object result = Invoke(m, c, arg, out threw);
            if (result is IEnumerator && c is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
            }
            return true;
        }

        internal static object CallMethod(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            bool threw;
            return Invoke(m, mb, arg, out threw);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && (routine == null || co.routine == routine) && (methodName == null || co.methodName == methodName))
                {
                    co.Stop();
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
                {
                    co.Stop();
                }
                else if (co.Ready(endOfFrame))
                {
                    co.Advance();
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.time > Time.time || !invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    invokes.Remove(e);
                }
                CallMethod(e.owner, e.method, null);
            }
        }
    }
}
