/*
 * Static helpers build SQL text and run it through DB.Common.GetDataMySQL, returning DataSets or
 * an affected-row count. UpListInfor queries t_task through SetUpList and builds an insert only
 * when that query yields rows, and Get_state reads a state for the same tasktype. Tag lookups read
 * t_MyKeyWord_Tag, and the ranking grid reads one page of t_nature_keyword plus its total row
 * count.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace DB.BU
{
    public class NRM_DAL_KeyWordNaturalRanking
    {
        public NRM_DAL_KeyWordNaturalRanking() { }

        /// <summary>
        /// 获得配置信息。
        /// </summary>
        /// <returns></returns>
        public static DataSet SetUpList(int type)
        {
            string strsql = "Select *,max(id)as tyid  From T_task  Where tasktype=" + type + "";
            return DB.Common.GetDataMySQL.GetDataSet(strsql);
        }

        /// <summary>
        /// 判断标签。
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static DataSet TagContrast(string tag)
        {
            string strsql = string.Format("select * from t_MyKeyWord_Tag where tagname='{0}'", SqlEscape(tag));
            return DB.Common.GetDataMySQL.GetDataSet(strsql);
        }

        /// <summary>
        /// 获取关键词。
        /// </summary>
        /// <returns></returns>
        public static DataSet Getkeyword()
        {
            string strsd = "Select * from t_MyKeyWord_Tag ";
            return DB.Common.GetDataMySQL.GetDataSet(strsd);
        }

        /// <summary>
        /// 设置信息写入数据库。
        /// </summary>
        /// <param name="strlist"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int UpListInfor(string strlist, int type)
        {
            int i = 0;
            string sm = "";
            DataSet ds = SetUpList(type);

            if (ds.Tables[0].Rows.Count > 0)
            {
                // The content text has its single quotes doubled so it stays inside its quoted
                // literal, and the new task starts with state 0.
                sm = string.Format("insert into t_task(tasktype,taskcontent,state) values({0},'{1}',{2})", type, SqlEscape(strlist), 0);
            }
            i = DB.Common.GetDataMySQL.ExecNoQ(sm);
            return i;
        }

        /// <summary>
        /// 表格数据 表格绑定数据。
        /// </summary>
        /// <returns></returns>
        public static DataSet Get_KeyWordNaturalRanking_Infor(int accountid, string strSort, string strvlue, int isid, string strvalue, int pagesize, int pageindex, int engineid, out int couAll)
        {
            // isstate is the realid of the first t_keyword row whose aname matches this row's
            // keyword for the account, or 0 when none matches.
            string sp = " Select id,taskid,keyid,keyword,myweb,mypos,mysnapshot,desweb,despos,dessnapshot,engineid,sdate,ifnull((select realid from t_keyword where aname=a.keyword and accountid=" + accountid + " limit 1),0) as isstate From t_nature_keyword a ";
            string strsql = "select count(*) from (";
            sp = sp + " WHERE  engineid=" + engineid + " and taskid= " + isid + strvalue + "";
            
            // The count query is built before ordering and paging are added, so couAll counts
            // every matching row and not just the page.
            strsql = strsql + sp + " )";
            // Pages start at 1: pageindex 3 with pagesize 20 skips 40 rows and returns rows 41 to
            // 60.
            sp = sp + " order by " + strvlue + strSort + " limit " + pagesize + " offset " + (pageindex - 1) * pagesize;
            

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sp, strsql);
            // The total is read from the second table of the result, which is expected to hold the
            // count query's single value.
            couAll = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }
   
        /// <summary>
        ///状态。
        /// </summary>
        /// <param name="tykeyid"></param>
        /// <returns></returns>
        public static string Get_state(int tykeyid)
        {
            string sql = "select max(id),state from t_task   where tasktype=" + tykeyid;
            string state = DB.Common.GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0]["state"].ToString();
            return state;
        }

        private static string SqlEscape(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }

}
