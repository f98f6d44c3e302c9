/*
 * Provides static helpers over one SQLite database file kept in a "cs" subfolder of the run
 * directory, plus a remote login check. Every database method opens its own connection from
 * GetConstr, works, and closes it in finally, so no connection is shared between calls. The write
 * methods (ExecNoQ and the EXECtrance overloads) first take the shared mutexLock, which serialises
 * writers inside this process, while the GetDataSet reads never take it. Failures are logged
 * through LogInfo and turned into a default return value rather than thrown, and a "malformed"
 * database message also triggers LogInfo.EXlog. Getxy1 and GetUserState map the remote login reply
 * onto numeric codes and a yes/no answer.
 */
#region 引用
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using GetData.alrenoService;
#endregion

namespace DataDB
{
    /// <summary>
    /// All members are static and hold no state except the process-wide mutexLock, so callers must
    /// pass the run directory on every call.
    /// </summary>
    public class GetData
    {
        /// <summary>
        /// 创建和修改数据库文件
        /// </summary>
        /// <param name="path">路径:运行目录,不带\</param>
        public static bool CreateFile(string path)
        {
            // Any failure, such as a locked file that cannot be deleted or a missing "cs" folder,
            // is logged and reported as false instead of being thrown.
            try
            {
                // For path "D:\run" this gives "D:\run\cs\jbs.dll", the same file GetConstr points
                // every connection at.
                string normalPath = path + "\\cs\\jbs.dll";
                //file Exist,delete it
                if (System.IO.File.Exists(normalPath))
                {
                    // The old file is removed before a new empty database is created, so all
                    // existing tables and rows are lost.
                    System.IO.File.Delete(normalPath);
                }
                // This creates a zero-length database file; tables must be created afterwards
                // through ExecNoQ or EXECtrance.
                SQLiteConnection.CreateFile(normalPath);

            }
            catch (Exception exx)
            {
                LogInfo.WLlog(exx.ToString(), path);
                // A corrupted database is recognised only by this message text; any other
                // exception just returns false after logging.
                if (exx.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数据库连接参数
        /// </summary>
        private static string GetConstr(string path)
        {
            // The suffix is added directly, so path must not end with a backslash; "D:\run"
            // becomes "D:\run\cs\jbs.dll", while "D:\run\" would give a doubled separator.
            path += @"\cs\jbs.dll";
            // Because the connection string carries a password, the file can only be opened with
            // this same string, and every method in this class builds its connection from it.
            return "Data Source=\"" + path + "\";Version=3;Cache Size=20000000;Password=DB_PASSWORD_PLACEHOLDER";
        }
        /// <summary>
        /// 数据库写操作互斥锁
        /// </summary>
        private static readonly System.Threading.Mutex mutexLock = new System.Threading.Mutex();


        /// <summary>
        /// 执行查询语句,返回DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string sql, string path)
        {
            // The timer starts before the connection is opened, so the measured time includes
            // opening as well as the query.
            DateTime NowTimeD = DateTime.Now;
            // The DataSet is returned even when the query fails; callers then receive an empty set
            // with no "table1", so they should check Tables.Count before indexing.
            DataSet ds = new DataSet();
            // Reads do not take mutexLock, so they can run while a write from another thread holds
            // the database.
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(sql, SqlCon);
                // The result is stored under the fixed name "table1", which callers use to look it
                // up.
                dataAdapter.Fill(ds, "table1");
                SqlCon.Close();
                try
                {
                    TimeSpan nowtimespan = DateTime.Now - NowTimeD;
                    // Queries slower than one second are logged together with their SQL, for
                    // example a 1500 ms query writes "sqltimes", the SQL text and "1500".
                    if (nowtimespan.TotalMilliseconds > 1000)
                        LogInfo.WLlog("\r\nsqltimes\r\n" + sql + "\r\n" + nowtimespan.TotalMilliseconds.ToString(), path);
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                // The failing SQL is logged ahead of the exception text so the statement can be
                // found in the log.
                LogInfo.WLlog(sql + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
            }
            finally
            {
                // The connection may already be closed on the success path, so it is only closed
                // again if still open, for example after an exception during Fill.
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
            }
            return ds;
        }
        /// <summary>
        /// 查询,返回带总行数
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="sqlCount"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string sql, string sqlCount, string path)
        {
            // Same pattern as the one-query overload, but runs a second query on the same
            // connection into "table2", usually a count for paging.
            DateTime NowTimeD = DateTime.Now;
            DataSet ds = new DataSet();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(sql, SqlCon);
                dataAdapter.Fill(ds, "table1");
                dataAdapter = new SQLiteDataAdapter(sqlCount, SqlCon);
                // If the second query fails, "table1" is already filled, so the returned set can
                // hold only the first table.
                dataAdapter.Fill(ds, "table2");
                SqlCon.Close();
                try
                {
                    TimeSpan nowtimespan = DateTime.Now - NowTimeD;
                    if (nowtimespan.TotalMilliseconds > 1000)
                        LogInfo.WLlog("\r\nsqltimes\r\n" + sql + "\r\n" + sqlCount + "\r\n" + nowtimespan.TotalMilliseconds.ToString(), path);
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(sql + "   " + sqlCount + "  " + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
            }
            return ds;
        }
        /// <summary>
        /// 执行查询语句,返回DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3, string path)
        {
            // Runs three queries in order on one connection into "table1", "table2" and "table3";
            // a failure stops at that query and leaves the earlier tables in the result.
            DateTime NowTimeD = DateTime.Now;
            DataSet ds = new DataSet();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(sql, SqlCon);
                dataAdapter.Fill(ds, "table1");
                dataAdapter = new SQLiteDataAdapter(sqlCount, SqlCon);
                dataAdapter.Fill(ds, "table2");
                dataAdapter = new SQLiteDataAdapter(sqlTable3, SqlCon);
                dataAdapter.Fill(ds, "table3");
                SqlCon.Close();
                try
                {
                    TimeSpan nowtimespan = DateTime.Now - NowTimeD;
                    if (nowtimespan.TotalMilliseconds > 1000)
                        LogInfo.WLlog("\r\nsqltimes\r\n" + sql + "\r\n" + sqlCount + "\r\n" + sqlTable3 + "\r\n" + nowtimespan.TotalMilliseconds.ToString(), path);
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog("\r\nsqltime\r\n" + sql + "  " + sqlCount + "  " + sqlTable3 + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
            }
            return ds;
        }
        /// <summary>
        /// 执行查询语句,返回DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="sqlCount"></param>
        /// <param name="sqlTable3"></param>
        /// <param name="sqlTable4"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3, string sqlTable4, string path)
        {
            // Runs four queries in order into "table1" to "table4" on one connection; as in the
            // other overloads, earlier tables stay in the returned set if a later query fails.
            DateTime NowTimeD = DateTime.Now;
            DataSet ds = new DataSet();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(sql, SqlCon);
                dataAdapter.Fill(ds, "table1");
                dataAdapter = new SQLiteDataAdapter(sqlCount, SqlCon);
                dataAdapter.Fill(ds, "table2");
                dataAdapter = new SQLiteDataAdapter(sqlTable3, SqlCon);
                dataAdapter.Fill(ds, "table3");
                dataAdapter = new SQLiteDataAdapter(sqlTable4, SqlCon);
                dataAdapter.Fill(ds, "table4");
                SqlCon.Close();
                try
                {
                    TimeSpan nowtimespan = DateTime.Now - NowTimeD;
                    if (nowtimespan.TotalMilliseconds > 1000)
                        LogInfo.WLlog("\r\nsqltimes\r\n" + sql + "\r\n" + sqlCount + "\r\n" + sqlTable3 + "\r\n" + sqlTable4 + "\r\n" + nowtimespan.TotalMilliseconds.ToString(), path);
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                // The error log here lists the first three statements and leaves out sqlTable4.
                LogInfo.WLlog(sql + "  " + sqlCount + "  " + sqlTable3 + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
            }
            return ds;
        }
        /// <summary>
        /// 执行SQl语句
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="path">路径:运行程序目录，不带结尾反斜杠'\'</param>
        /// <returns>执行结果</returns>
        public static int ExecNoQ(string sql, string path)
        {
            // The mutex is taken before the connection is built so that only one writer in this
            // process touches the file at a time; it is released in finally on every path.
            mutexLock.WaitOne();
            // Returns the affected row count, or 0 when the statement fails, so a failure cannot
            // be told apart from a statement that changed no rows.
            int result = 0;
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteCommand SqlCmd = new SQLiteCommand(sql, SqlCon);
                // The very large timeout keeps long writes from being cut off by the command
                // timeout.
                SqlCmd.CommandTimeout = 9999999;
                result = SqlCmd.ExecuteNonQuery();
                SqlCon.Close();
            }
            catch (Exception ex)
            {
                // Failures of statements that start with "drop table t_historyprice_" are not
                // written to the log, so dropping such a table that does not exist stays silent.
                if (!sql.StartsWith("drop table t_historyprice_"))
                    LogInfo.WLlog(sql + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
                mutexLock.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// 执行SQl语句
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="myparams"></param>
        /// <param name="path">路径:运行程序目录，不带结尾反斜杠'\'</param>
        /// <returns>执行结果</returns>
        public static int ExecNoQ(string sql, List<ParamInfo> myparams, string path)
        {
            // Same as the plain ExecNoQ, but binds each ParamInfo by its name, type and value
            // before running the statement.
            int result = 0;
            mutexLock.WaitOne();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteCommand SqlCmd = new SQLiteCommand(sql, SqlCon);
                SqlCmd.CommandTimeout = 9999999;
                // A null or empty list runs the statement without parameters.
                if (myparams != null && myparams.Count > 0)
                    foreach (var param in myparams)
                    {
                        // The parameter is declared with its DbType first and its value is then
                        // set through the name indexer.
                        SqlCmd.Parameters.Add(param.myname, param.mytype);
                        SqlCmd.Parameters[param.myname].Value = param.value;
                    }
                result = SqlCmd.ExecuteNonQuery();
                SqlCon.Close();
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(sql + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                    SqlCon.Close();
                mutexLock.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// 事务执行命令
        /// </summary>
        /// <param name="sql">要执行的SQL语句，格式如insert into test(id,name) values(@id,@name)</param>
        /// <param name="myparamNames">参数，key是参数名，系统赋value.如sql是类似这样的：insert into test(id,name) values(@id,@name)则传入的字典Dictionary<string,ParamInfo>需要包含两个参数,内容是{{"@id",xx},{"@name",xx}}这样的，value是要写入的值</param>
        /// <param name="maParavalues">要执行的参数部分，数组里的每一行包含一个字典对象，字典对象的内容是{{"@id",1},{"@name","xx"}}这样的，即每个字典对象是要插入的一行数据,数组中所有行数据将在同一个事务中插入,如果有不在字典类型中的参数，请用ExecNoQ(sql,sqlpara,path)完成操作。object * 20是用double会丢数据造成错乱</param>
        /// <param name="path">运行目录不带\</param>
        /// <returns></returns>
        public static bool EXECtrance(string sql, Dictionary<string, DbType> myparamNames, List<Dictionary<string, object>> maParavalues, string path)
        {
            // Runs one parameterised statement once per row dictionary, all inside a single
            // transaction, so either all rows are written or none.
            bool result = false;
            mutexLock.WaitOne();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            SQLiteTransaction trans = null;
            try
            {
                SqlCon.Open();
                trans = SqlCon.BeginTransaction();
                SQLiteCommand cmd = SqlCon.CreateCommand();
                cmd.CommandTimeout = 9999999;
                cmd.Transaction = trans;
                cmd.CommandText = sql;
                // Parameters are declared once from myparamNames and reused for every row, so each
                // row key must match a declared name.
                foreach (KeyValuePair<string, DbType> p in myparamNames)//添加参数
                {
                    cmd.Parameters.Add(p.Key, p.Value);
                }
                foreach (Dictionary<string, object> maParavalue in maParavalues)//带参数部分
                {
                    // Values are not cleared between rows, so a row that leaves out a key reuses
                    // the value from the previous row.
                    foreach (KeyValuePair<string, object> paraValue in maParavalue)
                    {
                        cmd.Parameters[paraValue.Key].Value = paraValue.Value;
                    }
                    cmd.ExecuteNonQuery();
                }
                // An empty maParavalues list commits nothing and still returns true.
                trans.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    // If Rollback itself throws, the finally block still closes the connection and
                    // releases the mutex, but that exception leaves the method.
                    trans.Rollback();
                }
                LogInfo.WLlog(sql + " " + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
                result = false;
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
                mutexLock.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// 执行多条不同sql语句事务
        /// </summary>
        /// <param name="sqls">要执行的sql和参数</param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool EXECtrance(List<SqlAndPrarams> sqls, string path)
        {
            // Runs a list of statements, each with its own parameters, in one transaction; any
            // failure rolls back all of them and returns false.
            bool result = false;
            mutexLock.WaitOne();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            SQLiteTransaction trans = null;
            try
            {
                SqlCon.Open();
                trans = SqlCon.BeginTransaction();
                SQLiteCommand cmd = SqlCon.CreateCommand();
                cmd.CommandTimeout = 9999999;
                cmd.Transaction = trans;
                foreach (SqlAndPrarams sqlandpms in sqls)
                {
                    cmd.CommandText = sqlandpms.sql;
                    // Parameters are cleared before each statement so names from the previous
                    // statement do not carry over.
                    cmd.Parameters.Clear();
                    // A statement with null or empty myparas runs without parameters.
                    if (sqlandpms.myparas != null && sqlandpms.myparas.Count > 0)
                        foreach (var param in sqlandpms.myparas)
                        {
                            cmd.Parameters.Add(param.myname, param.mytype);
                            cmd.Parameters[param.myname].Value = param.value;
                        }
                    cmd.ExecuteNonQuery();
                }

                trans.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                LogInfo.WLlog(ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
                result = false;
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
                mutexLock.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// Runs an array of plain SQL statements in one transaction; empty strings are skipped, and
        /// a null entry throws inside the loop, rolling everything back.
        /// </summary>
        public static bool EXECtrance(string[] sqls, string path)
        {
            bool result = false;
            mutexLock.WaitOne();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            SQLiteTransaction trans = null;
            string sql = "";
            try
            {
                SqlCon.Open();
                trans = SqlCon.BeginTransaction();
                SQLiteCommand cmd = SqlCon.CreateCommand();
                cmd.CommandTimeout = 9999999;
                cmd.Transaction = trans;
                for (int i = 0; i < sqls.Length; i++)
                {
                    // Only zero-length entries are skipped; a string of spaces is still sent to
                    // SQLite.
                    if (sqls[i].ToString().Length < 1)
                        continue;
                    sql = sqls[i];
                    cmd.CommandText = sqls[i].ToString();
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                // On failure the whole batch is logged, one statement per line, followed by the
                // exception.
                LogInfo.WLlog(string.Join("\r\n", sqls) + " " + ex.ToString(), path);
                if (ex.Message.Contains("The database disk image is malformed"))
                    LogInfo.EXlog("", path);
                result = false;
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
                mutexLock.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// 成功执行多条sql,当写入量大时可以使用
        /// </summary>
        /// <param name="sqls"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool EXECtrance(List<string> sqls, string path)
        {
            // Same as the array overload but takes a List; on failure it logs only the exception
            // text, without the statements, and does not check for the "malformed" message.
            bool result = false;
            mutexLock.WaitOne();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            SQLiteTransaction trans = null;
            string sql = "";
            try
            {
                SqlCon.Open();
                trans = SqlCon.BeginTransaction();
                SQLiteCommand cmd = SqlCon.CreateCommand();
                cmd.CommandTimeout = 9999999;
                cmd.Transaction = trans;
                // The count is read on each pass, so the list must not be changed by another
                // thread while this runs.
                for (int i = 0; i < sqls.Count; i++)
                {
                    if (sqls[i].ToString().Length < 1)
                        continue;
                    sql = sqls[i];
                    cmd.CommandText = sqls[i].ToString();
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                LogInfo.WLlog(ex.ToString(), path);
                result = false;
            }
            finally
            {
                if (SqlCon.State == ConnectionState.Open)
                {
                    SqlCon.Close();
                }
                mutexLock.ReleaseMutex();
            }
            return result;
        }

        /// <summary>
        /// 验证是否登录
        /// </summary>
        /// <param name="s1">登录名</param>
        /// <param name="s2">密码</param>
        /// <returns></returns>
        public static long Getxy1(string s1, string s2)
        {
            // Returns -1 for a network failure, 2 for any other request failure, 3 for an empty
            // reply, 4 for a refusal, 5 for a reply that cannot be decoded or parsed, and 0 for
            // success.
            string result = "";
            _do _do1;
            try
            {
                _do1 = new _do();
                // Two encrypted values are sent: the name and password joined directly, and a
                // tagged form of the same pair.
                string str = DESencrypt.Encrypt_DES(s1 + s2);
                // For name "ab" and password "cd" this builds "<i><u>ab</u><p>cd</p></i>" before
                // encryption.
                string str2 = "<i><u>" + s1 + "</u><p>" + s2 + "</p></i>";
                str2 = DESencrypt.Encrypt_DES(str2);
                result = _do1.xsy1(str2, str);
            }
            catch (System.Net.WebException)
            {
                // A WebException is told apart from other errors so that GetUserState can treat it
                // like success.
                return -1;
            }
            catch (Exception)
            {
                return 2;
            }
            // An empty or null reply gets its own code, 3, before any decryption is tried.
            if (string.IsNullOrEmpty(result))
                return 3;
            try
            {
                // The reply is decrypted and read as XML; the first attribute of the first child
                // of the document's first node holds the status.
                result = DESencrypt.Decrypt_DES(result);
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml(result);
                var s = doc.ChildNodes[0].ChildNodes[0].Attributes[0].Value;
                // Any status other than "1" counts as a refusal, except when the second attribute
                // holds one specific notice text, which also returns 0.
                if (s != "1")
                {
                    if (doc.ChildNodes[0].ChildNodes[0].Attributes[1].Value == "您当前是大客户，请下载大客户版本登录本软件")
                        return 0;
                    return 4;
                }
                else
                    return 0;
            }
            catch (Exception)
            {
                // Decryption errors, bad XML and missing nodes or attributes all end here and
                // return 5.
                return 5;
            }
        }
        /// <summary>
        /// 获取用户是否能登录
        /// </summary>
        /// <param name="strusername">用户名</param>
        /// <param name="strpw">用户密码</param>
        /// <returns></returns>
        public static bool GetUserState(string strusername, string strpw)
        {
            // Login is allowed for codes 0 and -1, so a network failure during the check still
            // returns true; codes 2 to 5 return false.
            long lngass;
            lngass = Getxy1(strusername, strpw);
            if (lngass == 0 || lngass == -1)
                return true;
            return false;
        }
    }
}
