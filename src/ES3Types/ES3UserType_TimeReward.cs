/*
 * Serializes the reward entry type nested inside MathUtil, which holds three ints: an id, a value
 * and a quality. The write and read sides use identical key strings and the int serializer for
 * each, and unmatched names are skipped. The reward list in the TimeRewardInfo serializer is
 * declared with this same MathUtil.TimeReward element type.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "RewardId", "RewardValue", "RewardQuality" })]
    public class ES3UserType_TimeReward : ES3ObjectType
    {
        public static ES3Type Instance;

        // Registered for the nested MathUtil.TimeReward type. The global:: prefix starts the type
        // lookup at the root namespace instead of inside ES3Types.
        public ES3UserType_TimeReward() : base(typeof(global::MathUtil.TimeReward)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::MathUtil.TimeReward)obj;

            writer.WriteProperty("RewardId", instance.RewardId, ES3Type_int.Instance);
            writer.WriteProperty("RewardValue", instance.RewardValue, ES3Type_int.Instance);
            writer.WriteProperty("RewardQuality", instance.RewardQuality, ES3Type_int.Instance);
        }

        // Assigns only the names that are present. With data of RewardId = 2 and RewardValue =
        // 100, RewardQuality keeps the value it had before the read.
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::MathUtil.TimeReward)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "RewardId":
                        instance.RewardId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "RewardValue":
                        instance.RewardValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "RewardQuality":
                        instance.RewardQuality = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::MathUtil.TimeReward();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_TimeRewardArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_TimeRewardArray() : base(typeof(global::MathUtil.TimeReward[]), ES3UserType_TimeReward.Instance) { Instance = this; }
    }
}
