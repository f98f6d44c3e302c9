/*
 * Reads and writes Google Analytics report data in MySQL by building SQL text through string
 * concatenation and running it through Common.GetDataMySQL. The t_ga_period table holds one row
 * per account, date range and optional search engine, with a download status. GetStatus and
 * GetDailyExists read that status; InsertPeriod, UpdatePeriod and DelPeriod change it, and
 * GetWhere2 adds the search-engine condition to those period queries. Most report readers filter
 * their own table with a periodid subquery from GetSQLofPeriodID, which matches only exact dates
 * and a null search engine. The Format helpers turn the returned numbers into display strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DB.BU.ga
{
    public static class DBGAdata
    {
        #region 根据id获取GA名称
        /// <summary>
        /// 根据id获取GA名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetGAName(int id)
        {
            // Stays empty when no t_searchengine row has this id, so callers cannot tell a missing
            // row from an empty name.
            string strGAName = "";
            string sql = "select ganame from t_searchengine where id=" + id;
            DataSet ds = Common.GetDataMySQL.GetDataSet(sql);
            // Only the first row's first column is read, so if several rows share the id, the one
            // the database returns first wins.
            if (ds.Tables[0].Rows.Count > 0)
            {
                strGAName = ds.Tables[0].Rows[0][0].ToString();
            }
            return strGAName;
        }
        #endregion

        #region 取得GAGoal选项
        /// <summary>
        /// 取得GAGoal选项
        /// </summary>
        /// <returns></returns>
        public static List<AnalyticsGoalInfo> GetGAGoals(int accountid, DateTime sdate, DateTime edate)
        {
            // An empty list comes back when no period row without a search engine matches the
            // exact dates, or when that period has no goals.
            List<AnalyticsGoalInfo> list_Goals = new List<AnalyticsGoalInfo>();
            // number<=10 keeps only goals that can line up with the goal1Completions to
            // goal10Completions columns read by GetGoalSummary and GetGoalDayLine.
            string sql = "select number,name from t_ga_goal where number<=10 and periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            DataSet ds = Common.GetDataMySQL.GetDataSet(sql);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Goals are added in the order the database returns them, because the query has no
                // order by clause.
                list_Goals.Add(new AnalyticsGoalInfo(dr[0].ToString(), dr[1].ToString()));
            }
            return list_Goals;
        }
        #endregion

        #region 检查数据下载情况和状态
        /// <summary>
        /// 检查数据下载情况和状态
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="pobs">parc[0]:searchengineid</param>
        /// <returns></returns>
        public static Lib.SEMEffStatus GetStatus(int accountid, DateTime sdate, DateTime edate, params string[] pobs)
        {
            // Matches the exact start and end dates, then GetWhere2 appends either
            // searchengineid=N or searchengineid is null.
            string sql = "select status from t_ga_period where accountid=" + accountid + " and startdate='" + Common.DateTimeInfo.ToMySQLDateString(sdate) + "' and enddate='" + Common.DateTimeInfo.ToMySQLDateString(edate) + "'";
            sql = GetWhere2(sql, pobs);
            DataSet ds = Common.GetDataMySQL.GetDataSet(sql);
            // No matching period row means nothing has been recorded for this range, reported as
            // hasNot.
            if (ds.Tables[0].Rows.Count == 0)
                return Lib.SEMEffStatus.hasNot;
            else
                return (Lib.SEMEffStatus)Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }
        /// <summary>
        /// 检查数据下载情况和状态
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="id">自动编号</param>
        /// <param name="pobs">parc[0]:searchengineid</param>
        /// <returns></returns>
        public static Lib.SEMEffStatus GetStatus(int accountid, DateTime sdate, DateTime edate, out int id, params string[] pobs)
        {
            // The engine filter from pobs is added by GetWhere2, as in the other overload.
            string sql = "select id,status from t_ga_period where accountid=" + accountid + " and startdate='" + Common.DateTimeInfo.ToMySQLDateString(sdate) + "' and enddate='" + Common.DateTimeInfo.ToMySQLDateString(edate) + "'";
            sql = GetWhere2(sql, pobs);
            DataSet ds = Common.GetDataMySQL.GetDataSet(sql);
            // id stays 0 whenever the result is hasNot. That includes the case where rows exist
            // but none has one of the three statuses checked below.
            id = 0;
            Lib.SEMEffStatus status = Lib.SEMEffStatus.hasNot;
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Several rows can share the same account, dates and engine, because InsertPeriod
                // does no duplicate check. DataTable.Select filters them in memory by priority:
                // isok first, then isGoingOn, then failed. Example: rows with failed (id 5) and
                // isok (id 8) give isok with id 8.
                DataRow[] drs = ds.Tables[0].Select("status=" + (int)Lib.SEMEffStatus.isok);
                if (drs != null && drs.Length > 0)
                {
                    id = Convert.ToInt32(drs[0][0]);
                    status = Lib.SEMEffStatus.isok;
                    return status;
                }

                // Reached only when no row is isok. The id of the first isGoingOn row is handed
                // back so the caller can later pass it to UpdatePeriod or DelPeriod(int).
                drs = ds.Tables[0].Select("status=" + (int)Lib.SEMEffStatus.isGoingOn);
                if (drs != null && drs.Length > 0)
                {
                    id = Convert.ToInt32(drs[0][0]);
                    status = Lib.SEMEffStatus.isGoingOn;
                    return status;
                }

                // Lowest priority. A row whose status is any other integer is never selected, so
                // the method falls through to hasNot with id 0.
                drs = ds.Tables[0].Select("status=" + (int)Lib.SEMEffStatus.failed);
                if (drs != null && drs.Length > 0)
                {
                    id = Convert.ToInt32(drs[0][0]);
                    status = Lib.SEMEffStatus.failed;
                    return status;
                }

            }
            return status;
        }

        /// <summary>
        /// 检查日下载情况和状态
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="id">自动编号</param>
        /// <param name="pobs">parc[0]:searchengineid</param>
        /// <returns></returns>
        public static Lib.SEMEffStatus GetDailyExists(int accountid, DateTime sdate, DateTime edate, out int id,out bool isCompletelyMatch, params string[] pobs)
        {
            // Stays true when nothing is found, so callers should check the status before relying
            // on it.
            isCompletelyMatch = true;
            // Unlike GetStatus, this matches stored periods lying inside the requested range, not
            // only ones equal to it. Example: a request for day 1 to day 7 finds a stored row
            // covering day 3 to day 3.
            string sql = "select id,status,startdate,enddate from t_ga_period where accountid=" + accountid + " and startdate>='" + Common.DateTimeInfo.ToMySQLDateString(sdate) + "' and enddate<='" + Common.DateTimeInfo.ToMySQLDateString(edate) + "'";
            sql = GetWhere2(sql, pobs);
            DataSet ds = Common.GetDataMySQL.GetDataSet(sql);
            id = 0;
            Lib.SEMEffStatus status = Lib.SEMEffStatus.hasNot;
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The same isok, then isGoingOn, then failed priority as GetStatus. Within one
                // status, the first row the database returned is used.
                DataRow[] drs = ds.Tables[0].Select("status=" + (int)Lib.SEMEffStatus.isok);
                if (drs != null && drs.Length > 0)
                {
                    id = Convert.ToInt32(drs[0][0]);
                    status = Lib.SEMEffStatus.isok;
                    // True only when the chosen row's dates equal sdate and edate exactly.
                    // DateTime equality also compares the time of day. Example: a request for days
                    // 1 to 7 with a stored row for day 3 gives false, and a row for days 1 to 7
                    // gives true.
                    isCompletelyMatch = sdate==Convert.ToDateTime(drs[0][2]) && edate==Convert.ToDateTime(drs[0][3]);
                    return status;
                }

                // Reached only when no contained period is isok.
                drs = ds.Tables[0].Select("status=" + (int)Lib.SEMEffStatus.isGoingOn);
                if (drs != null && drs.Length > 0)
                {
                    id = Convert.ToInt32(drs[0][0]);
                    status = Lib.SEMEffStatus.isGoingOn;
                    isCompletelyMatch = sdate == Convert.ToDateTime(drs[0][2]) && edate == Convert.ToDateTime(drs[0][3]);
                    return status;
                }

                // Last status tried. Rows with other status values leave the result at hasNot, id
                // 0 and isCompletelyMatch true.
                drs = ds.Tables[0].Select("status=" + (int)Lib.SEMEffStatus.failed);
                if (drs != null && drs.Length > 0)
                {
                    id = Convert.ToInt32(drs[0][0]);
                    status = Lib.SEMEffStatus.failed;
                    isCompletelyMatch = sdate == Convert.ToDateTime(drs[0][2]) && edate == Convert.ToDateTime(drs[0][3]);
                    return status;
                }
            }
            return status;
        }

        /// <summary>
        /// 插入一个时间段
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="status"></param>
        /// <param name="pobs"></param>
        /// <returns></returns>
        public static bool InsertPeriod(int accountid, DateTime sdate, DateTime edate, Lib.SEMEffStatus status, params string[] pobs)
        {
            string searchengineid;
            int iSearchEngineID;
            // Only pobs[0] is used. When it is missing or not an integer, the literal null is
            // inserted, which matches the "searchengineid is null" branch of GetWhere2 and the
            // subquery of GetSQLofPeriodID.
            if (pobs.Length > 0 && int.TryParse(pobs[0], out iSearchEngineID))
                searchengineid = iSearchEngineID.ToString();
            else
                searchengineid = "null";
            // No existence check runs first, so calling this twice for the same account, range and
            // engine stores two rows. GetStatus then picks among them by status priority.
            string sql = "insert into t_ga_period(accountid,startdate,enddate,status,searchengineid) values(" + accountid + ",'" + Common.DateTimeInfo.ToMySQLDateString(sdate) + "','" + Common.DateTimeInfo.ToMySQLDateString(edate) + "'," + (int)status + "," + searchengineid + ")";
            // Returns true when at least one row was inserted.
            return Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 删除时间段根据时间条件
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="pobs"></param>
        /// <returns></returns>
        public static bool DelPeriod(int accountid, DateTime sdate, DateTime edate, params string[] pobs)
        {
            // Removes every row matching the account, the exact dates and the engine condition,
            // including duplicates. It returns false when none existed.
            string sql = "delete from t_ga_period where accountid=" + accountid + " and startdate='" + Common.DateTimeInfo.ToMySQLDateString(sdate) + "' and enddate='" + Common.DateTimeInfo.ToMySQLDateString(edate) + "'";
            sql = GetWhere2(sql, pobs);
            return Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 删除时间段根据主键ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DelPeriod(int id)
        {
            // Removes one row by primary key, such as the id handed out by GetStatus or
            // GetDailyExists.
            string sql = "delete from t_ga_period where id=" + id;
            return Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="id"></param>
        /// <param name="desStatus"></param>
        /// <returns></returns>
        public static bool UpdatePeriod(int id, Lib.SEMEffStatus desStatus)
        {
            // Changes only the status. The dates and engine are left as they are, and the result
            // is false when no row has this id.
            string sql = "update t_ga_period set status=" + (int)desStatus + " where id=" + id;
            return Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 通过accountid,sdate,edate取得查询时间段主键id的语句
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        private static string GetSQLofPeriodID(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns SQL text rather than running it, so each report query embeds it as an
            // in(...) subquery. The fixed "searchengineid is null" means report readers see only
            // periods inserted without an engine. If duplicate period rows exist, the report rows
            // of all of them come back together.
            return "select id from t_ga_period where accountid=" + accountid + " and startdate='" + Common.DateTimeInfo.ToMySQLDateString(sdate) + "' and enddate='" + Common.DateTimeInfo.ToMySQLDateString(edate) + "' and searchengineid is null";
        }

        /// <summary>
        /// 通过accountid获取Peirod表的id
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static string getAccountPeriodID(int accountid)
        {
            string sPeriodID = string.Empty;
            // Takes every period of the account, whatever its dates or engine.
            string sql = "Select id From t_ga_period Where accountid=" + accountid;
            DataSet ds = Common.GetDataMySQL.GetDataSet(sql);
            // A null dataset and an empty table both lead to the "0" branch.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // Joins the ids with commas and puts no comma after the last one. Example: ids 4,
                // 9 and 12 give "4,9,12".
                for (int i = 0; i < (ds.Tables[0].Rows.Count); i++)
                {
                    if (i < (ds.Tables[0].Rows.Count - 1))
                        sPeriodID = sPeriodID + ds.Tables[0].Rows[i][0] + ",";
                    else
                        sPeriodID = sPeriodID + ds.Tables[0].Rows[i][0];
                }
            }
            else
            {
                // Gives "0" when there are no rows, so the result is never an empty string.
                sPeriodID = "0";
            }
            return sPeriodID;
        }
        #endregion

        #region 摘要
        /// <summary>
        /// 摘要
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>visits,pageviews,timeonsite,bounces,entrances,newvisits,visitors</returns>
        public static DataSet GetSummary(int accountid, DateTime sdate, DateTime edate)
        {
            // One row comes back per matching period row, with no aggregation, so duplicate
            // periods give more than one summary row.
            string sql = "select visits,pageviews,timeonsite,bounces,entrances,newvisits,visitors from t_ga_summary where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--地图overlay
        /// <summary>
        /// overlay
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetMap(int accountid, DateTime sdate, DateTime edate)
        {
            // The rows are returned unsorted, one per keyname stored for the period.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_map where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--所有访问量
        /// <summary>
        /// 所有访问量
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="strCountry"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>medium,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetMap_Region(int accountid, string strCountry, DateTime sdate, DateTime edate)
        {
            // Backslashes are doubled before quotes get a backslash prefix. The other order would
            // double the backslash just added and leave the quote bare. Example: Cote d'Ivoire
            // becomes Cote d\'Ivoire. A null strCountry throws NullReferenceException.
            string sql = "select medium,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_map_region where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and source='" + strCountry.Replace(@"\", @"\\").Replace("'", @"\'") + "'";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--新老
        /// <summary>
        /// 新老访问者
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetNewVistor(int accountid, DateTime sdate, DateTime edate)
        {
            // The same columns and periodid filter as GetMap, read from the new-visitor table.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_newvisitor where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--语言
        /// <summary>
        /// 语言访问者
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetLanguage(int accountid, DateTime sdate, DateTime edate)
        {
            // The same layout as GetNewVistor, read from the language table.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_language where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--访问频率和时间（每天）
        /// <summary>
        /// 访问频率和时间（每天）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits,visitors</returns>
        public static DataSet GetDayLine(int accountid, DateTime sdate, DateTime edate)
        {
            // There is no order by clause, so day rows come back in database order. Callers that
            // chart them must sort by keyname themselves.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits,visitors from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 访问频率和时间（每天:访问量）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits</returns>
        public static DataSet GetDayLine_visits(int accountid, DateTime sdate, DateTime edate)
        {
            // Like the other GetDayLine_ variants, this returns raw columns of t_ga_dayline for
            // one metric, paired with keyname.
            string sql = "select keyname,visits from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 访问频率和时间（每天:独立访问量）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visitors</returns>
        public static DataSet GetDayLine_visitors(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns visitors, which GetDayLine also carries but GetDayLine_visits does not.
            string sql = "select keyname,visitors from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 访问频率和时间（每天:浏览量）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,pageviews</returns>
        public static DataSet GetDayLine_Pageviews(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns keyname and pageviews per day from the same period rows.
            string sql = "select keyname,pageviews from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 访问频率和时间（每天:平均浏览页数）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,pageviews,visits</returns>
        public static DataSet GetDayLine_AvgPV(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns the numerator and denominator rather than a ratio, so average pages per
            // visit is computed by the caller as pageviews divided by visits. visits may be zero.
            string sql = "select keyname,pageviews,visits from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 访问频率和时间（每天:用户在网站花费的平均时间）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,timeonsite,visits</returns>
        public static DataSet GetDayLine_Time(int accountid, DateTime sdate, DateTime edate)
        {
            // As with GetDayLine_AvgPV, average time is left to the caller as timeonsite divided
            // by visits.
            string sql = "select keyname,timeonsite,visits from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 访问频率和时间（每天:跳出率）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,bounces,entrances</returns>
        public static DataSet GetDayLine_Bouncerate(int accountid, DateTime sdate, DateTime edate)
        {
            // The bounce rate is left to the caller as bounces divided by entrances. Example: 30
            // bounces over 120 entrances is 0.25, which FormatPercent can display.
            string sql = "select keyname,bounces,entrances from t_ga_dayline where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 每日目标
        /// </summary>
        /// <param name="periodid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        public static DataSet GetDailyGoalData(int periodid, DateTime sdate, DateTime edate)
        {
            // Takes a period id directly instead of the GetSQLofPeriodID subquery, so no engine or
            // date-equality filter applies to it. The goal names come back ordered by number, with
            // duplicates removed.
            string sql = "select distinct number,name from t_ga_goal where periodid=" + periodid + " order by number";
            // keyname is cast to an unsigned number and compared with sdate and edate written as
            // yyyyMMdd integers. Only day keys in that eight-digit form fall inside the range, and
            // the ordering below uses the same cast so days sort numerically.
            string sql1 = "select distinct keyname, goal1Completions, goal2Completions,goal3Completions, goal4Completions, goal5Completions, goal6Completions, goal7Completions, goal8Completions, goal9Completions,goal10Completions FROM t_ga_goal_dayline where periodid=" + periodid + " and CAST(keyname as  UNSIGNED) >= " + sdate.ToString("yyyyMMdd") + "  and CAST(keyname as  UNSIGNED)<=" + edate.ToString("yyyyMMdd");
            sql1 += "   order by CAST(keyname as  UNSIGNED)";

            // The daily rows query goes first and the goal-name query second, like the other
            // two-query calls here, which put the main rows before the extra query.
            return Common.GetDataMySQL.GetDataSet(sql1, sql);
        }
        #endregion

        #region 访问者--忠诚度
        /// <summary>
        /// 访问者--忠诚度
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits</returns>
        public static DataSet GetLoyalty(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns keyname and visits per loyalty bucket, with no ordering.
            string sql = "select keyname,visits from t_ga_Loyalty where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--最近访问时间
        /// <summary>
        /// 访问者--最近访问时间
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits</returns>
        public static DataSet GetRecency(int accountid, DateTime sdate, DateTime edate)
        {
            // The same shape as GetLoyalty, read from the recency table.
            string sql = "select keyname,visits from t_ga_Recency where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--访问时长
        /// <summary>
        /// 访问者--访问时长
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits</returns>
        public static DataSet GetVisitLength(int accountid, DateTime sdate, DateTime edate)
        {
            // The same shape as GetLoyalty, read from the visit-length table.
            string sql = "select keyname,visits from t_ga_VisitLength where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 访问者--访问深度
        /// <summary>
        /// 访问者--访问深度
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits</returns>
        public static DataSet GetVisitDepth(int accountid, DateTime sdate, DateTime edate)
        {
            // The same shape as GetLoyalty, read from the visit-depth table.
            string sql = "select keyname,visits from t_ga_VisitDepth where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 来源--来源摘要
        /// <summary>
        /// 来源--来源摘要
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits</returns>
        public static DataSet GetSource_Summary(int accountid, DateTime sdate, DateTime edate)
        {
            // Builds three labelled rows with UNION. The first is direct traffic (source (direct),
            // medium (none)), whose visits are taken as stored, not summed. If there is no direct
            // row, that label is missing from the result.
            string sql = "select '直接流量' as keyname,visits from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and source='(direct)' and medium='(none)'";
            // The second row sums visits over referral rows. sum over no rows still yields one row
            // with a null visits value.
            sql += " union select '引荐流量' as keyname,sum(visits) from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and medium='referral'";
            // Every row that is neither direct nor referral counts as search, including non-direct
            // rows whose medium is (none). UNION without ALL drops exact duplicate rows, but the
            // labels keep these three apart.
            sql += " union select '搜索流量' as keyname,sum(visits) from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and source<>'(direct)' and medium<>'referral'";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 来源--直接流量
        /// <summary>
        /// 来源--直接流量
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetSource_Direct(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns the direct rows only, without summing, so duplicate periods give more than
            // one row.
            string sql = "select visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and source='(direct)' and medium='(none)'";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 来源--引荐（包含分页）
        /// <summary>
        /// 来源--引荐（包含分页）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="iPage"></param>
        /// <param name="iPageSize"></param>
        /// <returns>source,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetSource_Referral(int accountid, DateTime sdate, DateTime edate, int iPage, int iPageSize)
        {
            // iPage is 1-based and must be at least 1, because the offset is (iPage-1)*iPageSize.
            // Example: iPage 3 with size 50 gives "limit 100,50", which is rows 101 to 150.
            string sql = "select source,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and medium='referral' order by visits desc";
            sql += " limit " + ((iPage - 1) * iPageSize).ToString() + "," + iPageSize.ToString();
            // The totals query has no limit. It gives the total row count for the pager and the
            // total visits over all pages, for example to compute each row's share.
            string sql1 = "select count(*),sum(visits) from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and medium='referral'";
            return Common.GetDataMySQL.GetDataSet(sql, sql1);
        }
        #endregion

        #region 来源--搜索来源（包含分页）
        /// <summary>
        /// 来源--搜索来源（包含分页）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="iPage"></param>
        /// <param name="iPageSize"></param>
        /// <returns></returns>
        public static DataSet GetSource_SE(int accountid, DateTime sdate, DateTime edate, int iPage, int iPageSize)
        {
            // Groups the rows by source and orders them by column 2, the summed visits,
            // descending. The paging offset works as in GetSource_Referral.
            string sql = "select source,sum(visits),sum(pageviews),sum(timeonsite),sum(bounces),sum(entrances),sum(newvisits) from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and source<>'(direct)' and medium<>'referral' group by source order by 2 desc";
            sql += " limit " + ((iPage - 1) * iPageSize).ToString() + "," + iPageSize.ToString();
            // count(distinct source) equals the number of groups above, so the page count matches
            // the grouped rows.
            string sql1 = "select count(distinct source),sum(visits) from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") and source<>'(direct)' and medium<>'referral'";
            return Common.GetDataMySQL.GetDataSet(sql, sql1);
        }
        #endregion

        #region 来源--所有来源（包含分页）
        /// <summary>
        /// 来源--所有来源（包含分页）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="iPage"></param>
        /// <param name="iPageSize"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits,source,medium</returns>
        public static DataSet GetSource_All(int accountid, DateTime sdate, DateTime edate, int iPage, int iPageSize)
        {
            // The constant 'alreno' fills the keyname position so the column layout matches the
            // other source reports. The real labels are in source and medium.
            string sql = "select 'alreno',visits,pageviews,timeonsite,bounces,entrances,newvisits,source,medium from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            // Orders by visits descending before paging, so page 1 holds the largest rows.
            sql += "  order by visits desc";
            // The offset is computed from iPage and iPageSize as in GetSource_Referral.
            sql += " limit " + ((iPage - 1) * iPageSize).ToString() + "," + iPageSize.ToString();
            // Totals cover every source row of the period, regardless of medium.
            string sql1 = "select count(*),sum(visits) from t_ga_source where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql, sql1);
        }
        #endregion

        #region 来源--关键词（包含分页）
        /// <summary>
        /// 来源--关键词（包含分页）
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="iPage"></param>
        /// <param name="iPageSize"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetSource_Keyword(int accountid, DateTime sdate, DateTime edate, int iPage, int iPageSize)
        {
            // Keyword rows are ordered by visits descending and then paged the same way as
            // GetSource_Referral.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_source_keyword where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") order by visits desc";
            sql += " limit " + ((iPage - 1) * iPageSize).ToString() + "," + iPageSize.ToString();
            // Gives the unpaged count and visit total that the pager needs.
            string sql1 = "select count(*),sum(visits) from t_ga_source_keyword where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql, sql1);
        }
        #endregion

        #region 来源--系列
        /// <summary>
        /// 来源--系列
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetSource_Campaign(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns every campaign row unsorted and unpaged.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_source_campaign where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 来源--流量来源组
        /// <summary>
        /// 来源--流量来源组
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits</returns>
        public static DataSet GetSource_Group(int accountid, DateTime sdate, DateTime edate)
        {
            // Returns every ad-group row unsorted and unpaged.
            string sql = "select keyname,visits,pageviews,timeonsite,bounces,entrances,newvisits from t_ga_source_adgroup where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 网站内容--网页
        /// <summary>
        /// 网站内容--网页
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonpage,bounces,exits</returns>
        public static DataSet GetContentPage(int accountid, DateTime sdate, DateTime edate)
        {
            // Orders by pageviews descending and applies no paging, so all page rows come back.
            string sql = "select keyname,visits,pageviews,timeonpage,bounces,exits from t_ga_content_page where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") order by pageviews desc";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 网站内容--标题
        /// <summary>
        /// 网站内容--标题
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,visits,pageviews,timeonpage,bounces,entrances,newvisits</returns>
        public static DataSet GetContentTitle(int accountid, DateTime sdate, DateTime edate)
        {
            // The same ordering as GetContentPage, with entrances and newvisits in place of exits.
            string sql = "select keyname,visits,pageviews,timeonpage,bounces,entrances,newvisits from t_ga_content_title where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") order by pageviews desc";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 网站内容--到达网页
        /// <summary>
        /// 网站内容--到达网页
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,bounces,entrances</returns>
        public static DataSet GetContentLanding(int accountid, DateTime sdate, DateTime edate)
        {
            // Ordered by entrances descending. The bounce rate of a landing page is bounces
            // divided by entrances.
            string sql = "select keyname,bounces,entrances from t_ga_content_landing where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") order by entrances desc";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 网站内容--退出网页
        /// <summary>
        /// 网站内容--退出网页
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>keyname,pageviews,exits</returns>
        public static DataSet GetContentExit(int accountid, DateTime sdate, DateTime edate)
        {
            // Ordered by exits descending. The exit rate is exits divided by pageviews.
            string sql = "select keyname,pageviews,exits from t_ga_content_exit where periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ") order by exits desc";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 转化--目标总览
        /// <summary>
        /// 转化--目标总览
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>指定列</returns>
        public static DataSet GetGoalSummary(int accountid, DateTime sdate, DateTime edate)
        {
            // The inner join on periodid means a period without a goal-summary row, or without a
            // summary row, returns nothing.
            string sql = "select a.visits,goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions,goalCompletionsAll  from t_ga_summary a,t_ga_goal_summary b where a.periodid=b.periodid and a.periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 转化--目标完成--表格
        /// <summary>
        /// 转化--目标完成--表格
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns>指定列</returns>
        public static DataSet GetGoalDayLine(int accountid, DateTime sdate, DateTime edate)
        {
            // Joined on both periodid and keyname, so a day present in only one of the two tables
            // is dropped.
            string sql = "select a.keyname,a.visits,goal1Completions,goal2Completions,goal3Completions,goal4Completions,goal5Completions,goal6Completions,goal7Completions,goal8Completions,goal9Completions,goal10Completions,goalCompletionsAll  from t_ga_dayline a,t_ga_goal_dayline b where a.periodid=b.periodid and a.keyname=b.keyname and a.periodid in(" + GetSQLofPeriodID(accountid, sdate, edate) + ")";
            return Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 格式函数
        /// <summary>
        /// 格式化整型，添加千分位逗号
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static string FormatInt(int i)
        {
            // N0 groups thousands with the current culture's separator and shows no decimals.
            // Example: 1234567 becomes 1,234,567 under a comma-grouping culture.
            return i.ToString("N0");
        }

        /// <summary>
        /// 格式化带小数点的浮点数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatFloat(float f)
        {
            // "F" uses the culture's default number of decimal digits, two in the invariant
            // culture. Example: 3.14159f becomes 3.14.
            return f.ToString("F");
        }

        /// <summary>
        /// 格式化带小数点的浮点数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatFloat(double f)
        {
            // The same format as the float overload. A double keeps more precision before
            // rounding.
            return f.ToString("F");
        }

        /// <summary>
        /// 格式化百分比
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatPercent(float f)
        {
            // "P" multiplies by 100 and adds the culture's percent sign. Example: 0.256 becomes
            // 25.60 followed by the percent sign.
            return f.ToString("P");
        }

        /// <summary>
        /// 格式化百分比
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatPercent(double f)
        {
            // The same percent format as the float overload, for double values.
            return f.ToString("P");
        }

        ///<summary>
        ///以（秒）为计时单位的时间转换为xx小时:xx分钟:xx秒
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static string FormatHMS(int i)
        {
            // Integer division splits seconds into hours, minutes and seconds. Example: 3725 gives
            // h=1 and m1=125, so m=2 and s=5, shown as 01:02:05. Hours are not capped, so 90000
            // gives 25:00:00. A negative input gives negative parts, so -65 becomes 00:-01:-05.
            int h = i / 3600;
            int m1 = i % 3600;
            int m = m1 / 60;
            int s = m1 % 60;
            return h.ToString("D2") + ":" + m.ToString("D2") + ":" + s.ToString("D2");
        }
        #endregion

        /// <summary>
        /// 一页大小
        /// </summary>
        public static int m_iPageSize = 50;

        /// <summary>
        /// 给查询语句添加searchengineid的条件
        /// </summary>
        /// <param name="str"></param>
        /// <param name="pobs"></param>
        /// <returns></returns>
        public static string GetWhere2(string str,params string[] pobs)
        {
            string sql;
            int iSearchEngineID;
            // Only pobs[0] is examined. A missing, empty or non-numeric value falls back to
            // "searchengineid is null". A numeric value is parsed and written back, so "007"
            // becomes searchengineid=7. str must already contain a where clause, because " and" is
            // appended directly.
            if (pobs.Length > 0 && !string.IsNullOrEmpty(pobs[0]) && pobs[0].Length > 0 && int.TryParse(pobs[0], out iSearchEngineID))
                sql = str + " and searchengineid=" + iSearchEngineID;
            else
                sql = str + " and searchengineid is null";
            return sql;
        }     
    }

    
}
