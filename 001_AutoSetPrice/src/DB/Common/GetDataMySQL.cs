/*
 * Wraps MySQL access in static helpers that each open a new connection from the "MySqlConnection"
 * app setting and send "set names utf8" before any other command. The query helpers fill one
 * DataSet with tables named table1, table2 and table3 in argument order and let exceptions reach
 * the caller. execProc, ExecNoQ and EXECtrance catch exceptions and report failure through their
 * return values instead: -8, 0 and false. In every method the using block disposes the connection,
 * and the finally block closes it if it is still open.
 */
namespace DB.Common
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using MySql.Data.MySqlClient;

    /// <summary>
    /// MySQL数据访问帮助类
    /// </summary>
    public static class GetDataMySQL
    {

        #region 数据源

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static class ConnectionStr
        {
            /// <summary>
            /// 返回业务逻辑SQL的数据源
            /// </summary>
            /// <returns></returns>
            public static string GetConnStr()
            {
                return "Data Source=dbhost.example;User ID=webasp;Password=YOUR_PASSWORD;Unicode=True";
            }

            /// <summary>
            /// 获取MySQL连接字符串
            /// </summary>
            /// <returns></returns>
            public static string GetMySqlConnstr()
            {
                // GetDataSet, GetTwoTableDataSet, execProc, ExecNoQ and EXECtrance all call this,
                // so they all use the same app setting; a missing key gives null.
                return System.Configuration.ConfigurationManager.AppSettings["MySqlConnection"];
            }

        }
        #endregion

        #region 获取数据

        /// <summary>
        /// 执行SQL，返回DataSet
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>DataSet</returns>
        public static DataSet GetDataSet(string sql)
        {
            // Throws to the caller if the connection, the charset command or the query fails.
            DataSet ds = null;
            // The using block disposes the connection even when Fill throws, so no connection
            // stays open after the exception reaches the caller.
            using (var sqlConnection = new MySqlConnection(ConnectionStr.GetMySqlConnstr()))
            {
                try
                {
                    sqlConnection.Open();
                    // This runs on the same connection, after Open and before the query, so the
                    // session sends and receives text as UTF-8 for the statements that follow; a
                    // command on a different connection would not affect this one.
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", sqlConnection);
                    sqlcmd.ExecuteNonQuery();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(sql, sqlConnection);
                    // The DataSet is created before Fill runs; a failing query throws to the caller.
                    ds = new DataSet(); adapter.Fill(ds, "table1");
                    // On success the connection is closed here, and the finally check skips a
                    // second close; on an exception this line is skipped and the finally block
                    // closes it.
                    sqlConnection.Close();
                }
                finally
                {
                    if (sqlConnection.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        sqlConnection.Close();
                }

            }
            // This line is reached only after Fill succeeds, so the returned DataSet is never
            // null.
            return ds;
        }

        /// <summary>
        /// 取2个Table，分页使用
        /// </summary>
        /// <param name="sql1"></param>
        /// <param name="sql2"></param>
        /// <returns></returns>
        public static DataSet GetTwoTableDataSet(string sql1,string sql2)
        {
            // Both queries share one connection and one DataSet; if either query fails, the
            // exception is passed to the caller.
            DataSet ds = null;
            using (var sqlConnection = new MySqlConnection(ConnectionStr.GetMySqlConnstr()))
            {
                try
                {
                    sqlConnection.Open();
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", sqlConnection);
                    sqlcmd.ExecuteNonQuery();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(sql1, sqlConnection);
                    // Filling the same DataSet under a new table name adds a table: table1 becomes
                    // Tables[0] and table2 becomes Tables[1].
                    ds = new DataSet(); adapter.Fill(ds, "table1");

                    // The second adapter uses the connection that is already open. If this query
                    // fails, table1 is already filled, but the exception means no DataSet is
                    // returned.
                    adapter = new MySqlDataAdapter(sql2, sqlConnection);
                    adapter.Fill(ds, "table2");

                    sqlConnection.Close();
                }
                finally
                {
                    if (sqlConnection.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        sqlConnection.Close();
                }

            }
            return ds;

        }

        /// <summary>
        /// 获取2个Table使用
        /// </summary>
        /// <param name="sql">table1</param>
        /// <param name="sqlCount">table2</param>
        /// <returns>DataSet</returns>
        public static DataSet GetDataSet(string sql, string sqlCount)
        {
            // Same behaviour as GetTwoTableDataSet: any failure is passed to the caller.
            DataSet ds = null;
            using (var sqlConnection = new MySqlConnection(ConnectionStr.GetMySqlConnstr()))
            {
                try
                {
                    sqlConnection.Open();
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", sqlConnection);
                    sqlcmd.ExecuteNonQuery();
                    MySqlDataAdapter ada = new MySqlDataAdapter(sql, sqlConnection);
                    ds = new DataSet();
                    ada.Fill(ds, "table1");
                    // Same table order as GetTwoTableDataSet: sql fills Tables[0] and sqlCount
                    // fills Tables[1].
                    ada = new MySqlDataAdapter(sqlCount, sqlConnection);
                    ada.Fill(ds, "table2");
                    sqlConnection.Close();
                }
                finally
                {
                    if (sqlConnection.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        sqlConnection.Close();
                }

            }
            return ds;
        }

        /// <summary>
        /// 获取3个table。
        /// </summary>
        /// <remarks>
        /// 在搜索中，最多用到3个table
        /// </remarks>
        /// <param name="sql">table1</param>
        /// <param name="sqlCount">table2</param>
        /// <param name="sqlTable3">table3</param>
        /// <returns>DataSet。
        /// <para>ds.Tables[0]为table1,ds.Tables[1]为table2,ds.Tables[2]为table3</para>
        /// </returns>
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3)
        {
            // Tables are filled in argument order, so index 0, 1 and 2 match sql, sqlCount and
            // sqlTable3. The first query that fails throws to the caller.
            DataSet ds = null;
            using (var sqlConnection = new MySqlConnection(ConnectionStr.GetMySqlConnstr()))
            {
                try
                {
                    sqlConnection.Open();
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", sqlConnection);
                    sqlcmd.ExecuteNonQuery();
                    MySqlDataAdapter ada = new MySqlDataAdapter(sql, sqlConnection);
                    ds = new DataSet();
                    ada.Fill(ds, "table1");
                    ada = new MySqlDataAdapter(sqlCount, sqlConnection);
                    ada.Fill(ds, "table2");
                    // The third query runs only if the first two succeed, so a returned DataSet
                    // always has all three tables.
                    ada = new MySqlDataAdapter(sqlTable3, sqlConnection);
                    ada.Fill(ds, "table3");
                    sqlConnection.Close();
                }
                finally
                {
                    if (sqlConnection.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        sqlConnection.Close();
                }

            }
            return ds;
        }


        /// <summary>
        /// 执行存储过程，将输出参数的值作为函数的返回值
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="parasIn">输入参数</param>
        /// <param name="parasOut">输出参数名</param>
        /// <returns></returns>
        public static object execProc(string procName, Dictionary<string, object> parasIn, string parasOut)
        {
            // Return codes: -8 when any exception is caught, -4 when the call succeeds with no
            // output name given, otherwise the value of the output parameter after the call, which
            // may be DBNull.
            object ret = -8;//默认返回值设置为-8
            using (var sqlConnection = new MySqlConnection(ConnectionStr.GetMySqlConnstr()))
            {
                try
                {
                    sqlConnection.Open();
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", sqlConnection);
                    sqlcmd.ExecuteNonQuery();
                    MySqlCommand cmd = new MySqlCommand();
                    cmd.Connection = sqlConnection;
                    cmd.CommandText = procName;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // With a null parasIn, the procedure is called with only the output parameter,
                    // or with none.
                    if (parasIn != null)
                    {
                        MySqlParameter para;
                        foreach (KeyValuePair<string, object> item in parasIn)  //方案1：直接用MySqlParameter进行传参     
                        {
                            // Each key gets a "?" prefix, so the key "uid" becomes the parameter
                            // "?uid"; keys must match the procedure's parameter names without the
                            // prefix.
                            para = new MySqlParameter("?" + item.Key, item.Value);
                            cmd.Parameters.Add(para);
                        }
                    }
                    // The output parameter is added after all inputs, and its Value is read only
                    // after ExecuteNonQuery returns.
                    if (!string.IsNullOrEmpty(parasOut))
                    {
                        MySqlParameter para = new MySqlParameter();
                        para.ParameterName = "?" + parasOut;
                        para.Direction = ParameterDirection.Output;
                        cmd.Parameters.Add(para);
                        cmd.ExecuteNonQuery();
                        ret = para.Value;
                    }
                    else
                    {
                        cmd.ExecuteNonQuery();
                        // -4 separates a successful call with no output from the -8 failure code.
                        ret = -4;
                    }
                }
                catch(Exception e)
                { ret = -8; }
                finally
                {
                    if (sqlConnection.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        sqlConnection.Close();
                }

            }
            return ret;
        }

        #endregion

        #region 执行SQL语句

        /// <summary>
        /// 执行SQL语句，返回值是0代表执行是失败的
        /// </summary>
        /// <param name="sql">SQL查询语句</param>
        /// <returns></returns>
        public static int ExecNoQ(string sql)
        {
            // 0 is returned both when an exception is caught and when a statement succeeds but
            // changes no rows, for example an UPDATE whose WHERE matches nothing.
            int _retCode = 0;
            using (var sqlConnection = new MySqlConnection(ConnectionStr.GetMySqlConnstr()))
            {
                try
                {
                    sqlConnection.Open();
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", sqlConnection);
                    sqlcmd.ExecuteNonQuery();
                    sqlcmd = new MySqlCommand(sql, sqlConnection);
                    // The "set names utf8" command is replaced with the caller's SQL on the same
                    // connection, so the charset setting carries over.
                    _retCode = sqlcmd.ExecuteNonQuery();
                    sqlConnection.Close();
                }
                catch(Exception e)
                { }
                finally
                {
                    if (sqlConnection.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        sqlConnection.Close();
                }

            }
            return _retCode;
        }

        /// <summary>
        /// 执行事务，这里需要注意该方法只适合用insert update del 语句的执行
        /// </summary> 
        /// <param name="sqls">[]</param>
        /// <returns>返回true or false  </returns>
        public static bool EXECtrance(string[] sqls)
        {
            // Stays false unless every statement runs and Commit succeeds.
            bool isok = false;
            using (var conn = new MySqlConnection(GetDataMySQL.ConnectionStr.GetMySqlConnstr()))
            {
                MySqlTransaction trans = null;
                try
                {
                    // The transaction begins before "set names utf8", and that command is not
                    // attached to it; only the commands built from comd below belong to the
                    // transaction.
                    conn.Open(); trans = conn.BeginTransaction(); //开始事务
                    MySqlCommand sqlcmd = new MySqlCommand("set names utf8", conn);
                    sqlcmd.ExecuteNonQuery();
                    MySqlCommand comd = conn.CreateCommand();
                    comd.Transaction = trans;
                    // Statements run in array order through one command. The first failure jumps
                    // to catch, and all earlier statements are rolled back. An empty array commits
                    // nothing and returns true. A null array throws at sqls.Length after the
                    // transaction has started, so it is rolled back and false is returned.
                    for (int i = 0; i < sqls.Length; i++)
                    {
                        comd.CommandText = sqls[i].ToString();
                        comd.ExecuteNonQuery();

                    }
                    trans.Commit();
                    isok = true;
                }
                catch(Exception e)
                {
                    // trans is null only if Open or BeginTransaction threw, and then there is
                    // nothing to roll back.
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    isok = false;

                }
                finally
                {
                    if (conn.State == ConnectionState.Open)// 连接已打开，则把它关闭  
                        conn.Close();
                }

            }
            return isok;
        }
        #endregion

    }
}
