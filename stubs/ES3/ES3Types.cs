/*
 * Stands in for Easy Save 3's serializer types (namespace ES3Types): ES3Type (with priority),
 * ES3ObjectType (the base of the game's ES3UserType_* classes: WriteObject / ReadObject),
 * ES3ArrayType, and the built-in ES3Type_int, ES3Type_long, ES3Type_bool and ES3Type_string (one
 * ES3BuiltInType each). Every ES3Type registers itself for its type when constructed; the type
 * with the highest priority serves that type (see ES3TypeMgr in ES3.cs). Values are held as JSON
 * (Newtonsoft.Json).
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace ES3Types
{
    public abstract class ES3Type
    {
        public int priority = 0;

        internal readonly Type type;

        protected ES3Type(Type type)
        {
            this.type = type;
            ES3TypeMgr.Register(this);
        }

        internal abstract JToken WriteJson(object obj);

        internal abstract object ReadJson(JToken token);
    }

    public abstract class ES3ObjectType : ES3Type
    {
        protected ES3ObjectType(Type type) : base(type)
        {
        }

        protected abstract void WriteObject(object obj, ES3Writer writer);

        protected abstract void ReadObject<T>(ES3Reader reader, object obj);

        protected abstract object ReadObject<T>(ES3Reader reader);

        internal override JToken WriteJson(object obj)
        {
            if (obj == null)
            {
                return JValue.CreateNull();
            }
            ES3Writer writer = new ES3Writer();
            WriteObject(obj, writer);
            return writer.json;
        }

        internal override object ReadJson(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            // Every object is rebuilt through ReadObject<object> on a fresh reader. The overload
            // that fills an existing object is never called here, whereas Easy Save 3 uses it for
            // loading into an existing instance.
            return ReadObject<object>(new ES3Reader((JObject)token));
        }
    }

    public abstract class ES3ArrayType : ES3Type
    {
        ES3Type elementType;

        protected ES3ArrayType(Type type, ES3Type elementType) : base(type)
        {
            this.elementType = elementType;
        }

        ES3Type ElementType
        {
            get { return elementType ?? (elementType = ES3TypeMgr.GetES3Type(type.GetElementType())); }
        }

        internal override JToken WriteJson(object obj)
        {
            if (obj == null)
            {
                return JValue.CreateNull();
            }
            JArray array = new JArray();
            foreach (object item in (Array)obj)
            {
                array.Add(ElementType != null ? ElementType.WriteJson(item) : ES3Json.ToJson(item, type.GetElementType()));
            }
            return array;
        }

        internal override object ReadJson(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            JArray array = (JArray)token;
            Array result = Array.CreateInstance(type.GetElementType(), array.Count);
            for (int i = 0; i < array.Count; i++)
            {
                result.SetValue(ElementType != null ? ElementType.ReadJson(array[i]) : ES3Json.FromJson(array[i], type.GetElementType()), i);
            }
            return result;
        }
    }

    /// <summary>A built-in serializer: the value itself, converted to T, as a JSON value.</summary>
    public abstract class ES3BuiltInType<T> : ES3Type
    {
        protected ES3BuiltInType() : base(typeof(T))
        {
        }

        internal override JToken WriteJson(object obj)
        {
            return new JValue(Convert.ChangeType(obj, typeof(T), CultureInfo.InvariantCulture));
        }

        internal override object ReadJson(JToken token)
        {
            return token.ToObject<T>();
        }
    }

    public class ES3Type_int : ES3BuiltInType<int>
    {
        public static ES3Type Instance = new ES3Type_int();

        public ES3Type_int()
        {
            Instance = this;
        }
    }

    public class ES3Type_long : ES3BuiltInType<long>
    {
        public static ES3Type Instance = new ES3Type_long();

        public ES3Type_long()
        {
            Instance = this;
        }
    }

    public class ES3Type_bool : ES3BuiltInType<bool>
    {
        public static ES3Type Instance = new ES3Type_bool();

        public ES3Type_bool()
        {
            Instance = this;
        }
    }

    public class ES3Type_string : ES3BuiltInType<string>
    {
        public static ES3Type Instance = new ES3Type_string();

        public ES3Type_string()
        {
            Instance = this;
        }
    }
}
