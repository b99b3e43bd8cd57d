/*
 * Persists a task as two ints, its id and its state, under the names TaskId and TaskState.
 * ReadObject fills them as they appear and skips any other name. The array serializer lets arrays
 * of tasks use this element serializer through its static Instance.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "TaskId", "TaskState" })]
    public class ES3UserType_TaskInfo : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_TaskInfo() : base(typeof(global::TaskInfo)) { Instance = this; priority = 1; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (global::TaskInfo)obj;

            writer.WriteProperty("TaskId", instance.TaskId, ES3Type_int.Instance);
            // TaskState is stored as a plain int, so any value the object holds is kept as a
            // number.
            writer.WriteProperty("TaskState", instance.TaskState, ES3Type_int.Instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::TaskInfo)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "TaskId":
                        instance.TaskId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TaskState":
                        instance.TaskState = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    // A record that carries only TaskId leaves TaskState at the value the object
                    // held before the read.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::TaskInfo();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_TaskInfoArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Passes ES3UserType_TaskInfo.Instance as the element serializer, so that class must be
        /// constructed before this one.
        /// </summary>
        public ES3UserType_TaskInfoArray() : base(typeof(global::TaskInfo[]), ES3UserType_TaskInfo.Instance)
        {
            Instance = this;
        }
    }
}
