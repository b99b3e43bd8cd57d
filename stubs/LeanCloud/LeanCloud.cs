/*
 * Stands in for the LeanCloud SDK's storage part (LeanCloud.LCApplication, LeanCloud.Storage:
 * LCObject, LCQuery<T>, LCUser). No server: objects are kept in leancloud.json under
 * Application.persistentDataPath, { "ClassName": [ { "objectId", "createdAt", "updatedAt", fields } ] },
 * in the order they were first saved. Save gives a new object its objectId and dates and appends
 * it (or updates the stored one with the same objectId); LCQuery.First returns the first stored
 * object of the class whose fields equal every WhereEqualTo, or null. The tasks complete at once;
 * before LCApplication.Initialize they fail, as the SDK does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LeanCloud
{
    public class LCApplication
    {
        internal static string AppId;

        internal static bool Initialized
        {
            get { return AppId != null; }
        }

        public static void Initialize(string appId, string appKey, string server)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appKey))
            {
                throw new ArgumentException("appId and appKey are required");
            }
            AppId = appId;
        }
    }

    /// <summary>The file that holds every stored object, read and written whole under a lock.</summary>
    internal static class LCStore
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "leancloud.json"); }
        }

        internal static T Locked<T>(Func<JObject, T> action, bool write)
        {
            lock (gate)
            {
                string path = FilePath;
                JObject root = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                T result = action(root);
                if (write)
                {
                    File.WriteAllText(path + ".tmp", root.ToString(Formatting.Indented));
                    File.Move(path + ".tmp", path, true);
                }
                return result;
            }
        }

        internal static void CheckInitialized()
        {
            if (!LCApplication.Initialized)
            {
                throw new InvalidOperationException("LeanCloud is not initialized: call LCApplication.Initialize first");
            }
        }
    }
}

namespace LeanCloud.Storage
{
    public class LCObject
    {
        internal readonly string className;
        internal JObject data = new JObject();

        public LCObject(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                throw new ArgumentNullException(nameof(className));
            }
            this.className = className;
        }

        public object this[string key]
        {
            set
            {
                data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            }
        }

        /// <summary>Stores the object (a new one gets objectId, createdAt and updatedAt).</summary>
        public Task<LCObject> Save()
        {
            try
            {
                LeanCloud.LCStore.CheckInitialized();
                LeanCloud.LCStore.Locked(root =>
                {
                    JArray list = root[className] as JArray;
                    if (list == null)
                    {
                        list = new JArray();
                        root[className] = list;
                    }
                    string now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                    string objectId = (string)data["objectId"];
                    JObject stored = objectId == null ? null : list.OfType<JObject>().FirstOrDefault(o => (string)o["objectId"] == objectId);
                    if (stored == null)
                    {
                        data["objectId"] = Guid.NewGuid().ToString("N").Substring(0, 24);
                        data["createdAt"] = now;
                        data["updatedAt"] = now;
                        list.Add(data.DeepClone());
                    }
                    else
                    {
                        data["updatedAt"] = now;
                        stored.Replace(data.DeepClone());
                    }
                    return true;
                }, true);
                return Task.FromResult(this);
            }
            catch (Exception e)
            {
                return Task.FromException<LCObject>(e);
            }
        }

        /// <summary>The object as JSON: objectId, createdAt, updatedAt and its fields.</summary>
        public override string ToString()
        {
            return data.ToString(Formatting.None);
        }
    }

    public class LCUser : LCObject
    {
        public LCUser() : base("_User")
        {
        }
    }

    public class LCQuery<T> where T : LCObject
    {
        readonly string className;
        readonly Dictionary<string, JToken> equalTo = new Dictionary<string, JToken>();

        public LCQuery(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                throw new ArgumentNullException(nameof(className));
            }
            this.className = className;
        }

        public LCQuery<T> WhereEqualTo(string key, object value)
        {
            equalTo[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            return this;
        }

        /// <summary>The first stored match, or null when none matches (the game queries plain LCObjects).</summary>
        public Task<T> First()
        {
            try
            {
                LeanCloud.LCStore.CheckInitialized();
                JObject found = LeanCloud.LCStore.Locked(root =>
                {
                    JArray list = root[className] as JArray;
                    if (list == null)
                    {
                        return null;
                    }
                    return list.OfType<JObject>().FirstOrDefault(o => equalTo.All(c => JToken.DeepEquals(o[c.Key] ?? JValue.CreateNull(), c.Value)));
                }, false);
                if (found == null)
                {
                    return Task.FromResult<T>(null);
                }
                T result = (T)new LCObject(className);
                result.data = (JObject)found.DeepClone();
                return Task.FromResult(result);
            }
            catch (Exception e)
            {
                return Task.FromException<T>(e);
            }
        }
    }
}
