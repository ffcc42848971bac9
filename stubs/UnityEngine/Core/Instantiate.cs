// Stand-in for Unity's Instantiate: clones a hierarchy with its components, copying what Unity would serialize and
// pointing references inside the cloned hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Type[] s_Bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool setPose, Vector3 pos, Quaternion rot)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
            if (src == null)
            {
                Object copy = original is ScriptableObject ? (Object)Activator.CreateInstance(original.GetType(), true) : original.CloneMemberwise();
                if (original is ScriptableObject) CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy.m_Destroyed = false;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root.m_Name = src.m_Name + "(Clone)";
            Transform t = root.m_Transform, st = src.m_Transform;
            if (setPose) { t.m_LocalPosition = pos; t.m_LocalRotation = Quaternion.Norm(rot); }
            else if (parent == null || worldSpace) { t.m_LocalPosition = st.position; t.m_LocalRotation = st.rotation; }
            if (parent != null)
            {
                t.SetParentRaw(parent);
                if (setPose || worldSpace)
                {
                    t.position = setPose ? pos : st.position;
                    t.rotation = setPose ? Quaternion.Norm(rot) : st.rotation;
                }
            }
            Engine.SyncTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.m_Name, src.m_Transform.GetType(), true);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            Transform t = g.m_Transform, st = src.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(g, n);
                map[c] = n;
            }
            foreach (Transform child in st.m_Children) CloneTree(child.m_GameObject, map).m_Transform.SetParentRaw(t);
            return g;
        }

        // Fields Unity would serialize: for engine types every field below the object-model bases, for game types the
        // public and [SerializeField] ones of serializable types.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            for (Type t = src.GetType(); t != null && t != typeof(object) && Array.IndexOf(s_Bases, t) < 0; t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !Copyable(f.FieldType, engine)) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        // What Unity's serializer keeps: public or [SerializeField] fields that are not [NonSerialized].
        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        // As Unity's serializer does for a new component or asset: null serialized fields of list, array and
        // serializable class types (UnityEvents included) get empty instances.
        internal static void FillSerialized(object o, int depth)
        {
            for (Type t = o.GetType(); t != null && t.Assembly != s_Engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.GetValue(o) != null || !Copyable(ft, false) || !IsSerialized(f)) continue;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || depth > 6) continue;
                    else if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object v = Activator.CreateInstance(ft, true);
                        f.SetValue(o, v);
                        if (!(v is IList)) FillSerialized(v, depth + 1);
                    }
                }
        }

        static bool Copyable(Type t, bool engine)
        {
            if (t.IsArray) return Copyable(t.GetElementType(), engine);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0], engine);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == s_Engine) return true;
            if (engine) return typeof(Delegate).IsAssignableFrom(t);
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate)
            {
                Delegate result = null;
                foreach (Delegate d in ((Delegate)v).GetInvocationList())
                    result = Delegate.Combine(result, d.Target != null && map.TryGetValue(d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
                return result;
            }
            if (v is Array)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) n.Add(CopyValue(o, map, depth));
                return n;
            }
            // Beyond depth 8 the clone shares the original's instance; Unity copies serializable
            // classes by value.
            if ((t.IsValueType && t.Assembly == s_Engine) || depth > 8) return v;
            object copy = t.IsValueType ? v : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
