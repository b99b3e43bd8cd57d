/*
 * Stands in for the copy of Newtonsoft.Json that the LeanCloud SDK bundles under the namespace
 * LC.Newtonsoft.Json: JsonConvert.DeserializeObject<T> and Linq.JObject.Parse, its string indexer
 * and JToken.ToString. Each hands the work to the real Newtonsoft.Json package.
 */
namespace LC.Newtonsoft.Json
{
    public static class JsonConvert
    {
        public static T DeserializeObject<T>(string value)
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }
    }
}

namespace LC.Newtonsoft.Json.Linq
{
    /// <summary>A JSON value; wraps the real package's JToken.</summary>
    public class JToken
    {
        internal readonly global::Newtonsoft.Json.Linq.JToken token;

        internal JToken(global::Newtonsoft.Json.Linq.JToken token)
        {
            this.token = token;
        }

        /// <summary>The text of a string value, else the JSON of the value.</summary>
        public override string ToString()
        {
            return token.ToString();
        }
    }

    public class JObject : JToken
    {
        JObject(global::Newtonsoft.Json.Linq.JObject obj) : base(obj)
        {
        }

        public static JObject Parse(string json)
        {
            return new JObject(global::Newtonsoft.Json.Linq.JObject.Parse(json));
        }

        /// <summary>The value of a property, or null when it is missing.</summary>
        public JToken this[string propertyName]
        {
            get
            {
                global::Newtonsoft.Json.Linq.JToken value = token[propertyName];
                if (value == null)
                {
                    return null;
                }
                return value is global::Newtonsoft.Json.Linq.JObject obj ? new JObject(obj) : new JToken(value);
            }
        }
    }
}
