// Stand-in for Unity's serializer as Instantiate uses it: clones a hierarchy with its components,
// copying serialized field values and pointing references inside the hierarchy at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject root = Tree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            PlayerLoop.Awaken(root);
            return root;
        }

        static GameObject Tree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_Active = source.m_Active;
            Transform st = source.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = Tree(child.gameObject, map);
                cc.transform.m_Parent = t;
                t.children.Add(cc.transform);
            }
            foreach (Component c in go.components) if (c is Collider) PlayerLoop.colliders.Add((Collider)c);
            return go;
        }

        static bool IsEngine(Type t) { return t.Assembly == engine; }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Serialized(f, IsEngine(t))) continue;
                    object v;
                    if (Copy(f.GetValue(src), f.FieldType, map, IsEngine(t), out v)) f.SetValue(dst, v);
                }
        }

        static bool Serialized(FieldInfo f, bool engineField)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (engineField) return !f.IsInitOnly;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        /// <summary>The value a clone's field gets; false leaves the field at its initial value.</summary>
        static bool Copy(object v, Type type, Dictionary<Object, Object> map, bool engineField, out object result)
        {
            result = v;
            if (type.IsArray && type.GetArrayRank() > 1) return engineField;
            // A null field of a [Serializable] class type stays null in the clone here, unlike
            // Unity, whose serializer gives such a script field a new instance.
            if (v == null)
            {
                if (!engineField && Collection(type)) result = Empty(type);
                return true;
            }
            var o = v as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            // A delegate in a script field is copied by reference here, unlike Unity, whose
            // serializer skips delegates, so the clone's field keeps its initial value.
            if (type.IsValueType || v is string || v is Delegate) return true;
            if (v is Array)
            {
                var a = (Array)v;
                Type et = type.GetElementType();
                var copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    Copy(a.GetValue(i), et, map, engineField, out e);
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (Collection(type))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e;
                    Copy(item, et, map, engineField, out e);
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (!engineField && !type.IsDefined(typeof(SerializableAttribute), false)) return false;
            object clone = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, clone, map);
            result = clone;
            return true;
        }

        static bool Collection(Type t)
        {
            return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Unity gives serialized array and list fields an empty instance, never null.</summary>
        internal static void FillCollections(Component c)
        {
            if (IsEngine(c.GetType())) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f, false) && Collection(f.FieldType) && f.GetValue(c) == null
                        && !(f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1))
                        f.SetValue(c, Empty(f.FieldType));
        }

        static object Empty(Type t) { return t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t); }
    }
}
