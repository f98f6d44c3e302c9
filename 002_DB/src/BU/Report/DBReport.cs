/*
 * Builds SQL text for advertising cost reports, runs it through GetDataMySQL (or DataDB.GetData
 * for the two keyword top lists) and returns the resulting DataSets. Each query reads a cost table
 * whose name comes from DBgetTableName.GetCostTable. GetJoinData also left-joins analytics rows
 * for one period, which DBGAdata.GetStatus resolves from the date range. Text values reach the SQL
 * only through EscapeSql, comma-separated ids through ToIdList and sort expressions through
 * CheckOrderBy. GetDailyData and GetCudataLine can fold daily rows into weekly or monthly buckets
 * in memory.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DataDB;
using DB.BU.ga;
using DB.Common;
using DB.Lib;

namespace DB.BU.Report
{
    /// <summary>
    /// Stateless helpers only: every method builds its query from its arguments, and nothing is
    /// cached between calls.
    /// </summary>
    public static class DBReport
    {
        /// <summary>
        /// Doubles each backslash and each single quote so the value can sit inside a single-quoted
        /// SQL literal, for example O'Brien becomes O''Brien. Backslashes are handled first so the
        /// quotes added next are not doubled again. Null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma-separated id string into a normalised id list: each piece is trimmed and
        /// parsed as a long with the invariant culture, then printed again, so "12, 7" becomes
        /// "12,7". An empty piece (as in "1,,2" or a trailing comma) or a non-number throws
        /// FormatException, a value outside the long range throws OverflowException, and null ids
        /// throws before any query is built.
        /// </summary>
        private static string ToIdList(string ids)
        {
            return string.Join(",", ids.Split(',').Select(s => long.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Accepts one or more comma-separated column names, each starting with a letter or
        /// underscore and possibly holding dots, each optionally followed by asc or desc in any
        /// case. "cost desc, a.clicks" matches, while an empty string or "cost;" does not.
        /// </summary>
        private static readonly Regex OrderByPattern = new Regex(@"^\s*[A-Za-z_][A-Za-z0-9_.]*(\s+(asc|desc))?\s*(,\s*[A-Za-z_][A-Za-z0-9_.]*(\s+(asc|desc))?\s*)*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Returns the expression unchanged when it matches OrderByPattern. Otherwise, or on null,
        /// it throws ArgumentException naming the "filer" parameter of the Getkeyworddata overload
        /// that calls it.
        /// </summary>
        private static string CheckOrderBy(string orderBy)
        {
            if (orderBy == null || !OrderByPattern.IsMatch(orderBy))
            {
                throw new ArgumentException("Invalid order by expression.", "filer");
            }
            return orderBy;
        }

        /// <summary>
        /// Returns one page of cost rows for plans, units, keywords or ideas, left-joined by name
        /// to the analytics rows of the resolved period. It also sends a row count query, a
        /// goal-name query and a totals query built over the same FROM/WHERE text. It returns null
        /// when either the cost table or the analytics table cannot be resolved, which happens for
        /// any objtype other than the four handled in the switch.
        /// </summary>
        public static DataSet GetJoinData(int accountid, int seid, DateTime sdate, DateTime edate, long planid, long unitid,
            TKObjType objtype, int pageIndex, int pageSize, SEMSortFeild sortField, SEMSortType sortType, int someType, string[] keyArr)
        {
            string costTable = DBgetTableName.GetCostTable(accountid, objtype);
            string gaTable = "";
            // Picks the analytics source table for the level being reported. Any other level
            // leaves gaTable empty and leads to the early null return below.
            switch (objtype)
            {
                case TKObjType.Plan:
                    gaTable = "t_ga_source_campaign";
                    break;
                case TKObjType.Unit:
                    gaTable = "t_ga_source_adgroup";
                    break;
                case TKObjType.Keyword:
                    gaTable = "t_ga_source_keyword";
                    break;
                case TKObjType.Idea:
                    gaTable = "t_ga_source_idea";
                    break;
            }
            if (string.IsNullOrEmpty(costTable) || string.IsNullOrEmpty(gaTable)) return null;
            // These four CASE expressions derive per-row ratios and yield 0 when the divisor is
            // null or zero. For example, 30 pageviews over 10 visits gives a pageav of 3. The
            // bounce rate divides by entrances, not visits.
            string lefStr = " left join ";
            string pageav = "case when ifnull(visits,0)=0 then 0 else ifnull(pageviews,0)/visits end as pageav";
            string timeav = "case when ifnull(visits,0)=0 then 0 else ifnull(timeonsite,0)/visits end as timeav";
            string newvisitrate = "case when ifnull(visits,0)=0 then 0 else (ifnull(newvisits,0)/visits) end as newvisitrate";
            string bouncerate = "case when ifnull(entrances,0)=0 then 0 else ifnull(bounces,0)/entrances end as bouncerate";
            string sql;
            string fitlerStr = "";
            // Plan and unit filters are added only for positive ids, so 0 or a negative id means
            // no restriction at that level.
            if (planid > 0)
            {
                fitlerStr += " and planrealid=" + planid;
            }
            if (unitid > 0)
            {
                fitlerStr += " and unitrealid=" + unitid;
            }
            string sqlsum = "";
            string gaSql = "";
            string groupStr = "";
            int periodid;
            // Only the out periodid is used below: it selects which analytics snapshot is joined
            // and which goal names are read.
            SEMEffStatus status = DBGAdata.GetStatus(accountid, sdate, edate, out periodid, new string[] { seid.ToString() });
            if (objtype == TKObjType.Plan)
            {
                // Besides the id filters, the plan level is limited to the date range. Cost rows
                // are grouped per planrealid, with planname serving as the name that is matched
                // against the analytics campaign rows.
                fitlerStr = fitlerStr.Replace("planid", "planrealid");
                fitlerStr = fitlerStr + " and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "'";
                gaSql = "select x.keyname as keyword,x.cost,x.clks as clicks,x.imps,y.entrances,y.visits,y.pageviews,y.timeonsite,y.bounces,y.visitors,y.newvisits,"
                        + pageav + "," + timeav + "," + newvisitrate + "," + bouncerate + ",goalStartsAll,goalCompletionsAll,goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions,planrealid";
                sqlsum = "select sum(x.cost) as cost,sum(x.clks) as clicks,sum(x.imps) as imps,sum(y.entrances) as entrances,sum(y.visits) as visits,sum(y.pageviews) as pageviews,sum(y.timeonsite) as timeonsite,sum(y.bounces) as bounces,sum(y.visitors) as visitors,sum(y.newvisits) as newvisits,sum(goalStartsAll)      as goalStartsAll,     sum(goalCompletionsAll) as goalCompletionsAll,           sum(goal1Completions)   as goal1Completions,  sum(goal2Completions)   as goal2Completions,  sum(goal3Completions)   as goal3Completions,  sum(goal4Completions)   as goal4Completions,  sum(goal5Completions)   as goal5Completions,  sum(goal6Completions)   as goal6Completions,  sum(goal7Completions)   as goal7Completions,  sum(goal8Completions)   as goal8Completions,  sum(goal9Completions)   as goal9Completions,  sum(goal10Completions)  as goal10Completions ";
                sql = " from (select planname as keyname,planrealid,sum(cost) as cost,sum(clks) as clks,sum(imps) as imps from " + costTable + " a where accountid=" + accountid + fitlerStr + " group by planrealid)  x " + lefStr + "   (select periodid,keyname,entrances,visits,pageviews,timeonsite,bounces,visitors,newvisits,goalStartsAll,goalCompletionsAll,goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions from " + gaTable + " where periodid=" + periodid + ")  y    on x.keyname=y.keyname ";
            }

            else if (objtype == TKObjType.Idea)
            {
                // The idea level reads t_cost_idea directly, groups per idea, plan account and
                // unit, and fetches the two description lines with correlated subqueries on
                // t_idea.
                fitlerStr = fitlerStr.Replace("planid", "planrealid").Replace("unitid", "unitrealid");
                fitlerStr = fitlerStr + " and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "'";
                gaSql = "select x.keyname,(select desc1 from t_idea where realid=x.keyid and accountid=x.accountid) as desc1,(select desc2 from t_idea where realid=x.keyid  and accountid=x.accountid) as desc2,x.cost,x.clicks,x.imps,y.entrances,y.visits,y.pageviews,y.timeonsite,y.bounces,y.visitors,y.newvisits,"
                        + pageav + "," + timeav + "," + newvisitrate + "," + bouncerate + ",goalStartsAll,goalCompletionsAll,goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions";
                sqlsum = "select sum(x.cost) as cost,sum(x.clicks) as clicks,sum(x.imps) as imps,sum(y.entrances) as entrances,sum(y.visits) as visits,sum(y.pageviews) as pageviews,sum(y.timeonsite) as timeonsite,sum(y.bounces) as bounces,sum(y.visitors) as visitors,sum(y.newvisits) as newvisits,sum(goalStartsAll)      as goalStartsAll,     sum(goalCompletionsAll) as goalCompletionsAll,           sum(goal1Completions)   as goal1Completions,  sum(goal2Completions)   as goal2Completions,  sum(goal3Completions)   as goal3Completions,  sum(goal4Completions)   as goal4Completions,  sum(goal5Completions)   as goal5Completions,  sum(goal6Completions)   as goal6Completions,  sum(goal7Completions)   as goal7Completions,  sum(goal8Completions)   as goal8Completions,  sum(goal9Completions)   as goal9Completions,  sum(goal10Completions)  as goal10Completions ";
                sql = " from (select  keyid,sum(cost) as cost,sum(clicks) as clicks,sum(imps) as imps,keyname,a.accountid,a.unitrealid as unitid  from t_cost_idea a  where accountid=" + accountid + fitlerStr + "  group by keyid,accountid,unitrealid) x " + lefStr + "   (select periodid,keyname,entrances,visits,pageviews,timeonsite,bounces,visitors,newvisits,goalStartsAll,goalCompletionsAll,goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions from " + gaTable + " where periodid=" + periodid + ")  y    on x.keyname=y.keyname ";
            }
            else
            {
                string filterColumn = "";
                string gaWhere = "";
                string gaGroupBy = "";
                string filterKeys = "";
                // Keyword and unit levels format the dates in place as yyyy-MM-dd and drop rows
                // whose keyid is not positive.
                fitlerStr = fitlerStr + " and dt>='" + sdate.ToString("yyyy-MM-dd") + "' and dt<='" + edate.ToString("yyyy-MM-dd") + "' and keyid>0";
                if (objtype == TKObjType.Keyword)
                {
                    // The keyword level groups per plan, unit and keyword, and adds campaign and
                    // group names plus the keyword's url, price, qscore and matchtype through
                    // correlated subqueries. It also reads the analytics campaign column, which
                    // the join needs below.
                    groupStr = "planrealid,unitrealid,keyid";
                    filterColumn = ",campaignname,groupname,planrealid,unitrealid,keyid,url,price,qscore,matchtype";
                    filterKeys = ",(select aname from t_campaign where realid=a.planrealid and accountid=" + accountid + ") as campaignname,(select aname from t_group where realid=a.unitrealid and accountid="+accountid+") as  groupname,planrealid,unitrealid,keyid,(select url from t_keyword where realid=a.keyid and realgroupid=a.unitrealid and accountid="+accountid+") as url,(select price from t_keyword where realid=a.keyid and realgroupid=a.unitrealid and accountid="+accountid+") as price,(select qscore from t_keyword where realid=a.keyid and realgroupid=a.unitrealid and accountid="+accountid+") as qscore,(select matchtype from t_keyword where realid=a.keyid and realgroupid=a.unitrealid and accountid="+accountid+" ) as matchtype";
                    gaWhere = ",campaign";
                    gaGroupBy = "keyname";
                }
                if (objtype == TKObjType.Unit)
                {
                    // At unit level the unit id lives in keyid, so the unit filter added earlier
                    // is rewritten to point at that column. The plan filter is left as it is.
                    fitlerStr = fitlerStr.Replace("unitrealid", "keyid");
                    groupStr = "planrealid,keyid";
                    filterColumn = ",campaignname,planrealid,keyid ";
                    filterKeys = ",(select aname from t_campaign where realid=a.planrealid and accountid=" + accountid + ") as campaignname,planrealid,keyid";
                    gaGroupBy = "keyname";
                }
                // The extra level-specific columns in filterColumn sit between goalCompletionsAll
                // and goal1Completions, so the column order of the result differs by level.
                gaSql = "select x.keyname as keyword,x.cost,x.clicks,x.imps,y.entrances,y.visits,y.pageviews,y.timeonsite,y.bounces,y.visitors,y.newvisits,"
                        + pageav + "," + timeav + "," + newvisitrate + "," + bouncerate + ",goalStartsAll,goalCompletionsAll"
                        + filterColumn + ",goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions";
                sqlsum = "select sum(x.cost) as cost,sum(x.clicks) as clicks,sum(x.imps) as imps,sum(y.entrances) as entrances,sum(y.visits) as visits,sum(y.pageviews) as pageviews,sum(y.timeonsite) as timeonsite,sum(y.bounces) as bounces,sum(y.visitors) as visitors,sum(y.newvisits) as newvisits,sum(goalStartsAll)      as goalStartsAll,     sum(goalCompletionsAll) as goalCompletionsAll,           sum(goal1Completions)   as goal1Completions,  sum(goal2Completions)   as goal2Completions,  sum(goal3Completions)   as goal3Completions,  sum(goal4Completions)   as goal4Completions,  sum(goal5Completions)   as goal5Completions,  sum(goal6Completions)   as goal6Completions,  sum(goal7Completions)   as goal7Completions,  sum(goal8Completions)   as goal8Completions,  sum(goal9Completions)   as goal9Completions,  sum(goal10Completions)  as goal10Completions ";
                // The cost side is grouped by groupStr and named by the keyname column. The
                // analytics side is limited to one period and joined on the name. Rows without
                // analytics data still appear, with null analytics columns.
                sql = " from (select (" + gaGroupBy + ") as keyname,sum(clicks) as clicks,sum(cost) as cost,sum(imps) as imps" + filterKeys + " from " + costTable + " a where accountid=" + accountid + fitlerStr + " group by " + groupStr + ")  x " + lefStr + "   (select periodid,keyname,entrances,visits,pageviews,timeonsite,bounces,visitors,newvisits,goalStartsAll,goalCompletionsAll" + gaWhere + ",goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions from " + gaTable + " where periodid=" + periodid + ")  y    on x.keyname=y.keyname ";
                // A keyword name can occur in several campaigns, so keywords also have to match on
                // campaign. This condition must be appended before the search WHERE below, because
                // it belongs to the ON clause.
                if (objtype == TKObjType.Keyword)
                {
                    sql += " and x.campaignname=y.campaign";
                }
            }

            //如果有级带高级搜索条件
            if (keyArr != null && keyArr.Length > 0)
            {
                // Search mode 1 is an exact match and mode 2 a substring match; both use only the
                // first term, trimmed. Mode 3 matches any of the terms, which are not trimmed. Any
                // other mode adds no WHERE.
                if (someType == 1)
                {
                    sql = sql + " where x.keyname='" + EscapeSql(keyArr[0].Trim()) + "'";
                }
                else if (someType == 2)
                {
                    sql = sql + " where x.keyname like '%" + EscapeSql(keyArr[0].Trim()) + "%'";
                }
                else if (someType == 3)
                {
                    // The WHERE lands in sql itself, so the page query, the count and the totals
                    // all apply the same search.
                    sql = sql + " where x.keyname in('" + string.Join("','", keyArr.Select(EscapeSql)) + "')";
                }
            }

            // Only the 降序 value sorts descending; every other sort type sorts ascending.
            string sort = sortType == SEMSortType.降序 ? "desc" : "asc";
            // The sort column falls back to the name. The two ratio fields that have empty cases,
            // and any value not listed, therefore sort by name.
            string str = "x.keyname";
            switch (sortField)
            {
                case SEMSortFeild.展示次数:
                    str = "imps";
                    break;
                case SEMSortFeild.总费用:
                    str = "cost";
                    break;
                case SEMSortFeild.点击次数:
                    str = "clicks";
                    break;
                case SEMSortFeild.访问数:
                    str = "visits";
                    break;
                case SEMSortFeild.每次访问页数:
                    str = "pageav";
                    break;
                case SEMSortFeild.平均网站停留时间:
                    str = "timeav";
                    break;
                case SEMSortFeild.新访问次数百分比:
                    str = "newvisitrate";
                    break;
                case SEMSortFeild.跳出率:
                    str = "bouncerate";
                    break;
                case SEMSortFeild.点击率:
                    break;
                case SEMSortFeild.平均每次点击费用:
                    break;
            }

            // pageIndex is 1-based: pageIndex 3 with pageSize 20 gives "limit 40,20", which skips
            // 40 rows. A pageIndex of 0 gives a negative offset.
            string dataSql = gaSql + sql + " order by " + str + " " + sort + " limit " + (pageIndex - 1) * pageSize + "," + pageSize;
            // The count wraps the same FROM/WHERE in a derived table, so it counts joined rows
            // with the search applied and without paging.
            string countSql = "select count(*)  from(select x.cost " + sql + ") tabletemp";
            string goalsql = "select number,name from t_ga_goal where periodid=" + periodid + " order by number";
            // The totals get no ORDER BY or LIMIT, so they cover every matching row, not only the
            // current page.
            sqlsum = sqlsum + sql;
            return GetDataMySQL.GetDataSet(dataSql, countSql, goalsql, sqlsum);
        }

        /// <summary>
        /// Returns cost, clicks and impressions per day. For any timeType other than daily, it
        /// returns them summed into week or month buckets instead.
        /// </summary>
        public static DataSet GetDailyData(TKObjType objtype, int accountid, long planid, long unitid, DateTime sdate, DateTime edate, SEMTimeType timeType)
        {
            string costtable = DBgetTableName.GetCostTable(accountid, objtype);
            string sql;
            // Plan and account tables store clicks as clks, so that column is aliased to clicks.
            // This lets both branches, and the bucketing code below, read a clicks column.
            if (objtype == TKObjType.Plan || objtype == TKObjType.Account)
            {
                sql = "select dt,clks as clicks,cost,imps,cpc,ctr from " + costtable + " where dt >='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' and accountid=" + accountid;
                if (planid > 0) sql += " and planrealid=" + planid;
                sql += " order by dt";
            }
            else
            {
                sql = "select dt,clicks,cost,imps,cpc,ctr from " + costtable + " where dt >='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' and accountid=" + accountid;
                if (planid > 0) sql += " and planrealid=" + planid;
                // For ad groups keyid holds the unit id, while the other levels keep it in
                // unitrealid.
                if (unitid > 0) sql += (objtype == TKObjType.Unit ? " and keyid=" : " and unitrealid=") + unitid;
                sql += " order by dt";
            }
            // The daily result is returned as the query gives it, even when it has no rows. Only
            // the bucketed path returns null for an empty result.
            if (timeType == SEMTimeType.daily)
            {
                return GetDataMySQL.GetDataSet(sql);
            }
            else
            {
                //按月或按周统计
                DataSet ds_1 = GetDataMySQL.GetDataSet(sql);
                if (ds_1.Tables[0].Rows.Count == 0) return null;

                double clicks, cost, imps;
                DateTime dt;
                //趋势图排序按key值排列的，这里用字典
                var dic_0 = new System.Collections.Generic.Dictionary<int, DB.Lib.SEMEffDataModle>();
                foreach (DataRow dr in ds_1.Tables[0].Rows)
                {
                    clicks = Convert.ToDouble(dr["clicks"]);
                    cost = Convert.ToDouble(dr["cost"]);
                    imps = Convert.ToDouble(dr["imps"]);
                    dt = Convert.ToDateTime(dr["dt"]);
                    int y;
                    // Each bucket's key is a week number from DateTimeInfo.WeekOfYear or
                    // year*100+month. For example, a row in month 7 of year Y gets key Y*100+7.
                    if (timeType == SEMTimeType.weekly)
                    {
                        y = DateTimeInfo.WeekOfYear(dt);
                    }
                    else
                    {
                        y = dt.Year * 100 + dt.Month;
                    }
                    // Rows that fall into the same bucket add their clicks, cost and impressions
                    // together. The ratios are computed once per bucket afterwards, not averaged
                    // over days.
                    if (dic_0.ContainsKey(y))
                    {
                        dic_0[y].clicks += clicks;
                        dic_0[y].cost += cost;
                        dic_0[y].imps += imps;
                    }
                    else
                    {
                        DB.Lib.SEMEffDataModle model = new DB.Lib.SEMEffDataModle() { clicks = clicks, cost = cost, imps = imps };
                        dic_0.Add(y, model);
                    }
                }
                var ds_2 = new DataSet();
                // Columns added by name only are string columns, so the numbers below are stored
                // as text. The first column is named keyid but carries the week number or month.
                var dt_0 = new DataTable();
                dt_0.Columns.Add("keyid");
                dt_0.Columns.Add("clicks");
                dt_0.Columns.Add("cost");
                dt_0.Columns.Add("imps");
                dt_0.Columns.Add("ctr");
                dt_0.Columns.Add("cpc");

                foreach (var item in dic_0)
                {
                    var tempModel = item.Value;
                    // The ratios come from the bucket totals: cost 12 over 4 clicks gives cpc 3,
                    // and 5 clicks over 200 impressions gives ctr 5/200*100 = 2.5. A zero divisor
                    // yields 0.
                    item.Value.cpc = tempModel.clicks == 0 ? 0 : tempModel.cost / tempModel.clicks;
                    item.Value.ctr = tempModel.imps == 0 ? 0 : tempModel.clicks / tempModel.imps * 100;
                    item.Value.pos = tempModel.imps == 0 ? 0 : tempModel.pos / tempModel.imps;
                    DataRow dr = dt_0.NewRow();
                    // Months are written as key % 100, so key Y*100+7 is shown as 7. Buckets for
                    // the same month in different years stay separate rows but carry the same
                    // label.
                    dr[0] = timeType == SEMTimeType.weekly ? item.Key : item.Key % 100;
                    dr[1] = item.Value.clicks;
                    dr[2] = item.Value.cost;
                    dr[3] = item.Value.imps;
                    dr[4] = item.Value.ctr;
                    dr[5] = item.Value.cpc;
                    dt_0.Rows.Add(dr);
                }
                ds_2.Tables.Add(dt_0);
                return ds_2;
            }
        }

        /// <summary>
        /// Returns one row per keyword per day, with plan, group and keyword names and keyword
        /// settings fetched by correlated subqueries on the keyword's account. The rows can be
        /// narrowed by plan, unit and a keyword-text filter.
        /// </summary>
        public static DataSet GetKeyDailiData(int accountid, long planid, long unitid, DateTime sdate, DateTime edate,int filterType,string filterKeys)
        {
            string costtable = DBgetTableName.GetCostTable(accountid, TKObjType.Keyword);
            string sql = "select (select aname from t_campaign where accountid=a.accountid and realid=a.planrealid) as planname,(select aname from t_group where accountid=a.accountid and realid=a.unitrealid ) as unitname,(select aname from t_keyword b where b.accountid=a.accountid and b.realid=a.keyid) as keyword,(select url from t_keyword b where b.accountid=a.accountid and b.realid=a.keyid) as url,(select price from t_keyword b where b.accountid=a.accountid and b.realid=a.keyid) as price,(select matchtype from t_keyword b where b.accountid=a.accountid and b.realid=a.keyid) as matchtype,(select qscore from t_keyword b where b.accountid=a.accountid and b.realid=a.keyid) as qscore,dt,imps,clicks,ctr,cpc,cost from " + costtable + " a where accountid=" + accountid + " and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "'";
            if (planid > 0) sql += " and planrealid=" + planid;
            if (unitid > 0) sql += " and unitrealid=" + unitid;
            // filterType 1 matches the trimmed text exactly and 2 matches it as a substring. 3
            // splits it on "$$" into a list of exact names, and other values add no filter.
            if (!string.IsNullOrEmpty(filterKeys))
            {
                if(filterType==1){
                    sql = sql + " and keyid in(select realid from t_keyword where aname='" + EscapeSql(filterKeys.Trim()) + "' and accountid=" + accountid + ")";
                }
                else if(filterType==2){
                    sql = sql + " and keyid in(select realid from t_keyword where aname like '%" + EscapeSql(filterKeys.Trim()) + "%' and accountid=" + accountid + ")";
                }
                else if (filterType == 3)
                {
                    // Empty pieces are dropped, so "a$$b$$" gives two names. If nothing remains,
                    // no keyword filter is added.
                    string[] keyArr = filterKeys.Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
                    if (keyArr.Length > 0)
                    {
                        sql = sql + " and keyid in(select realid from t_keyword where aname in('" + string.Join("','", keyArr.Select(EscapeSql)) + "') and accountid=" + accountid + ")";
                    }
                }
            }
            sql += " order by dt";
            return GetDataMySQL.GetDataSet(sql);
        }
        //左上角汇总（总费用，总点击，总展现）
        public static DataSet GetCudataSummary(int[] accountids, DateTime sdate, DateTime edate)
        {
            // The table name is resolved from the first account only, and the same table is
            // queried for all of them. An empty array throws before any query runs.
            string costtable = DBgetTableName.GetCostTable(accountids[0], TKObjType.Account);
            string sql = "select accountid,sum(cost) as cost,sum(clks) as clicks,sum(imps) as imps from " + costtable + " where accountid in(" + string.Join(",", IntArrayToStringArray.ConvertTo(accountids)) + ") and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' group by accountid";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        //推广计划表格下费用统计
        public static DataSet GetCudataPlans(string plyid, DateTime sdate, DateTime edate)
        {
            // Account 0 is passed because only the table name is needed here; the rows are
            // selected by plan id instead. Totals are grouped per account, so plans from one
            // account are summed together.
            string costtable = DBgetTableName.GetCostTable(0, TKObjType.Plan);
            // ToIdList throws on malformed ids before the query is sent.
            string sql = "select accountid,sum(cost) as cost,sum(clks) as clicks,sum(imps) as imps from " + costtable + " where planrealid in(" + ToIdList(plyid) + ") and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' group by accountid";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        //折线图数据
        public static DataSet GetCudataLine(int[] accountids, DateTime sdate, DateTime edate, SEMTimeType timeType)
        {
            // Fetches one row per account per day, ordered by account and then by date.
            string costtable = DBgetTableName.GetCostTable(accountids[0], TKObjType.Account);
            string sql = "select accountid,dt,sum(cost) as cost,sum(clks) as clicks,sum(imps) as imps from " + costtable + " where accountid in(" + string.Join(",", IntArrayToStringArray.ConvertTo(accountids)) + ") and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' group by accountid,dt order by accountid,dt";
            DataSet ds_1 = DB.Common.GetDataMySQL.GetDataSet(sql);
            if (ds_1.Tables[0].Rows.Count == 0) return null;
            double clicks, cost, imps, cpc;
            DateTime dt;
            //趋势图排序按key值排列的，这里用字典
            var dic_0 = new System.Collections.Generic.Dictionary<int, DB.Lib.SEMEffDataModle>();
            // In daily mode the rows are returned as they are, after adding a cost-per-click text
            // column computed for each row.
            if (timeType == SEMTimeType.daily)
            {
                ds_1.Tables[0].Columns.Add("cpc", typeof(string));
            }
            foreach (DataRow dr in ds_1.Tables[0].Rows)
            {
                clicks = Convert.ToDouble(dr["clicks"]);
                cost = Convert.ToDouble(dr["cost"]);
                imps = Convert.ToDouble(dr["imps"]);
                dt = Convert.ToDateTime(dr["dt"]);
                if (timeType == SEMTimeType.daily) //无需换算直接返回
                {
                    // For example, a cost of 9 over 3 clicks gives "3", and 0 clicks gives "0".
                    cpc = clicks == 0 ? 0 : cost / clicks;
                    dr["cpc"] = cpc.ToString();
                }
                else//按月或按周统计
                {
                    int y;
                    if (timeType == SEMTimeType.weekly)
                    {
                        y = DateTimeInfo.WeekOfYear(dt);
                    }
                    else
                    {
                        y = dt.Year * 100 + dt.Month;
                    }
                    // The bucket key holds only the period, not the account. In weekly or monthly
                    // mode all accounts are therefore summed into one series.
                    if (dic_0.ContainsKey(y))
                    {
                        dic_0[y].clicks += clicks;
                        dic_0[y].cost += cost;
                        dic_0[y].imps += imps;
                    }
                    else
                    {
                        DB.Lib.SEMEffDataModle model = new DB.Lib.SEMEffDataModle() { clicks = clicks, cost = cost, imps = imps };
                        dic_0.Add(y, model);
                    }
                }
            }
            // Daily mode ends here. The steps below run only for weekly and monthly buckets, and
            // they build the same string-typed table layout as GetDailyData.
            if (timeType == SEMTimeType.daily) return ds_1;
            var ds_2 = new DataSet();
            var dt_0 = new DataTable();
            dt_0.Columns.Add("keyid");
            dt_0.Columns.Add("clicks");
            dt_0.Columns.Add("cost");
            dt_0.Columns.Add("imps");
            dt_0.Columns.Add("ctr");
            dt_0.Columns.Add("cpc");

            foreach (var item in dic_0)
            {
                var tempModel = item.Value;
                // Cost per click and click rate are computed from bucket totals, with 0 returned
                // when clicks or impressions are zero.
                item.Value.cpc = tempModel.clicks == 0 ? 0 : tempModel.cost / tempModel.clicks;
                item.Value.ctr = tempModel.imps == 0 ? 0 : tempModel.clicks / tempModel.imps * 100;
                item.Value.pos = tempModel.imps == 0 ? 0 : tempModel.pos / tempModel.imps;
                DataRow dr = dt_0.NewRow();
                // Weeks keep their number, while months drop the year through key % 100.
                dr[0] = timeType == SEMTimeType.weekly ? item.Key : item.Key % 100;
                dr[1] = item.Value.clicks;
                dr[2] = item.Value.cost;
                dr[3] = item.Value.imps;
                dr[4] = item.Value.ctr;
                dr[5] = item.Value.cpc;
                dt_0.Rows.Add(dr);
            }
            ds_2.Tables.Add(dt_0);
            return ds_2;
        }
        /// <summary>
        /// Returns cost, clicks and impressions per plan within the date range, grouped by plan id
        /// and name.
        /// </summary>
        public static DataSet GetPlanData(int accountid, DateTime sdate, DateTime edate)
        {
            string costTable = DBgetTableName.GetCostTable(accountid, TKObjType.Plan);
            string sql = "select planrealid,planname,sum(cost) as cost,sum(clks) as clicks,sum(imps) as imps from " + costTable + " where accountid=" + accountid + " and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' group by planrealid,planname";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        /// <summary>
        /// Returns totals per unit. At this level the unit id is in keyid, and planrealid narrows
        /// the rows only when it is positive.
        /// </summary>
        public static DataSet GetUnitData(int accountid, long planrealid, DateTime sdate, DateTime edate)
        {
            string sql = "";
            if (planrealid > 0) sql += " and planrealid =" + planrealid;
            string costTable = DBgetTableName.GetCostTable(accountid, TKObjType.Unit);
            // The plan condition is placed between the account and date conditions, so it narrows
            // the rows only when it is non-empty.
            string sql_1 = "select keyid,keyname,sum(cost) as cost,sum(clicks) as clicks,sum(imps) as imps from " + costTable + " a where accountid=" + accountid + sql + " and dt>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and dt<='" + DateTimeInfo.ToMySQLDateString(edate) + "' group by keyid";
            return DB.Common.GetDataMySQL.GetDataSet(sql_1);
        }

        /// <summary>
        /// Returns the 100 costliest keywords for the date range, queried through DataDB.GetData on
        /// the connection given by ConnectionStr.GetPath().
        /// </summary>
        public static DataSet Getkeyworddata(int accountid, DateTime sdate, DateTime edate)
        {

            string costtable = DBgetTableName.GetCostTable(accountid, DB.Lib.TKObjType.Keyword);
            string start = DateTimeInfo.ToMySQLDateString(sdate);
            string end = DateTimeInfo.ToMySQLDateString(edate);
            // The dates are compared with SQLite's strftime using the localtime modifier, so dt is
            // converted to local time before it is compared as a yyyy-MM-dd string.
            string sql = "select keyid,keyname ,sum(cost) as cost,sum(clicks) as clicks,sum(imps) as imps from " + costtable + " a where accountid=" + accountid + "  and strftime('%Y-%m-%d',dt,'localtime')>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + DateTimeInfo.ToMySQLDateString(edate) + "' group by keyid order by cost desc limit 100";
            return DataDB.GetData.GetDataSet(sql, ConnectionStr.GetPath());
        }


        /// <summary>
        /// Returns the top 10 keywords with a per-keyword cost per click that is 0 when clicks are
        /// zero, sorted by a caller-supplied expression.
        /// </summary>
        public static DataSet Getkeyworddata(int accountid, DateTime sdate, DateTime edate, string filer)
        {

            string costtable = DBgetTableName.GetCostTable(accountid, DB.Lib.TKObjType.Keyword);

            // The sort text is appended only after CheckOrderBy accepts it. An invalid expression
            // throws ArgumentException, and no query runs.
            string sql = "select keyid,keyname,sum(cost) as cost,sum(clicks) as clicks,sum(imps) as imps,case when sum(clicks)=0 then 0 else sum(cost)/sum(clicks) end as cpc,sum(imps) as imps from " + costtable + " a where accountid=" + accountid + "  and strftime('%Y-%m-%d',dt,'localtime')>='" + DateTimeInfo.ToMySQLDateString(sdate) + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + DateTimeInfo.ToMySQLDateString(edate) + "'  group by  keyid order by " + CheckOrderBy(filer) + " limit 10";
            return DataDB.GetData.GetDataSet(sql, ConnectionStr.GetPath());
        }
    }
}
