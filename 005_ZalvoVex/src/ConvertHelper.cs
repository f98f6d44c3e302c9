/*
 * Copies DataTable rows into objects by matching each public property name to a column name.
 * DataTableToList creates a new T for each row and fills it through DataRowToClass. Each property
 * is converted with Convert.ChangeType. Enums are parsed from the cell text, and DBNull cells get
 * a per-type default. Any error while setting one property is ignored and leaves that property as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace ZalvoVex
{
    public static class ConvertHelper
    {
        /// <summary>
        /// The instance argument is only reassigned. Every row gets its own new T(), so the list
        /// never holds the same object twice.
        /// </summary>
        public static List<T> DataTableToList<T>(this DataTable dt, T instance) where T : new()
        {
            if (instance == null)
            {
                instance = instance == null ? new T() : instance;
            }
            List<T> list = new List<T>();
            foreach (DataRow dr in dt.Rows)
            {
                instance = new T();
                instance = DataRowToClass(dr, instance);
                list.Add(instance);
            }
            return list;
        }
        public static T DataRowToClass<T>(this DataRow row, T instance) where T : new()
        {

            if (instance == null)
            {
                instance = instance == null ? new T() : instance;
            }
          // GetType returns the runtime type, so the properties of a derived class passed in as
          // instance are filled as well.
          PropertyInfo[] pArr=  instance.GetType().GetProperties();
            foreach(PropertyInfo p in pArr)
            {
                object value;
                try
                {
                    // Indexing by a name that has no matching column throws, and the catch below
                    // then skips that property.
                    if (row[p.Name] != null)
                    {
                        // Enum.Parse accepts either a member name or a numeric string, so a cell
                        // holding "Red" or "2" both map to the enum.
                        if (p.PropertyType.BaseType.Name == "Enum")
                        {
                            p.SetValue(instance, Enum.Parse(p.PropertyType, row[p.Name].ToString()), null);
                            continue;
                        }

                        switch (p.PropertyType.Name)
                        {
                            case "Int32":
                                // A DBNull cell becomes -1 before conversion, so an int property
                                // gets -1 and a double or float property gets -1.0.
                                p.SetValue(instance, Convert.ChangeType(row[p.Name] == DBNull.Value ? -1 : row[p.Name], p.PropertyType), null);
                                break;

                            case "Double":
                                p.SetValue(instance, Convert.ChangeType(row[p.Name] == DBNull.Value ? -1 : row[p.Name], p.PropertyType), null);
                                break;

                            case "Single":
                                p.SetValue(instance, Convert.ChangeType(row[p.Name] == DBNull.Value ? -1 : row[p.Name], p.PropertyType), null);
                                break;

                            case "String":
                                // A DBNull cell becomes an empty string rather than null.
                                p.SetValue(instance, Convert.ChangeType(row[p.Name] == DBNull.Value ? string.Empty : row[p.Name], p.PropertyType), null);
                                break;

                            case "DateTime":
                                // DBNull and empty text both become DateTime.MinValue. Any other
                                // cell, including a string, is converted by Convert.ChangeType.
                                if (row[p.Name] == DBNull.Value )
                                    value = DateTime.MinValue;
                                else
                                {
                                    if (row[p.Name].ToString() == "")
                                        value = DateTime.MinValue;
                                    else
                                         value = row[p.Name];
                                }
                                p.SetValue(instance, Convert.ChangeType(value, p.PropertyType), null);
                                break;

                            // Other types, including nullable ones, are converted to the underlying
                            // type; a DBNull cell leaves the property at its current value.
                            default:
                                // Nullable.GetUnderlyingType unwraps a property such as int? to
                                // int for the conversion and returns null for non-nullable types,
                                // in which case the property type itself is used.
                                if (row[p.Name] != DBNull.Value)
                                    p.SetValue(instance, Convert.ChangeType(row[p.Name], Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType), null);
                                break;
                        }
                    }
                }
                catch
                { }
            }
            return instance;
        }
    }
}
