/*
 * Turns one config file into its XTableData. The file is one JSON object with one key per sheet,
 * the key being the XData field's name (e.g. "CardData") and the value an array of rows whose keys
 * are the row class's field names. For each XData field of the table this fills the row array
 * (ItemData.Item) and the dictionary by row ID (ItemData.ItemDic); a sheet the file lacks gives an
 * empty array and dictionary, never null.
 */
using System;
using System.Collections;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace GS.Util
{
    public static class JsonParse
    {
        public static T JsonParseTableData<T>(string json)
        {
            JObject root = JObject.Parse(json);
            T table = Activator.CreateInstance<T>();
            foreach (FieldInfo dataField in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                FieldInfo rowsField = GetRowsField(dataField.FieldType);
                if (rowsField == null)
                {
                    continue;
                }
                JToken sheet = root[dataField.Name];
                Array rows = sheet != null
                    ? (Array)sheet.ToObject(rowsField.FieldType)
                    : Array.CreateInstance(rowsField.FieldType.GetElementType(), 0);

                object data = Activator.CreateInstance(dataField.FieldType);
                rowsField.SetValue(data, rows);
                FieldInfo dicField = dataField.FieldType.GetField(rowsField.Name + "Dic");
                IDictionary dic = (IDictionary)Activator.CreateInstance(dicField.FieldType);
                FieldInfo idField = rowsField.FieldType.GetElementType().GetField("ID");
                foreach (object row in rows)
                {
                    dic[idField.GetValue(row)] = row;
                }
                dicField.SetValue(data, dic);
                dataField.SetValue(table, data);
            }
            return table;
        }

        /// <summary>
        /// The S[] S field of an SData class, or null for a field that is not a sheet.
        /// </summary>
        private static FieldInfo GetRowsField(Type dataType)
        {
            foreach (FieldInfo field in dataType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsArray && dataType.GetField(field.Name + "Dic") != null)
                {
                    return field;
                }
            }
            return null;
        }
    }
}
