/*
 * Provides a base for lookup bindings that turn a raw source (DataTable, DataSet, DataView or
 * IList) into a value-to-display lookup and a bindable copy. A subclass supplies RawDataSource,
 * ValueMember and DisplayMember. Refresh reads the source and stores it as a DataTable or IList.
 * GetValue, GetDisplayText, FillDisplayText and GetBindingDataObject read that stored form,
 * loading it on first use. Subclasses can keep instances in a static cache keyed by type, current
 * culture and an optional id, and a background thread re-runs Refresh on entries marked for auto
 * refresh. The nested Resources class resolves localized labels for fields from attributes or
 * embedded resources.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace ZalvoVex
{
    /// <summary>
    /// 数据绑定基类
    /// </summary>
    public abstract class BindBase : IDisposable
    {
        /// <summary>
        /// 缓存
        /// </summary>
        private class BindCache
        {
            /// <summary>
            /// Runs once, before BindCache is first used. It creates the lock and the dictionary,
            /// then starts the refresh loop as a lowest-priority background thread, so the loop
            /// does not keep the process alive.
            /// </summary>
            static BindCache()
            {
                m_SyncRoot = new object();
                m_Helpers = new Dictionary<string, CacheInfo>();

                // 启动一个线程定时刷新数据
                Thread ThrRefreshData = new Thread(ExecuteRefresh);
                ThrRefreshData.Priority = ThreadPriority.Lowest;
                ThrRefreshData.IsBackground = true;
                ThrRefreshData.Start();
            }

            /// <summary>
            /// Loops forever, waking once a minute (60000 ms). Under the lock it picks the first
            /// entry that has AutoRefresh set, has passed ExpireTime and holds a BindBase, so at
            /// most one entry is refreshed per pass. Refresh then runs outside the shared lock, so
            /// GetCache and SetCache callers are not held up while a source reloads. On success the
            /// next expiry is now plus Interval minutes. If Refresh throws, the exception is
            /// swallowed and the entry is retried after Errorval minutes.
            /// </summary>
            private static void ExecuteRefresh()
            {
                while (true)
                {
                    Thread.Sleep(60000);    // 若其它线程调用 Abort 方法，则会抛出异常。
                    string key = null;
                    lock (m_SyncRoot)
                    {
                        foreach (string s in m_Helpers.Keys)	// 一次刷新一张绑定缓存
                        {
                            CacheInfo info = m_Helpers[s];
                            if (info.AutoRefresh && info.ExpireTime < DateTime.Now && info.Instance is BindBase)
                            {
                                key = s;
                                break;
                            }
                        }
                    }

                    if (key != null)
                    {
                        CacheInfo info;
                        // The entry is read again under the lock because the dictionary is shared.
                        // Entries are only ever added, never removed, so the key found above is
                        // still present.
                        lock (m_SyncRoot) info = m_Helpers[key];
                        try
                        {
                            (info.Instance as BindBase).Refresh();
                            info.ExpireTime = DateTime.Now.AddMinutes(info.Interval);
                        }
                        catch
                        {
                            info.ExpireTime = DateTime.Now.AddMinutes(info.Errorval);
                        }
                    }
                }
            }

            /// <summary>
            /// Registers an instance under key unless the key already exists. The first
            /// registration wins, and later calls with the same key are ignored rather than
            /// replacing it. The unlocked Contains check skips the lock when the key is already
            /// there, and the repeat check under the lock stops two racing callers from both
            /// adding.
            /// </summary>
            public static void SetCache(string key, object instance, bool autoRefresh, int interval)
            {
                if (!Contains(key))
                {
                    lock (m_SyncRoot)
                    {
                        if (!m_Helpers.ContainsKey(key))
                        {
                            CacheInfo info = new CacheInfo(instance, autoRefresh, interval);
                            m_Helpers.Add(key, info);
                        }
                    }
                }
            }

            public static object GetCache(string key)
            {
                // Returns null when nothing is cached under key.
                lock (m_SyncRoot) return m_Helpers.ContainsKey(key) ? m_Helpers[key].Instance : null;
            }

            public static bool Contains(string key)
            {
                lock (m_SyncRoot) return m_Helpers.ContainsKey(key);
            }

            private static object m_SyncRoot;
            private static Dictionary<string, CacheInfo> m_Helpers;
        }

        /// <summary>
        /// Holds one cached instance with its refresh schedule. Times are in minutes and are
        /// measured from DateTime.Now.
        /// </summary>
        private class CacheInfo
        {
            public CacheInfo(object instance, bool autoRefresh, int interval)
            {
                _instance = instance;
                _autoRefresh = autoRefresh;
                // A zero or negative interval falls back to 6 * 60 = 360 minutes. The first expiry
                // is one interval after the entry is created.
                _interval = interval <= 0 ? 6 * 60 : interval;
                _expireTime = DateTime.Now.AddMinutes(_interval);
                // Retry delay after a failed refresh: half the interval, capped at 30 for
                // intervals above 60. For example, 10 gives 5, 120 gives 30, and the default 360
                // gives 30. An interval of 1 gives 0 by integer division, so a failing entry of
                // that kind is tried again on the next one-minute pass.
                _errorval = _interval > 60 ? 30 : _interval / 2;
            }

            public DateTime ExpireTime
            {
                get { return _expireTime; }
                // Written by the refresh thread after each attempt.
                set { _expireTime = value; }
            }

            public object Instance
            {
                get { return _instance; }
            }

            public bool AutoRefresh
            {
                get { return _autoRefresh; }
            }

            public int Interval
            {
                get { return _interval; }
            }
            
            // 刷新出错时的重试间隔(最多30分钟)
            public int Errorval
            {
                get { return _errorval; }
            }

            private DateTime _expireTime;
            private object _instance;
            private bool _autoRefresh;
            private int _interval;
            private int _errorval;
        }

        /// <summary>
        /// The CacheInstance overloads fill in defaults and end in the four-argument form. The
        /// defaults are no auto refresh, interval 0 (which CacheInfo turns into 360 minutes) and no
        /// instance id.
        /// </summary>
        protected static void CacheInstance<T>(T instance)
            where T : BindBase
        {
            CacheInstance<T>(instance, false);
        }

        protected static void CacheInstance<T>(T instance, bool autoRefresh)
            where T : BindBase
        {
            CacheInstance<T>(instance, autoRefresh, 0);
        }

        protected static void CacheInstance<T>(T instance, bool autoRefresh, int interval)
            where T : BindBase
        {
            CacheInstance<T>(instance, autoRefresh, interval, null);
        }

        protected static void CacheInstance<T>(T instance, string instanceId)
            where T : BindBase
        {
            CacheInstance<T>(instance, false, instanceId);
        }

        protected static void CacheInstance<T>(T instance, bool autoRefresh, string instanceId)
            where T : BindBase
        {
            CacheInstance<T>(instance, autoRefresh, 0, instanceId);
        }

        protected static void CacheInstance<T>(T instance, bool autoRefresh, int interval, string instanceId)
            where T : BindBase
        {
            // The key uses typeof(T), the static type argument, not instance.GetType().
            // GetCacheInstance must therefore be called with the same T to find the entry.
            string cacheKey = GetCacheKey(typeof(T), instanceId);

            // An existing entry is kept, so caching a second instance under the same type, culture
            // and id has no effect.
            if (!BindCache.Contains(cacheKey)) BindCache.SetCache(cacheKey, instance, autoRefresh, interval);
        }

        protected static T GetCacheInstance<T>()
        {
            return GetCacheInstance<T>(null);
        }

        /// <summary>
        /// Looks up the entry under the current thread's culture. A miss returns null.
        /// </summary>
        protected static T GetCacheInstance<T>(string instanceId)
        {
            string cacheKey = GetCacheKey(typeof(T), instanceId);
            
            return (T)BindCache.GetCache(cacheKey);
        }

        /// <summary>
        /// For type ZalvoVex.Foo, culture zh-CN and id "a", the key is "ZalvoVex.Foo.zh-CN.a";
        /// without an id the key ends at the culture name. Because the culture is part of the key,
        /// an instance cached on a thread with one culture is not found from a thread with another
        /// culture.
        /// </summary>
        private static string GetCacheKey(Type type, string instanceId)
        {
            string cacheKey = type.ToString() + "." + Thread.CurrentThread.CurrentCulture.Name + (string.IsNullOrEmpty(instanceId) ? string.Empty : "." + instanceId);
            return cacheKey;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected BindBase()
        {
            // This per-instance lock guards loading of the raw source and its internal form.
            _syncRoot = new object();
        }

        /// <summary>
        /// 重新读取原始数据来源
        /// </summary>
        public void Refresh()
        {
            // Monitor locks are re-entrant, so this lock also works when Refresh is called from
            // GetRawDataSource or GetRawDataObject, which already hold _syncRoot.
            lock (_syncRoot)
            {
                // RawDataSource is read once per refresh, and the field is set before the type
                // check. A null or unsupported source therefore throws NotSupportedException after
                // _rawDataSource has been replaced, while _rawDataObject keeps its earlier value.
                _rawDataSource = this.RawDataSource;

                if (_rawDataSource is DataTable)
                {
                    _rawDataObject = _rawDataSource as DataTable;
                }
                else if (_rawDataSource is DataSet)
                {
                    // Only the first table of a DataSet is used. A DataSet with no tables throws
                    // from Tables[0].
                    _rawDataObject = (_rawDataSource as DataSet).Tables[0];
                }
                else if (_rawDataSource is DataView)
                {
                    // A DataView is turned into a table with ToTable, so its current filter and
                    // sort are applied once, at refresh time. Later changes to the view are not
                    // seen until the next Refresh.
                    _rawDataObject = (_rawDataSource as DataView).ToTable();
                }
                else if (_rawDataSource is IList)
                {
                    // An IList is kept by reference, not copied.
                    _rawDataObject = _rawDataSource as IList;
                }
                else
                {
                    throw new NotSupportedException("the convertion of RawDataSource is not supported");
                }
            }
        }

        /// <summary>
        /// 获取RawDataSourc
        /// </summary>
        public object GetRawDataSource()
        {
            // Double-checked loading. The unlocked test avoids taking the lock once data is
            // loaded, and the second test stops two threads from both calling Refresh.
            if (_rawDataSource == null)
            {
                lock (_syncRoot)
                {
                    if (_rawDataSource == null)
                    {
                        this.Refresh();
                    }
                }
            }

            if (_rawDataSource == null)
            {
                throw new NullReferenceException("RawDataSource is NULL.");
            }

            return _rawDataSource;
        }

        /// <summary>
        /// RawDataSource的内部表示(DataTable和IList)
        /// </summary>
        protected object GetRawDataObject()
        {
            // Same lazy load as GetRawDataSource, but for the DataTable or IList form that the
            // lookups and copies work on.
            if (_rawDataObject == null)
            {
                lock (_syncRoot)
                {
                    if (_rawDataObject == null)
                    {
                        this.Refresh();
                    }
                }
            }

            if (_rawDataObject == null)
            {
                throw new NullReferenceException("RawDataSource is NULL.");
            }

            return _rawDataObject;
        }

        /// <summary>
        /// The DataTable path doubles quotes because it puts the text in a Select filter; a null
        /// or empty text searches for the empty string.
        /// </summary>
        public object GetValue(string displayText)
        {
            displayText = string.IsNullOrEmpty(displayText) ? string.Empty : displayText;
            // Note the argument order: the display member is the one searched and the value member
            // is the one returned. For an IList source, a match on a string member ignores case,
            // and no match returns null.
            return BindUtility.GetValue(this.GetRawDataObject(), displayText, this.DisplayMember, this.ValueMember);
        }

        public string GetDisplayText(object value)
        {
            // Null and DBNull map to an empty string without loading the source.
            if (value == null || value == DBNull.Value) return string.Empty;
            // For a DataTable source with a string or value-type value column, no matching row
            // returns value.ToString(). For an IList source, no match returns an empty string.
            return BindUtility.GetDisplayText(this.GetRawDataObject(), value, this.ValueMember, this.DisplayMember);
        }

        /// <summary>
        /// 补充数据表中显示信息
        /// </summary>
        public DataTable FillDisplayText(DataTable dt, string dtValueFieldName, string dtDisplayFieldName)
        {
            // The display column is added and filled only when it does not exist yet. A table that
            // already has the column is returned untouched, even if its cells are empty. Either
            // way the caller's table is changed in place and the same object is returned.
            if (!dt.Columns.Contains(dtDisplayFieldName))
            {
                // 添加新列
                dt.Columns.Add(dtDisplayFieldName, typeof(string));

                // After this loop, AcceptChanges marks every row Unchanged, so the filled display
                // cells do not show up as edits. It also commits any edits that were pending in dt
                // before the call.
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows whose value is DBNull keep a DBNull display cell.
                    if (dr[dtValueFieldName] != DBNull.Value)
                    {
                        dr[dtDisplayFieldName] = this.GetDisplayText(dr[dtValueFieldName]);
                    }
                }
                // 重置dr 后提交
                dt.AcceptChanges();
            }
            return dt;
        }
        
        /// <summary>
        /// Gives each caller its own copy of the internal data, so GetBindingDataObject(tipText)
        /// can insert a prompt item without touching the loaded source. A DataTable is copied with
        /// its rows. A non-empty IList becomes a new ArrayList holding the same elements, while an
        /// empty IList is returned as is. Overrides may return a DataView, which
        /// GetBindingDataObject turns into a table.
        /// </summary>
        protected virtual object BindingDataObject
        {
            get
            {
                return BindUtility.Copy(this.GetRawDataObject());
            }
        }
        
        public object GetBindingDataObject()
        {
            object obj = this.BindingDataObject;

            if (obj == null)
            {
                throw new NullReferenceException("BindObject is NULL.");
            }

            // A DataView result is converted into a standalone DataTable, so callers get a table
            // rather than the view.
            if (obj is DataView)
            {
                return (obj as DataView).ToTable();
            }

            return obj;
        }

        public object GetBindingDataObject(string tipText)
        {
            // Adds a prompt item holding tipText at index 0 of a fresh copy. In a DataTable, only
            // the display column of the new row is set. In an IList, the new element gets tipText
            // in a string display member, and its value member is set to -1 when that member is an
            // int or long.
            return BindUtility.Insert(this.GetBindingDataObject(), this.ValueMember, this.DisplayMember, tipText);
        }


        /// <summary>
        /// LookUp界面的逻辑显示信息
        /// </summary>
        public abstract string ValueMember { get; }
        
        /// <summary>
        /// LookUp界面绑定的实际显示信息
        /// </summary>
        public abstract string DisplayMember { get; }
        
        /// <summary>
        /// LookUp界面绑定的原始数据来源
        /// </summary>
        protected abstract object RawDataSource { get; }

        private object _syncRoot;
        /// <summary>
        /// The source exactly as RawDataSource returned it. GetRawDataSource hands this object out.
        /// </summary>
        private object _rawDataSource;
        /// <summary>
        /// The DataTable or IList form built by Refresh; every lookup and copy reads this field.
        /// </summary>
        private object _rawDataObject;

        #region IDisposable Members

        /// <summary>
        /// Releases nothing. Cached instances stay in the static BindCache for the life of the
        /// process.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion IDisposable Members

        /// <summary>
        /// 数据绑定静态工具类
        /// </summary>
        private class BindUtility
        {
            /// <summary>
            /// Anything that is not a DataTable is treated as an IList.
            /// </summary>
            public static bool HasItems(object obj)
            {
                return obj is DataTable ? (obj as DataTable).Rows.Count != 0 : (obj as IList).Count != 0;
            }

            /// <summary>
            /// Dispatches on the runtime type. Anything that is not a DataTable goes to the IList
            /// overload.
            /// </summary>
            public static object Copy(object obj)
            {
                if (obj is DataTable) return Copy(obj as DataTable);
                return Copy(obj as IList);
            }

            private static DataTable Copy(DataTable dt)
            {
                return dt.Copy();
            }

            private static IList Copy(IList list)
            {
                if (list.Count == 0) return list; // 列表中不存在任何有效数据时，返回默认列表

                // The new ArrayList holds the same element objects. Changing a property of an item
                // therefore still changes the loaded item; only the list itself is separate.
                ArrayList newList = new ArrayList();
                newList.AddRange(list);
                return newList;
            }

            public static object Insert(object obj, string valueMemeber, string displayMember, string tipText)
            {
                // A null tipText means no prompt. An empty string still inserts one.
                if (tipText == null) return obj;
                if (obj is DataTable)
                    return Insert(obj as DataTable, displayMember, tipText);
                else
                    return Insert(obj as IList, valueMemeber, displayMember, tipText);
            }

            private static DataTable Insert(DataTable dt, string displayMember, string tipText)
            {
                // The row's other columns start at their column defaults. AcceptChanges makes the
                // prompt row Unchanged instead of Added.
                DataRow dr = dt.NewRow();
                dr[displayMember] = tipText;
                dt.Rows.InsertAt(dr, 0);
                dt.AcceptChanges();

                return dt;
            }

            private static IList Insert(IList list, string valueMember, string displayMember, string tipText)
            {
                Type type = null;

                // 获取基础类型
                Type RawType = list.GetType();
                // The element type comes from the first generic argument (List<Foo> gives Foo),
                // then from an array's element type (Foo[] gives Foo), then from the type of the
                // first item. An empty list that is neither generic nor an array cannot be typed,
                // so it throws.
                if (RawType.IsGenericType)
                {
                    type = RawType.GetGenericArguments()[0];
                }
                else if (RawType.HasElementType)
                {
                    type = RawType.GetElementType();
                }
                else if (list.Count != 0)
                {
                    type = list[0].GetType();
                }
                else
                {
                    throw new NotSupportedException("list can not be converted.");
                }

                // 创建新对象
                object obj = CreateObj(type);
                if (obj == null) return list;   // 基础类型不存在可供调用的构造函数

                // 初始化valueMember值
                PropertyInfo propertyInfo = type.GetProperty(valueMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                // A public instance property with that name, matched ignoring case, is used before
                // a field. The value member is given -1 only when its type is exactly int or long;
                // other types keep whatever the constructor left.
                if (propertyInfo != null)
                {
                    if (propertyInfo.CanWrite && (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(long)))
                    {
                        propertyInfo.SetValue(obj, -1, null);
                    }
                }
                else
                {
                    FieldInfo fieldInfo = type.GetField(valueMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                    if ((fieldInfo != null) && (fieldInfo.FieldType == typeof(int) || fieldInfo.FieldType == typeof(long)))
                    {
                        fieldInfo.SetValue(obj, -1);
                    }
                }

                // 初始化displayMember值
                propertyInfo = type.GetProperty(displayMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                // The display member is filled only when its declared type is exactly string,
                // which is the type of tipText.
                if (propertyInfo != null)
                {
                    if (propertyInfo.CanWrite && (propertyInfo.PropertyType == tipText.GetType()))
                    {
                        propertyInfo.SetValue(obj, tipText, null);
                    }
                }
                else
                {
                    FieldInfo fieldInfo = type.GetField(displayMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                    if ((fieldInfo != null) && (fieldInfo.FieldType == tipText.GetType()))
                    {
                        fieldInfo.SetValue(obj, tipText);
                    }
                }

                // A fixed-size list, such as an array, cannot take an insert, and an empty list is
                // the uncopied original, so a new ArrayList is returned with the prompt first.
                if (list.IsFixedSize || list.Count == 0)
                {
                    ArrayList newlist = new ArrayList();
                    newlist.AddRange(list);
                    newlist.Insert(0, obj);
                    return newlist;
                }
                else
                {
                    // A growable list gets the prompt inserted in place and is returned. On the
                    // GetBindingDataObject path, that list is the caller's own copy.
                    list.Insert(0, obj);
                }

                return list;
            }

            /// <summary>
            /// The IList path matches the DataTable path: it searches displayMember for displayText
            /// and returns valueMember of the first match.
            /// </summary>
            public static object GetValue(object obj, string displayText, string displayMember, string valueMember)
            {
                if (obj is DataTable) return GetValue(obj as DataTable, displayText, displayMember, valueMember);
                return GetObject(obj as IList, displayText, displayMember, valueMember);
            }

            private static object GetValue(DataTable dt, string displayText, string displayMember, string valueMember)
            {
                // Only the first matching row is used. Example: displayMember Name and text
                // O'Brien give the filter Name='O''Brien'.
                DataRow[] drs = dt.Select(displayMember + "='" + displayText.Replace("'", "''") + "'");
                if (drs.Length == 0) return null;
                return drs[0][valueMember];
            }

            /// <summary>
            /// Formats a value-type value as a DataTable.Select literal that does not depend on the
            /// current culture. A DateTime goes between # marks in ISO form and a Guid goes in
            /// single quotes. Other values go through the invariant culture, so 1.5 stays "1.5"
            /// under a culture that uses a decimal comma.
            /// </summary>
            private static string ToFilterLiteral(object value)
            {
                if (value is DateTime) return "#" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "#";
                if (value is Guid) return "'" + value.ToString() + "'";
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            public static string GetDisplayText(object obj, object value, string valueMember, string displayMember)
            {
                if (obj is DataTable) return GetDisplayText(obj as DataTable, value, valueMember, displayMember);
                
                object objText = GetObject(obj as IList, value, valueMember, displayMember);
                return objText == null ? string.Empty : objText.ToString();
            }

            private static string GetDisplayText(DataTable dt, object value, string valueMember, string displayMember)
            {
                // Branches on the value column's DataType, not on the type of value. The value
                // must therefore suit the column: a value type for a value-type column and a
                // string for a string column; otherwise ArgumentException is thrown.
                Type type = dt.Columns[valueMember].DataType;
               
                if (type.IsValueType) // 值类型
                {
                    DataRow[] drs = null;

                    // 设定筛选条件
                    if (value is Enum)
                    {
                        // Enums compare by their int value. For example, an enum member with value
                        // 3 and column Code give the filter Code=3.
                        drs = dt.Select(valueMember + "=" + Convert.ToInt32(value));
                    }
                    else if (value is ValueType)
                    {
                        drs = dt.Select(valueMember + "=" + ToFilterLiteral(value));
                    }
                    else
                    {
                        throw new ArgumentException("the type of value is not ValueType.");
                    }

                    // With no matching row, the value's own text is returned. This differs from
                    // the other-type branch below, which returns an empty string.
                    if (drs.Length == 0) return value.ToString();
                    // A DBNull display cell gives an empty string, and the text is trimmed.
                    return drs[0][displayMember].ToString().Trim();
                }
                else
                {
                    // 字符类型
                    if (type == typeof(string))
                    {
                        DataRow[] drs = null;

                        // 设定筛选条件
                        if (value is string)
                        {
                            drs = dt.Select(valueMember + "='" + value.ToString().Replace("'", "''") + "'");
                        }
                        else
                        {
                            throw new ArgumentException("the type of value is not String.");
                        }

                        if (drs.Length == 0) return value.ToString();
                        return drs[0][displayMember].ToString().Trim();
                    }
                    else
                    {
                        // 引用类型，循环遍历查找
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (value.Equals(dr[valueMember]))
                            {
                                return dr[displayMember].ToString().Trim();
                            }
                        }

                        return string.Empty;
                    }
                }
            }

            /// <summary>
            /// Scans the list for the first element whose searchMember equals searchValue and
            /// returns that element's searchedMember, or null. Members are found as public instance
            /// properties first, then as fields, ignoring case. The lookup is redone only when the
            /// element type changes, so a list of one type is reflected once. A string member is
            /// compared with searchValue.ToString(), ordinal and ignoring case. Other values use
            /// Equals, so a boxed int 1 does not match a boxed long 1.
            /// </summary>
            private static object GetObject(IList list, object searchValue, string searchMember, string searchedMember)
            {
                if (searchValue == null) return null;

                Type type = null;
                PropertyInfo searchProperty = null, searchedProperty = null;
                FieldInfo searchField = null, searchedField = null;

                foreach (object obj in list)
                {
                    if (obj.GetType() != type)
                    {
                        type = obj.GetType();

                        searchProperty = null;
                        searchField = null;

                        // 对搜索成员进行检索
                        searchProperty = type.GetProperty(searchMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                        if (searchProperty == null) searchField = type.GetField(searchMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                        searchedProperty = null;
                        searchedField = null;

                        // 对被搜索成员进行检索
                        searchedProperty = type.GetProperty(searchedMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                        if (searchedProperty == null) searchedField = type.GetField(searchedMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                    }

                    // 查找和判定Eq
                    if (searchProperty != null && searchProperty.CanRead && searchedProperty != null && searchedProperty.CanRead)
                    {
                        object value1 = searchProperty.GetValue(obj, null);

                        if (value1 != null && (value1 is string ? value1.ToString().Equals(searchValue.ToString(),StringComparison.OrdinalIgnoreCase) : value1.Equals(searchValue)))
                        {
                            return searchedProperty.GetValue(obj, null);
                        }
                    }
                    else if (searchField != null && searchedField != null)
                    {
                        object value1 = searchField.GetValue(obj);

                        if (value1 != null && (value1 is string ? value1.ToString().Equals(searchValue.ToString(), StringComparison.OrdinalIgnoreCase) : value1.Equals(searchValue)))
                        {
                            return searchedField.GetValue(obj);
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Prefers a parameterless constructor, public or not. Otherwise it calls the first
            /// constructor that reflection lists, passing null for every argument; that call can
            /// throw if the constructor does not accept nulls. Returns null only when the type has
            /// no instance constructors.
            /// </summary>
            private static object CreateObj(Type type)
            {
                // 查找无参构造(含非 Public 构造)
                ConstructorInfo[] cia = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (ConstructorInfo ci in cia)
                {
                    if (ci.GetParameters().Length == 0)
                    {
                        return ci.Invoke(null);
                    }
                }

                // 不存在构造，则返回null
                if (cia.Length == 0) return null;

                // 构造一个仅有全部空值的有参构造
                ConstructorInfo ci1 = cia[0];
                List<object> objList = new List<object>();
                for (int i = 0; i < ci1.GetParameters().Length; i++)
                {
                    objList.Add(null);
                }

                return ci1.Invoke(objList.ToArray());
            }
        }

        /// <summary>
        /// 语言资源管理器
        /// </summary>
        protected class Resources
        {
            static Resources()
            {
                _syncRoot = new object();
                dict = new Dictionary<Type, ResourceManager>();
            }

            #region 静态成员

            /// <summary>
            /// 获取本地化字符串(按照Description，DisplayName及resx资源文件的顺序)
            /// </summary>
            public static string GetString(Type type, string name)
            {
                return GetString(type, name, null);
            }
            /// <summary>
            /// Tries, in order: a DescriptionAttribute on the public field named name, then a
            /// DisplayNameAttribute, then the resource key TypeName_name (for an enum Color and
            /// field Red, "Color_Red"). The first time a type is seen, every embedded .resources
            /// file of its assembly is probed, and the first one holding the key is cached for that
            /// type. If none holds it, null is cached so later calls skip the probe. If nothing is
            /// found, name itself is returned. A null culture lets ResourceManager use the current
            /// UI culture.
            /// </summary>
            public static string GetString(Type type, string name, CultureInfo culture)
            {
                FieldInfo field = type.GetField(name);
                Attribute descAttribut = field == null ? null : Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (descAttribut != null) return (descAttribut as DescriptionAttribute).Description;

                Attribute dispAttribut = field == null ? null : Attribute.GetCustomAttribute(field, typeof(DisplayNameAttribute));
                if (dispAttribut != null) return (dispAttribut as DisplayNameAttribute).DisplayName;

                string s = type.Name + "_" + name;
                ResourceManager cached;
                bool known;
                lock (_syncRoot) known = dict.TryGetValue(type, out cached);
                // Once a type is cached, only its cached manager is asked. A key that manager
                // lacks falls through to name without probing other resource files.
                if (known)
                {
                    ResourceManager rm = cached;
                    if (rm != null)
                    {
                        string localString = rm.GetString(s, culture);
                        if (localString != null)
                        {
                            return localString;
                        }
                    }
                }
                else
                {
                    lock (_syncRoot)
                    {
                        // Checked again under the lock because another thread may have cached this
                        // type since the unlocked lookup. In that case this call skips the probe
                        // and returns name.
                        if(!dict.ContainsKey(type))
                        {
                            string[] resourceNames = type.Assembly.GetManifestResourceNames();
                            for (int i = 0; i < resourceNames.Length; i++)
                            {
                                string resourceName = resourceNames[i];
                                if (resourceName.ToLower().EndsWith(".resources"))
                                {
                                    // The base name is the manifest resource name without its
                                    // .resources suffix, which is the form ResourceManager
                                    // expects.
                                    ResourceManager rm = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), type.Assembly);
                                    string localString = rm.GetString(s, culture);
                                    if (localString != null)
                                    {
                                        dict.Add(type, rm);
                                        return localString;
                                    }
                                }
                            }

                            dict.Add(type, null);
                        }
                    }    
                }

                return name;
            }

            /// <summary>
            /// 与当前类型对应的资源管理器
            /// </summary>
            private static Dictionary<Type, ResourceManager> dict;
            private static object _syncRoot;

            #endregion 静态成员
        }
    }
}
