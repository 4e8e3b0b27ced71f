// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the scene
// graph, components, messages, coroutines, Invoke, Instantiate and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }
    public enum SendMessageOptions { DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyPending;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { PlayerLoop.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { PlayerLoop.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of the target's hierarchy even when the target is a child; Unity
            // applies DontDestroyOnLoad only to root objects and only warns for a child.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, position, rotation);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null, null);
        }

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Cloner.Clone(source, map, parent, position, rotation);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal bool isAsset, dontDestroy;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            this.components.Add(m_Transform);
            PlayerLoop.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            if (value)
            {
                m_Active = true;
                if (activeInHierarchy) PlayerLoop.Awaken(this);
            }
            else
            {
                bool was = activeInHierarchy;
                m_Active = false;
                if (was) PlayerLoop.Deactivated(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            Cloner.FillCollections(c);
            PlayerLoop.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform child in go.m_Transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.objects)
                if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.Where(g => g.tag == tag && !g.destroyed && g.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) PlayerLoop.Send((MonoBehaviour)c, methodName);
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent) t.gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        /// <summary>Per-frame work of engine components (animation, physics) while active.</summary>
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                // Only enabling reaches the player loop: turning a behaviour off here calls no
                // OnDisable, unlike Unity, which calls OnDisable when an enabled behaviour on an
                // active object is disabled.
                if (value && this is MonoBehaviour && gameObject.activeInHierarchy) PlayerLoop.Enable((MonoBehaviour)this);
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
        /// <summary>Stops the coroutine running this very enumerator; a new enumerator matches nothing.</summary>
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.coroutines.RemoveAll(c => c.routine == routine); }
        public void Invoke(string methodName, float time) { PlayerLoop.Invoke(this, methodName, time); }
        public static void print(object message) { Debug.Log(message); }
    }
}
