/*
 * The host's commands (stand-in extra, shared by the host example and the tests):
 *   wait SECONDS            run that many seconds of frames (30 a second);
 *   tap Type.Method [ARG]   the inspector binding of a button: call that public method of the
 *                           active component of that type (the newest one), then run one frame;
 *                           Type[Member=Value] picks the one whose field or property has that value;
 *                           refused, as a tap on Unity, while every button that prefabs.json binds
 *                           to the method is hidden (or a parent is) or not interactable;
 *   tap PATH                press the Button at that hierarchy path (its onClick), then run one frame;
 *   tap PATH TEXT           type TEXT into the InputField at that path, then run one frame;
 *   screen                  the open panels under Trunk/Canvas with the text they show (and how
 *                           far each bar that is not full is filled, and "NAME (shown)" for an
 *                           object that the panel's prefab holds hidden, that the panel has shown
 *                           and that shows no text, e.g. a pass or fail sign, or a button bound to a
 *                           method that can be tapped now), then "playing:"
 *                           with the clips that the audio sources play and their volume;
 *   quit                    stop (Execute returns false).
 * ARG is converted to the parameter's type: a number, text, true/false, an enum value's name, or
 * for a GameObject or component parameter the name of an object under the component (or a path).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Commands
    {
        const string Usage = "commands: wait SECONDS | tap Type.Method [ARG] | tap PATH [TEXT] | screen | quit";

        // Runs one command line; false when it is `quit`.
        public static bool Execute(string line, TextWriter output)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0)
            {
                return true;
            }
            string[] parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    float seconds;
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
                    {
                        Engine.Run(seconds);
                    }
                    else
                    {
                        output.WriteLine(Usage);
                    }
                    return true;
                case "tap":
                    if (rest.Length == 0)
                    {
                        output.WriteLine(Usage);
                    }
                    else
                    {
                        Tap(rest, output);
                    }
                    return true;
                case "screen":
                    Screen(output);
                    return true;
                case "quit":
                    return false;
                default:
                    output.WriteLine(Usage);
                    return true;
            }
        }

        static void Tap(string rest, TextWriter output)
        {
            string[] parts = rest.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string target = parts[0];
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            int dot = target.LastIndexOf('.');
            if (target.IndexOf('/') >= 0 || dot <= 0)
            {
                if (FindPath(rest) == null && arg != null && TypeInto(target, arg))
                {
                    return;
                }
                TapButton(rest, output);
            }
            else
            {
                TapMethod(target.Substring(0, dot), target.Substring(dot + 1), arg, output);
            }
        }

        static void TapMethod(string typeName, string methodName, string arg, TextWriter output)
        {
            // Type[Member=Value] picks, among the components of that type, the one whose field or
            // property has that value (e.g. CardItem[CardId=3], one card of a list).
            string member = null, wanted = null;
            int bracket = typeName.IndexOf('[');
            if (bracket > 0 && typeName.EndsWith("]") && typeName.IndexOf('=') > bracket)
            {
                string[] pair = typeName.Substring(bracket + 1, typeName.Length - bracket - 2).Split('=');
                member = pair[0];
                wanted = pair[1];
                typeName = typeName.Substring(0, bracket);
            }
            Component target = null;
            List<GameObject> objects = Engine.LiveObjects();
            for (int i = objects.Count - 1; i >= 0 && target == null; i--)
            {
                GameObject go = objects[i];
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    Type t = c.GetType();
                    if (!c.m_Destroyed && (t.Name == typeName || t.FullName == typeName)
                        && (!(c is Behaviour b) || b.enabled) && (member == null || MemberText(c, member) == wanted))
                    {
                        target = c;
                        break;
                    }
                }
            }
            if (target == null)
            {
                output.WriteLine("tap: no active " + typeName);
                return;
            }
            MethodInfo method = null;
            object[] args = null;
            string problem = null;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != methodName || m.ContainsGenericParameters)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (arg == null && Array.TrueForAll(ps, p => p.IsOptional))
                {
                    method = m;
                    args = Array.ConvertAll(ps, p => p.DefaultValue);
                    break;
                }
                if (arg != null && ps.Length >= 1 && Array.TrueForAll(ps, p => p.Position == 0 || p.IsOptional))
                {
                    object value;
                    if (TryConvert(arg, ps[0].ParameterType, target, out value))
                    {
                        method = m;
                        args = Array.ConvertAll(ps, p => p.Position == 0 ? value : p.DefaultValue);
                        break;
                    }
                    problem = "tap: cannot pass '" + arg + "' as " + ps[0].ParameterType.Name + " to " + typeName + "." + methodName;
                }
                if (arg != null && ps.Length == 0)
                {
                    // An argument a parameterless method does not take is ignored.
                    method = m;
                    args = new object[0];
                }
            }
            if (method == null)
            {
                output.WriteLine(problem ?? "tap: " + typeName + " has no public method " + methodName
                    + (arg == null ? " without arguments" : " taking one argument"));
                return;
            }
            string off = ButtonOff(target, methodName, args);
            if (off != null)
            {
                output.WriteLine("tap: " + typeName + "." + methodName + ": " + off);
                return;
            }
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            Engine.Step();
        }

        // Why no button bound to the method can be tapped, or null when one can (or none is known).
        static string ButtonOff(Component target, string methodName, object[] args)
        {
            string off = null;
            foreach (string path in Placeholders.ButtonPaths(target.GetType(), methodName))
            {
                GameObject go = ButtonObject(target, path, args.Length > 0 ? args[0] : null);
                if (go == null || Tappable(go))
                {
                    return null;
                }
                off = off ?? "its button " + path + (go.activeInHierarchy ? " is not interactable" : " is hidden");
            }
            return off;
        }

        // The object at a path of prefabs.json's "buttons" from the component, or null.
        static GameObject ButtonObject(Component c, string path, object arg)
        {
            Transform t = null;
            foreach (string part in path.Split('/'))
            {
                if (t == null)
                {
                    FieldInfo f = c.GetType().GetField(part, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    object v = part == "{arg}" ? arg : f?.GetValue(c);
                    t = v is GameObject g ? g.m_Transform : v is Component k && !k.m_Destroyed ? k.m_GameObject.m_Transform : null;
                    t = t ?? c.m_GameObject.m_Transform.m_Children.Find(x => x.name == part);
                }
                else
                {
                    int index;
                    string n = part == "{arg}" ? Convert.ToString(arg, CultureInfo.InvariantCulture) : part;
                    t = int.TryParse(n, out index) ? (index >= 0 && index < t.m_Children.Count ? t.m_Children[index] : null) : t.m_Children.Find(x => x.name == n);
                }
                if (t == null || t.m_GameObject.m_Destroyed)
                {
                    return null;
                }
            }
            return t?.m_GameObject;
        }

        static bool Tappable(GameObject go)
        {
            Selectable s = go.m_Components.Find(x => x is Selectable && !x.m_Destroyed) as Selectable;
            return go.activeInHierarchy && (s == null || (s.enabled && s.interactable));
        }

        static string MemberText(Component c, string member)
        {
            FieldInfo f = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo p = f == null ? c.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) : null;
            object value = f != null ? f.GetValue(c) : p?.GetValue(c);
            return value?.ToString();
        }

        static bool TryConvert(string arg, Type type, Component target, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(string))
                {
                    value = arg;
                }
                else if (type.IsEnum)
                {
                    value = Enum.Parse(type, arg, true);
                }
                else if (type == typeof(bool))
                {
                    value = bool.Parse(arg);
                }
                else if (type.IsPrimitive)
                {
                    value = Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
                }
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject go = FindNamed(target.gameObject.transform, arg) ?? FindPath(arg);
                    if (go == null)
                    {
                        return false;
                    }
                    if (type == typeof(GameObject))
                    {
                        value = go;
                    }
                    else
                    {
                        value = go.GetComponent(type);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return value != null;
        }

        // The first object named `name` under t, nearest first.
        static GameObject FindNamed(Transform t, string name)
        {
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(t);
            while (queue.Count > 0)
            {
                Transform x = queue.Dequeue();
                if (x != t && x.name == name)
                {
                    return x.m_GameObject;
                }
                foreach (Transform child in x.m_Children)
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        // An active object at a hierarchy path, without making placeholders.
        static GameObject FindPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.m_Transform.m_Parent != null || go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform.FindPath(parts, 1, true);
                if (t != null && t.m_GameObject.activeInHierarchy)
                {
                    return t.m_GameObject;
                }
            }
            return null;
        }

        // `tap PATH TEXT` on an input field: the player taps it and types TEXT.
        static bool TypeInto(string path, string text)
        {
            GameObject go = FindPath(path);
            InputField field = go == null ? null : go.m_Components.Find(c => c is InputField && !c.m_Destroyed) as InputField;
            if (field == null || !field.enabled || !field.interactable)
            {
                return false;
            }
            field.text = text;
            Engine.Step();
            return true;
        }

        static void TapButton(string path, TextWriter output)
        {
            GameObject go = FindPath(path);
            Button button = go == null ? null : go.m_Components.Find(c => c is Button && !c.m_Destroyed) as Button;
            if (button == null || !button.enabled)
            {
                output.WriteLine("tap: no active button at " + path);
                return;
            }
            if (!button.interactable)
            {
                output.WriteLine("tap: the button at " + path + " is not interactable");
                return;
            }
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            Engine.Step();
        }

        static void Screen(TextWriter output)
        {
            GameObject canvas = FindPath("Trunk/Canvas");
            if (canvas == null)
            {
                output.WriteLine("(no Trunk/Canvas)");
                return;
            }
            int panels = 0;
            foreach (Transform layer in canvas.m_Transform.m_Children.ToArray())
            {
                if (!layer.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Transform panel in layer.m_Children.ToArray())
                {
                    if (!panel.m_GameObject.activeInHierarchy || !IsPanel(panel.m_GameObject))
                    {
                        continue;
                    }
                    panels++;
                    output.WriteLine(panel.name);
                    WriteTexts(panel, ShownByPanel(panel.m_GameObject), output);
                }
            }
            if (panels == 0)
            {
                output.WriteLine("(no panel open)");
            }
            WriteSounds(output);
        }

        // The objects of the panel's serialized GameObject fields that its prefab holds hidden,
        // that are shown now and that show no text of their own (a sign, a red point).
        static HashSet<GameObject> ShownByPanel(GameObject panel)
        {
            HashSet<GameObject> shown = new HashSet<GameObject>();
            GameObject prefab = Placeholders.Create(panel.name);
            foreach (Component c in panel.m_Components)
            {
                Component original = c.m_Destroyed ? null : prefab.m_Components.Find(p => p.GetType() == c.GetType());
                if (original == null)
                {
                    continue;
                }
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (f.FieldType != typeof(GameObject) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        continue;
                    }
                    GameObject now = f.GetValue(c) as GameObject;
                    GameObject before = f.GetValue(original) as GameObject;
                    if (now != null && before != null && !before.m_ActiveSelf && now.activeInHierarchy && !ShowsText(now.m_Transform))
                    {
                        shown.Add(now);
                    }
                }
            }
            AddTappableButtons(panel.m_Transform, shown);
            return shown;
        }

        // The buttons bound to methods of the components under t that can be tapped now.
        static void AddTappableButtons(Transform t, HashSet<GameObject> shown)
        {
            if (!t.m_GameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                foreach (string path in Placeholders.ButtonPaths(c.GetType()))
                {
                    GameObject go = ButtonObject(c, path, null);
                    if (go != null && Tappable(go))
                    {
                        shown.Add(go);
                    }
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                AddTappableButtons(child, shown);
            }
        }

        static bool ShowsText(Transform t)
        {
            if (!t.m_GameObject.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (!c.m_Destroyed && ((c is Text text && text.enabled && !string.IsNullOrEmpty(text.text))
                    || (c is InputField field && field.enabled && !string.IsNullOrEmpty(field.text))))
                {
                    return true;
                }
            }
            return t.m_Children.Exists(ShowsText);
        }

        // What would be heard: the audio sources that play (the stand-in makes no sound).
        static void WriteSounds(TextWriter output)
        {
            List<string> playing = new List<string>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is AudioSource source && !c.m_Destroyed && source.enabled && go.activeInHierarchy && !source.mute && source.isPlaying)
                    {
                        playing.Add(source.clip.name + " " + Math.Round(source.volume * 100f) + "%");
                    }
                }
            }
            if (playing.Count > 0)
            {
                output.WriteLine("playing: " + string.Join(", ", playing));
            }
        }

        static bool IsPanel(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == "UIPanelBase")
                    {
                        return !c.m_Destroyed;
                    }
                }
            }
            return false;
        }

        static void WriteTexts(Transform t, HashSet<GameObject> shown, TextWriter output)
        {
            if (!t.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (shown.Contains(t.m_GameObject))
            {
                output.WriteLine("  " + t.name + " (shown)");
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is Text text && !c.m_Destroyed && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    output.WriteLine("  " + t.name + ": " + text.text.Replace("\n", "\n    "));
                }
                else if (c is InputField field && !c.m_Destroyed && field.enabled && !string.IsNullOrEmpty(field.text))
                {
                    output.WriteLine("  " + t.name + ": " + field.text);
                }
                else if (c is Image image && !c.m_Destroyed && image.enabled && image.fillAmount < 1f)
                {
                    // A bar that is not full (a progress or a cooldown) shows how far it is filled.
                    output.WriteLine("  " + t.name + ": [" + Math.Round(image.fillAmount * 100f) + "%]");
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                WriteTexts(child, shown, output);
            }
        }
    }
}
