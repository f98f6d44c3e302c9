/*
 * Builds SQL text for bid-history lookups and runs it. Most reads go to monthly tables named
 * t_historyprice_{year}_{month} through GetDataSQLiteHis, while role, keyword and campaign lookups
 * go through GetDataMySQL. Several methods first fetch a set of role ids from MySQL, join them
 * into a comma list and embed it in an IN clause of the history query, so the two stores are
 * always queried in that order. Paged methods hand a page query and a matching count query, built
 * from the same from/where text, to GetDataSet together. The GetPriceChangeHistory overloads grow
 * one where-fragment string, each piece starting with " and", and pass every quoted text value
 * through EscapeSql first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using DB.Common;
using DB.Lib;

namespace DB.BU
{
    /// <summary>
    /// 关键词数据访问类。
    /// </summary>
    public static partial class DBkeyword
    {
        #region 获取古区列表

        /// <summary>
        /// 获得最近返回队列【取数据】
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="timeLoop">时间</param>
        /// <param name="searchEngineID">搜索引擎类型id</param>
        public static void GetTodayPriceHistory(string username, int searchEngineID, out int succCnt, out int failCnt)
        {
            //创建时间开始

            int year, month;
            // Year and month pick the monthly table. They start as the current ones and move back
            // only when the window below falls in the previous month.
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;
            //如果日期为当前月1号 则得到前一个月的信息
            if (DateTime.Now.Day == 1)
            {
                // On the 1st, yesterday belongs to the previous month, so the table switches to
                // it. On the 1st of March, month becomes February; on the 1st of January, the year
                // also drops by one. On any other day, yesterday is in the current month and no
                // change is needed.
                year = DateTime.Now.AddDays(-1).Year;
                month = DateTime.Now.AddDays(-1).Month;
            }

            // The window runs from yesterday at 00:00 (inclusive) to today at 00:00 (exclusive).
            // Both ends are formatted as yyyy-MM-dd, and the query appends " 00:00:00" to each.
            string endDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).ToString("yyyy-MM-dd");
            string startDate = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day).ToString("yyyy-MM-dd");
            // Counts distinct (planid, unitid, keyid) triples with state 0 inside the window. The
            // group by on the same columns only repeats the distinct, so each triple counts once
            // however many rows it has.
            string stsql = string.Format(@"select count(*) from( select  distinct planid,unitid,keyid  from t_historyprice_{0}_{1} where username='{2}' and  searchengine={3} and state={4} and sdate>='{5} 00:00:00' and sdate<'{6} 00:00:00' group by planid,unitid,keyid) temp", year, month, EscapeSql(username), searchEngineID, 0, startDate, endDate);//取所有失败的个数
            // The count is read from the single cell of the first result table and stored in
            // succCnt; failCnt is set to 0 on the next line.
            succCnt = Convert.ToInt32((DB.Common.GetDataSQLiteHis.GetDataSet(stsql)).Tables[0].Rows[0][0]);
            failCnt = 0;
        }
        /// <summary>
        /// 获取最近3次日志
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="timeLoop"></param>
        /// <returns></returns>
        public static DataSet GetLast3Log(string username, int searchEngineID, long maxID)
        {
            //创建时间开始
            int year = DateTime.Now.Year;
            // Only the current month's table is read, so rows from earlier months are never
            // returned.
            int month = DateTime.Now.Month;

            string strWhere = "";
            // A positive maxID keeps only rows with a larger id, so a caller passing the largest
            // id it already holds gets only newer rows. With 0 or less, no id bound is applied.
            if (maxID > 0)
                strWhere = " and id>" + maxID;

            // Rows whose goalid equals SEMRuleType.CPC_TYPE are excluded in every case.
            strWhere = strWhere + " and goalid<>" + DB.Lib.SEMRuleType.CPC_TYPE;

            // Orders newest first by id and caps the result at 15 rows with limit 15 offset 0.
            string stsql = string.Format("select keyword,price,sdate,state,reason,pos,oldprc,id,goalid,despostype,postype,leftcnt,rightcnt,m1,m2,goal,machinetype,reasonnew  from t_historyprice_{0}_{1} a where username='{2}' and  searchengine={3} {4} order by a.id desc limit 15 offset 0 ",
                                         year, month, EscapeSql(username), searchEngineID, strWhere);

            return DB.Common.GetDataSQLiteHis.GetDataSet(stsql);
        }
        /// <summary>
        /// 获得关键词预算不足的失败返回队列，求出涉及的计划预算name,budget
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <returns></returns>
        public static DataSet GetFailForBudget(int accountid, string username, int searchEngineID, out bool isAccountHasNotMoney)
        {
            ////创建时间开始

            int year, month;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;
            // endDate is today's date without a time part, so sdate>=endDate keeps rows from
            // today's midnight onward, in the current month's table.
            string endDate = new DateTime(year, month, DateTime.Now.Day).ToString("yyyy-MM-dd");
            // Collects the distinct planid values of today's rows with state 101 for this user and
            // engine.
            string stsql = string.Format(@"select  distinct planid from t_historyprice_{0}_{1} where username='{2}' and  searchengine={3} and state={4} and sdate>='{5}' ", year, month, EscapeSql(username), searchEngineID, 101, endDate);//取所有失败的计划id
            DataSet ds0 = DB.Common.GetDataSQLiteHis.GetDataSet(stsql);
            // isAccountHasNotMoney is true exactly when at least one such plan was found.
            isAccountHasNotMoney = ds0.Tables[0].Rows.Count > 0;
            // With no plans, the empty history result is returned as is and the campaign query is
            // skipped, since an empty IN list would not be valid SQL.
            if (ds0.Tables[0].Rows.Count == 0) return ds0;
            string stid = "";
            int i = 0;
            // Joins the plan ids with commas, writing a comma before every id except the first:
            // plans 11, 12 and 15 give "11,12,15".
            foreach (DataRow dr in ds0.Tables[0].Rows)
            {
                if (i > 0)
                {
                    stid = stid + ",";
                }
                string planid = dr[0].ToString();
                stid = stid + planid;
                i = i + 1;
            }
            //封装
            stsql = "select distinct aname,budget from t_campaign where accountid=" + accountid + " and realid in(" + stid + ")";//取失败计划的名称和预算
            // The campaign query matches t_campaign.realid against these planids for this account
            // and runs on MySQL. Its aname and budget columns differ from the single planid column
            // returned in the empty case.
            return DB.Common.GetDataMySQL.GetDataSet(stsql);
        }
       
        /// <summary>
        /// 获得出价失败的无线下线的队列 2012-05-22 添加
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="strSort">排序字段</param>
        /// <param name="filter">其他过滤字段</param>
        /// <returns></returns>
        public static DataSet GetFailForPriceTOPLineNew(int allflag, int accountid, string username, int searchEngineID, int pageIndex, int pageSize, string strSort, string filter)
        {
            //先取出本账户下的所有角色ID
            string sql = "select id from t_tf_role where accountid=" + accountid;
            // Fetches every role of the account. When the lookup gives no DataSet or no rows, the
            // method returns null rather than an empty DataSet, so callers must check for null.
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            if (ds == null || ds.Tables[0].Rows.Count == 0) { return null; }
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            int icnt = 0;
            // Joins the role ids with commas, writing a comma before all but the first: roles 5, 8
            // and 9 give "5,8,9" for the IN clause.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (icnt > 0)
                {
                    st.Append(",");
                }
                st.Append(dr[0]);
                icnt++;
            }

            //创建时间开始

            int year, month;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;

            //获取指定角色ID集的最新记录，且在无线下线的记录
            string endDate = new DateTime(year, month, DateTime.Now.Day).ToString("yyyy-MM-dd");
            // For each roleid, the inner select takes the row with the largest id since today's
            // midnight. That row is kept only if it also matches this user, engine and state 103.
            // The outer filter then keeps rows with a non-null maxprice no higher than price and a
            // non-null keyword. The Format call below fills {0} to {4}.
            string strFromSql = " from (select distinct kpostype, lastpos, qscore,planname,groupname,keyword,price,areaname,maxprice,rolelevel as level,rolegoalid,postype,roleid,planid,unitid,keyid,areaid  from  t_historyprice_{0}_{1}" +
                                 " where  username='{2}' and  searchengine={3} and id in(select max(id) from t_historyprice_{0}_{1} where roleid in(" + st.ToString() + ") " +
                                 " and sdate>='{4}'" +
                                 "   group by roleid ) and state=103  and sdate>='{4}' ) m where (maxprice is not null and maxprice<=price) and keyword is not null ";
            //根据创建时间分表,得到年月份
            strFromSql = string.Format(strFromSql, year, month, EscapeSql(username), searchEngineID, endDate);
            // filter is a caller-supplied SQL condition appended after " and " as given. A null or
            // empty filter adds nothing.
            if (!string.IsNullOrEmpty(filter))
            {
                strFromSql = strFromSql + " and  " + filter;
            }

            //获取记录总数
            string stsqlcnt = "select count(*) from(select 0 " + strFromSql + ") counttable";

            // The count query wraps "select 0" plus the same from/where text in a derived table,
            // so it counts the rows the page query sees before paging.
            string stsql = "";
            // allflag 1 returns every matching row, unsorted and unpaged. Any other value sorts by
            // strSort and pages with a 1-based pageIndex: pageIndex 3 with pageSize 20 gives limit
            // 20 offset 40.
            if (allflag == 1)
                stsql = "select  * " + strFromSql;
            else
            {
                stsql = "select  * " + strFromSql + "  order by  " + strSort + " limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据
            }

            // The page query and the count query are passed together to
            // GetDataSQLiteHis.GetDataSet.
            return DB.Common.GetDataSQLiteHis.GetDataSet(stsql, stsqlcnt);
        }

        /// <summary>
        /// 获得出价失败的无线下线的队列 2012-05-22
        /// </summary>
        /// <param name="stsql">导出时用到的SQL</param>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="strSort">排序字段</param>
        /// <param name="filter">其他过滤字段</param>
        /// <returns></returns>
        public static DataSet GetFailForPriceTOPLineNew(out string stsql, int allflag, int accountid, string username, int searchEngineID, int pageIndex, int pageSize, string strSort, string filter)
        {
            //先取出本账户下的所有角色ID
            string sql = "select a.id from t_tf_role a,t_keyword b where a.objrealid=b.realid and b.islastfit=103 and a.accountid=" + accountid;
            // stsql is assigned before the early null return, so the out parameter is set on every
            // path.
            stsql = "";
            // Only roles whose objrealid matches a t_keyword realid with islastfit 103 are taken,
            // so the id list is narrower than in the overload above.
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            if (ds == null || ds.Tables[0].Rows.Count == 0) { return null; }
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            int icnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (icnt > 0)
                {
                    st.Append(",");
                }
                st.Append(dr[0]);
                icnt++;
            }

            //创建时间开始

            int year, month;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;

            //获取指定角色ID集的最新记录，且在无线下线的记录
            string endDate = new DateTime(year, month, DateTime.Now.Day).ToString("yyyy-MM-dd");
            // Here the latest row is chosen per keyid rather than per roleid. The user, engine,
            // goalid and role filters sit inside the max(id) subquery, while state 103, the
            // today-onward date and the price conditions are checked on that latest row.
            // machinetype is selected, and the query is not wrapped in a distinct subselect.
            string strFromSql = "select kpostype,lastpos,qscore,planname,groupname,keyword,price,areaname,maxprice,"+
                           "rolelevel as level,rolegoalid,postype,roleid,planid,unitid,keyid,machinetype,areaid from t_historyprice_{0}_{1} where id in( "+
                           "select max(id) from t_historyprice_{0}_{1} where  username='{2}' and  searchengine={3} and goalid!=10 and roleid in(" + st.ToString() + ")  group by keyid "+
                           ") and state=103  and sdate>='{4}'  and  (maxprice is not null and maxprice<=price) and keyword is not null ";
            //根据创建时间分表,得到年月份
            strFromSql = string.Format(strFromSql, year,month, EscapeSql(username), searchEngineID, endDate);//memo 中的t_tf_role表中的objrealid类型与t_keyword中type=1所对应的realid类型相同
            // filter is appended after " and " as given; a null or empty filter adds nothing.
            if (!string.IsNullOrEmpty(filter))
            {
                strFromSql = strFromSql + "  and  " + filter;
            }
            
            //获取记录总数
            string stsqlcnt = "select count(*) from(" + strFromSql + ") counttable";
            // The count query wraps the whole select as a derived table, so it counts the rows
            // before any limit.
            string stdaochusql = "";
            string strlimit = "";
            // With allflag 1, the returned rows and the export text are both the full unsorted
            // query. Otherwise the export text is the full query sorted by strSort, and the page
            // adds limit and offset: pageIndex 2 with pageSize 10 gives offset 10.
            if (allflag == 1)
            {
                stdaochusql = strFromSql;
                strlimit = stdaochusql;
            }
            else
            {
                strlimit = strFromSql + "  order by  " + strSort + " limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据
                stdaochusql = strFromSql + "  order by  " + strSort;
            }
            // stsql gives the caller the unpaged text so it can run the same query again without
            // limit.
            stsql = stdaochusql;

            // Runs the paged text together with the count query.
            return DB.Common.GetDataSQLiteHis.GetDataSet(strlimit, stsqlcnt);

        }
        /// <summary>
        /// get待处理投放管理-->等待匹配
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="username"></param>
        /// <param name="searchEngineID"></param>
        /// <returns></returns>
        public static DataSet GetFailForPriceOfPosition(int accountid, string username, int searchEngineID)
        {
            //先取出本账户下的所有角色ID
            string sql = "select a.id from t_tf_role a,t_keyword b where a.objrealid=b.realid and b.islastfit=103 and a.accountid=b.accountid and a.accountid=" + accountid;
            // The role lookup also requires the role and the keyword to belong to the same
            // account.
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            // Returns null, not an empty DataSet, when the account has no matching roles.
            if (ds == null || ds.Tables[0].Rows.Count == 0) { return null; }
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            int icnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (icnt > 0)
                {
                    st.Append(",");
                }
                st.Append(dr[0]);
                icnt++;
            }
            //创建时间开始
            int year, month;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;

            //获取指定角色ID集的最新记录，且在无线下线的记录
            string endDate = new DateTime(year, month, DateTime.Now.Day).ToString("yyyy-MM-dd");
            // Every filter, including state 103 and the today-onward date, sits inside the max(id)
            // subquery. The latest row per keyid is therefore picked among qualifying rows only,
            // unlike the export overload, which checks state after picking.
            string strFromSql = " from ( select distinct kpostype,lastpos,qscore,planname,groupname,keyword,price,areaname,maxprice,rolelevel as level,rolegoalid,postype,roleid,planid,unitid,keyid,machinetype " +
                                 " from  t_historyprice_{0}_{1} where id in(" +
                                 "  select max(id) from  t_historyprice_{0}_{1} where username='{2}' and  searchengine={3} and goalid!=10 and roleid in(" + st.ToString() + ") and state=103" +
                                 "  and sdate>='{4}'" +
                                 "  group by keyid   ) ) m where (maxprice is not null and maxprice<=price) and keyword is not null ";
            //根据创建时间分表,得到年月份
            strFromSql = string.Format(strFromSql, year, month, EscapeSql(username), searchEngineID, endDate);
            string stsql = "";
            // Returns only the distinct combinations of lastpos, kpostype and machinetype, with no
            // paging and no count query.
            stsql = "select distinct   lastpos ,kpostype,  machinetype " + strFromSql;
            return DB.Common.GetDataSQLiteHis.GetDataSet(stsql);

        }
        /// <summary>
        /// 获得出价失败的无线下线的队列 2012-05-22
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页大小</param>
        /// <returns></returns>
        public static DataSet GetFailForPriceTOPLine(int accountid, string username, int searchEngineID, int pageIndex, int pageSize)
        {
            //先取出本账户下的所有角色ID
            string sql = "select id from t_tf_role where accountid=" + accountid;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            // Returns null when the account has no roles or the lookup gives no DataSet.
            if (ds == null || ds.Tables[0].Rows.Count == 0) { return null; }
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            int icnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (icnt > 0)
                {
                    st.Append(",");
                }
                st.Append(dr[0]);
                icnt++;
            }

            //创建时间开始

            int year, month;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;

            //获取指定角色ID集的最新记录，且在无线下线的记录
            string endDate = new DateTime(year, month, DateTime.Now.Day).ToString("yyyy-MM-dd");
            // There is no latest-row selection here. Every distinct row for the roles since today
            // with state 103 is kept, then filtered to a non-null maxprice no higher than price
            // and a non-null keyword.
            string strFromSql = " from (select distinct price,keyword,maxprice,keyid,roleid,planid,unitid from t_historyprice_{0}_{1}" +
                " where  username='{2}' and  searchengine={3} and roleid in(" + st.ToString() + ") and state=103  and sdate>='{4}' " +
                ") m where (maxprice is not null and maxprice<=price) and keyword is not null ";
            //根据创建时间分表,得到年月份
            strFromSql = string.Format(strFromSql, year, month, EscapeSql(username), searchEngineID, endDate);

            //获取记录总数
            string stsqlcnt = "select count(*) from(select 0 " + strFromSql + ") counttable";

            // Sorted by roleid, with 1-based paging: pageIndex 1 gives offset 0, and pageIndex 4
            // with pageSize 10 gives offset 30.
            string stsql = "select  * " + strFromSql + "  order by roleid limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据


            return DB.Common.GetDataSQLiteHis.GetDataSet(stsql, stsqlcnt);
        }
        /// <summary>
        /// 获得历史价格列表
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public static DataSet GetPriceChangeHistory(string accountUserName, string keyword, int tfstate, int searchID, long planRealid, int pageIndex, int pageSize, int year, int month, bool isCPC, int day1, int hour1, int day2, int hour2, int queryType, int execcnt, int level, string hideHistory, string groups, string plans)
        {
            // The default fragment excludes CPC rows. isCPC true replaces it with goalid equal to
            // CPC_TYPE rather than adding to it.
            string strIsCPC = " and goalid<>" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//出价记录
            if (isCPC)
            {
                strIsCPC = " and goalid=" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//计费价记录
            }
            
            //创建时间开始

            if (planRealid > 0)
            {
                // A plan filter is added only for a positive planRealid; 0 or less leaves all
                // plans in.
                strIsCPC = strIsCPC + " and planid=" + planRealid ;
            }
            // Only the exact string "1" adds isLast=1; any other value, including "true" or " 1",
            // leaves it out.
            if(hideHistory == "1")
            {
                strIsCPC += " and isLast=1";
            }

            #region 分组--多个
            // groups is trimmed before the check, so a whitespace-only value adds no filter. A
            // null groups throws at Trim.
            if (!string.IsNullOrEmpty(groups.Trim().ToString()))
            {
                string stgroup = groups.Trim();
                if (stgroup.Contains(","))
                {
                    string[] sgroups;
                    sgroups = stgroup.Split(',');
                    string strgroup = string.Empty;
                    // Comma-separated names become "( 1>2 OR groupname LIKE ... )". Because 1>2 is
                    // always false, it only seeds the OR chain. "a,,b" skips the empty middle
                    // piece and yields two contains matches.
                    strIsCPC = strIsCPC + "  and   ( 1>2  ";
                    for (int cno = 0; cno < sgroups.Length; cno++)
                    {
                        if (string.IsNullOrEmpty(sgroups[cno].ToString()))
                        { continue; }
                        strIsCPC = strIsCPC + "OR groupname LIKE  '%" + EscapeSql(sgroups[cno].ToString().Trim()) + "%' ";
                    }
                    strIsCPC = strIsCPC + ")";
                }
                else
                {
                    // A single name gives one contains match on groupname, with quotes escaped.
                    strIsCPC = strIsCPC + "  and   groupname like ('%" + EscapeSql(groups.ToString().Trim()) + "%')";
                }
            }
            #endregion

            #region 计划--多个
            // Plans follow the same rules as groups: trimmed, split on commas, empty pieces
            // skipped, and each piece a contains match on planname.
            if (!string.IsNullOrEmpty(plans.Trim().ToString()))
            {
                string stgroup = plans.Trim();
                if (stgroup.Contains(","))
                {
                    string[] splans;
                    splans = stgroup.Split(',');
                    string strgroup = string.Empty;
                    strIsCPC = strIsCPC + "  and   ( 1>2 ";
                    for (int cno = 0; cno < splans.Length; cno++)
                    {
                        if (string.IsNullOrEmpty(splans[cno].ToString()))
                        { continue; }
                        strIsCPC = strIsCPC + "OR planname LIKE  '%" + EscapeSql(splans[cno].ToString().Trim()) + "%' ";
                    }
                    strIsCPC = strIsCPC + ")";
                }
                else
                {
                    strIsCPC = strIsCPC + "  and  planname like ('%" + EscapeSql(plans.ToString().Trim()) + "%')";
                }
            }
            #endregion

            // queryType 1 matches the keyword exactly; every other value does a contains match. A
            // null keyword throws at Trim.
            if (!string.IsNullOrEmpty(keyword.Trim()))
            {
                if (queryType == 1)
                {
                    strIsCPC = strIsCPC + " and a.keyword = '" + EscapeSql(keyword.Trim()) + "'";
                }
                else
                {
                    strIsCPC = strIsCPC + " and a.keyword like '%" + EscapeSql(keyword.Trim()) + "%'";
                }
            }
            // A negative tfstate means any state.
            if (tfstate >= 0)
            {
                strIsCPC = strIsCPC + " and state=" + tfstate;
            }
            // The window runs from day1 at hour1:00:00 to day2 at hour2:59:59 in one month: day1
            // 3, hour1 8, day2 5, hour2 17 give yyyy-MM-03 08:00:00 to yyyy-MM-05 17:59:59. An
            // impossible day or hour makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            string startDateTime = new DateTime(year, month, day1, hour1, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
            string endDateTime = new DateTime(year, month, day2, hour2, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
            strIsCPC = strIsCPC + " and sdate>='" + startDateTime + "' and sdate<='" + endDateTime + "'";

            // A negative execcnt or level skips that filter.
            if (execcnt >= 0)
                strIsCPC = strIsCPC + " and execcnt=" + execcnt;
            if (level >= 0)
                strIsCPC = strIsCPC + " and rolelevel=" + level;

            // If GetAllKeywordRealid returns an empty string, 0 takes its place so the IN list is
            // never empty.
            var allRealid = GetAllKeywordRealid();
            if (allRealid.Length == 0)
                allRealid = "0";
            strIsCPC += string.Format(" and a.keyid in ({0})", allRealid);

            // The column list has no leading select, so the same text can be prefixed below.
            // rolestate is returned twice, once under its own name and once as rolemode.
            string stsql = @" id,roleid,sdate,goalid as rolegoalid,state,reason,price,oldprc,pos,keyword,planid,unitid,keyid,rolestate,areaid,despostype,postype,leftcnt,rightcnt,m1,m2,frepos,nextpos,execcnt,rolelevel,rolestate as rolemode ,a.goal,islast,firstprice,firstpos,firstpostype from t_historyprice_{0}_{1} a where username='{2}' and keyword is not  null and searchengine={3} {4}";
            stsql = string.Format(stsql, year, month, EscapeSql(accountUserName), searchID, strIsCPC);


            string stsqlcnt = "select count(*) from t_historyprice_{0}_{1} a where username='{2}' and  searchengine={3} {4}";//取所有数量
            stsqlcnt = string.Format(stsqlcnt, year, month, EscapeSql(accountUserName), searchID, strIsCPC);

            // Orders newest first by id, with 1-based paging. The count query carries the same
            // where fragment.
            string sql = "select  " + stsql + "  order by a.id desc limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据

            return DB.Common.GetDataSQLiteHis.GetDataSet(sql, stsqlcnt);
        }

        /// <summary>
        /// 跨月查询时合并各月分表: the month table of year/month alone, or a union of every month table
        /// from year/month to year2/month2 as a subquery.
        /// </summary>
        private static string HistoryTables(int year, int month, int year2, int month2)
        {
            // Table names use unpadded month numbers, so March gives a suffix of _3.
            string histTable = "t_historyprice_" + year + "_" + month;
            // Each month after the first, up to and including year2/month2, adds a union all
            // branch. From November of one year to February of the next, this appends the
            // December, January and February tables. If the end month is not after the start, the
            // loop adds nothing.
            for (DateTime m = new DateTime(year, month, 1).AddMonths(1); m <= new DateTime(year2, month2, 1); m = m.AddMonths(1))
                histTable += " union all select * from t_historyprice_" + m.Year + "_" + m.Month;
            // Only a real union is wrapped as a parenthesised subquery, so that it can take the
            // alias "a". A single month stays a bare table name.
            if (histTable.Contains(" union all "))
                histTable = "(select * from " + histTable + ")";
            return histTable;
        }

        /// <summary>
        /// 获得历史价格列表
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public static DataSet GetPriceChangeHistory(string accountUserName, string keyword, int tfstate, int searchID, long planRealid, int pageIndex, int pageSize, int year, int month, bool isCPC, int day1, int hour1, int day2, int hour2, int queryType, int execcnt, int level, string hideHistory, string groups, string plans, int year2, int month2)
        {
            // Builds the same filter fragment as the one-month overload; only the date window and
            // the table source differ.
            string strIsCPC = " and goalid<>" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//出价记录
            if (isCPC)
            {
                strIsCPC = " and goalid=" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//计费价记录
            }

            //创建时间开始

            if (planRealid > 0)
            {
                strIsCPC = strIsCPC + " and planid=" + planRealid;
            }
            // Only the exact string "1" adds isLast=1.
            if (hideHistory == "1")
            {
                strIsCPC += " and isLast=1";
            }

            #region 分组--多个
            if (!string.IsNullOrEmpty(groups.Trim().ToString()))
            {
                string stgroup = groups.Trim();
                if (stgroup.Contains(","))
                {
                    string[] sgroups;
                    sgroups = stgroup.Split(',');
                    string strgroup = string.Empty;
                    strIsCPC = strIsCPC + "  and   ( 1>2  ";
                    for (int cno = 0; cno < sgroups.Length; cno++)
                    {
                        if (string.IsNullOrEmpty(sgroups[cno].ToString()))
                        { continue; }
                        strIsCPC = strIsCPC + "OR groupname LIKE  '%" + EscapeSql(sgroups[cno].ToString().Trim()) + "%' ";
                    }
                    strIsCPC = strIsCPC + ")";
                }
                else
                {
                    strIsCPC = strIsCPC + "  and   groupname like ('%" + EscapeSql(groups.ToString().Trim()) + "%')";
                }
            }
            #endregion

            #region 计划--多个
            if (!string.IsNullOrEmpty(plans.Trim().ToString()))
            {
                string stgroup = plans.Trim();
                if (stgroup.Contains(","))
                {
                    string[] splans;
                    splans = stgroup.Split(',');
                    string strgroup = string.Empty;
                    strIsCPC = strIsCPC + "  and   ( 1>2 ";
                    for (int cno = 0; cno < splans.Length; cno++)
                    {
                        if (string.IsNullOrEmpty(splans[cno].ToString()))
                        { continue; }
                        strIsCPC = strIsCPC + "OR planname LIKE  '%" + EscapeSql(splans[cno].ToString().Trim()) + "%' ";
                    }
                    strIsCPC = strIsCPC + ")";
                }
                else
                {
                    strIsCPC = strIsCPC + "  and  planname like ('%" + EscapeSql(plans.ToString().Trim()) + "%')";
                }
            }
            #endregion

            if (!string.IsNullOrEmpty(keyword.Trim()))
            {
                if (queryType == 1)
                {
                    strIsCPC = strIsCPC + " and a.keyword = '" + EscapeSql(keyword.Trim()) + "'";
                }
                else
                {
                    strIsCPC = strIsCPC + " and a.keyword like '%" + EscapeSql(keyword.Trim()) + "%'";
                }
            }
            if (tfstate >= 0)
            {
                strIsCPC = strIsCPC + " and state=" + tfstate;
            }
            // The start uses year/month and the end uses year2/month2, so the window can cross
            // months. The end is still fixed at hour2:59:59.
            string startDateTime = new DateTime(year, month, day1, hour1, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
            string endDateTime = new DateTime(year2, month2, day2, hour2, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
            strIsCPC = strIsCPC + " and sdate>='" + startDateTime + "' and sdate<='" + endDateTime + "'";

            // histTable is either one table or the union subquery, substituted at {5} in both
            // queries. {0} and {1} are not referenced in these templates.
            string histTable = HistoryTables(year, month, year2, month2);

            if (execcnt >= 0)
                strIsCPC = strIsCPC + " and execcnt=" + execcnt;
            if (level >= 0)
                strIsCPC = strIsCPC + " and rolelevel=" + level;

            // An empty realid list is replaced by 0 so the IN clause stays valid.
            var allRealid = GetAllKeywordRealid();
            if (allRealid.Length == 0)
                allRealid = "0";
            strIsCPC += string.Format(" and a.keyid in ({0})", allRealid);

            string stsql = @" id,roleid,sdate,goalid as rolegoalid,state,reason,price,oldprc,pos,keyword,planid,unitid,keyid,rolestate,areaid,despostype,postype,leftcnt,rightcnt,m1,m2,frepos,nextpos,execcnt,rolelevel,rolestate as rolemode ,a.goal as goal,islast,firstprice,firstpos,firstpostype from {5} a where username='{2}' and keyword is not  null and searchengine={3} {4}";
            stsql = string.Format(stsql, year, month, EscapeSql(accountUserName), searchID, strIsCPC, histTable);


            string stsqlcnt = "select count(*) from {5} a where username='{2}' and  searchengine={3} {4}";//取所有数量
            stsqlcnt = string.Format(stsqlcnt, year, month, EscapeSql(accountUserName), searchID, strIsCPC, histTable);

            // Newest first by id across all covered months, with 1-based paging.
            string sql = "select  " + stsql + "  order by a.id desc limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据

            return DB.Common.GetDataSQLiteHis.GetDataSet(sql, stsqlcnt);
        }

        /// <summary>
        /// 获得历史价格列表
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public static DataSet GetPriceChangeHistory(string accountUserName, string keyword, int tfstate, int searchID,
                                                    long planRealid, int pageIndex, int pageSize, int year,
                                                    int month, bool isCPC, int day1, int hour1, int day2, int hour2, int queryType, int execcnt, int level, int roleMode)
        {
            // This overload has no group, plan or hideHistory filters; roleMode adds a rolemode
            // filter instead.
            string strIsCPC = " and goalid<>" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//出价记录
            if (isCPC)
            {
                strIsCPC = " and goalid=" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//计费价记录
            }
            if (planRealid > 0)
            {
                strIsCPC = strIsCPC + " and planid=" + planRealid;
            }
            if (!string.IsNullOrEmpty(keyword.Trim()))
            {
                if (queryType == 1)
                {
                    strIsCPC = strIsCPC + " and a.keyword = '" + EscapeSql(keyword.Trim()) + "'";
                }
                else
                {
                    strIsCPC = strIsCPC + " and a.keyword like '%" + EscapeSql(keyword.Trim()) + "%'";
                }
            }
            if (tfstate >= 0)
            {
                strIsCPC = strIsCPC + " and state=" + tfstate;
            }

            string startDateTime = new DateTime(year, month, day1, hour1, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
            string endDateTime = new DateTime(year, month, day2, hour2, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
            strIsCPC = strIsCPC + " and sdate>='" + startDateTime + "' and sdate<='" + endDateTime + "'";

            if (execcnt >= 0)
                strIsCPC = strIsCPC + " and execcnt=" + execcnt;
            if (level >= 0)
                strIsCPC = strIsCPC + " and rolelevel=" + level;
            // A negative roleMode skips the rolemode filter.
            if (roleMode >= 0)
                strIsCPC = strIsCPC + " and  rolemode=" + roleMode + " ";

            // An empty realid list is replaced by 0 so the IN clause stays valid.
            var allRealid = GetAllKeywordRealid();
            if (allRealid.Length == 0)
                allRealid = "0";
            strIsCPC += string.Format(" and a.keyid in ({0})", allRealid);

            // Selects rolemode directly instead of aliasing rolestate, and omits islast and the
            // first* columns.
            string stsql = @" id,roleid,sdate,goalid as rolegoalid,state,reason,price,oldprc,pos,keyword,planid,unitid,keyid,rolestate,areaid,despostype,postype,leftcnt,rightcnt,m1,m2,frepos,nextpos,execcnt,rolelevel, rolemode,goal from t_historyprice_{0}_{1} a where username='{2}' and keyword is not  null and searchengine={3} {4}";
            stsql = string.Format(stsql, year, month, EscapeSql(accountUserName), searchID, strIsCPC);

            string stsqlcnt = "select count(*) from t_historyprice_{0}_{1} a where username='{2}' and searchengine={3} {4}";//取所有数量
            stsqlcnt = string.Format(stsqlcnt, year, month, EscapeSql(accountUserName), searchID, strIsCPC);

            // Newest first by id, with 1-based paging over the single month table.
            string sql = "select  " + stsql + "  order by a.id desc limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据

            return DB.Common.GetDataSQLiteHis.GetDataSet(sql, stsqlcnt);

        }
        /// <summary>
        /// 获得历史价格列表 页面用到 [暂时只有该页面在用，建议优先使用下方的方法，同时准备适配该页面](1.2.0.0 New -2014/06/05)
        /// </summary>
        /// <param name="username"></param>
        /// <param name="timeLoop"></param>
        /// <param name="searchEngineID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public static DataSet GetPriceChangeHistory(string accountUserName, string keyword, int tfstate, int searchID,
                                                    long planRealid, int pageIndex, int pageSize, int year,
                                                    int month, bool isCPC, int day1, int hour1, int minute1, int second1, int day2, int hour2, int minute2, int second2, int queryType, int execcnt, int level, int roleMode, int hideHistory, string groups, string plans)
        {
            string strIsCPC = " and goalid<>" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//出价记录
            if (isCPC)
            {
                strIsCPC = " and goalid=" + DB.Lib.SEMRuleType.CPC_TYPE.ToString();//计费价记录
            }
            // Here hideHistory is an int, and 1 keeps only rows with isLast=1.
            if (hideHistory == 1)//1:仅最终结果 进度查询用
            {
                strIsCPC += " and isLast=1";
            }
            
            //创建时间开始
            if (planRealid > 0)
            {
                strIsCPC = strIsCPC + " and planid=" + planRealid;
            }
            #region 分组--多个
            if (!string.IsNullOrEmpty(groups.Trim().ToString()))
            {
                string stgroup = groups.Trim();
                if (stgroup.Contains(","))
                {
                    string[] sgroups;
                    sgroups = stgroup.Split(',');
                    strIsCPC = strIsCPC + "  and   ( 1>2  ";
                    for (int cno = 0; cno < sgroups.Length; cno++)
                    {
                        if (string.IsNullOrEmpty(sgroups[cno].ToString()))
                        { continue; }
                        strIsCPC = strIsCPC + "OR groupname LIKE  '%" + EscapeSql(sgroups[cno].ToString().Trim()) + "%' ";
                    }
                    strIsCPC = strIsCPC + ")";
                }
                else
                {
                    strIsCPC = strIsCPC + "  and   groupname like ('%" + EscapeSql(groups.ToString().Trim()) + "%')";
                }
            }
            #endregion

            #region 计划--多个
            if (!string.IsNullOrEmpty(plans.Trim().ToString()))
            {
                string stgroup = plans.Trim();
                if (stgroup.Contains(","))
                {
                    string[] splans;
                    splans = stgroup.Split(',');
                    string strgroup = string.Empty;
                    strIsCPC = strIsCPC + "  and   ( 1>2 ";
                    for (int cno = 0; cno < splans.Length; cno++)
                    {
                        if (string.IsNullOrEmpty(splans[cno].ToString()))
                        { continue; }
                        strIsCPC = strIsCPC + "OR planname LIKE  '%" + EscapeSql(splans[cno].ToString().Trim()) + "%' ";
                    }
                    strIsCPC = strIsCPC + ")";
                }
                else
                {
                    strIsCPC = strIsCPC + "  and  planname like ('%" + EscapeSql(plans.ToString().Trim()) + "%')";
                }
            }
            #endregion

            if (!string.IsNullOrEmpty(keyword.Trim()))
            {
                if (queryType == 1)
                {
                    strIsCPC = strIsCPC + " and a.keyword = '" + EscapeSql(keyword.Trim()) + "'";
                }
                else
                {
                    strIsCPC = strIsCPC + " and a.keyword like '%" + EscapeSql(keyword.Trim()) + "%'";
                }
            }
            if (tfstate >= 0)
            {
                strIsCPC = strIsCPC + " and state=" + tfstate;
            }
            // Minutes and seconds come from the caller, so the end bound is exact rather than
            // forced to :59:59. Both ends must fall in year/month.
            string startDateTime = new DateTime(year, month, day1, hour1, minute1, second1).ToString("yyyy-MM-dd HH:mm:ss");
            string endDateTime = new DateTime(year, month, day2, hour2, minute2, second2).ToString("yyyy-MM-dd HH:mm:ss");
            strIsCPC = strIsCPC + " and sdate>='" + startDateTime + "' and sdate<='" + endDateTime + "'";

            if (execcnt >= 0)
                strIsCPC = strIsCPC + " and execcnt=" + execcnt;
            if (level >= 0)
                strIsCPC = strIsCPC + " and rolelevel=" + level;
            if (roleMode >= 0)
                strIsCPC = strIsCPC + " and  rolemode=" + roleMode + " ";

            // This overload adds no keyid IN list from GetAllKeywordRealid, and it returns
            // machinetype along with the islast and first* columns.
            string stsql = @" id,roleid,sdate,goalid as rolegoalid,state,reason,price,oldprc,pos,keyword,planid,unitid,keyid,rolestate,areaid,despostype,postype,leftcnt,rightcnt,m1,m2,frepos,nextpos,execcnt,rolelevel, rolemode,goal ,islast,firstprice,firstpos,firstpostype,machinetype from t_historyprice_{0}_{1} a where username='{2}' and keyword is not  null and searchengine={3} {4}";
            stsql = string.Format(stsql, year, month, EscapeSql(accountUserName), searchID, strIsCPC);

            string stsqlcnt = "select count(*) from t_historyprice_{0}_{1} a where username='{2}' and searchengine={3} {4}";//取所有数量
            stsqlcnt = string.Format(stsqlcnt, year, month, EscapeSql(accountUserName), searchID, strIsCPC);

            // Newest first by id, with 1-based paging; the count query uses the same fragment.
            string sql = "select  " + stsql + "  order by a.id desc limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;//取第一页10条数据

            return DB.Common.GetDataSQLiteHis.GetDataSet(sql, stsqlcnt);
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside '...' in the SQL text: it's
            // becomes it''s. null comes back as null, which string.Format and concatenation render
            // as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
    #endregion
}
