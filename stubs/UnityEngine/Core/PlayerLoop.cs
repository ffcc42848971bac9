// Stand-in for Unity's player loop and the host's handle on it: object bookkeeping, messages, coroutines, Invoke, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        // ---- host surface ----

        public static bool QuitRequested { get; internal set; }


        public static void RegisterScene(int index, string name, Action build) { s_Scenes.Add(new SceneEntry { index = index, name = name, build = build }); }

        public static void RegisterResource(string path, Object obj)
        {
            if (obj is GameObject) MakePrefab((GameObject)obj);
            s_Resources.Add(new KeyValuePair<string, Object>(path, obj));
        }

        // Turns a root object into a prefab asset: it and its children get no messages, are not found,
        // take no part in physics and survive scene loads; Instantiate makes live copies.
        public static void MakePrefab(GameObject root)
        {
            root.m_Prefab = true;
            SyncTree(root);
        }

        public static void SetLayerName(int layer, string name) { layerNames[layer] = name; }
        public static void PressMouseButton(int button) { Input.s_Pending.Add(KeyCode.Mouse0 + button); }
        public static void PressKey(KeyCode key) { Input.s_Pending.Add(key); }
        public static void SetPersistentDataPath(string path) { Application.s_DataPath = path; PlayerPrefs.Forget(); }

        // Live scene objects (not prefabs), active or not.
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.IsPrefab) yield return go;
        }

        public static void RunSeconds(float s)
        {
            int frames = (int)Math.Round(s * 60f);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        public static void RunFrame()
        {
            Time.s_FrameCount++;
            Input.s_Down = Input.s_Pending;
            Input.s_Pending = new HashSet<KeyCode>();
            // Every frame lasts exactly 1/60 second of unscaled time, whatever
            // Application.targetFrameRate holds. Unity measures real frame times instead.
            Time.s_UnscaledDeltaTime = 1f / 60f;
            Time.s_UnscaledTime += Time.s_UnscaledDeltaTime;
            Time.s_DeltaTime = Time.s_UnscaledDeltaTime * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;

            CallAll(null);
            s_FixedTime += Time.s_DeltaTime;
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                CallAll("FixedUpdate");
                Physics.Step();
                ResumeCoroutines(typeof(WaitForFixedUpdate));
                Time.s_InFixedStep = false;
            }
            CallAll("Update");
            ResumeCoroutines(null);
            RunInvokes();
            CallAll("LateUpdate");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            ProcessDestroys();
            ProcessSceneLoads();
            Input.s_Down = new HashSet<KeyCode>();
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // Quits as Unity does: OnApplicationQuit to the live behaviours, then every live object destroyed (OnDisable, OnDestroy).
        public static void Quit()
        {
            foreach (Component c in s_Behaviours.ToArray()) if (c.m_Live && !c.m_Destroyed) Send(c, "OnApplicationQuit");
            foreach (GameObject go in AllObjects()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
            QuitRequested = true;
        }

        // Destroys every game object at once and forgets all registrations and assets (which stay usable but are no
        // longer found), so a test can start over.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Assets.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_Colliders.Clear(); s_ToDestroy.Clear(); s_Scenes.Clear(); s_Resources.Clear();
            Physics.ResetPairs();
            SceneManager.ClearHandlers();
            s_PendingLoad = null; s_PendingOp = null; s_ActiveScene = new Scene();
            Input.s_Down.Clear(); Input.s_Pending.Clear();
            Time.s_DeltaTime = Time.s_Time = Time.s_UnscaledDeltaTime = Time.s_UnscaledTime = 0; Time.s_FrameCount = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; s_FixedTime = 0;
            QuitRequested = false;
            Array.Clear(layerNames, 0, 32);
            SetBuiltinLayers();
            PlayerPrefs.Forget();
        }

        // ---- bookkeeping ----

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();
        internal static readonly List<Component> s_Behaviours = new List<Component>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<KeyValuePair<string, Object>> s_Resources = new List<KeyValuePair<string, Object>>();
        internal static readonly string[] layerNames = new string[32];
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static float s_FixedTime;
        static bool s_Building;

        static Engine() { SetBuiltinLayers(); }
        static void SetBuiltinLayers()
        {
            layerNames[0] = "Default"; layerNames[1] = "TransparentFX"; layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water"; layerNames[5] = "UI";
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is Collider) s_Colliders.Add((Collider)c);
        }

        // Brings one component in line with its object's state: Awake on first activation, then OnEnable/OnDisable.
        internal static void Sync(Component c)
        {
            if (c.m_Destroyed || (s_Building && !c.m_Awoken) || c is Transform) return;
            GameObject go = c.m_GameObject;
            bool active = go.activeInHierarchy;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                s_Behaviours.Add(c);
                Send(c, "Awake");
                active = go.activeInHierarchy;
            }
            bool live = active && c.EnabledFlag && !c.m_Destroyed;
            if (live && !c.m_Live) { c.m_Live = true; Send(c, "OnEnable"); }
            else if (!live && c.m_Live) { c.m_Live = false; Send(c, "OnDisable"); }
            if (!active && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Sync(c);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) SyncTree(t.m_GameObject);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        // A parameterless method, or one taking the argument's type, found by name on the type or its bases, any access.
        static MethodInfo Method(Type type, string name, Type arg)
        {
            MethodInfo m;
            if (s_Methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = mi.GetParameters();
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && (ps.Length == 0 || (arg != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg))))
                    {
                        if (m == null || ps.Length > 0) m = mi;
                    }
                }
            s_Methods[(type, name)] = m;
            return m;
        }

        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name, arg != null ? arg.GetType() : null);
            if (m == null) return false;
            Call(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }));
            return true;
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed) Send(c, name, arg);
        }

        static void Call(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.Error.WriteLine(e);
            }
        }

        // Start before the first Update; name null runs only the pending Starts.
        static void CallAll(string name)
        {
            foreach (Component c in s_Behaviours.ToArray())
            {
                if (c.m_Destroyed || !c.m_Live) continue;
                if (!c.m_Started)
                {
                    if (name == "LateUpdate") continue;
                    c.m_Started = true;
                    Send(c, "Start");
                    if (c.m_Destroyed || !c.m_Live) continue;
                }
                if (name != null) Send(c, name);
            }
        }

        // ---- coroutines ----

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines) if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        // Runs the coroutine to its next wait; nested enumerators run in place.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more = false;
                Call(() => more = top.MoveNext());
                if (co.m_Done) return;
                if (!more) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
                co.m_Wait = cur;
                co.m_Frame = Time.s_FrameCount;
                if (cur is WaitForSeconds) co.m_Until = Time.time + ((WaitForSeconds)cur).m_Seconds;
                return;
            }
        }

        // Resumes coroutines waiting on the given kind (null: the per-frame waits) that were waiting when the phase began.
        static void ResumeCoroutines(Type kind)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                object w = co.m_Wait;
                bool phase = w is WaitForFixedUpdate || w is WaitForEndOfFrame ? w.GetType() == kind : kind == null;
                if (!phase) continue;
                if (kind == null)
                {
                    if (co.m_Frame >= Time.s_FrameCount) continue;
                    if (w is WaitForSeconds && Time.time < co.m_Until) continue;
                    if (w is Coroutine && !((Coroutine)w).m_Done) continue;
                    if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
                }
                Step(co);
            }
        }

        // ---- Invoke ----

        internal sealed class PendingInvoke
        {
            public MonoBehaviour target; public string method; public float time;
            public PendingInvoke(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
        }
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        static void RunInvokes()
        {
            foreach (PendingInvoke i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.target.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.time) continue;
                s_Invokes.Remove(i);
                if (!Send(i.target, i.method)) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.m_Destroyed && !s_ToDestroy.Contains(obj)) s_ToDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object o = s_ToDestroy[0];
                s_ToDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                foreach (Transform t in go.m_Transform.m_Children.ToArray()) DestroyNow(t.m_GameObject);
                go.m_Transform.SetParentRaw(null);
                go.m_Transform.m_Destroyed = true;
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (comp != null)
            {
                if (comp is Transform) DestroyNow(comp.m_GameObject);
                else { DestroyComponent(comp); comp.m_GameObject.m_Components.Remove(comp); }
            }
            else
            {
                obj.m_Destroyed = true;
                if (obj is ScriptableObject) s_Assets.Remove((ScriptableObject)obj);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed || c is Transform) return;
            if (c.m_Live) { c.m_Live = false; Send(c, "OnDisable"); }
            if (c.m_Awoken) Send(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
            if (c is Collider) s_Colliders.Remove((Collider)c);
        }

        // ---- scenes ----

        internal sealed class SceneEntry { public int index; public string name; public Action build; }
        static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();
        internal static Scene s_ActiveScene;
        static SceneEntry s_PendingLoad;
        static AsyncOperation s_PendingOp;

        internal static SceneEntry FindScene(int index, string name)
        {
            SceneEntry e = s_Scenes.Find(s => name != null ? s.name == name : s.index == index);
            if (e == null) Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been registered.");
            return e;
        }

        internal static void RequestLoad(SceneEntry e, AsyncOperation op)
        {
            if (e == null) return;
            s_PendingLoad = e;
            s_PendingOp = op;
        }

        static void ProcessSceneLoads()
        {
            if (s_PendingLoad == null) return;
            if (s_PendingOp != null && !s_PendingOp.allowSceneActivation) { s_PendingOp.progress = 0.9f; return; }
            SceneEntry e = s_PendingLoad;
            AsyncOperation op = s_PendingOp;
            s_PendingLoad = null;
            s_PendingOp = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy && !go.m_Prefab) DestroyNow(go);
            s_ActiveScene = new Scene(e.index, e.name);
            s_Building = true;
            try { Call(() => { if (e.build != null) e.build(); }); }
            finally { s_Building = false; }
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) SyncTree(go);
            Call(() => SceneManager.RaiseSceneLoaded(s_ActiveScene));
            if (op != null) { op.progress = 1f; op.isDone = true; }
            ProcessDestroys();
        }
    }
}
