/*
 * Builds report queries over the daily cost tables at account, plan, group, keyword, idea and area
 * level, and also tracks which report days have been collected per account. Nearly every method
 * concatenates a SQL string from its arguments and runs it through DataDB.GetData.GetDataSet
 * against DB.Common.ConnectionStr.GetPath(), returning the DataSet or a list built from its first
 * table. The SQL relies on SQLite functions: strftime with 'localtime' turns dt into a yyyy-MM-dd
 * string, so date arguments must use that same format to compare correctly as text. The
 * collection-tracking methods (IntDataList, GetDownLoadStatus, GetAllDownLoadStatus) share
 * t_report_record, where a state of 2 counts a day as collected. Status results are returned as
 * text joined with "$$", ending in "yes" or "no" or a similar flag for the caller to split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace DB.BU.Report
{
    /// <summary>
    /// Holds only static methods and keeps no state, so calls can be made in any order and an
    /// instance is never needed.
    /// </summary>
    public class DbAccount
    {
        public DbAccount()
        {
        }

        /// <summary>
        ///合计账户综合统计
        /// </summary>
        /// <returns></returns>
        public static DataSet GetActCost(string sdt, string edt)
        {
            // Sums cost, clicks, impressions and the stored cpc per account over
            // t_account_cost_daily, taking the account's username and param2 through the join on
            // t_account.id.
            string  sql = "select b.username,b.param2,a.accountid,sum(a.cost) as sm,sum(a.clks)as clk ,sum(a.imps) as dis,sum(a.cpc) as cpc " +
                 "from t_account_cost_daily as a inner join t_account as b on a.accountid=b.id";
            // When either date is empty, the where clause is skipped and the totals cover every
            // day in the table.
            if (sdt != "" && edt != "")
            {
                // Single quotes are doubled so a date string containing a quote stays inside its
                // SQL literal; for example O'x becomes O''x.
                sql += " where strftime('%Y-%m-%d',a.dt,'localtime') >='" + sdt.Replace("'", "''") + "' and strftime('%Y-%m-%d',a.dt,'localtime') <='" + edt.Replace("'", "''") + "'";
            }
            // Grouping by accountid yields one row per account that has at least one daily row in
            // range.
            sql += " group by a.accountid";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 曲线
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="sdt"></param>
        /// <param name="edt"></param>
        /// <returns></returns>
        public static DataSet GetActZheXian(int aid, string sdt, string edt)
        {
            string sql = string.Empty;
            // An aid of 0 means all accounts, grouped per account; any other aid gives one row per
            // day for that account, which is the series the curve draws.
            if (aid == 0)
            {
               sql = "select a.dt,b.username,b.param2,a.accountid,sum(a.cost) as sm,sum(a.clks)as clk ,sum(a.imps) as dis,sum(a.cpc) as cpc "
                + "from t_account_cost_daily as a inner join t_account as b on a.accountid=b.id";
                sql += " where strftime('%Y-%m-%d',dt,'localtime') >='" + sdt + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edt + "' group by a.accountid";
            }
            else {
                sql = "select a.dt,b.username,b.param2,a.accountid,sum(a.cost) as sm,sum(a.clks)as clk ,sum(a.imps) as dis,sum(a.cpc) as cpc "
                + "from t_account_cost_daily as a inner join t_account as b on a.accountid=b.id";
                // Adding a.dt to the grouping splits the single account's totals into one row per
                // stored dt value.
                sql += " where a.accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdt + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edt + "' group by a.accountid,a.dt";
            }
          
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取账户的数量
        /// </summary>
        /// <returns></returns>
        public static DataTable GetActCountTb(string sdt1, string edt1) {
            // Groups by accountid, so the returned table has one row per account with data in the
            // date range, and its row count gives the number of active accounts.
            string sql = "select a.accountid,a.dt from t_account_cost_daily as a inner join t_account as b on a.accountid=b.id where strftime('%Y-%m-%d',a.dt,'localtime') >='" + sdt1 + "' and strftime('%Y-%m-%d',a.dt,'localtime') <='" + edt1 + "' group by a.accountid";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取账户的地域数据
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static DataSet GetAreaData(int aid, string sdt, string edt, string ordersql)
        {
            // ordersql is optional; null or empty leaves it unchanged and adds no ordering.
            if (!string.IsNullOrEmpty(ordersql))
            {
                // Only a single word, optionally followed by asc or desc, becomes an order clause,
                // for example "cost desc" gives " order by cost desc"; anything else, such as
                // "cost, imps", is replaced by an empty string, so no ordering is applied.
                ordersql = Regex.IsMatch(ordersql, @"^\w+(\s+(asc|desc))?$", RegexOptions.IgnoreCase) ? " order by " + ordersql : "";
            }
            // The multiplication by 1.0 forces real division in SQLite; for 3 clicks and 40
            // impressions pos is 3*1.0/40 = 0.075 rather than 0.
            string sql = "select areaname,sum(imps) AS imps ,sum(ctr) AS ctr ,  sum(cost) AS cost ,sum(clicks) * 1.0 / sum(imps) AS pos , sum(cost) * 1.0 / sum(clicks) AS cpc ,sum(clicks) AS clicks "
               + "from t_cost_area where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime')>='" + sdt + "' and  strftime('%Y-%m-%d',dt,'localtime')<='" + edt + "' group by areaname " + ordersql
              ;
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        public static DataSet GetIdeaData(int aid, string sdt, string edt)
        {
            // The case expressions return 0 instead of dividing when a day has no clicks, so cpc
            // and pos stay numeric; one row is produced per dt for the account's idea costs.
            string sql = " select dt,keyname,sum(imps)as imps,sum(cost) as cost,sum(clicks) as clicks,"
                 + "case when sum(clicks)=0 then 0 else sum(cost)/sum(clicks) end as cpc,case when sum(clicks)=0 then 0 else sum(clicks)*1.0/sum(imps) end as pos,sum(ctr) as ctr from t_cost_idea where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdt + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edt + "'  group by dt ";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }
        public static DataSet GetActQuS(int aid, string sd1, string sd2)
        {
            // One row per dt for one account; cost/clks is divided as stored, so with integer
            // columns the result is an integer quotient.
            string sql = "select dt,sum(cost) as cost,sum(clks) as clks,sum(imps) as imps,sum(cost)/sum(clks) as cpc from t_account_cost_daily";
            sql += " where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by dt";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取计划下预览
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="planid">计划PlanId</param>
        /// <returns></returns>
        public static DataSet GetPlanCnt(int aid, long planid, string sd1, string sd2)
        {
            string sql = string.Empty;
            // A non-zero planid reads per-plan rows from t_campaign_cost_daily; 0 falls back to
            // account-wide rows from t_account_cost_daily.
            if (planid != 0)
            {
                // Here pos is impressions per click (imps*1.0/clks), for example 200 impressions
                // and 5 clicks give 40.0.
                sql = "select dt,planname,sum(cost) as cost,sum(clks) as clks,sum(imps) as imps,sum(cost)*1.0/sum(clks) as cpc,sum(ctr) as ctr,sum(imps)*1.0/sum(clks) as pos from t_campaign_cost_daily";
                sql += " where accountid=" + aid + " and planrealid=" + planid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by dt";
            }
            else
            {
                // Same columns as the plan branch, minus planname, so both branches can feed the
                // same display.
                sql = "select dt,sum(cost) as cost,sum(clks) as clks,sum(imps) as imps,sum(cost)*1.0/sum(clks) as cpc,sum(ctr) as ctr,sum(imps)*1.0/sum(clks) as pos from t_account_cost_daily";
                sql += " where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by dt";
            }
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }
        /// <summary>
        /// 计算机类型和时段的报表
        /// </summary>
        /// <returns></returns>
        public static DataSet GetTJMachinetype(string acountid, string dt1, string dt2)
        {
            // The inner union adds one extra row whose machinetype is the literal '6', holding
            // totals over all machine types; pj is cost per click rounded to 2 places and djl is
            // the click-through percentage as text, for example 5 clicks over 200 impressions
            // gives 0.025, times 100 gives "2.5%". Dates go through DateTime.Parse, so an
            // unparseable string throws FormatException before any query runs, and dt is compared
            // directly without strftime.
            string sql = "select machinetype,round(cast(cost1 as double)/cast(clks1 as double),2) as pj, cost1,cast(round((cast(clks1 as double)/cast(imps1 as double)),4)*100 as nvarchar)||'%' as djl, imps1, clks1  from(select  machinetype, sum(cost) as cost1,sum(imps)as imps1,sum(clks)as clks1  from t_campaign_cost_daily where accountid=" + acountid + " and dt>='" + DateTime.Parse(dt1).ToString("yyyy-MM-dd") + "' and dt<='" + DateTime.Parse(dt2).ToString("yyyy-MM-dd") + "' group by   machinetype union  select  '6' as machinetype , sum(cost) as cost1,sum(imps)as imps1,sum(clks)as clks1  from t_campaign_cost_daily where accountid=" + acountid + "  and dt>='" + DateTime.Parse(dt1).ToString("yyyy-MM-dd") + "' and dt<='" + DateTime.Parse(dt2).ToString("yyyy-MM-dd") + "' ) order by   machinetype ";

            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取计划下或者推件组分析统计数据
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="planid"></param>
        /// <param name="sd1"></param>
        /// <param name="sd2"></param>
        /// <param name="index"></param>
        /// <param name="pageCount"></param>
        /// <param name="strorder"></param>
        /// <param name="totalPage"></param>
        /// <returns></returns>
        public static DataSet GetPlanCntByPlanOrGroup(int aid, int planid, string sd1, string sd2,
            int index, int pageCount, string strorder, out  int totalPage, string machinetype)
        {
            string totalPSql = string.Empty;
            string dsql = string.Empty;
            string plsql = string.Empty;
            // index is 1-based: index 3 with pageCount 20 gives " limit 20 offset 40".
            string limitsql = " limit " + pageCount + " offset " + (index - 1) * pageCount;
            // "-1" disables the machine-type filter; any other value must parse as an int or
            // int.Parse throws FormatException.
            machinetype = (machinetype == "-1" ? "" : " and machinetype=" + int.Parse(machinetype) + " ");//推广计划查看，查看全部用-1传给后台进行
            // The order clause is put before limit so that, once appended after the where and
            // group by text, the SQL keeps the group by, order by, limit order it needs.
            if (!string.IsNullOrEmpty(strorder)) limitsql = " order by " + strorder + limitsql;
            // A non-zero planid lists that plan's groups from t_cost_group grouped by keyid; 0
            // lists the account's plans grouped by planrealid.
            if (planid != 0)
            {
                // totalPSql carries both the filter and the grouping, so the count query and the
                // page query group identically.
                totalPSql = " where accountid=" + aid + machinetype + "  and planrealid=" + planid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by keyid";
                dsql = "select dt,keyname,sum(cost)*1.00  as cost,sum(clicks) as clks,sum(imps) as imps,sum(cost)/sum(clicks) as cpc,sum(ctr) as ctr,sum(clicks)*1.0/sum(imps) as pos from t_cost_group" + totalPSql + limitsql;
                plsql = "Select keyid From t_cost_group" + totalPSql;
            }
            else
            {
                totalPSql = " where accountid=" + aid + machinetype + "  and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by planrealid";
                dsql = "select dt,planname,sum(cost)*1.00 as cost,sum(clks) as clks,sum(imps) as imps,sum(cost)/sum(clks) as cpc,sum(ctr) as ctr,sum(clks)*1.0/sum(imps) as pos from t_campaign_cost_daily" + totalPSql + limitsql;
                plsql = "Select planrealid From t_campaign_cost_daily" + totalPSql;
            }
            // The count query has no limit, so totalPage holds the number of grouped rows across
            // all pages, for example 45, not a count of pages.
            DataSet datPage = DataDB.GetData.GetDataSet(plsql, DB.Common.ConnectionStr.GetPath());
            totalPage = datPage.Tables[0].Rows.Count;
            DataSet ds = DataDB.GetData.GetDataSet(dsql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取关键词的搜索
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="sd1"></param>
        /// <param name="sd2"></param>
        /// <returns></returns>
        public static DataSet GetkeyWd(int aid, string sd1, string sd2)
        {
            // The inner query totals each keyname over the range; the outer query then groups
            // those keyword rows by their dt, returning one row per distinct dt value.
            string sql = "select * from(select dt,keyname,sum(cost) as cost,sum(clicks) as clks,sum(imps) as imps,sum(cost)*1.0/sum(clicks) as cpc,sum(ctr) as ctr,sum(imps)*1.0/sum(clicks) as pos from t_cost_keyword";
            sql += " where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by keyname) group by dt";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取推广组中的数据
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="planid"></param>
        /// <param name="groupid"></param>
        /// <param name="sd1"></param>
        /// <param name="sd2"></param>
        /// <returns></returns>
        public static DataSet GetGroupDataList(int aid, long planid, long groupid, string sd1, string sd2)
        {
            // Filters to one group by keyid inside one plan and returns one row per dt, with the
            // zero-click guard keeping cpc and pos at 0.
            string sql = "select keyname, dt,sum(cost) as cost,sum(clicks) as clks,sum(imps) as imps,case when sum(clicks)=0 then 0 else sum(cost)/sum(clicks) end as cpc,case when sum(clicks)=0 then 0 else sum(clicks)*1.0/sum(imps) end as pos,sum(ctr) as ctr from t_cost_group";
            sql += " where accountid=" + aid + " and planrealid=" + planid + " and keyid =" + groupid
                + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sd1 + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + sd2 + "' group by dt";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取多计划对比中使用的专门方法
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="tb"></param>
        /// <param name="planid"></param>
        /// <returns></returns>
        public static DataSet GetPGData(int aid, string sdt, string edt, string fields, string tb, string groupby, long planid)
        {
            // fields, tb and groupby are inserted as given, so the caller supplies the column
            // list, table name and grouping column.
            string sql = "select " + fields + " from " + tb;
            if (planid == 0)
            {
                sql += " where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdt + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + edt + "'";
            }
            else
            {
                sql += " where accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdt + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + edt + "' and planrealid=" + planid;

            }
            // group by is always added, so groupby must not be empty; limit 20 caps the comparison
            // at 20 rows.
            sql += " group by " + groupby + " limit 20";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 获取当前账户下的计划名称   
        /// 查出所有的plan，由t_campaign_cost_daily表查询
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static List<KeyValuePair<long, string>> GetPlan(int aid, string sdate, string edate)
        {
            DataSet ds = new DataSet();
            // distinct applies to the id and name pair, so a planrealid stored with two different
            // names produces two entries.
            string sql = "select distinct planrealid,planname from t_campaign_cost_daily where accountid=" + aid;
            // Both dates must be non-empty for the date filter; otherwise every day of the account
            // is included.
            if (sdate != string.Empty && edate != string.Empty)
            {
                sql += " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdate + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edate + "'";
            }
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            List<KeyValuePair<long, string>> ls = new List<KeyValuePair<long, string>>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Convert.ToInt64 throws if planrealid is DBNull, and names are trimmed before
                // being paired with the id.
                long v = Convert.ToInt64(row[0]);
                string txt = row[1].ToString().Trim();
                ls.Add(new KeyValuePair<long, string>(v, txt));
            }
            return ls;
        }
        /// <summary>
        /// Runs the same query as the list overload but returns the raw DataSet, with aid inserted
        /// as text.
        /// </summary>
        public static DataSet GetPlan(string aid, string sdate, string edate)
        {
            DataSet ds = new DataSet();
            string sql = "select distinct planrealid,planname from t_campaign_cost_daily where accountid=" + aid;
            if (sdate != string.Empty && edate != string.Empty)
            {
                sql += " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdate + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edate + "'";
            }
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }
        /// <summary>
        /// 推件组
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="planid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        public static List<KeyValuePair<long, string>> GetGroup(string aid, string planid, string sdate, string edate)
        {
            // Both ids go through long.Parse, so non-numeric text throws FormatException before
            // the query is built.
            string sql = "select distinct keyid,keyname from t_cost_group where planrealid=" + long.Parse(planid) + " and accountid=" + long.Parse(aid);
            if (sdate != string.Empty && edate != string.Empty)
            {
                sql += " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdate + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edate + "'";
            }
            DataSet ds = new DataSet();
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            List<KeyValuePair<long, string>> ls = new List<KeyValuePair<long, string>>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                long t = Convert.ToInt64(row[0]);
                string txt = row[1].ToString().Trim();
                ls.Add(new KeyValuePair<long, string>(t, txt));
            }
            return ls;
        }
        public static DataSet GetGroup(int aid, string planid, string sdate, string edate)
        {
            // Unlike the list overload, planid is inserted as text without parsing, and the result
            // is capped at 50 rows.
            string sql = "select distinct keyid,keyname from t_cost_group where planrealid=" + planid + " and accountid=" + aid;
            if (sdate != string.Empty && edate != string.Empty)
            {
                sql += " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdate + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edate + "'";
            }
            sql += " limit 50";
            DataSet ds = new DataSet();
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }
        public static DataSet GetKeyWd(int aid, string group, string planid, string sdate, string edate)
        {
            // Looks up the distinct name and id pair for a single group keyid within a plan and
            // account.
            string sql = "select distinct keyname,keyid from t_cost_group where keyid=" + group + " and planrealid=" + planid + "  and accountid=" + aid;
            if (sdate != string.Empty && edate != string.Empty)
            {
                sql += " and strftime('%Y-%m-%d',dt,'localtime') >='" + sdate + "' and strftime('%Y-%m-%d',dt,'localtime') <='" + edate + "'";
            }
            DataSet ds = new DataSet();
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }
        /// <summary>
        /// 获取曲线图的数据
        /// </summary>
        /// <returns></returns>
        public static string GetLineSwf()
        {
            // Returns an XML template for the multi-account curve; the tokens ending in $ (t$,
            // nm$, m$, u$, d$, memo$) are placeholders for callers to replace.
            StringBuilder sb = new StringBuilder(1024);
            sb.Append("<gdi><title>多帐户t$对比</title><name>nm$</name><max>m$</max>");
            sb.Append("u$");
            sb.Append("<color></color><days>d$</days><memo>memo$</memo></gdi>");
            return sb.ToString();
        }

        /// <summary>
        /// 获取曲线的标准格式
        /// </summary>
        /// <returns></returns>
        public static string GetSwfTemp()
        {
            // Returns the XML template for a single curve; tokens such as tl$, if1$, cpm1$, ot$,
            // dt$, left$, rt$, cl$ and days$ are placeholders to be replaced, and the embedded
            // comment notes that the left and right axis captions use a left::right format.
            StringBuilder sb = new StringBuilder(3072);
            sb.Append("<gdi> <title>tl$</title><info><if1>if1$</if1><if2>if2$</if2><if3></if3><if4></if4></info><money>");
            sb.Append("<comp1>cpm1$</comp1><comp2>cpm2$</comp2></money><clickprice><cpc1></cpc1><cpc2></cpc2></clickprice><othertime>ot$</othertime><date>dt$</date>");
            sb.Append("<lefttitle>left$</lefttitle><righttitle>rt$</righttitle><!--左右刻度说明  格式:左边::右边--><memo></memo>");
            sb.Append("<color>cl$</color><days>days$</days></gdi>");
            return sb.ToString();
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="dtlist"></param>
        /// <param name="aid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string IntDataList(List<string> dtlist, int aid, int type)
        {
            string reStatus = string.Empty;
            // type 0 registers the dates for every account in t_account; any other type registers
            // them only for aid.
            if (type == 0)
            {
                string sql = "Select ID From t_account";
                DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Each account's result is followed by "$$", for example two accounts give
                        // "true$$yes$$false$$$$" before the trailing separator is removed.
                        reStatus += IntDataList(dtlist, Convert.ToInt32(ds.Tables[0].Rows[i]["ID"])) + "$$";
                    }
                }
            }
            else
            {
                reStatus = IntDataList(dtlist, aid);
            }
            // Drops the final "$$"; a result shorter than 2 characters, such as the empty string
            // when there are no accounts, is returned unchanged.
            return reStatus.Length < 2 ? reStatus : reStatus.Remove(reStatus.Length - 2, 2);
        }

        /// <summary>
        /// 账户定时采集
        /// </summary>
        /// <param name="dtlist"></param>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static string IntDataList(List<string> dtlist, int aid)
        {
            string reStatus = string.Empty;
            // dtlist is read as a range from its first to its last entry, so it is expected in
            // ascending date order.
            string ssql = dtlist.Count == 0 ? string.Empty : "select * from t_report_record where accountid=" + aid + " and dt >='" + dtlist[0] + "' and dt <='" + dtlist[dtlist.Count - 1] + "'";
            DataSet dsSEx = new DataSet();
            bool st = false;
            if (ssql != string.Empty) dsSEx = DataDB.GetData.GetDataSet(ssql, DB.Common.ConnectionStr.GetPath());
            if (dtlist.Count != 0)
            {
                DataSet dsE = new DataSet();
                DataSet dshlp = new DataSet();
                //删除无用数据
                ExistOrUpdate("delete from t_report_record where accountid not in(select id from t_account)", 0, out dshlp);
                // Before this loop, records whose account no longer exists in t_account are
                // deleted.
                for (int i = 0; i < dtlist.Count; i++)
                {

                    // Each date is checked on its own, so dates already recorded are skipped and
                    // duplicates in dtlist insert only once.
                    string sqle = "select * from t_report_record where accountid=" + aid + " and dt='" + dtlist[i] + "'";

                    // ExistOrUpdate with flag 1 runs the select and is true when any row matches.
                    if (!ExistOrUpdate(sqle, 1, out dsE))
                    {
                        string ss = "insert into t_report_record(accountid,dt,state) values(" + aid + ",'" + dtlist[i] + "',0)";
                        // New rows start with state 0; st ends up holding the outcome of the last
                        // insert only and stays false when nothing is inserted.
                        st = ExistOrUpdate(ss, 0, out dshlp);
                        // "yes" marks that at least one insert was attempted; if every date
                        // already existed, reStatus stays empty.
                        reStatus = "yes";
                    }
                }
            }
            else
            {
                // An empty dtlist skips both the cleanup and the inserts.
                reStatus = "no";
            }
            // The result looks like "true$$yes", "false$$" or "false$$no".
            return st.ToString().ToLower() + "$$" + reStatus;
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="strWhere"></param>
        /// <param name="fields"></param>
        /// <param name="tablename"></param>
        /// <param name="groupby"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static DataSet GetPageData(string strWhere, string fields, string tablename, string groupby, int pageIndex, int pageSize, string ordersql)
        {
            DataSet ds = new DataSet();
            // strWhere is required, since " where " is always appended; fields, tablename and
            // groupby are inserted as given.
            string sql = "select " + fields + " from " + tablename;
            sql += " where " + strWhere;
            if (groupby != "") sql += "  group by " + groupby;
            // The order clause follows group by and precedes limit, as the SQL grammar requires.
            if(!string.IsNullOrEmpty(ordersql)) sql+="  order by "+ordersql;
            // pageIndex is 1-based: pageIndex 2 with pageSize 15 gives offset 15.
            sql += " limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            return ds;
        }

        /// <summary>
        /// 整理函数 去重
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public static int GetCount(string strWhere, string tname, string group)
        {
            // The sum itself is never read; only the number of result rows is returned.
            string sql = "select sum(cost) as cnt from " + tname + " where " + strWhere;
            if (group != "") sql += " group by " + group;
            DataSet ds = new DataSet();
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            // With a group clause this is the number of groups; without one, an aggregate query
            // returns a single row, so the count is 1 even when nothing matches.
            return int.Parse(ds.Tables[0].Rows.Count.ToString());
        }

        /// <summary>
        /// 获取当前下载状态
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="sd1"></param>
        /// <param name="sd2"></param>
        /// <param name="statusStr"></param>
        public static void GetDownLoadStatus(int aid, string sd1, string sd2, out string statusStr)
        {
            string ss = "";
            int comp = 0, total = 0;
            DataSet dsT = new DataSet();
            try
            {
                // total counts every recorded day for the account in range, whatever its state.
                string sql = "select * from t_report_record where accountid=" + aid + " and dt>='" + sd1 + "' and dt<='" + sd2 + "'";
                dsT = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
                total = dsT.Tables[0].Rows.Count;
                // comp counts only the days with state 2, which are treated as collected.
                string sqlC = "select * from t_report_record where accountid=" + aid + " and dt>='" + sd1 + "' and dt<='" + sd2
                    + "' and state=2";
                DataSet dsC = new DataSet();
                try
                {
                    dsC = DataDB.GetData.GetDataSet(sqlC, DB.Common.ConnectionStr.GetPath());
                    comp = dsC.Tables[0].Rows.Count;
                    // When no day is collected yet, the message reports all total days as still
                    // pending with "$$yes"; this includes total 0, giving a message about 0 days.
                    if (comp == 0)
                    {
                        statusStr = "正在获取综合统计数据,共有" + total + "天数据，还有" + total + "天数据正在获取...$$yes";
                        return;
                    }
                    ss = "正在获取综合统计数据,共有" + total + "天数据，还有" + (total - comp).ToString() + "天数据正在获取...$$yes";
                }
                catch (Exception e)
                {
                    // If the second query fails, the "no" message is kept; with comp still 0 and
                    // total above 0, it becomes the result below.
                    ss = "没有正在下载的数据$$no";
                }
                // Reached only when comp is above 0; equal counts mean every recorded day is
                // collected, so "$$no" is returned.
                if (total == comp)
                {
                    statusStr = "没有正在下载的数据$$no";
                    return;
                }
            }
            catch (Exception ex)
            {
                // If the first query fails, a no-data message ending in "$$no" is returned.
                ss = "暂无数据!$$no";
            }
            statusStr = ss;
        }

        /// <summary>
        /// 批量账号 采集数据
        /// </summary>
        /// <param name="sd1"></param>
        /// <param name="sd2"></param>
        /// <param name="statusStr"></param>
        public static void GetAllDownLoadStatus(string sd1, string sd2, out string statusStr)
        {
            // Per-account lines are separated by the four characters "&#10", which are cut off
            // again at the end.
            string ss = "正在获取综合统计数据,其中&#10";
            try
            {
                int comp = 0, total = 0;
                int compAact = 0;
                int aid = 0;
                // Only accounts whose searchengineid equals 132 are included in the summary.
                string actSql = "Select ID,username,param2 From t_account where searchengineid=132";
                DataSet dstmp = DataDB.GetData.GetDataSet(actSql, DB.Common.ConnectionStr.GetPath());
                if (dstmp != null && dstmp.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dstmp.Tables[0].Rows.Count; i++)
                    {
                        aid = Convert.ToInt32(dstmp.Tables[0].Rows[i]["ID"]);
                        string sqlAT = "select * from t_report_record where accountid=" + aid + " and dt>='" + sd1 + "' and dt<='" + sd2 + "'";
                        DataSet dsAT = DataDB.GetData.GetDataSet(sqlAT, DB.Common.ConnectionStr.GetPath());
                        total = dsAT.Tables[0].Rows.Count;

                        string sqlACom = "select * from t_report_record where accountid=" + aid + " and dt>='" + sd1 + "' and dt<='" + sd2 + "' and state=2";
                        DataSet dsACom = DataDB.GetData.GetDataSet(sqlACom, DB.Common.ConnectionStr.GetPath());
                        comp = dsACom.Tables[0].Rows.Count;
                        // param2 is used as the display name when present; otherwise username is
                        // shown.
                        string username = Convert.ToString(dstmp.Tables[0].Rows[i]["param2"]);
                        if (string.IsNullOrEmpty(username))
                        {
                            username = Convert.ToString(dstmp.Tables[0].Rows[i]["username"]);
                        }
                        // Accounts with no recorded days, or with every day collected, add no line
                        // and are not counted.
                        if (total != 0)
                        {
                            if (total - comp != 0)
                            {
                                ss += "《" + username + "》账户本次查看共有" + total + "天数据，还有" + (total - comp).ToString() + "天数据正在获取…&#10";
                                compAact++;
                            }
                        }
                    }
                    // Removing the last 4 characters drops the trailing "&#10" before "$$yes" is
                    // added; if no account has pending days, the result is "空$$no".
                    if (compAact > 0)
                        ss = ss.Remove(ss.Length - 4, 4) + "$$yes";
                    else
                        ss = "空$$no";
                }
                else
                {
                    ss = "空$$no";
                }
            }
            catch
            {
                // Any exception in the loop replaces the partial text with a no-data message
                // ending in "$$no".
                ss = "暂无数据!$$no";
            }
            statusStr = ss;
        }
        /// <summary>
        /// 执行查询或入库并返回ds，返回是否有数据或执行成功
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="fg"></param>
        /// <param name="cds"></param>
        /// <returns></returns>
        private static bool ExistOrUpdate(string sql, int fg, out DataSet cds)
        {
            int id = 0;
            DataSet ds0;
            // fg 0 executes a non-query and returns an empty DataSet; any other fg runs a select
            // and hands back its DataSet.
            if (fg == 0)
            {
                ds0 = new DataSet();
                // True only when ExecNoQ returns a value above 0.
                id = DataDB.GetData.ExecNoQ(sql, DB.Common.ConnectionStr.GetPath());
                cds = ds0;
                return id > 0 ? true : false;
            }
            else
            {
                // Tables[0] is read directly, so the call relies on GetDataSet returning at least
                // one table.
                ds0 = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
                cds = ds0;
                return ds0.Tables[0].Rows.Count > 0 ? true : false;
            }
        }

        public static List<string> BuilderColor()
        {
            // Returns six hex colour strings, without a leading '#', for the chart series.
            return new List<string> { "1D8BD1", "71C667", "F93800", "F7C01D", "10FAEE", "007119" };
        }


    }
}
