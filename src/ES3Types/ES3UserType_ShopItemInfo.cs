/*
 * Saves and restores a per-item shop record holding an item id, two purchase counts and a purchase
 * time. Three int fields and one long are written by name and read back by name. Unknown names are
 * skipped, so a save whose keys only partly match still loads the fields it shares. A new record
 * is built with its parameterless constructor and filled through the same overload used for
 * existing objects.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "itemId", "buyCount", "buyCount2", "buyTime" })]
    public class ES3UserType_ShopItemInfo : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_ShopItemInfo() : base(typeof(global::ShopItemInfo)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::ShopItemInfo)obj;

            writer.WriteProperty("itemId", instance.itemId, ES3Type_int.Instance);
            writer.WriteProperty("buyCount", instance.buyCount, ES3Type_int.Instance);
            writer.WriteProperty("buyCount2", instance.buyCount2, ES3Type_int.Instance);
            // buyTime is the only long here, and the buyTime case reads it with the long
            // serializer as well.
            writer.WriteProperty("buyTime", instance.buyTime, ES3Type_long.Instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::ShopItemInfo)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "itemId":
                        instance.itemId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    // buyCount and buyCount2 are separate keys. Swapping their strings in one
                    // place but not the other would load each count into the other field.
                    case "buyCount":
                        instance.buyCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "buyCount2":
                        instance.buyCount2 = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "buyTime":
                        instance.buyTime = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    // An unmatched name is skipped, and its value is discarded.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::ShopItemInfo();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_ShopItemInfoArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_ShopItemInfoArray() : base(typeof(global::ShopItemInfo[]), ES3UserType_ShopItemInfo.Instance) { Instance = this; }
    }
}
