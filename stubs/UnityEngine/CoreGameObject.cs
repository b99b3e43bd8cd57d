/*
 * Stands in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: the component list
 * of an object, activation (activeSelf / activeInHierarchy with Awake, OnEnable, OnDisable run by
 * the stand-in's frame loop), component look-ups, GameObject.Find, and coroutines.
 * Objects made from a placeholder (a prefab or scene object that is not written) follow the
 * placeholder rules of CorePlaceholders.cs; objects made by code with `new GameObject(name)` do not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // Part of a placeholder asset (a prefab): in no scene, never awake.
        internal bool m_IsAsset;
        // Made from a placeholder: the placeholder rules apply to it.
        internal bool m_Placeholder;
        // Being built by Instantiate or the placeholder rules: inactive until done.
        internal bool m_Constructing;
        // Being destroyed: OnDisable / OnDestroy are running.
        internal bool m_Dying;
        // Scene of a root object (children take their root's).
        internal int m_Scene;

        public GameObject(string name) : this(name, false, false, false)
        {
        }

        internal GameObject(string name, bool rect, bool asset, bool placeholder)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Placeholder = placeholder;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Add(t);
            if (!asset)
            {
                m_Scene = Engine.ActiveScene;
                Engine.RegisterObject(this);
            }
        }

        public Transform transform
        {
            get
            {
                ThrowIfDestroyed();
                return m_Transform;
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                GameObject go = this;
                while (go != null)
                {
                    if (go.m_Destroyed || go.m_Dying || !go.m_ActiveSelf || go.m_IsAsset || go.m_Constructing)
                    {
                        return false;
                    }
                    Transform p = go.m_Transform.m_Parent;
                    go = p == null ? null : p.m_GameObject;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            ThrowIfDestroyed();
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.RefreshActivation(this);
        }

        internal GameObject Root
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t.m_GameObject;
            }
        }

        internal int Scene
        {
            get { return Root.m_Scene; }
        }

        internal void SetScene(int scene)
        {
            m_Scene = scene;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            ThrowIfDestroyed();
            Component c = AttachNew(componentType);
            if (c != null)
            {
                Engine.RefreshComponent(c);
            }
            return c;
        }

        // Makes the component and puts it on this object; no Awake yet.
        internal Component AttachNew(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Console.Error.WriteLine("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(RectTransform))
            {
                return MakeRectTransform();
            }
            if (type == typeof(Transform))
            {
                return m_Transform;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
                return null;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        // Unity swaps the Transform for a RectTransform when a UI part is added.
        RectTransform MakeRectTransform()
        {
            if (m_Transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c is T t ? t : default(T);
        }

        public Component GetComponent(Type type)
        {
            ThrowIfDestroyed();
            Component c = FindComponent(type);
            // For an object made from a placeholder, a component that is not found is handed to
            // Placeholders.AutoAdd here, whereas Unity's GetComponent only looks and returns null.
            if (c == null && m_Placeholder)
            {
                c = Placeholders.AutoAdd(this, type);
            }
            return c;
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            ThrowIfDestroyed();
            Component c = SearchChildren(m_Transform, typeof(T), includeInactive);
            // As in GetComponent, a placeholder object that is active or searched with
            // includeInactive gets the missing type from Placeholders.AutoAdd, where Unity would
            // return null.
            if (c == null && m_Placeholder && (includeInactive || activeInHierarchy))
            {
                c = Placeholders.AutoAdd(this, typeof(T));
            }
            return c is T t ? t : default(T);
        }

        static Component SearchChildren(Transform t, Type type, bool includeInactive)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy)
            {
                return null;
            }
            Component c = t.m_GameObject.FindComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                c = SearchChildren(child, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            ThrowIfDestroyed();
            List<T> found = new List<T>();
            CollectChildren(m_Transform, includeInactive, found);
            return found.ToArray();
        }

        static void CollectChildren<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (!c.m_Destroyed && c is T tc)
                {
                    found.Add(tc);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                CollectChildren(child, includeInactive, found);
            }
        }

        // ---- Find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // Where no active object matches, Unity returns null, but this stub returns whatever
            // Placeholders.MakeScenePath gives for the name, on both the plain-name and path
            // branches.
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return Placeholders.MakeScenePath(name);
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.m_Transform.m_Parent != null || go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform.FindPath(parts, 1, true);
                if (t != null)
                {
                    return t.m_GameObject;
                }
            }
            return Placeholders.MakeScenePath(name);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get
            {
                ThrowIfDestroyed();
                return m_GameObject;
            }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null)
                {
                    Engine.RefreshComponent(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by the frame loop.
        internal bool m_Awoken;
        internal bool m_EnabledState;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal List<Coroutine> m_Coroutines;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '"
                    + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            if (m_Coroutines == null)
            {
                return;
            }
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                Engine.StopCoroutine(c);
            }
        }
    }
}
