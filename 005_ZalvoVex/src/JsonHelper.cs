/*
 * Builds JSON-like text by hand from a DataTable, from a list of objects or from one object. Every
 * value is written as a string after double and single quotes are removed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Reflection;

namespace ZalvoVex
{
    public static class JsonHelper
    {
        /// <summary>  
        /// DataTable专成json  
        /// </summary>  
        /// <param name="dt">DataTable</param>  
        /// <returns>Json字符串</returns>  
        public static string ToJson(DataTable dt)
        {
            StringBuilder JsonString = new StringBuilder();
            JsonString.Append("[");
            // Each row becomes an object keyed by column name, and an empty table gives [].
            // Backslashes are doubled, but quotes are removed rather than escaped, so a value a"b
            // is written as ab. Column names are written unchanged.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i > 0)
                {
                    JsonString.Append(",");
                }
                JsonString.Append("{");
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    JsonString.Append("\"");
                    JsonString.Append(dt.Columns[j].ColumnName);
                    JsonString.Append("\":\"");
                    JsonString.Append(dt.Rows[i][j].ToString().Replace("\\", "\\\\").Replace("\"", "").Replace("'", ""));
                    JsonString.Append("\",");
                }
                // Removes the comma after the row's last field.
                JsonString.Remove(JsonString.Length - 1, 1);
                JsonString.Append("}");
            }
            JsonString.Append("]");
            return JsonString.ToString();
        }

        /// <summary>
        /// Property names are written without quotes. A null property value is written as an empty
        /// string.
        /// </summary>
        public static string ToJson<T>(List<T> instanceList) where T : class
        {
            StringBuilder JsonString = new StringBuilder();
            JsonString.Append("[");

            // Properties are read from each element's runtime type, so elements of a derived type
            // also write their extra properties. An empty list gives [].
            for (int i = 0; i < instanceList.Count; i++)
            {
                PropertyInfo[] propertys = instanceList[i].GetType().GetProperties();

                if (i > 0)
                {
                    JsonString.Append(",");
                }
                JsonString.Append("{");

                for (int j = 0; j < propertys.Length; j++)
                {
                    JsonString.Append(propertys[j].Name);
                    // Values go in single quotes, and any quotes inside a value are removed.
                    JsonString.Append(":'");
                    JsonString.Append(Convert.ToString(propertys[j].GetValue(instanceList[i], null)).Replace("\"", "").Replace("'", ""));
                    JsonString.Append("',");
                }

                JsonString.Remove(JsonString.Length - 1, 1);
                JsonString.Append("}");
            }

            JsonString.Append("]");
            return JsonString.ToString();
        }

        /// <summary>
        /// Writes one object in the same layout as the list overload, with unquoted property names
        /// and single-quoted values.
        /// </summary>
        public static string ToJson<T>(T instance) where T : class
        {
            StringBuilder JsonString = new StringBuilder();
            PropertyInfo[] propertys = instance.GetType().GetProperties();

            JsonString.Append("{");

            for (int i = 0; i < propertys.Length; i++)
            {
                JsonString.Append(propertys[i].Name);
                JsonString.Append(":'");
                JsonString.Append(Convert.ToString(propertys[i].GetValue(instance, null)).Replace("\"", "").Replace("'", ""));
                JsonString.Append("',");
            }

            // Removes the comma after the last property.
            JsonString.Remove(JsonString.Length - 1, 1);
            JsonString.Append("}");

            return JsonString.ToString();
        }
    }
}
