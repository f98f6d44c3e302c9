/*
 * Forwards SQL text, parameters or batches of statements to the matching DataDB.GetData methods,
 * adding as the last argument a path from ConnectionStr.GetPath. GetPath keeps that path in the
 * ASP.NET cache under "webpath" and reads it from RegistData under "path" when the cache has no
 * value. Each call here asks GetPath again, so a cleared cache entry is reloaded on the next
 * query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataDB;
using System.Collections.Generic;
using DB.BU;

namespace DB.Common 
{
    public class GetDataMySQL
    {
        public static bool CreateFile()
        {
            return DataDB.GetData.CreateFile(ConnectionStr.GetPath());
        }
        public static DataSet GetDataSet(string sql)
        {

            return DataDB.GetData.GetDataSet(sql, ConnectionStr.GetPath());
        }
        /// <summary>
        /// The overloads taking two to four SQL strings pass them on in the same order, with the
        /// path always last.
        /// </summary>
        public static DataSet GetDataSet(string sql, string sqlCount)
        {
            return DataDB.GetData.GetDataSet(sql, sqlCount, ConnectionStr.GetPath());
        }
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3)
        {
            return DataDB.GetData.GetDataSet(sql, sqlCount, sqlTable3, ConnectionStr.GetPath());
        }
        public static DataSet GetDataSet(string sql, string sqlCount, string sqlTable3, string sqlTable4)
        {
            return DataDB.GetData.GetDataSet(sql, sqlCount, sqlTable3, sqlTable4, ConnectionStr.GetPath());
        }
        /// <summary>
        /// 执行增、删、改
        /// </summary>
        /// <param name="sql">sql语句</param>
        public static int ExecNoQ(string sql)
        {       
            return DataDB.GetData.ExecNoQ(sql, ConnectionStr.GetPath());

        }
        public static int ExecNoQ(string sql, List<ParamInfo> myparams)
        {       
            return DataDB.GetData.ExecNoQ(sql, myparams, ConnectionStr.GetPath());
        }
        /// <summary>
        /// Pairs one SQL text with declared parameter names and types and a list of value
        /// dictionaries, each presumably one set of values; how they are run is decided in
        /// DataDB.GetData.
        /// </summary>
        public static bool EXECtrance(string sql, Dictionary<string, DbType> myparamNames, List<Dictionary<string, object>> maParavalues)
        {       
            return DataDB.GetData.EXECtrance(sql, myparamNames, maParavalues, ConnectionStr.GetPath());
        }
        public static bool EXECtrance(List<SqlAndPrarams> sqls)
        {
            return DataDB.GetData.EXECtrance(sqls, ConnectionStr.GetPath());
        }
        public static bool EXECtrance(string[] sqls)
        {
            return DataDB.GetData.EXECtrance(sqls, ConnectionStr.GetPath());
        }
        public static bool EXECtrance(List<string> sqls)
        {
            return DataDB.GetData.EXECtrance(sqls, ConnectionStr.GetPath());
        }
    }
    public static class ConnectionStr
    {
        /// <summary>
        /// 如果有sql语句从缓存中返回网站路径
        /// </summary>
        /// <returns></returns>
        public static string GetPath()
        {
            // Declared outside the try so that the catch branch can reuse them.
            RegistData reg;
            string str;
            try
            {
                // An empty cached string counts as missing, so a blank path never stays in the
                // cache and the registry is read again on each call.
                if (HttpContext.Current.Cache["webpath"] == null || Convert.ToString(HttpContext.Current.Cache["webpath"]) == "")
                {
                    reg = new RegistData();
                    str = reg.GetRegistData("path");      //从注册表中获取数据库信息
                    HttpContext.Current.Cache["webpath"] = str;     //将网站路径存放缓存
                    return str;
                }
                else
                {
                    return Convert.ToString(HttpContext.Current.Cache["webpath"]);
                }
            }
            catch (NullReferenceException)
            {
                // Reached when there is no current HttpContext, or when any step inside the try
                // throws NullReferenceException; the registry value is returned but not cached, so
                // each such call reads the registry again.
                reg = new RegistData();
                str = reg.GetRegistData("path");      //从注册表中获取数据库信息
                return str;
            }
        }
    }
}
