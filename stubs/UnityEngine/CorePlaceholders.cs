/*
 * Placeholders for the scenes and prefabs that are not written (stand-in extra). An asset asked
 * for by name is a blank prefab of that name, kept once per name. Its root carries the
 * MonoBehaviour whose class has the asset's name (a panel prefab "UILogin" carries UILogin) and
 * what prefabs.json gives it; serialized values come from prefabs.json; a serialized field of a
 * GameObject or component type (or an array or List of them) that is still null gets a blank child
 * named after the field, carrying that component (a GameObject field named after a MonoBehaviour
 * class carries that class). On objects made this way, GetChild past the last child gives a blank
 * child, and GetComponent of a missing engine or UI component adds it. GameObject.Find and
 * FindObjectOfType make the scene objects that prefabs.json lists.
 *
 * prefabs.json has four parts:
 *   "components": { "<class>": { "<field>": value } }   serialized values of every placeholder
 *       component of that class or of a class derived from it;
 *   "prefabs": { "<asset name>": { "<class>|<fallback class>": { "<field>": value } } }
 *       what the root of that prefab carries; "{id}" in the name matches digits and is put into the
 *       class names, "*" matches anything; "<asset name>/<path>" is an object inside the prefab;
 *   "scene": { "<path>": { "<class>": { "<field>": value } } }   objects the scenes hold;
 *   "buttons": { "<class>.<method>": "<path>" or [ "<path>", ... ] }   the buttons that the inspector
 *       binds to that method, where the code hides or turns them off: the path from the component
 *       starts with a field or a child's name, then child names or indexes; "{arg}" is the tap's argument
 *       (the object passed, or a child index).
 * In a class list, "active": false makes the object inactive.
 * A value is a number, text (an enum by name), true/false or an array of them. On a field of
 * GameObject, Transform or component type: null leaves it empty; a number is how many blank
 * children the made child gets; text is the path of the object it refers to, from the object that
 * carries the field ("../X" is a sibling); an object configures the made child: "children",
 * "localPosition" [x, y, z], "active", and the values of the component's own fields. On an array
 * or List of them: a number is how many elements it gets, an array gives each element as above.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace UnityEngine.StandIn
{
    public static class Placeholders
    {
        const int MaxDepth = 4;
        static readonly JsonMergeSettings KeepNulls = new JsonMergeSettings { MergeNullValueHandling = MergeNullValueHandling.Merge };

        static readonly Dictionary<string, GameObject> s_Assets = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_OtherAssets = new Dictionary<string, Object>();
        static JObject s_Components;
        static List<Rule> s_Prefabs;
        static JObject s_Scene;
        static JObject s_Buttons;

        // References by path, set once the whole object is made.
        static GameObject s_BuildRoot;
        static readonly List<Reference> s_References = new List<Reference>();

        sealed class Rule
        {
            internal string Key;
            internal Regex Pattern;
            internal JObject Components;
        }

        sealed class Reference
        {
            internal Component Owner;
            internal FieldInfo Field;
            internal int Index = -1;
            internal string Path;
            internal GameObject Root;
        }

        // The blank prefab of that name (Resources, Addressables, atlases and caches hand it out).
        public static GameObject Create(string name)
        {
            GameObject asset;
            if (s_Assets.TryGetValue(name, out asset) && asset != null)
            {
                return asset;
            }
            LoadData();
            asset = new GameObject(name, true, true, true);
            GameObject outer = BeginBuild(asset);
            try
            {
                List<KeyValuePair<Component, JObject>> made = new List<KeyValuePair<Component, JObject>>();
                Type named = TypeIndex.MonoBehaviourNamed(name);
                if (named != null)
                {
                    made.Add(new KeyValuePair<Component, JObject>(asset.AttachNew(named), null));
                }
                foreach (Rule rule in s_Prefabs)
                {
                    Match m = rule.Pattern.Match(name);
                    if (m.Success)
                    {
                        AddComponents(asset, rule.Components, m.Groups["id"].Value, made);
                    }
                    else if (rule.Key.StartsWith(name + "/"))
                    {
                        GameObject inner = MakePath(asset.m_Transform, rule.Key.Substring(name.Length + 1).Split('/'));
                        AddComponents(inner, rule.Components, "", made);
                    }
                }
                PrepareAll(made);
            }
            finally
            {
                EndBuild(outer);
            }
            s_Assets[name] = asset;
            return asset;
        }

        // An asset of any type by name: a GameObject is the blank prefab, a component is the one
        // on the blank prefab, anything else (a sprite, a clip) a blank object of that type.
        public static Object Load(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return Create(name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Create(name).GetComponent(type);
            }
            string key = type.FullName + ":" + name;
            Object o;
            if (s_OtherAssets.TryGetValue(key, out o) && o != null)
            {
                return o;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            s_OtherAssets[key] = o;
            return o;
        }

        internal static void Reset()
        {
            s_Assets.Clear();
            s_OtherAssets.Clear();
        }

        static GameObject BeginBuild(GameObject root)
        {
            GameObject outer = s_BuildRoot;
            s_BuildRoot = root;
            return outer;
        }

        static void EndBuild(GameObject outer)
        {
            if (outer == null)
            {
                ResolveReferences();
            }
            s_BuildRoot = outer;
        }

        static void AddComponents(GameObject go, JObject components, string id, List<KeyValuePair<Component, JObject>> made)
        {
            foreach (KeyValuePair<string, JToken> spec in components)
            {
                if (spec.Key == "active")
                {
                    go.m_ActiveSelf = spec.Value.Type != JTokenType.Boolean || (bool)spec.Value;
                    continue;
                }
                Type t = TypeIndex.Resolve(spec.Key, id);
                if (t == null)
                {
                    Console.Error.WriteLine("prefabs.json: no component class " + spec.Key.Replace("{id}", id));
                    continue;
                }
                Component c = go.FindComponent(t) ?? go.AttachNew(t);
                if (c != null)
                {
                    made.Add(new KeyValuePair<Component, JObject>(c, spec.Value as JObject));
                }
            }
        }

        // Each component once, with the values of every entry that names it.
        static void PrepareAll(List<KeyValuePair<Component, JObject>> made)
        {
            HashSet<Component> done = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<Component, JObject> pair in made)
            {
                if (pair.Key == null || !done.Add(pair.Key))
                {
                    continue;
                }
                JObject all = new JObject();
                foreach (KeyValuePair<Component, JObject> other in made)
                {
                    if (ReferenceEquals(other.Key, pair.Key) && other.Value != null)
                    {
                        all.Merge(other.Value, KeepNulls);
                    }
                }
                Prepare(pair.Key, all, 0);
            }
        }

        // A missing engine or UI component asked for on a placeholder object: the prefab holds it.
        internal static Component AutoAdd(GameObject go, Type type)
        {
            if (type.Assembly != typeof(Object).Assembly || !typeof(Component).IsAssignableFrom(type)
                || type.IsAbstract || typeof(Transform).IsAssignableFrom(type))
            {
                return null;
            }
            LoadData();
            Component c;
            Engine.Suspend();
            GameObject outer = BeginBuild(go.Root);
            try
            {
                c = go.AttachNew(type);
                if (c != null)
                {
                    Prepare(c, null, 0);
                }
            }
            finally
            {
                EndBuild(outer);
                Engine.Resume(go);
            }
            return c;
        }

        // GetChild(index) past the end: blank children up to it. A negative index (childCount - k
        // read on fewer than k children) is the k-th child from the end once there are k.
        internal static Transform ChildAt(Transform t, int index)
        {
            Engine.Suspend();
            try
            {
                if (index >= 0)
                {
                    while (t.m_Children.Count <= index)
                    {
                        NewChild(t, "Child" + t.m_Children.Count);
                    }
                    return t.m_Children[index];
                }
                int k = t.m_Children.Count - index;
                while (t.m_Children.Count < k)
                {
                    NewChild(t, "Child" + t.m_Children.Count);
                }
                return t.m_Children[t.m_Children.Count - k];
            }
            finally
            {
                Engine.Resume(t.m_GameObject);
            }
        }

        static GameObject NewChild(Transform parent, string name)
        {
            GameObject g = new GameObject(name, true, parent.m_GameObject.Root.m_IsAsset, true);
            g.m_Transform.m_Parent = parent;
            parent.m_Children.Add(g.m_Transform);
            return g;
        }

        // The object at that path under t, made blank where missing.
        static GameObject MakePath(Transform t, string[] parts)
        {
            foreach (string part in parts)
            {
                if (part == "..")
                {
                    t = t.m_Parent ?? t;
                    continue;
                }
                Transform next = t.FindPath(new[] { part }, 0, false);
                t = next ?? NewChild(t, part).m_Transform;
            }
            return t.m_GameObject;
        }

        // GameObject.Find of a path under a scene object that prefabs.json lists.
        internal static GameObject MakeScenePath(string path)
        {
            LoadData();
            string[] parts = path.Trim('/').Split('/');
            if (!SceneHasRoot(parts[0]))
            {
                return null;
            }
            GameObject root = null;
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.m_Transform.m_Parent == null && go.name == parts[0])
                {
                    root = go;
                    break;
                }
            }
            if (root != null && !root.activeInHierarchy)
            {
                return null;
            }
            GameObject made = null;
            Engine.Suspend();
            GameObject outer = null;
            try
            {
                if (root == null)
                {
                    root = new GameObject(parts[0], true, false, true);
                    made = root;
                }
                outer = BeginBuild(root);
                if (made != null)
                {
                    AddSceneComponents(root, parts[0]);
                }
                Transform t = root.m_Transform;
                for (int i = 1; i < parts.Length; i++)
                {
                    Transform next = t.FindPath(new[] { parts[i] }, 0, false);
                    if (next != null && !next.m_GameObject.m_ActiveSelf)
                    {
                        return null;
                    }
                    if (next == null)
                    {
                        next = NewChild(t, parts[i]).m_Transform;
                        AddSceneComponents(next.m_GameObject, string.Join("/", parts, 0, i + 1));
                        made = made ?? next.m_GameObject;
                    }
                    t = next;
                }
                return t.m_GameObject;
            }
            finally
            {
                EndBuild(outer);
                Engine.Resume(made);
            }
        }

        static bool SceneHasRoot(string root)
        {
            foreach (KeyValuePair<string, JToken> entry in s_Scene)
            {
                if (entry.Key.Split('/')[0] == root)
                {
                    return true;
                }
            }
            return false;
        }

        static void AddSceneComponents(GameObject go, string path)
        {
            JObject components = s_Scene[path] as JObject;
            if (components == null)
            {
                return;
            }
            List<KeyValuePair<Component, JObject>> made = new List<KeyValuePair<Component, JObject>>();
            AddComponents(go, components, "", made);
            PrepareAll(made);
        }

        // The path of the scene object of prefabs.json that carries the type, or null.
        static string SceneEntryFor(Type type)
        {
            foreach (KeyValuePair<string, JToken> entry in s_Scene)
            {
                foreach (KeyValuePair<string, JToken> spec in (JObject)entry.Value)
                {
                    Type t = spec.Key == "active" ? null : TypeIndex.Resolve(spec.Key, "");
                    if (t != null && type.IsAssignableFrom(t))
                    {
                        return entry.Key;
                    }
                }
            }
            return null;
        }

        // FindObjectOfType found nothing: the scene object of prefabs.json that carries the type.
        internal static Object MakeSceneObjectFor(Type type)
        {
            LoadData();
            string path = SceneEntryFor(type);
            GameObject go = path == null ? null : MakeScenePath(path);
            if (go == null)
            {
                return null;
            }
            return type == typeof(GameObject) ? go : (Object)go.FindComponent(type);
        }

        // ---- serialized values and fields ----

        static void Prepare(Component c, JObject values, int depth)
        {
            JObject merged = new JObject();
            List<Type> chain = new List<Type>();
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                JObject byClass = (s_Components[t.FullName] ?? s_Components[t.Name]) as JObject;
                if (byClass != null)
                {
                    merged.Merge(byClass, KeepNulls);
                }
            }
            if (values != null)
            {
                merged.Merge(values, KeepNulls);
            }
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
            {
                JToken value = merged[Cloner.FieldName(f)];
                if (value != null && value.Type != JTokenType.Null && !HoldsObjects(f.FieldType))
                {
                    try
                    {
                        f.SetValue(c, value.ToObject(f.FieldType));
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("prefabs.json: " + c.GetType().Name + "." + f.Name + ": " + e.Message);
                    }
                }
            }
            Fill(c, merged, depth);
        }

        static bool HoldsObjects(Type t)
        {
            return typeof(Object).IsAssignableFrom(ElementType(t) ?? t);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        // Serialized fields still null get what the prefab would hold, as Unity's loading does.
        static void Fill(Component c, JObject values, int depth)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
            {
                if (Cloner.HasAttribute(f, "HideInInspector"))
                {
                    continue;
                }
                string name = Cloner.FieldName(f);
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                JToken spec = values[name];
                if (spec != null && spec.Type == JTokenType.Null)
                {
                    continue;
                }
                Type elem = ElementType(ft);
                if (ft == typeof(string))
                {
                    if (v == null)
                    {
                        f.SetValue(c, "");
                    }
                }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (!(v is null))
                    {
                        continue;
                    }
                    if (spec != null && spec.Type == JTokenType.String)
                    {
                        Refer(c, f, -1, (string)spec);
                    }
                    else
                    {
                        f.SetValue(c, Make(c, name, ft, spec, depth));
                    }
                }
                else if (elem != null && Cloner.UnitySerializes(elem))
                {
                    IList list = v as IList;
                    if (list != null && list.Count > 0)
                    {
                        continue;
                    }
                    JArray items = spec as JArray;
                    int length = 0;
                    if (typeof(Object).IsAssignableFrom(elem))
                    {
                        length = items != null ? items.Count : spec != null && spec.Type == JTokenType.Integer ? (int)spec : 0;
                    }
                    IList made = ft.IsArray ? (IList)Array.CreateInstance(elem, length) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < length; i++)
                    {
                        JToken item = items != null ? items[i] : null;
                        object e = null;
                        if (item != null && item.Type == JTokenType.String)
                        {
                            Refer(c, f, i, (string)item);
                        }
                        else if (item == null || item.Type != JTokenType.Null)
                        {
                            e = Make(c, name + i, elem, item, depth);
                        }
                        if (ft.IsArray)
                        {
                            made[i] = e;
                        }
                        else
                        {
                            made.Add(e);
                        }
                    }
                    if (v == null || length > 0)
                    {
                        f.SetValue(c, made);
                    }
                }
                else if (v == null && Cloner.IsSerializableClass(ft))
                {
                    f.SetValue(c, Activator.CreateInstance(ft, true));
                }
            }
        }

        static void Refer(Component owner, FieldInfo f, int index, string path)
        {
            s_References.Add(new Reference { Owner = owner, Field = f, Index = index, Path = path, Root = owner.m_GameObject });
        }

        // The object (or its component) that each reference names, made blank where missing.
        static void ResolveReferences()
        {
            while (s_References.Count > 0)
            {
                Reference r = s_References[0];
                s_References.RemoveAt(0);
                Type ft = r.Index < 0 ? r.Field.FieldType : ElementType(r.Field.FieldType);
                GameObject target = MakePath(r.Root.m_Transform, r.Path.Split('/'));
                GameObject outer = BeginBuild(r.Root.Root);
                object value;
                try
                {
                    value = Part(target, ft);
                }
                finally
                {
                    s_BuildRoot = outer;
                }
                if (r.Index < 0)
                {
                    r.Field.SetValue(r.Owner, value);
                }
                else
                {
                    ((IList)r.Field.GetValue(r.Owner))[r.Index] = value;
                }
            }
        }

        // What a field of type t takes from the object go.
        static object Part(GameObject go, Type t)
        {
            if (t == typeof(GameObject))
            {
                return go;
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                return t.IsInstanceOfType(go.m_Transform) ? go.m_Transform : null;
            }
            Component c = go.FindComponent(t);
            if (c == null && !t.IsAbstract)
            {
                c = go.AttachNew(t);
                if (c != null)
                {
                    Prepare(c, null, 1);
                }
            }
            return c;
        }

        static object Make(Component owner, string name, Type t, JToken spec, int depth)
        {
            if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t))
            {
                return null;
            }
            bool script = typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t)
                && t.Assembly != typeof(Object).Assembly;
            if (script && spec == null)
            {
                // A field of a script type that the object or a parent carries refers to that one.
                for (Transform p = owner.m_GameObject.m_Transform; p != null; p = p.m_Parent)
                {
                    Component found = p.m_GameObject.FindComponent(t);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            if (t.IsAbstract || depth >= MaxDepth || (script && spec == null && SceneEntryFor(t) != null))
            {
                // A prefab cannot refer to a scene object: the code finds that at run time.
                return null;
            }
            JObject config = spec as JObject ?? new JObject();
            int children = spec != null && spec.Type == JTokenType.Integer ? (int)spec : (int?)config["children"] ?? 0;
            GameObject child = NewChild(owner.m_GameObject.m_Transform, name);
            for (int i = 0; i < children; i++)
            {
                NewChild(child.m_Transform, "Child" + i);
            }
            JArray pos = config["localPosition"] as JArray;
            if (pos != null && pos.Count == 3)
            {
                child.m_Transform.m_LocalPosition = new Vector3((float)pos[0], (float)pos[1], (float)pos[2]);
            }
            if (config["active"] != null && config["active"].Type == JTokenType.Boolean)
            {
                child.m_ActiveSelf = (bool)config["active"];
            }
            if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
            {
                Type named = TypeIndex.MonoBehaviourNamed(name);
                if (named != null)
                {
                    Component nc = child.AttachNew(named);
                    if (nc != null)
                    {
                        Prepare(nc, null, depth + 1);
                    }
                }
                return t == typeof(GameObject) ? (object)child : child.m_Transform;
            }
            Component comp = child.AttachNew(t);
            if (comp != null)
            {
                JObject values = (JObject)config.DeepClone();
                values.Remove("children");
                values.Remove("localPosition");
                values.Remove("active");
                Prepare(comp, values, depth + 1);
            }
            return comp;
        }

        // The paths of the buttons bound to the method of that class, or none.
        internal static string[] ButtonPaths(Type type, string method)
        {
            LoadData();
            JToken paths = s_Buttons[type.FullName + "." + method];
            if (paths == null)
            {
                return new string[0];
            }
            return paths is JArray list ? list.ToObject<string[]>() : new[] { (string)paths };
        }

        // The paths of the buttons bound to any method of that class that need no argument.
        internal static List<string> ButtonPaths(Type type)
        {
            LoadData();
            List<string> found = new List<string>();
            foreach (KeyValuePair<string, JToken> entry in s_Buttons)
            {
                if (entry.Key.StartsWith(type.FullName + ".") && entry.Key.IndexOf('.', type.FullName.Length + 1) < 0)
                {
                    found.AddRange(Array.FindAll(ButtonPaths(type, entry.Key.Substring(type.FullName.Length + 1)), p => !p.Contains("{arg}")));
                }
            }
            return found;
        }

        // ---- prefabs.json ----

        static void LoadData()
        {
            if (s_Prefabs != null)
            {
                return;
            }
            JObject root = new JObject();
            string path = FindDataFile();
            if (path != null)
            {
                root = JObject.Parse(File.ReadAllText(path));
            }
            else
            {
                Console.Error.WriteLine("prefabs.json not found; placeholders carry only the class of their name.");
            }
            s_Components = root["components"] as JObject ?? new JObject();
            s_Scene = root["scene"] as JObject ?? new JObject();
            s_Buttons = root["buttons"] as JObject ?? new JObject();
            s_Prefabs = new List<Rule>();
            JObject prefabs = root["prefabs"] as JObject ?? new JObject();
            foreach (KeyValuePair<string, JToken> entry in prefabs)
            {
                string pattern = "^" + Regex.Escape(entry.Key).Replace(@"\{id}", "(?<id>[0-9]+)").Replace(@"\*", ".*") + "$";
                s_Prefabs.Add(new Rule { Key = entry.Key, Pattern = new Regex(pattern), Components = entry.Value as JObject ?? new JObject() });
            }
        }

        static string FindDataFile()
        {
            string beside = Path.Combine(AppContext.BaseDirectory, "prefabs.json");
            if (File.Exists(beside))
            {
                return beside;
            }
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "stubs", "UnityEngine", "prefabs.json");
                    if (File.Exists(p))
                    {
                        return p;
                    }
                }
            }
            return null;
        }
    }

    // Component classes of every loaded assembly, by full and by simple name.
    static class TypeIndex
    {
        static int s_Assemblies;
        static readonly Dictionary<string, Type> s_ByFullName = new Dictionary<string, Type>();
        static readonly Dictionary<string, List<Type>> s_ByName = new Dictionary<string, List<Type>>();

        static void Refresh()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length == s_Assemblies)
            {
                return;
            }
            s_Assemblies = assemblies.Length;
            s_ByFullName.Clear();
            s_ByName.Clear();
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, x => x != null);
                }
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.ContainsGenericParameters)
                    {
                        continue;
                    }
                    s_ByFullName[t.FullName.Replace('+', '.')] = t;
                    List<Type> list;
                    if (!s_ByName.TryGetValue(t.Name, out list))
                    {
                        list = new List<Type>();
                        s_ByName[t.Name] = list;
                    }
                    list.Add(t);
                }
            }
            foreach (List<Type> list in s_ByName.Values)
            {
                // The project's own classes first, then by full name.
                list.Sort((x, y) =>
                {
                    int ex = x.Assembly == typeof(Object).Assembly ? 1 : 0;
                    int ey = y.Assembly == typeof(Object).Assembly ? 1 : 0;
                    return ex != ey ? ex - ey : string.CompareOrdinal(x.FullName, y.FullName);
                });
            }
        }

        internal static Type MonoBehaviourNamed(string name)
        {
            Refresh();
            List<Type> list;
            if (!s_ByName.TryGetValue(name, out list))
            {
                return null;
            }
            foreach (Type t in list)
            {
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly != typeof(Object).Assembly)
                {
                    return t;
                }
            }
            return null;
        }

        // "A|B": the first of the classes that exists; {id} is replaced first.
        internal static Type Resolve(string spec, string id)
        {
            Refresh();
            foreach (string alt in spec.Split('|'))
            {
                string name = alt.Trim().Replace("{id}", id);
                Type t;
                if (s_ByFullName.TryGetValue(name, out t))
                {
                    return t;
                }
                List<Type> list;
                if (s_ByName.TryGetValue(name, out list))
                {
                    return list[0];
                }
            }
            return null;
        }
    }
}
