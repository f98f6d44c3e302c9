/*
 * Maps stored values to display text, and display text back to values, for enum types and for
 * classes that expose public static fields, and also wraps other data sources with chosen value
 * and display member names. BindHelper<T> resolves its binder for T once and forwards each call to
 * it. EnumBinder fills a DataTable with value, display and visible columns, where visibility comes
 * from BrowsableAttribute. The binding view shows only visible rows, while the raw source keeps
 * all of them. Enum binders are cached per type behind double-checked locking, but entity binders
 * are created fresh on every call.
 */
using System;
using System.Data;
using System.Reflection;
using System.ComponentModel;
using System.Text;

namespace ZalvoVex
{
    /// <summary>
    /// The runtime runs the static constructor once for each closed type T, so every
    /// BindHelper&lt;T&gt; looks up its binder a single time and keeps it in _helper.
    /// </summary>
    public static class BindHelper<T>
    {
        private static BindBase _helper;

        static BindHelper()
        {
            _helper = BindHelper.getInstance(typeof(T));
        }

        public static BindBase Instance
        {
            get { return _helper; }
        }

        public static object GetValue(string displayText)
        {
            return _helper.GetValue(displayText);
        }

        public static string GetDisplayText(object value)
        {
            return _helper.GetDisplayText(value);
        }

        public static DataTable FillDisplayText(DataTable dt, string dtValueFieldName, string dtDisplayFieldName)
        {
            return _helper.FillDisplayText(dt, dtValueFieldName, dtDisplayFieldName);
        }
    }

    public static class BindHelper
    {
        /// <summary>
        /// Builds one lookup table per enum or constant-holding type, and is reachable only through
        /// the cached getInstance below.
        /// </summary>
        private class EnumBinder : BindBase
        {
            private DataTable _table;

            private EnumBinder(Type type)
            {
                _table = new DataTable();
                // Enum values are stored as int because InitializeEnum casts each member to int.
                // Constant classes get an object column because their static fields may be of any
                // type.
                _table.Columns.Add(ValueMember, type.IsEnum ? typeof(int) : typeof(object));
                _table.Columns.Add(DisplayMember, typeof(string));
                _table.Columns.Add(VisibleMemeber, typeof(bool));
                if (type.IsEnum)
                    InitializeEnum(type);
                else
                    InitializeConst(type);
            }

            protected override object RawDataSource
            {
                get { return _table; }
            }

            protected override object BindingDataObject
            {
                get
                {
                    // Rows marked with Browsable(false) are filtered out of the binding view, but
                    // RawDataSource still returns every row.
                    string filterExpression = VisibleMemeber + "=true";
                    return new DataView(_table, filterExpression, string.Empty, DataViewRowState.CurrentRows);
                }
            }

            public override string ValueMember
            {
                get { return "value"; }
            }

            public override string DisplayMember
            {
                get { return "display"; }
            }

            private string VisibleMemeber
            {
                get { return "visible"; }
            }

            private void Add(object value, string displayText, bool visible)
            {
                DataTable dt = _table;
                DataRow newRow = dt.NewRow();
                newRow[ValueMember] = value;
                newRow[DisplayMember] = displayText;
                newRow[VisibleMemeber] = visible;
                dt.Rows.Add(newRow);
            }

            private void InitializeEnum(Type enumType)
            {
                String[] names = Enum.GetNames(enumType);
                for (int i = 0; i < names.Length; i++)
                {
                    string name = names[i];
                    // Enum.Parse returns the boxed member, and the cast stores its number, so a
                    // member declared as Red = 2 becomes value 2.
                    int value = (int)Enum.Parse(enumType, name);
                    string displayText = BindBase.Resources.GetString(enumType, name);
                    Attribute attribute = Attribute.GetCustomAttribute(enumType.GetField(name), typeof(BrowsableAttribute));
                    // A member with no BrowsableAttribute is visible, and one with
                    // Browsable(false) is stored with visible set to false.
                    bool visible = attribute == null || (attribute as BrowsableAttribute).Browsable;

                    Add(value, displayText, visible);
                }
            }

            private void InitializeConst(Type constType)
            {
                // Recursing first adds rows for fields declared on base types before those of the
                // derived type. The recursion stops at the type whose BaseType is null.
                if (constType.BaseType != null)
                {
                    InitializeConst(constType.BaseType);
                }

                // Static with Public and without FlattenHierarchy returns only the static fields
                // declared on this type, whether const or static readonly, which is why base types
                // are walked above.
                FieldInfo[] constFields = constType.GetFields(BindingFlags.Static | BindingFlags.Public);
                for (int i = 0; i < constFields.Length; i++)
                {
                    FieldInfo constField = constFields[i];
                    // The fields are static, so no target object is passed.
                    object value = constField.GetValue(null);
                    string displayText = BindBase.Resources.GetString(constType, constField.Name);

                    Attribute attribute = Attribute.GetCustomAttribute(constType.GetField(constField.Name), typeof(BrowsableAttribute));
                    bool visible = attribute == null || (attribute as BrowsableAttribute).Browsable;

                    Add(value, displayText, visible);
                }
            }

            public static EnumBinder getInstance(Type type)
            {
                if (type == null)
                    throw new ArgumentNullException("type");
                // The key is the type's full name, for example "System.DayOfWeek", so each type
                // maps to one cached binder.
                string cacheKey = type.ToString();
                EnumBinder result = GetCacheInstance<EnumBinder>(cacheKey);
                if (result == null)
                {
                    // The lookup is repeated under the lock so that two threads that both missed
                    // the cache build only one binder for a key.
                    lock (_syncRoot)
                    {
                        result = GetCacheInstance<EnumBinder>(cacheKey);
                        if (result == null)
                        {
                            result = new EnumBinder(type);
                            CacheInstance<EnumBinder>(result, cacheKey);
                        }
                    }
                }

                return result;
            }
            /// <summary>
            /// A single lock object is shared by every type, so first-time builds for different
            /// types run one at a time.
            /// </summary>
            private static object _syncRoot = new object();
        }

        /// <summary>
        /// Holds a caller-supplied data source and its member names exactly as given, with no table
        /// building and no caching.
        /// </summary>
        private class EntityBinder : BindBase
        {
            private object _rawDataSource;
            private string _valueMember;
            private string _displayMember;

            public EntityBinder(object dataSource, string valueMemeber, string displayMember)
            {
                _rawDataSource = dataSource;
                _valueMember = valueMemeber;
                _displayMember = displayMember;
            }

            protected override object RawDataSource
            {
                get { return _rawDataSource; }
            }

            public override string ValueMember
            {
                get { return _valueMember; }
            }

            public override string DisplayMember
            {
                get { return _displayMember; }
            }
        }

        public static string GetDisplayText(Enum value)
        {
            // The runtime type of the boxed enum selects the cached binder, so the caller need not
            // pass the type.
            return GetDisplayText(value.GetType(), value);
        }

        public static string GetDisplayText(Type type, object value)
        {
            return EnumBinder.getInstance(type).GetDisplayText(value);
        }

        public static object GetValue(Type type, string displayText)
        {
            return EnumBinder.getInstance(type).GetValue(displayText);
        }

        public static BindBase getInstance(Type type)
        {
            return EnumBinder.getInstance(type);
        }

        public static BindBase getInstance(object dataSource, string valueMemeber, string displayMember)
        {
            // Every call returns a new binder, even for the same data source.
            return new EntityBinder(dataSource, valueMemeber, displayMember);
        }
    }
}
