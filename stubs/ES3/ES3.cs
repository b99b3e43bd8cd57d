/*
 * Stands in for Easy Save 3's static API (class ES3: Save, Load, KeyExists, DeleteKey, DeleteFile),
 * its ES3Reader / ES3Writer / ES3PropertiesAttribute, and its type manager. All keys live in one
 * plain JSON file, SaveFile.es3 under Application.persistentDataPath ({ "key": value, ... }), read
 * when first needed (again if the file changed on disk) and written on each Save or DeleteKey.
 * A value whose type has an ES3Type (the game's ES3UserType_* classes, found by reflection in the
 * assemblies that use this one, and the built-in int/long/bool/string types) goes through it;
 * anything else goes through plain reflection: primitives, enums (as numbers), strings, arrays,
 * lists, dictionaries (keys as strings), and the public fields and settable properties of other
 * classes and structs (engine objects and delegates are left out).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ES3Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ES3
{
    const string FileName = "SaveFile.es3";

    static string cachedPath;
    static DateTime cachedStamp;
    static JObject cache;

    static string FilePath
    {
        get { return Path.Combine(UnityEngine.Application.persistentDataPath, FileName); }
    }

    static JObject Root
    {
        get
        {
            string path = FilePath;
            DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            if (cache == null || cachedPath != path || cachedStamp != stamp)
            {
                cache = stamp == DateTime.MinValue ? new JObject() : JObject.Parse(File.ReadAllText(path));
                cachedPath = path;
                cachedStamp = stamp;
            }
            return cache;
        }
    }

    static void Write(JObject root)
    {
        string path = FilePath;
        string temp = path + ".tmp";
        File.WriteAllText(temp, root.ToString(Formatting.Indented));
        File.Move(temp, path, true);
        cache = root;
        cachedPath = path;
        cachedStamp = File.GetLastWriteTimeUtc(path);
    }

    public static void Save<T>(string key, T value)
    {
        JObject root = Root;
        // Each key holds only the bare JSON of its value. Easy Save 3 stores each key as an object
        // that carries the type name ("__type") beside the "value".
        root[key] = ES3Json.ToJson(value, typeof(T));
        Write(root);
    }

    /// <summary>Throws KeyNotFoundException when the key was never saved.</summary>
    public static T Load<T>(string key)
    {
        JToken token;
        // A missing save file reads as an empty object here, so this throws KeyNotFoundException.
        // Easy Save 3 throws FileNotFoundException when the file itself does not exist.
        if (!Root.TryGetValue(key, out token))
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + FileName + "\".");
        }
        return (T)ES3Json.FromJson(token, typeof(T));
    }

    public static T Load<T>(string key, T defaultValue)
    {
        JToken token;
        if (!Root.TryGetValue(key, out token))
        {
            return defaultValue;
        }
        return (T)ES3Json.FromJson(token, typeof(T));
    }

    public static bool KeyExists(string key)
    {
        return Root.ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        JObject root = Root;
        if (root.Remove(key))
        {
            Write(root);
        }
    }

    public static void DeleteFile()
    {
        string path = FilePath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        cache = null;
        cachedPath = null;
    }
}

/// <summary>Names the members an ES3UserType writes; the stand-in goes by what WriteObject writes.</summary>
[AttributeUsage(AttributeTargets.Class)]
public class ES3PropertiesAttribute : Attribute
{
    public ES3PropertiesAttribute(params string[] members)
    {
    }
}

/// <summary>Builds one JSON object, a property at a time.</summary>
public class ES3Writer
{
    internal readonly JObject json = new JObject();

    internal ES3Writer()
    {
    }

    public void WriteProperty(string name, object value, ES3Type type)
    {
        json[name] = value == null ? JValue.CreateNull() : type.WriteJson(value);
    }

    /// <summary>Picks the serializer from the value's runtime type.</summary>
    public void WriteProperty(string name, object value)
    {
        json[name] = ES3Json.ToJson(value, value == null ? typeof(object) : value.GetType());
    }
}

/// <summary>Reads one JSON object: Properties walks its names, and Read or Skip takes the current value.</summary>
public class ES3Reader
{
    readonly JObject json;
    JToken current;

    internal ES3Reader(JObject json)
    {
        this.json = json;
    }

    public ES3ReaderPropertyEnumerator Properties
    {
        get { return new ES3ReaderPropertyEnumerator(this); }
    }

    public T Read<T>(ES3Type type)
    {
        return (T)type.ReadJson(current);
    }

    public T Read<T>()
    {
        return (T)ES3Json.FromJson(current, typeof(T));
    }

    public void Skip()
    {
        current = null;
    }

    public class ES3ReaderPropertyEnumerator
    {
        readonly ES3Reader reader;

        internal ES3ReaderPropertyEnumerator(ES3Reader reader)
        {
            this.reader = reader;
        }

        public IEnumerator<string> GetEnumerator()
        {
            foreach (JProperty property in reader.json.Properties().ToList())
            {
                reader.current = property.Value;
                yield return property.Name;
            }
        }
    }
}

namespace ES3Types
{
    /// <summary>The ES3Type registered for each type; the highest priority wins.</summary>
    internal static class ES3TypeMgr
    {
        static readonly Dictionary<Type, List<ES3Type>> types = new Dictionary<Type, List<ES3Type>>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static bool scanning;

        internal static void Register(ES3Type es3Type)
        {
            lock (types)
            {
                List<ES3Type> list;
                if (!types.TryGetValue(es3Type.type, out list))
                {
                    list = new List<ES3Type>();
                    types[es3Type.type] = list;
                }
                list.Add(es3Type);
            }
        }

        internal static ES3Type GetES3Type(Type type)
        {
            lock (types)
            {
                Scan(type.Assembly);
                List<ES3Type> list;
                if (!types.TryGetValue(type, out list) || list.Count == 0)
                {
                    return null;
                }
                ES3Type best = list[0];
                foreach (ES3Type candidate in list)
                {
                    if (candidate.priority > best.priority)
                    {
                        best = candidate;
                    }
                }
                return best;
            }
        }

        /// <summary>Makes one instance of each ES3Type class in the loaded assemblies that use ES3 (element types before array types).</summary>
        static void Scan(Assembly extra)
        {
            if (scanning)
            {
                return;
            }
            scanning = true;
            try
            {
                Assembly own = typeof(ES3Type).Assembly;
                List<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == own || a.GetReferencedAssemblies().Any(n => n.Name == own.GetName().Name))
                    .ToList();
                if (!assemblies.Contains(extra))
                {
                    assemblies.Add(extra);
                }
                List<Type> found = new List<Type>();
                foreach (Assembly assembly in assemblies)
                {
                    if (!scanned.Add(assembly))
                    {
                        continue;
                    }
                    Type[] all;
                    try
                    {
                        all = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types.Where(t => t != null).ToArray();
                    }
                    found.AddRange(all.Where(t => typeof(ES3Type).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters));
                }
                foreach (Type t in found.OrderBy(t => typeof(ES3ArrayType).IsAssignableFrom(t) ? 1 : 0))
                {
                    FieldInfo instance = t.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
                    if (instance != null && instance.GetValue(null) != null)
                    {
                        continue;
                    }
                    ConstructorInfo ctor = t.GetConstructor(Type.EmptyTypes);
                    if (ctor != null)
                    {
                        ctor.Invoke(null);
                    }
                }
            }
            finally
            {
                scanning = false;
            }
        }
    }

    /// <summary>Turns values into JSON and back, through a registered ES3Type or by reflection.</summary>
    internal static class ES3Json
    {
        const int MaxDepth = 64;

        [ThreadStatic]
        static int depth;

        internal static JToken ToJson(object value, Type declared)
        {
            if (value == null)
            {
                return JValue.CreateNull();
            }
            depth++;
            try
            {
                if (depth > MaxDepth)
                {
                    throw new InvalidOperationException("ES3: values nest too deeply (a reference loop?) at " + declared);
                }
                return ToJsonCore(value, value.GetType());
            }
            finally
            {
                depth--;
            }
        }

        static JToken ToJsonCore(object value, Type type)
        {
            if (type == typeof(string) || type.IsPrimitive || type == typeof(decimal))
            {
                return new JValue(value);
            }
            if (type.IsEnum)
            {
                return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            ES3Type es3Type = ES3TypeMgr.GetES3Type(type);
            if (es3Type != null)
            {
                return es3Type.WriteJson(value);
            }
            if (value is IDictionary dictionary)
            {
                Type valueType = DictionaryTypes(type)[1];
                JObject obj = new JObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    obj[Convert.ToString(entry.Key is Enum ? Convert.ToInt64(entry.Key) : entry.Key, CultureInfo.InvariantCulture)] = ToJson(entry.Value, valueType);
                }
                return obj;
            }
            if (value is IEnumerable enumerable)
            {
                Type elementType = ElementType(type);
                JArray array = new JArray();
                foreach (object item in enumerable)
                {
                    array.Add(ToJson(item, elementType));
                }
                return array;
            }
            JObject result = new JObject();
            foreach (MemberInfo member in Members(type))
            {
                FieldInfo field = member as FieldInfo;
                PropertyInfo property = member as PropertyInfo;
                Type memberType = field != null ? field.FieldType : property.PropertyType;
                object memberValue = field != null ? field.GetValue(value) : property.GetValue(value);
                result[member.Name] = ToJson(memberValue, memberType);
            }
            return result;
        }

        internal static object FromJson(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(object))
            {
                return token.ToObject<object>();
            }
            if (type == typeof(string) || type.IsPrimitive || type == typeof(decimal))
            {
                return token.ToObject(type);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, token.ToObject<long>());
            }
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                return FromJson(token, nullable);
            }
            ES3Type es3Type = ES3TypeMgr.GetES3Type(type);
            if (es3Type != null)
            {
                return es3Type.ReadJson(token);
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                JArray array = (JArray)token;
                Array result = Array.CreateInstance(elementType, array.Count);
                for (int i = 0; i < array.Count; i++)
                {
                    result.SetValue(FromJson(array[i], elementType), i);
                }
                return result;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                Type[] kv = DictionaryTypes(type);
                IDictionary result = (IDictionary)Activator.CreateInstance(type);
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    result[Key(property.Name, kv[0])] = FromJson(property.Value, kv[1]);
                }
                return result;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                Type elementType = ElementType(type);
                IList result = (IList)Activator.CreateInstance(type);
                foreach (JToken item in (JArray)token)
                {
                    result.Add(FromJson(item, elementType));
                }
                return result;
            }
            object instance = Activator.CreateInstance(type, true);
            JObject obj = (JObject)token;
            foreach (MemberInfo member in Members(type))
            {
                JToken memberToken;
                if (!obj.TryGetValue(member.Name, out memberToken))
                {
                    continue;
                }
                if (member is FieldInfo field)
                {
                    field.SetValue(instance, FromJson(memberToken, field.FieldType));
                }
                else
                {
                    PropertyInfo property = (PropertyInfo)member;
                    property.SetValue(instance, FromJson(memberToken, property.PropertyType));
                }
            }
            return instance;
        }

        static object Key(string text, Type keyType)
        {
            if (keyType == typeof(string))
            {
                return text;
            }
            if (keyType.IsEnum)
            {
                return Enum.ToObject(keyType, long.Parse(text, CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(text, keyType, CultureInfo.InvariantCulture);
        }

        static Type[] DictionaryTypes(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    return t.GetGenericArguments();
                }
            }
            return new[] { typeof(string), typeof(object) };
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return typeof(object);
        }

        /// <summary>Public instance fields (not readonly or [NonSerialized]) and public read-write properties, leaving out engine objects and delegates.</summary>
        static IEnumerable<MemberInfo> Members(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && Storable(field.FieldType))
                {
                    yield return field;
                }
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                    && property.GetSetMethod() != null && property.GetGetMethod() != null && Storable(property.PropertyType))
                {
                    yield return property;
                }
            }
        }

        static bool Storable(Type type)
        {
            // This stub drops engine objects and delegates from what it saves. Easy Save 3 can
            // save UnityEngine.Object members such as components and GameObjects, by reference or
            // by value.
            return !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
        }
    }
}
