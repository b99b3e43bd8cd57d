/*
 * Serializes a single shop entry of six int fields and one bool flag, so it can be stored on its
 * own or as an element of the shop's item list. WriteObject records each field under its name.
 * ReadObject assigns fields by name as they appear in the data and skips any other name. The array
 * serializer at the end hands each element to this class's Instance, so this class has to be
 * constructed first.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "id", "type", "type2", "quality", "count", "cost", "done" })]
    public class ES3UserType_RiskShopItem : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_RiskShopItem() : base(typeof(global::RiskShopItem)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::RiskShopItem)obj;

            writer.WriteProperty("id", instance.id, ES3Type_int.Instance);
            writer.WriteProperty("type", instance.type, ES3Type_int.Instance);
            writer.WriteProperty("type2", instance.type2, ES3Type_int.Instance);
            writer.WriteProperty("quality", instance.quality, ES3Type_int.Instance);
            writer.WriteProperty("count", instance.count, ES3Type_int.Instance);
            writer.WriteProperty("cost", instance.cost, ES3Type_int.Instance);
            // done is the only field that is not an int, and it goes through the bool serializer
            // on both sides.
            writer.WriteProperty("done", instance.done, ES3Type_bool.Instance);
        }

        // Assigns each field when its name turns up. For data holding only id = 3 and cost = 50,
        // the other five fields keep what the object already held.
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::RiskShopItem)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "id":
                        instance.id = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "type":
                        instance.type = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "type2":
                        instance.type2 = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "quality":
                        instance.quality = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "count":
                        instance.count = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "cost":
                        instance.cost = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "done":
                        instance.done = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    // Skip consumes the unmatched value, so the next property name is read from
                    // the right place.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        // Creates the entry with its parameterless constructor before filling it, so fields
        // missing from the data keep that constructor's defaults.
        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::RiskShopItem();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_RiskShopItemArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Uses ES3UserType_RiskShopItem.Instance as the element serializer, which is null unless
        /// that class was constructed earlier.
        /// </summary>
        public ES3UserType_RiskShopItemArray() : base(typeof(global::RiskShopItem[]), ES3UserType_RiskShopItem.Instance) { Instance = this; }
    }
}
