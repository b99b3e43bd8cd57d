/*
 * Persists a reward batch: one long time value and a list of MathUtil.TimeReward entries. The time
 * goes through the long serializer. The list goes through whatever list serializer Easy Save
 * resolves for that element type. Reads match names and skip the rest, and new objects come from
 * the parameterless constructor.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "RewardTime", "TimeRewards" })]
    public class ES3UserType_TimeRewardInfo : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_TimeRewardInfo() : base(typeof(global::MathUtil.TimeRewardInfo)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::MathUtil.TimeRewardInfo)obj;

            // RewardTime is a long on both sides, and an int serializer on either side would not
            // match the stored value.
            writer.WriteProperty("RewardTime", instance.RewardTime, ES3Type_long.Instance);
            writer.WriteProperty("TimeRewards", instance.TimeRewards);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::MathUtil.TimeRewardInfo)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "RewardTime":
                        instance.RewardTime = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    case "TimeRewards":
                        // The list that was read replaces the existing list outright rather than
                        // adding to it.
                        instance.TimeRewards = reader.Read<System.Collections.Generic.List<MathUtil.TimeReward>>();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::MathUtil.TimeRewardInfo();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_TimeRewardInfoArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_TimeRewardInfoArray() : base(typeof(global::MathUtil.TimeRewardInfo[]), ES3UserType_TimeRewardInfo.Instance) { Instance = this; }
    }
}
