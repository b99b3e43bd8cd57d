/*
 * Turns one config file into its XTableData. The file is one JSON object with one key per sheet,
 * the key being the XData field's name (e.g. "CardData"; the row class's name, "Card", is accepted
 * too) and the value an array of rows whose keys are the row class's field names. For each public
 * XData field of the table this fills the row array (ItemData.Item) and the dictionary by row ID
 * (ItemData.ItemDic); a sheet the file lacks gives an empty array and dictionary, never null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
            Dictionary<string, object> sheets = new Dictionary<string, object>();
            foreach (FieldInfo dataField in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                FieldInfo rowsField = GetRowsField(dataField.FieldType);
                if (rowsField == null)
                {
                    continue;
                }
                Type rowType = rowsField.FieldType.GetElementType();
                JToken sheet = root[dataField.Name] ?? root[rowsField.Name];
                Array rows = sheet != null && sheet.Type == JTokenType.Array
                    ? (Array)sheet.ToObject(rowsField.FieldType)
                    : Array.CreateInstance(rowType, 0);

                object data = Activator.CreateInstance(dataField.FieldType);
                rowsField.SetValue(data, rows);
                FieldInfo dicField = dataField.FieldType.GetField(rowsField.Name + "Dic");
                if (dicField != null)
                {
                    IDictionary dic = (IDictionary)Activator.CreateInstance(dicField.FieldType);
                    FieldInfo idField = rowType.GetField("ID");
                    foreach (object row in rows)
                    {
                        dic[idField.GetValue(row)] = row;
                    }
                    dicField.SetValue(data, dic);
                }
                dataField.SetValue(table, data);
                sheets[rowsField.Name] = rows;
            }
            FieldInfo sheetsField = typeof(T).GetField("sheets");
            if (sheetsField != null && sheetsField.FieldType == typeof(Dictionary<string, object>))
            {
                sheetsField.SetValue(table, sheets);
            }
            return table;
        }

        /// <summary>
        /// The S[] S field of an SData class, or null for a field that is not a sheet.
        /// </summary>
        private static FieldInfo GetRowsField(Type dataType)
        {
            if (!dataType.IsClass || dataType == typeof(string))
            {
                return null;
            }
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
