/*
 * Instantiate's copy, as Unity makes it: the whole hierarchy with names, active flags, local
 * transforms and components; each component's serialized fields (public or [SerializeField],
 * and the auto-property values of the engine stand-in's own components) are copied, references to
 * objects inside the copied hierarchy pointing at their copies. Runtime state (private fields,
 * event listeners, delegates) is not copied: the copy keeps what its constructor made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Copies an object for Instantiate. For a GameObject or a component, CloneTree first builds
    /// the copied hierarchy and records each original-to-copy pair in a reference-keyed map.
    /// CopyFields then fills each copied component's serialized fields, swapping any reference
    /// found in the map for its copy. Only after that is the root parented and activated. Other
    /// objects go through CloneAsset with an empty map, and the fields picked for each type are
    /// cached in s_Fields.
    /// </summary>
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source is null && original is Component comp)
            {
                source = comp.m_GameObject;
            }
            if (source is null)
            {
                return CloneAsset(original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source.m_Transform, map);
            root.m_Constructing = true;
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, pair.Value, map, 0);
                }
            }
            if (parent != null && !parent.m_Destroyed)
            {
                root.m_Transform.m_Parent = parent;
                parent.m_Children.Add(root.m_Transform);
            }
            root.m_Constructing = false;
            Engine.RefreshActivation(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<object, object> map)
        {
            GameObject sg = src.m_GameObject;
            GameObject g = new GameObject(sg.m_Name, src is RectTransform, false, sg.m_Placeholder);
            g.m_ActiveSelf = sg.m_ActiveSelf;
            g.m_Transform.CopyLocal(src);
            map[sg] = g;
            map[src] = g.m_Transform;
            foreach (Component c in sg.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = g;
                if (c is Behaviour b)
                {
                    ((Behaviour)nc).m_Enabled = b.m_Enabled;
                }
                g.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.m_Children)
            {
                GameObject cg = CloneTree(child, map);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object value;
                if (TryMap(f.GetValue(src), map, depth, out value))
                {
                    f.SetValue(dst, value);
                }
            }
        }

        static bool TryMap(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string)
            {
                return true;
            }
            if (v is Object o)
            {
                object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (v is Delegate)
            {
                return false;
            }
            Type t = v.GetType();
            if (t.IsValueType)
            {
                return true;
            }
            // A UnityEvent field keeps whatever the copy's constructor made, unlike Unity, which
            // copies its persistent listeners along with the other serialized data.
            if (IsEventType(t))
            {
                return false;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                if (!UnitySerializes(t.GetElementType()))
                {
                    return false;
                }
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (TryMap(a.GetValue(i), map, depth, out e))
                    {
                        copy.SetValue(e, i);
                    }
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (!UnitySerializes(t.GetGenericArguments()[0]))
                {
                    return false;
                }
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e;
                    copy.Add(TryMap(item, map, depth, out e) ? e : null);
                }
                result = copy;
                return true;
            }
            // Nested serializable classes are copied only 8 levels deep; a deeper one keeps the
            // copy's constructor value, where Unity's serialization limit is 10 levels.
            if (IsSerializableClass(t) && depth < 8)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }

        // Element types of the arrays and Lists that Unity serializes.
        internal static bool UnitySerializes(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string)
                || t.IsValueType || IsSerializableClass(t);
        }

        internal static bool IsEventType(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.Events")
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !IsEventType(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // The fields Unity would serialize, from the most derived type up to the engine's base classes.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.FieldType.IsPointer)
                    {
                        continue;
                    }
                    if (f.IsPublic || HasAttribute(f, "SerializeField") || (engine && IsBackingField(f)))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        internal static bool IsBackingField(FieldInfo f)
        {
            return f.Name.StartsWith("<") && f.Name.EndsWith(">k__BackingField");
        }

        // A field's name as the inspector shows it (an auto-property's name for its backing field).
        internal static string FieldName(FieldInfo f)
        {
            return IsBackingField(f) ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
        }

        internal static bool HasAttribute(MemberInfo m, string name)
        {
            foreach (object a in m.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n == name || n == name + "Attribute")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
