/*
 * Backs up keyword prices per account: a control row records each backup's time, account and
 * keyword count, and price rows hold each keyword's realid, price, campaign and group under that
 * control id. InsertKeyWord returns the new control id, which the InsertPriceToBak overloads take
 * as bakctrlid. The Del methods remove price rows and control rows separately. Task rows in t_task
 * gate deletion and rollback: IsCanDelTask and CheckStateValue read them, and IsRebackPriceSuccess
 * may queue a new task carrying a given id. DataSetToJson turns any query result into a string for
 * a page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataDB;
using System.Data;
using IxnoFen;
using DB.Lib.Task;

namespace DB.BU
{
    public class KeyWordBack
    {
        /// <summary>
        /// 获取这个用户下关键词的个数
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static int Get_Total_KeyWords(long accountId)
        {
            // count(aname) skips rows whose aname is null, so unnamed keywords are left out. COUNT
            // always returns one row, so an account with no keywords returns 0 through the first
            // branch.
            string sqlgettotal = string.Format(@"select count(aname)  from t_keyword where accountid ={0}", accountId);
            DataSet dt = DB.Common.GetDataMySQL.GetDataSet(sqlgettotal);
            if (dt.Tables[0].Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Tables[0].Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 插入记录到ctrl表增加返回值bakctrlidkeywordArr
        /// </summary>
        /// <param name="baktime"></param>
        /// <param name="accountId"></param>
        /// <param name="keyWordnum"></param>
        /// <returns></returns>
        public static int  InsertKeyWord(DateTime baktime, long accountId,long keywordcount)
        {
            // The stored baktime comes from DateTime.Now as a quoted text literal.
            // last_insert_rowid() in the same batch returns the new row's id, read from the first
            // cell.
            string sqlinsert = string.Format(@"insert into t_keyword_bak_ctrl (baktime,accountid,keywordcnt) values ({0},{1},{2});select last_insert_rowid();", "'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'", accountId, keywordcount);
            
            return Convert.ToInt32(DB.Common.GetDataMySQL.GetDataSet(sqlinsert).Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 把对应的信息插入到价格表中来
        /// </summary>
        /// <param name="bakctrlid"></param>
        /// <param name="realid"></param>
        /// <param name="price"></param>
        /// <param name="campaignid"></param>
        /// <param name="groupid"></param>
        /// <returns></returns>
        public static int InsertPriceToBak(long bakctrlid, long realid, float price, long campaignid, long groupid)
        {
            // Parameterised single-row insert. price is widened from float to a Double parameter,
            // so 1.1f arrives as about 1.10000002384186.
            string sqlInsert = "insert into t_keyword_price_bak (bakctrlid,realid,price,campaignid,groupid) values (@bid,@rid,@price,@camid,@grid)";
            List<ParamInfo> param = new List<ParamInfo>();
            param.Add(new ParamInfo { myname = "@bid", mytype = System.Data.DbType.Int64, value = bakctrlid });
            param.Add(new ParamInfo { myname = "@rid", mytype = System.Data.DbType.Int64, value = realid });
            param.Add(new ParamInfo { myname = "@price", mytype = System.Data.DbType.Double, value = price });
            param.Add(new ParamInfo { myname = "@camid", mytype = System.Data.DbType.Int64, value = campaignid });
            param.Add(new ParamInfo { myname = "@grid", mytype = System.Data.DbType.Int64, value = groupid });
            return DB.Common.GetDataMySQL.ExecNoQ(sqlInsert, param);
        }
        /// <summary>
        /// 插入到d_keyword_price_bak基础上插入listCamId
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static int InsertPriceToBak(List<KWT_MO_Price_Bak> list)
        {
            // Builds one batch of insert statements. An empty list inserts nothing and returns 0.
            // Price is formatted with the current culture, so a comma decimal separator would
            // break the SQL.
            StringBuilder sqlBuilder = new StringBuilder();
            string sqlInsert = "";
            for (int i = 0; i < list.Count; i++)
            {
                sqlBuilder.Append(string.Format("insert into t_keyword_price_bak (bakctrlid,realid,price,campaignid,groupid) values ({0},{1},{2},{3},{4});",list[i].Bakctrlid,list[i].Realid,list[i].Price,list[i].Campaignid,list[i].Groupid));
            }
            if (sqlBuilder.Length == 0)
                return 0;
            // Drops only the final semicolon, so two items give "insert ...;insert ..." with the
            // separator kept between statements.
            sqlInsert = sqlBuilder.ToString().Substring(0,sqlBuilder.Length-1);
            return DB.Common.GetDataMySQL.ExecNoQ(sqlInsert);
        }


        /// <summary>
        /// 细化到价格基础上的插入价格备份
        /// </summary>
        /// <param name="bakctrlid"></param>
        /// <param name="acccountId"></param>
        /// <returns></returns>
        public static int InsertPriceToBak(long bakctrlid, long acccountId)
        {

            // Copies every keyword of the account in one INSERT ... SELECT, storing realcampaignid
            // and realgroupid in the campaignid and groupid columns. Get_KeyPrice reads the plain
            // campaignid and groupid instead.
            string sqlInsert = string.Format(@"insert into t_keyword_price_bak (bakctrlid, realid,price,campaignid,groupid) select {0}, realid,price,realcampaignid,realgroupid from t_keyword where accountid={1}", bakctrlid, acccountId);
            return DB.Common.GetDataMySQL.ExecNoQ(sqlInsert);
        }

        public static DataSet Get_KeyPrice(long accountId)
        {
            string sqlget = string.Format(@"select realid,price,campaignid,groupid from t_keyword where accountid={0}", accountId);
            return DB.Common.GetDataMySQL.GetDataSet(sqlget);
        }

        /// <summary>
        /// 获取及加载到页面中
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static DataSet GetDataListFormBackPriceCtrl(long accountId)
        {
            // Newest backup first.
            string sqlGet = string.Format(@"select id,baktime,accountid,keywordcnt from t_keyword_bak_ctrl where accountid={0} order by baktime desc", accountId);
            return DB.Common.GetDataMySQL.GetDataSet(sqlGet);
        }

        public static int DelKeyWReback(long id)
        {
            // Checks for price rows first, so an empty backup returns 0 without issuing a delete;
            // otherwise the delete's affected count is returned.
            string sqlget = string.Format(@"select id from t_keyword_price_bak where bakctrlid={0}", id);
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sqlget);
            if (ds.Tables[0].Rows.Count > 0)
            {
                string sqldel = string.Format(@"delete from t_keyword_price_bak where bakctrlid={0}", id);
                return DB.Common.GetDataMySQL.ExecNoQ(sqldel);
            }
            else
            {
                return 0;
            }
        }

        public static int DelKeyWRebackCtrl(long id)
        {

            // Same pattern for the control row. Deleting it leaves its price rows in place, which
            // DelKeyWReback removes.
            string sqlget = string.Format(@"select id from t_keyword_bak_ctrl where id={0}", id);
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sqlget);
            if (ds.Tables[0].Rows.Count > 0)
            {
                string sqldel = string.Format(@"delete from t_keyword_bak_ctrl where id={0}", id);
                return DB.Common.GetDataMySQL.ExecNoQ(sqldel);
            }
            else
            {
                return 0;
            }
        }

        public static bool IsCanDelTask(long id)
        {
            // Returns false while any type-14 task whose content equals this id has a state other
            // than 3.
            string sqlget = string.Format(@"select taskcontent,state  from t_task where tasktype=14 and taskcontent={0} and state!=3 ",id);
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sqlget);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// 将表对象转换成JSON格式的字符串
        /// </summary>
        /// <param name="ds"></param>
        /// <returns>给当前data转化成json串</returns>
        public static string DataSetToJson(DataSet ds)
        {
            string jsonString = string.Empty;

            try
            {
                // A DataSet with no tables raises an error. A table with no rows still appears, as
                // an empty array.
                if (ds.Tables.Count == 0)
                    throw new Exception("DataSet中Tables为0");

                // Builds a JavaScript-style object literal: keys T1, T2, ... per table, unquoted
                // column names, and every value turned into a single-quoted string. Example: one
                // table with one row id=5, name=a gives {T1:[{id:'5',name:'a'}]}.
                jsonString = "{";

                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    jsonString += "T" + (i + 1) + ":[";
                    for (int j = 0; j < ds.Tables[i].Rows.Count; j++)
                    {
                        jsonString += "{";
                        for (int k = 0; k < ds.Tables[i].Columns.Count; k++)
                        {
                            jsonString += ds.Tables[i].Columns[k].ColumnName + ":'" + ds.Tables[i].Rows[j][k].ToString() + "'";
                            if (k != ds.Tables[i].Columns.Count - 1) jsonString += ",";
                        }
                        jsonString += "}";
                        if (j != ds.Tables[i].Rows.Count - 1) jsonString += ",";
                    }
                    jsonString += "]";
                    if (i != ds.Tables.Count - 1) jsonString += ",";

                }
                jsonString += "}";
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the message, so the
                // original type and stack trace are not kept.
                throw new Exception(ex.Message);
            }


            return jsonString;

        }

        /// <summary>
        /// 发送task回滚价格
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsRebackPriceSuccess(long id)
        {

            // Only the newest type-14 task is consulted. A new task is queued when that task's
            // state equals TaskState.taskState3 or when none exists; any other state returns false
            // without inserting.
            string sqlget = string.Format(@"select taskcontent,state from t_task where tasktype=14 order by id desc limit 1");
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sqlget);
            //输出任务模拟一条价格回滚插入数据库中
            if (ds.Tables[0].Rows.Count >0)
            {
                if (ds.Tables[0].Rows[0]["state"].ToString() == Convert.ToInt32(DB.Lib.Task.TaskState.taskState3).ToString())
                {
                    // The queued task stores id as its content, with TaskType.tasktype1 and
                    // TaskState.taskState0 written as integers. The insert's result is not
                    // checked, so true is returned either way.
                    string sqlinsert = string.Format(@"insert into t_task (tasktype,taskcontent,state) values ({0},{1},{2})", Convert.ToInt32(TaskType.tasktype1), id.ToString(), Convert.ToInt32(TaskState.taskState0));
                    DB.Common.GetDataMySQL.ExecNoQ(sqlinsert);
                    return true;
                }
                else
                    return false;
            }
            else
            {
                string sqlinsert = string.Format(@"insert into t_task (tasktype,taskcontent,state) values ({0},{1},{2})", Convert.ToInt32(TaskType.tasktype1), id.ToString(), Convert.ToInt32(TaskState.taskState0));
                DB.Common.GetDataMySQL.ExecNoQ(sqlinsert);
                return true;
            }
        }

        /// <summary>
        /// 取得当前状态的该任务去判断采取操作
        /// </summary>
        /// <returns></returns>
        public static string CheckStateValue()
        {
            // Returns the newest type-14 task's state as text, or "3" when none exists, the same
            // state IsCanDelTask does not count as blocking.
            string sqlget = string.Format(@"select taskcontent,state from t_task where tasktype=14 order by id desc limit 1");
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sqlget);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0]["state"].ToString();
            }
            else
            {
                return "3";
            }
        }
    }
}
