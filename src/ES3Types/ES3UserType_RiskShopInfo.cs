/*
 * Saves and restores a shop state made of two long time values, a refresh counter and a list of
 * shop items, each under a fixed property name. The item list is written and read without an
 * explicit ES3Type, so Easy Save resolves its serializer from the list type at runtime. That
 * resolution covers the RiskShopItem elements, whose serializer is part of this set. Loading into
 * a new object goes through the parameterless ReadObject, which delegates to the filling overload.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "timeStemp", "timeRefresh", "refreshCount", "RiskShopItems" })]
    public class ES3UserType_RiskShopInfo : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_RiskShopInfo() : base(typeof(global::RiskShopInfo)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::RiskShopInfo)obj;

            writer.WriteProperty("timeStemp", instance.timeStemp, ES3Type_long.Instance);
            writer.WriteProperty("timeRefresh", instance.timeRefresh, ES3Type_long.Instance);
            writer.WriteProperty("refreshCount", instance.refreshCount, ES3Type_int.Instance);
            // There is no type argument here, so Easy Save picks a list serializer from the
            // runtime value.
            writer.WriteProperty("RiskShopItems", instance.RiskShopItems);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::RiskShopInfo)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "timeStemp":
                        // timeStemp and timeRefresh use the long serializer on both sides. Reading
                        // either as an int would not match what was written.
                        instance.timeStemp = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    case "timeRefresh":
                        instance.timeRefresh = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    case "refreshCount":
                        instance.refreshCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "RiskShopItems":
                        instance.RiskShopItems = reader.Read<System.Collections.Generic.List<RiskShopItem>>();
                        break;
                    // A key that is missing from the data leaves its field at its prior value. For
                    // example, a save without RiskShopItems keeps whatever list the object started
                    // with.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::RiskShopInfo();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_RiskShopInfoArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_RiskShopInfoArray() : base(typeof(global::RiskShopInfo[]), ES3UserType_RiskShopInfo.Instance)
        {
            Instance = this;
        }
    }
}
