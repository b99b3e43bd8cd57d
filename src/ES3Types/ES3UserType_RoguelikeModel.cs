/*
 * Stores the chapter progress model: the last passed chapter id, a dictionary of per-chapter data
 * keyed by int, and four int totals. Scalars go through explicit int serializers. The dictionary
 * is handed to Easy Save without one, so the library resolves a dictionary serializer from the
 * declared key and value types. Reading matches stored names to fields and skips unknown ones. The
 * array serializer at the end relies on this class's Instance being set first.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "PassedChapterId", "AllRoguelikeInfos", "TotalHit", "TotalShield", "TotalMaxBlood", "TotalMoveSpeed" })]
    public class ES3UserType_RoguelikeModel : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_RoguelikeModel() : base(typeof(global::RoguelikeModel)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::RoguelikeModel)obj;

            writer.WriteProperty("PassedChapterId", instance.PassedChapterId, ES3Type_int.Instance);
            // The dictionary is written as a whole, and its RoguelikeInfoData values go through
            // whatever serializer Easy Save has for that type.
            writer.WriteProperty("AllRoguelikeInfos", instance.AllRoguelikeInfos);
            writer.WriteProperty("TotalHit", instance.TotalHit, ES3Type_int.Instance);
            writer.WriteProperty("TotalShield", instance.TotalShield, ES3Type_int.Instance);
            writer.WriteProperty("TotalMaxBlood", instance.TotalMaxBlood, ES3Type_int.Instance);
            writer.WriteProperty("TotalMoveSpeed", instance.TotalMoveSpeed, ES3Type_int.Instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::RoguelikeModel)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "PassedChapterId":
                        instance.PassedChapterId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AllRoguelikeInfos":
                        // Assigns the dictionary that was read in place of the existing one rather
                        // than merging into it, so entries that exist only in memory are gone
                        // after a load.
                        instance.AllRoguelikeInfos = reader.Read<System.Collections.Generic.Dictionary<System.Int32, RoguelikeInfoData>>();
                        break;
                    // The four totals follow one pattern: each is an int, read with the same
                    // serializer it was written with.
                    case "TotalHit":
                        instance.TotalHit = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalShield":
                        instance.TotalShield = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalMaxBlood":
                        instance.TotalMaxBlood = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalMoveSpeed":
                        instance.TotalMoveSpeed = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            // Fields absent from the data keep the defaults set by RoguelikeModel's parameterless
            // constructor.
            var instance = new global::RoguelikeModel();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_RoguelikeModelArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_RoguelikeModelArray() : base(typeof(global::RoguelikeModel[]), ES3UserType_RoguelikeModel.Instance) { Instance = this; }
    }
}
