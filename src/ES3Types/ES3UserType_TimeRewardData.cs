/*
 * Saves and restores a container that holds an array of rewards and an int-keyed dictionary of
 * rewards. Both members are written without an explicit serializer, so Easy Save chooses array and
 * dictionary serializers from their types. Both are read back by name, with the type given as a
 * generic argument, and each member is replaced as a whole on load.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "TimeReward", "TimeRewardDic" })]
    public class ES3UserType_TimeRewardData : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_TimeRewardData() : base(typeof(global::TimeRewardData)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::TimeRewardData)obj;

            // The array and the dictionary are stored as separate properties, and nothing here
            // keeps them consistent with each other.
            writer.WriteProperty("TimeReward", instance.TimeReward);
            writer.WriteProperty("TimeRewardDic", instance.TimeRewardDic);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::TimeRewardData)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "TimeReward":
                        instance.TimeReward = reader.Read<TimeReward[]>();
                        break;
                    case "TimeRewardDic":
                        instance.TimeRewardDic = reader.Read<System.Collections.Generic.Dictionary<System.Int32, TimeReward>>();
                        break;
                    // An unknown name is skipped. A name missing from the data leaves that member
                    // at its prior value.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::TimeRewardData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_TimeRewardDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_TimeRewardDataArray() : base(typeof(global::TimeRewardData[]), ES3UserType_TimeRewardData.Instance) { Instance = this; }
    }
}
