/*
 * Static wrapper that forwards each call to DataDB.GetDataHis and adds ConnectionStr.GetPath() as
 * the final argument. Callers therefore pass only SQL text and parameters and never the database
 * location. The path is fetched again on every call, not cached. The GetDataSet overloads take one
 * to four queries. ExecNoQ runs non-query statements, and the EXECtrance overloads hand batches of
 * statements through unchanged.
 */
using System.Collections.Generic;
using System.Data;

namespace DB.Common
{
    public class GetDataSQLiteHis
    {
        public static bool CreateFile()
        {
            return DataDB.GetDataHis.CreateFile(ConnectionStr.GetPath());
        }

        /// <summary>
        /// Get_NaturalRanking_Infor uses this single-query overload to read a monthly history
        /// table.
        /// </summary>
        public static DataSet GetDataSet(string sql)
        {
            return DataDB.GetDataHis.GetDataSet(sql, ConnectionStr.GetPath());
        }

        public static DataSet GetDataSet(string sql, string sqlCount)
        {
            return DataDB.GetDataHis.GetDataSet(sql, sqlCount, ConnectionStr.GetPath());
        }

        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3)
        {
            return DataDB.GetDataHis.GetDataSet(sql, sqlCount, sqlTable3, ConnectionStr.GetPath());
        }

        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3, string sqlTable4)
        {
            return DataDB.GetDataHis.GetDataSet(sql, sqlCount, sqlTable3, sqlTable4, ConnectionStr.GetPath());
        }

        public static int ExecNoQ(string sql)
        {
            return DataDB.GetDataHis.ExecNoQ(sql, ConnectionStr.GetPath());
        }

        public static int ExecNoQ(string sql, List<DataDB.ParamInfo> myparams)
        {
            return DataDB.GetDataHis.ExecNoQ(sql, myparams, ConnectionStr.GetPath());
        }

        public static bool EXECtrance(string sql, Dictionary<string, DbType> myparamNames, List<Dictionary<string, object>> maParavalues)
        {
            return DataDB.GetDataHis.EXECtrance(sql, myparamNames, maParavalues, ConnectionStr.GetPath());
        }

        public static bool EXECtrance(List<DataDB.SqlAndPrarams> sqls)
        {
            return DataDB.GetDataHis.EXECtrance(sqls, ConnectionStr.GetPath());
        }

        public static bool EXECtrance(string[] sqls)
        {
            return DataDB.GetDataHis.EXECtrance(sqls, ConnectionStr.GetPath());
        }

        public static bool EXECtrance(List<string> sqls)
        {
            return DataDB.GetDataHis.EXECtrance(sqls, ConnectionStr.GetPath());
        }
    }
}
