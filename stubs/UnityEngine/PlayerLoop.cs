// Stand-in for the Unity player's loop: the one part of the engine the example drives directly.
// It keeps the live objects, sends Awake/OnEnable/Start/Update by name, runs coroutines and
// Invoke in scaled time, destroys at the end of the frame and loads scenes the example registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frame runs one frame in a fixed order: posted callbacks, then Start for behaviours that are
    /// awake but not yet started, then Update and engine updates, then coroutines, due timers, and
    /// finally end-of-frame destruction and scene loading. All state is static, so Reset must run
    /// between players.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static List<Action> posted = new List<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static int building;
        static bool makingAsset;
        internal static int activeScene = -1, pendingScene = -1;

        /// <summary>Set by Application.Quit: the player ends.</summary>
        public static bool quit;
        /// <summary>Every exception a script threw, as Unity would log it.</summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>The live objects, active or not, for the example's lookups.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Forgets every object, timer and scene state, for a fresh player in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); colliders.Clear(); timers.Clear(); destroyQueue.Clear();
            posted.Clear(); errors.Clear(); reported.Clear();
            activeScene = pendingScene = -1; quit = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(int buildIndex) { Load(buildIndex); }

        /// <summary>Builds an asset (a prefab): no messages, not in any scene, found by no query.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool was = makingAsset;
            makingAsset = true;
            building++;
            try { return build(); }
            finally { building--; makingAsset = was; }
        }

        /// <summary>Runs a UI event as the event system does: an exception is logged, not thrown.</summary>
        public static void Dispatch(Action uiEvent) { Guard(uiEvent, "UI event"); }

        /// <summary>Runs an action at the start of the next frame (SDK callbacks arrive this way).</summary>
        public static void Post(Action action) { posted.Add(action); }

        /// <summary>One frame of the player, dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            List<Action> now = posted;
            posted = new List<Action>();
            foreach (Action a in now) Guard(a, "callback");

            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && !b.started && b.enabled && !b.destroyPending && !Doomed(b.transform))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || go.destroyed || !go.activeInHierarchy) continue;
                    var b = c as MonoBehaviour;
                    if (b == null) { if (!(c is Behaviour) || ((Behaviour)c).enabled) Guard(c.EngineUpdate, "engine"); }
                    else if (b.started && b.enabled) Send(b, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
                if (coroutines.Contains(co) && Time.timeD >= co.resumeAt) Step(co);
            foreach (var t in timers.Where(t => Time.timeD >= t.Key).ToArray())
            {
                timers.Remove(t);
                Guard(t.Value, "Invoke");
            }
            EndOfFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed) yield return (MonoBehaviour)c;
        }

        /// <summary>The object or one above it waits to be destroyed at the end of this frame.</summary>
        static bool Doomed(Transform t) { return t != null && (t.gameObject.destroyPending || Doomed(t.m_Parent)); }

        internal static void Register(GameObject go)
        {
            if (makingAsset) go.isAsset = true;
            else objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is Collider && !c.gameObject.isAsset) colliders.Add((Collider)c);
            var b = c as MonoBehaviour;
            if (b != null && building == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void Enable(MonoBehaviour b) { if (b.awoken) Send(b, "OnEnable"); }

        /// <summary>Awake and OnEnable for every behaviour that became active under root.</summary>
        internal static void Awaken(GameObject root)
        {
            if (root.isAsset || building > 0) return;
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(false)) Wake(b);
        }

        /// <summary>Deactivating stops the coroutines of everything beneath, for good.</summary>
        internal static void Deactivated(GameObject root)
        {
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
                coroutines.RemoveAll(c => c.owner == b);
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message by name; nothing happens when the behaviour has no such method.</summary>
        internal static void Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return;
            // A message declared as IEnumerator, such as IEnumerator Start, is called here but its
            // iterator is never stepped, unlike Unity, which runs it as a coroutine.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + name); }
        }

        static void Guard(Action a, string where)
        {
            try { a(); }
            catch (TargetInvocationException e) { Report(e.InnerException, where); }
            catch (Exception e) { Report(e, where); }
        }

        /// <summary>Logs a script's exception as Unity does; the rest of the frame goes on.</summary>
        static void Report(Exception e, string where)
        {
            string frame = e.StackTrace == null ? where : e.StackTrace.Split('\n')[0].Trim();
            string text = e.GetType().Name + ": " + e.Message + " (" + where + ") " + frame;
            errors.Add(text);
            // Each distinct message reaches Debug.LogError only once, while errors keeps every
            // occurrence; Unity logs an exception every time it is thrown.
            if (reported.Add(text)) Debug.LogError(text);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e, co.owner.GetType().Name + " coroutine"); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            // Any yielded value other than WaitForSeconds, a nested coroutine included, waits just
            // one frame here; Unity waits until a yielded coroutine has finished.
            var wait = co.routine.Current as WaitForSeconds;
            co.resumeAt = wait == null ? Time.timeD + 1e-9 : Time.timeD + wait.seconds;
        }

        internal static void Invoke(MonoBehaviour b, string methodName, float time)
        {
            timers.Add(new KeyValuePair<double, Action>(Time.timeD + time, () =>
            {
                if (b.destroyed) return;
                MethodInfo m = Method(b.GetType(), methodName);
                if (m == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + methodName + " couldn't be called.");
                else m.Invoke(b, null);
            }));
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null || obj.destroyPending) return;
            if (t > 0f)
            {
                timers.Add(new KeyValuePair<double, Action>(Time.timeD + t, () => Destroy(obj, 0f)));
                return;
            }
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            // An asset (a material, a clip) is only dropped.
            if (go == null && !(obj is Component)) { obj.destroyed = true; return; }
            if (go == null)
            {
                var c = (Component)obj;
                // Destroying a lone component sends it no message here, unlike Unity, which sends
                // OnDestroy to an awoken behaviour, and OnDisable first if it is enabled.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            // Only OnDestroy is sent here; Unity sends OnDisable to each enabled behaviour before
            // OnDestroy.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
            go.destroyed = true;
            foreach (Component c in go.components) { c.destroyed = true; Forget(c); }
            Transform p = go.transform.m_Parent;
            if (p != null) p.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            if (c is Collider) colliders.Remove((Collider)c);
            if (c is MonoBehaviour) coroutines.RemoveAll(co => co.owner == c);
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] now = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.m_Parent == null && !go.dontDestroy) DestroyNow(go);
                Load(index);
            }
        }

        static void Load(int index)
        {
            activeScene = index;
            int first = objects.Count;
            building++;
            try { scenes[index](); }
            finally { building--; }
            var fresh = new HashSet<GameObject>(objects.Skip(first));
            foreach (GameObject go in fresh.ToArray())
                if (go.transform.m_Parent == null || !fresh.Contains(go.transform.m_Parent.gameObject)) Awaken(go);
        }
    }
}
