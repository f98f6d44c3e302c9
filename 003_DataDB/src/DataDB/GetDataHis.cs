/*
 * Reads and writes a SQLite file at path\cs\jbshis.dll under the given run directory, and logs
 * every failure to the history log instead of throwing it. Each call opens its own connection and
 * closes it before returning. Writes and transactions first take one shared static mutex, so
 * within this process they run one at a time, while reads never wait for it. All transaction
 * overloads go through Trance, which passes a prepared command to a callback. Callers see failure
 * only through the return value: an empty or partial DataSet, 0 rows, or false.
 */
#region 引用
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
#endregion

namespace DataDB
{
    /// <summary>
    /// 历史价格库(t_historyprice_年_月)的读写,调用同GetData,库文件为 路径\cs\jbshis.dll,日志写 webhislog.txt
    /// </summary>
    public class GetDataHis
    {
        /// <summary>
        /// 创建历史库文件(已存在则删除重建)
        /// </summary>
        /// <param name="path">路径:运行目录,不带\</param>
        public static bool CreateFile(string path)
        {
            try
            {
                string normalPath = path + "\\cs\\jbshis.dll";
                // Deleting first means any existing history data is lost; if the delete fails, the
                // catch logs it and returns false without creating a file.
                if (System.IO.File.Exists(normalPath))
                {
                    System.IO.File.Delete(normalPath);
                }
                SQLiteConnection.CreateFile(normalPath);
            }
            catch (Exception exx)
            {
                LogInfo.WLHislog(exx.ToString(), path);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数据库连接参数
        /// </summary>
        private static string GetConstr(string path)
        {
            // path is the run directory without a trailing backslash, as in CreateFile, so both
            // methods build the same file name.
            path += @"\cs\jbshis.dll";
            return "Data Source=\"" + path + "\";Version=3;Cache Size=20000000;Password=DB_PASSWORD_PLACEHOLDER";
        }
        /// <summary>
        /// 数据库写操作互斥锁
        /// </summary>
        private static readonly System.Threading.Mutex mutexLock = new System.Threading.Mutex();

        /// <summary>
        /// The public overloads take path last, while GetDataSets takes it first; the order of the
        /// SQL arguments fixes the table names, e.g. GetDataSet(sql, sqlCount, path) gives table1
        /// from sql and table2 from sqlCount.
        /// </summary>
        public static DataSet GetDataSet(string sql, string path)
        {
            return GetDataSets(path, sql);
        }
        public static DataSet GetDataSet(string sql, string sqlCount, string path)
        {
            return GetDataSets(path, sql, sqlCount);
        }
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3, string path)
        {
            return GetDataSets(path, sql, sqlCount, sqlTable3);
        }
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3, string sqlTable4, string path)
        {
            return GetDataSets(path, sql, sqlCount, sqlTable3, sqlTable4);
        }
        /// <summary>
        /// 执行查询语句,第i条的结果放在表table(i+1)
        /// </summary>
        private static DataSet GetDataSets(string path, params string[] sqls)
        {
            DateTime NowTimeD = DateTime.Now;
            DataSet ds = new DataSet();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                // Statements run in order on one connection; if statement 2 of 3 fails, the catch
                // logs all the SQL, and the returned DataSet keeps the tables filled before the
                // failure.
                for (int i = 0; i < sqls.Length; i++)
                {
                    SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(sqls[i], SqlCon);
                    dataAdapter.Fill(ds, "table" + (i + 1));
                }
                SqlCon.Close();
                TimeSpan nowtimespan = DateTime.Now - NowTimeD;
                // Only batches that finish are timed: one taking more than 1000 ms is logged with
                // its SQL and the elapsed milliseconds, e.g. 1250.
                if (nowtimespan.TotalMilliseconds > 1000)
                    LogInfo.WLHislog("\r\nsqltimes\r\n" + string.Join("\r\n", sqls) + "\r\n" + nowtimespan.TotalMilliseconds.ToString(), path);
            }
            catch (Exception ex)
            {
                LogInfo.WLHislog(string.Join("  ", sqls) + ex.ToString(), path);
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
        public static int ExecNoQ(string sql, string path)
        {
            // A null parameter list is allowed; the overload below skips adding parameters when
            // the list is null or empty.
            return ExecNoQ(sql, null, path);
        }
        /// <summary>
        /// 执行带参数的SQl语句
        /// </summary>
        public static int ExecNoQ(string sql, List<ParamInfo> myparams, string path)
        {
            int result = 0;
            // Taken before the connection opens and released in finally, so each write holds the
            // lock through its whole open, execute and close cycle.
            mutexLock.WaitOne();
            SQLiteConnection SqlCon = new SQLiteConnection(GetConstr(path));
            try
            {
                SqlCon.Open();
                SQLiteCommand SqlCmd = new SQLiteCommand(sql, SqlCon);
                SqlCmd.CommandTimeout = 9999999;
                if (myparams != null && myparams.Count > 0)
                    foreach (var param in myparams)
                    {
                        SqlCmd.Parameters.Add(param.myname, param.mytype);
                        SqlCmd.Parameters[param.myname].Value = param.value;
                    }
                // Returns the number of affected rows; on any failure result stays 0, so a caller
                // cannot tell a failed statement from one that changed no rows.
                result = SqlCmd.ExecuteNonQuery();
                SqlCon.Close();
            }
            catch (Exception ex)
            {
                // Failures of statements that begin exactly with "drop table t_historyprice_"
                // (case-sensitive) are not logged; any other failure logs the SQL together with
                // the exception.
                if (!sql.StartsWith("drop table t_historyprice_"))
                    LogInfo.WLHislog(sql + ex.ToString(), path);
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
        /// 事务执行命令:一条sql,每个字典是一行参数值
        /// </summary>
        public static bool EXECtrance(string sql, Dictionary<string, DbType> myparamNames, List<Dictionary<string, object>> maParavalues, string path)
        {
            // The parameters are declared once from myparamNames and reused for every row; a row
            // dictionary sets only the values it names, so a parameter left out of row 2 keeps its
            // value from row 1.
            return Trance(path, cmd =>
            {
                cmd.CommandText = sql;
                foreach (KeyValuePair<string, DbType> p in myparamNames)
                    cmd.Parameters.Add(p.Key, p.Value);
                foreach (Dictionary<string, object> maParavalue in maParavalues)
                {
                    foreach (KeyValuePair<string, object> paraValue in maParavalue)
                        cmd.Parameters[paraValue.Key].Value = paraValue.Value;
                    cmd.ExecuteNonQuery();
                }
            }, sql);
        }
        /// <summary>
        /// 执行多条不同sql语句事务
        /// </summary>
        public static bool EXECtrance(List<SqlAndPrarams> sqls, string path)
        {
            return Trance(path, cmd =>
            {
                foreach (SqlAndPrarams sqlandpms in sqls)
                {
                    cmd.CommandText = sqlandpms.sql;
                    // Cleared for each statement so parameters from the previous statement do not
                    // carry over; a null or empty myparas runs the statement with no parameters.
                    cmd.Parameters.Clear();
                    if (sqlandpms.myparas != null && sqlandpms.myparas.Count > 0)
                        foreach (var param in sqlandpms.myparas)
                        {
                            cmd.Parameters.Add(param.myname, param.mytype);
                            cmd.Parameters[param.myname].Value = param.value;
                        }
                    cmd.ExecuteNonQuery();
                }
            }, "");
        }
        public static bool EXECtrance(string[] sqls, string path)
        {
            return EXECtrance(new List<string>(sqls), path);
        }
        public static bool EXECtrance(List<string> sqls, string path)
        {
            return Trance(path, cmd =>
            {
                foreach (string sql in sqls)
                {
                    // Empty strings are skipped rather than run, but they still appear as blank
                    // lines in the text logged on failure.
                    if (sql.Length < 1)
                        continue;
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }, string.Join("\r\n", sqls));
        }
        /// <summary>
        /// 在一个事务中执行,出错回滚
        /// </summary>
        private static bool Trance(string path, Action<SQLiteCommand> exec, string sqltext)
        {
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
                // exec gets one command already bound to the transaction and may reuse it for many
                // statements; nothing is committed unless exec returns without throwing.
                exec(cmd);
                trans.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    // A failure anywhere in exec undoes every statement already run in this call,
                    // so the batch is all or nothing; the log line is sqltext followed by the
                    // exception.
                    trans.Rollback();
                }
                LogInfo.WLHislog(sqltext + " " + ex.ToString(), path);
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
    }
}
