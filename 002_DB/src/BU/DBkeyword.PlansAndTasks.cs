/*
 * Static data-access helpers that build SQL text and return DataSets, counts or flags.
 * Price-change history is read from monthly tables in the SQLite history store. Campaigns, groups,
 * keywords, adjustment roles and tasks are read from MySQL, and task rows are written there too.
 * String arguments placed into SQL text are first escaped with the helper matching the target
 * engine, while numbers are concatenated directly and task writes use named parameter lists. No
 * state is shared between calls, but the counting helpers chain: GetKeyCnt produces cntAll and
 * cntTF, which GetCntAccountNotTF and GetCntTagNotTF take as inputs and subtract further counts
 * from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DB.Lib;

namespace DB.BU
{
    public static partial class DBkeyword
    {
        /// <summary>
        /// Escapes text for a single-quoted SQLite literal by doubling each quote, so O'Neil
        /// becomes O''Neil; null is returned unchanged.
        /// </summary>
        private static string EscapeSqlite(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// MySQL treats backslash as an escape character inside string literals by default, so
        /// backslashes are doubled before quotes are doubled. For example a\'b becomes a\\''b,
        /// which MySQL reads back as the literal a\'b. Null is returned unchanged.
        /// </summary>
        private static string EscapeMySql(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Builds one shared WHERE tail in sqlCondition, then uses it for both a paged row query
        /// and a matching count query over the SQLite history tables. The search criteria are
        /// filters on the monthly history data.
        /// </summary>
        public static DataSet GetPriceChangeHistory(string accountUserName, string keyword, int tfstate, int searchID, long planRealid, int pageIndex, int pageSize, int year, int month, bool isCPC, int day1, int hour1, int minute1, int second1, int day2, int hour2, int minute2, int second2, int queryType, int execcnt, int level, int roleMode, int hideHistory, string groups, string plans, int year2, int month2)
        {
            // Exactly one goal filter is always present: rows whose goal is the CPC rule type when
            // isCPC is set, otherwise all other goals.
            string sqlCondition = " and goalid<>" + SEMRuleType.CPC_TYPE.ToString();
            if (isCPC)
            {
                sqlCondition = " and goalid=" + SEMRuleType.CPC_TYPE.ToString();
            }
            // With hideHistory set to 1, only rows flagged isLast are kept.
            if (hideHistory == 1)
            {
                sqlCondition += " and isLast=1";
            }
            // A planRealid of zero or below means no plan filter.
            if (planRealid > 0)
            {
                sqlCondition += " and planid=" + planRealid;
            }
            #region 取得计划组名
            string[] keycampednameSplit;
            int h;
            string keycampednames;
            // groups must not be null, because Trim is called before the emptiness test.
            if (!string.IsNullOrEmpty(groups.Trim().ToString()))
            {
                keycampednames = groups.Trim();
                if (keycampednames.Contains(","))
                {
                    keycampednameSplit = keycampednames.Split(',');
                    keycampednames = string.Empty;
                    // The clause opens with the always-false 1>2 so that each name can be appended
                    // as an OR term. For example, "a,b" becomes ( 1>2 OR groupname LIKE '%a%' OR
                    // groupname LIKE '%b%' ), and the leading term adds no matches of its own.
                    sqlCondition += "  and   ( 1>2  ";
                    for (h = 0; h < keycampednameSplit.Length; ++h)
                    {
                        // An empty piece, as produced by "a,,b" or a trailing comma, adds no OR
                        // term.
                        if (string.IsNullOrEmpty(keycampednameSplit[h].ToString()))
                        {
                            continue;
                        }
                        else sqlCondition += "OR groupname LIKE  '%" + EscapeSqlite(keycampednameSplit[h].ToString().Trim()) + "%' ";
                    }
                    sqlCondition += ")";
                }
                else
                {
                    sqlCondition += "  and   groupname like ('%" + EscapeSqlite(groups.ToString().Trim()) + "%')";
                }
            }
            #endregion
            #region 取得计划组名

            // The same comma-split OR pattern as for groups is applied, this time matching plan
            // names.
            if (!string.IsNullOrEmpty(plans.Trim().ToString()))
            {
                keycampednames = plans.Trim();
                if (keycampednames.Contains(","))
                {
                    keycampednameSplit = keycampednames.Split(',');
                    keycampednames = string.Empty;
                    sqlCondition += "  and   ( 1>2 ";

                    for (h = 0; h < keycampednameSplit.Length; ++h)
                    {
                        if (string.IsNullOrEmpty(keycampednameSplit[h].ToString()))
                        {
                            continue;
                        }
                        else sqlCondition += "OR planname LIKE  '%" + EscapeSqlite(keycampednameSplit[h].ToString().Trim()) + "%' ";

                    }
                    sqlCondition += ")";
                }
                else
                {
                    sqlCondition += "  and  planname like ('%" + EscapeSqlite(plans.ToString().Trim()) + "%')";
                }
            }
            #endregion

            // queryType 1 asks for an exact keyword match; any other value matches the keyword as
            // a substring.
            if (!string.IsNullOrEmpty(keyword.Trim()))
            {
                if (queryType == 1)
                {
                    sqlCondition += " and a.keyword = '" + EscapeSqlite(keyword.Trim()) + "'";
                }
                else
                {
                    sqlCondition += " and a.keyword like '%" + EscapeSqlite(keyword.Trim()) + "%'";
                }
            }
            // A negative tfstate means no state filter. The same convention holds below for
            // execcnt, level and roleMode.
            if (tfstate >= 0)
            {
                sqlCondition += " and state=" + tfstate;
            }
            // DateTime throws ArgumentOutOfRangeException for an impossible date, such as day 31
            // in a 30-day month. The fixed yyyy-MM-dd HH:mm:ss format makes string comparison on
            // sdate follow chronological order.
            string dt1 = new DateTime(year, month, day1, hour1, minute1, second1).ToString("yyyy-MM-dd HH:mm:ss");
            string dt2 = new DateTime(year2, month2, day2, hour2, minute2, second2).ToString("yyyy-MM-dd HH:mm:ss");
            sqlCondition += " and sdate>='" + dt1 + "' and sdate<='" + dt2 + "'";
            // The FROM source is taken from HistoryTables, using the start and end year and month,
            // rather than from a single fixed table.
            string histTable = HistoryTables(year, month, year2, month2);
            if (execcnt >= 0) sqlCondition += " and execcnt=" + execcnt;
            if (level >= 0) sqlCondition += " and rolelevel=" + level;
            if (roleMode >= 0) sqlCondition += " and  rolemode=" + roleMode + " ";
            string fld1 = " id,roleid,sdate,goalid as rolegoalid,state,reason,price,oldprc,pos,keyword,planid,unitid,keyid,rolestate,areaid,despostype,postype,leftcnt,rightcnt,m1,m2,frepos,nextpos,execcnt,rolelevel, rolemode,goal ,islast,firstprice,firstpos,firstpostype, machinetype,reasonnew";

            // The select list, the account, the search engine and the shared condition are
            // combined into everything after SELECT. SELECT itself and ordering are added below.
            string sql1 = string.Format("{0} from {6} a where username='{3}' and keyword is not  null and searchengine={4} {5}",
                fld1, year, month, EscapeSqlite(accountUserName), searchID, sqlCondition, histTable);
            // The count query reuses the same table source and condition, so the total it reports
            // lines up with the pages.
            string sql2 = string.Format("select count(*) from {5} a where username='{2}' and searchengine={3} {4}",
                 year, month, EscapeSqlite(accountUserName), searchID, sqlCondition, histTable);
            // pageIndex is 1-based. For example, pageIndex 3 with pageSize 20 gives offset 40, so
            // rows 41 to 60 are returned newest id first.
            string sql = string.Format("select  {0}" +
               "  order by a.id desc limit {1} offset {2}", sql1, pageSize, (pageIndex - 1) * pageSize);

            // Both the page query and the count query are passed together to the SQLite history
            // accessor.
            return DB.Common.GetDataSQLiteHis.GetDataSet(sql, sql2);

        }

        /// <summary>
        /// Collects every t_keyword realid into one comma-separated string.
        /// </summary>
        private static string GetAllKeywordRealid()
        {
            string sql = "select realid from t_keyword";
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            StringBuilder sb = new StringBuilder();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A comma is appended after each id and trimmed at the end, so ids 5, 8 and 9
                    // give "5,8,9". No rows gives an empty string.
                    sb.Append(dr["realid"].ToString()).Append(",");
                }
            }
            return sb.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Reads one month of MySQL period-history rows for an account, paged and ordered by sdate
        /// descending. Display names are resolved through correlated subqueries in the select list.
        /// </summary>
        public static DataSet GetPeriodHistoryprice(string accountUsername, string keyword, int searchID, int pageIndex, int pageSize, int year, int month, bool isCPC, int day1, int hour1, int day2, int hour2)
        {
            string sqlCondition = " and s.goalid <>" + SEMRuleType.CPC_TYPE.ToString();
            if (isCPC)
            {
                sqlCondition = " and s.goalid=" + SEMRuleType.CPC_TYPE.ToString();
            }
            #region 关键字
            // The keyword is matched as a substring of t_keyword.aname, and the matching realids
            // filter s.keyid.
            if (!string.IsNullOrEmpty(keyword.Trim()))
            {
                sqlCondition = sqlCondition + " and s.keyid in (select realid from t_keyword where aname like '%" + EscapeMySql(keyword.Trim()) + "%')";
            }
            #endregion

            // Both ends of the range fall in the same year and month. The range starts at the top
            // of hour1 and ends at the last second of hour2, so hour1 8 and hour2 17 cover
            // 08:00:00 through 17:59:59.
            string dt1 = new DateTime(year, month, day1, hour1, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
            string dt2 = new DateTime(year, month, day2, hour2, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
            sqlCondition += " and s.sdate>='" + dt1 + "' and s.sdate<='" + dt2 + "'";
            // The keyword subquery also requires the keyword's campaign and group to match the
            // row's plan and unit. A row whose ids disagree with t_keyword therefore shows a null
            // keyword. The diffprice column is the new price minus the old price.
            string sql1 = "s.ID, (select a.ID from t_account a where a.username=s.username )  as accountid,s.username,s.state, s.searchengine,(select p.aname from t_campaign p where p.realid=s.planid) as planname,(select g.aname from t_group g where g.realid=s.unitid)  as groupname, (select k.aname from t_keyword k where k.realid=s.keyid and s.planid=k.realcampaignid and s.unitid=k.realgroupid ) as keyword,s.sdate,(select state from t_tf_role where id=s.roleid) as rolestate,s.reason,s.price,s.oldprc,s.price-s.oldprc as diffprice,s.postype,s.pos,s.curpostype,s.curpos,s.maxprice,(select aname from t_jj_downloadname where ID in (s.areaid)) as downarea , s.goalid ,s.despostype,s.leftcnt,s.rightcnt,s.m1,s.m2,s.m3,islast,firstprice,firstpos,firstpostype";
            // The table name is built from year and month, for example t_period_historyprice_2_7
            // style suffixes built from the two integers. The table must exist for that month.
            string sql12 = string.Format("{0} from t_period_historyprice_{1}_{2} s where s.username='{3}' and s.searchengine={4}{5}",
                sql1, year, month, EscapeMySql(accountUsername), searchID, sqlCondition);
            // The count uses the same monthly table and the same condition as the page query.
            string sql21 = string.Format("select count(s.ID) from t_period_historyprice_{0}_{1} s where username='{2}'and searchengine={3} {4} ", year, month, EscapeMySql(accountUsername), searchID, sqlCondition);
            // Paging follows the same 1-based rule as GetPriceChangeHistory: offset is
            // (pageIndex-1)*pageSize.
            string sql2 = string.Format("select {0}" +
                "order by sdate desc limit {1} offset {2}", sql12, pageSize, (pageIndex - 1) * pageSize);

            return DB.Common.GetDataMySQL.GetDataSet(sql2, sql21);
        }

        /// <summary>
        /// Deletes all rows for one account and search engine from a single monthly SQLite history
        /// table.
        /// </summary>
        public static bool delHistory(string accname, int seid, int year, int month)
        {
            string sql = string.Format("delete from t_historyprice_{0}_{1}  where username='{2}' and searchengine={3}", year, month, EscapeSqlite(accname), seid);
            // Returns true only when at least one row was removed; an account with no rows that
            // month yields false.
            return DB.Common.GetDataSQLiteHis.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// Returns the price series for one keyword within one monthly history table, oldest first.
        /// The old price is exposed under the column name price.
        /// </summary>
        public static DataSet GetPriceChangeLine(int year, int month, long planid, long unitid, long keyid)
        {
            string sql = string.Format("select sdate,oldprc as price from t_historyprice_{0}_{1} where planid={2} and unitid={3} and keyid={4} order by sdate",
                year, month, planid, unitid, keyid);
            return DB.Common.GetDataSQLiteHis.GetDataSet(sql);
        }


          /// <summary>
          /// Returns the raw count result rather than a bool; callers read the single count cell to
          /// learn whether the account has any keywords.
          /// </summary>
          public static DataSet DownDataType(string accountid)
        {   //查询帐户下有无关键字

          // count(0) always yields exactly one row, so limit 1 does not change the result; the
          // value is 0 when the account has no keywords.
          string sqlkeykeyid = " select count(0) from t_keyword   where   accountid='" + EscapeMySql(accountid) + "' limit 1";
       
            DataSet dsKeyWordType = new DataSet();
            dsKeyWordType = DB.Common.GetDataMySQL.GetDataSet(sqlkeykeyid);

       
            return dsKeyWordType;

        }

        /// <summary>
        /// Lists an account's campaigns. The cnt column is the number of plan-level role rows with
        /// state 0, 1 or 3 attached to each campaign's realid under the same account.
        /// </summary>
        public static DataSet GetPlanByAccountId(int acId)
        {
            // The plan object-type value is concatenated into the text before string.Format runs,
            // so only {0} is left as a placeholder.
            string sql = string.Format("select id, aname,realid,(select count(*) from t_tf_role where objrealid=a.realid and accountid=a.accountid and objtype=" + (int)TKObjType.Plan + " and state in(0,1,3)) as cnt,status,machinetype ,mprice_factor from t_campaign a where accountid={0}", acId);

            DataSet ds = new DataSet();
            ds = DB.Common.GetDataMySQL.GetDataSet(sql);

           

            return ds;
        }

        /// <summary>
        /// type is compared directly with the campaign's pause column. Only campaigns having at
        /// least one keyword with rolestatus 0 are returned.
        /// </summary>
        public static DataSet GetPlanNameByAccountId(int acId,int type)
        {
            string sql = string.Format("select id, aname from t_campaign a where accountid={0} and pause={1} AND id in (select distinct campaignid from  t_keyword where rolestatus=0) ", acId, type);
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// Same result shape as GetPlanByAccountId, minus machinetype and mprice_factor, restricted
        /// to campaigns whose reqtime is not an empty string.
        /// </summary>
        public static DataSet GetPlanByAccountIdFor(int acId)
        {
            string sql = string.Format("select id, aname,realid,(select count(*) from t_tf_role where objrealid=a.realid and accountid=a.accountid and objtype=" + (int)TKObjType.Plan + " and state in(0,1,3)) as cnt,status from t_campaign a where  a.reqtime!='' and accountid={0}", acId);

            DataSet ds = new DataSet();
            ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            return ds;
        }

        /// <summary>
        /// planId is compared with t_group.realcampaignid, so callers pass the campaign's real id,
        /// not its row id.
        /// </summary>
        public static DataSet GetGroupByPlanId(long planId)
        {
            string sql = string.Format("select id, aname,realid from t_group where realcampaignid={0}", planId);

            DataSet ds = new DataSet();
            ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            return ds;
        }

        /// <summary>
        /// Returns an account's unpaused groups in one campaign that contain at least one keyword
        /// with rolestatus 0. The campaign id is inserted as a quoted string in two places.
        /// </summary>
        public static DataSet GetGroupByByAccountId(int acId, string campaignid)
        {
            string sql = string.Format("select id, aname from t_group where accountid={0} AND pause=0 AND id in (select distinct groupid from  t_keyword where campaignid='{1}' and  rolestatus=0 ) and campaignid = '{1}'", acId, EscapeMySql(campaignid));

            DataSet ds = new DataSet();
            ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            return ds;
        }

        /// <summary>
        /// 根据组编号获取组名
        /// </summary>
        /// <param name="planId">组编号</param>
        /// <returns></returns>
        public static DataSet GetGroupNameById(long planId)
        { 
                       // Despite the parameter name, the filter is on t_group.id, the group's own
                       // row id.
                       string sql = string.Format("SELECT id,aname FROM t_group WHERE id={0}", planId);

            DataSet ds = new DataSet();
            ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            return ds;
        }

        /// <summary>
        ///   获取当前计划中有多少个组数
        /// </summary>
        /// <param name="planId">计划编号</param>
        /// <returns>组数量</returns>
        public static  int GetGroupCountByPlanId(string planId) 
        {
            // A null or empty planId returns 0 without querying.
            int x = 0;
            if (!string.IsNullOrEmpty(planId))
            {
                string sql=string.Format("SELECT campaignid FROM t_group WHERE campaignid='{0}'",EscapeMySql(planId));
                // The count is the number of group rows fetched, not an SQL count. The method
                // relies on GetDataSet returning at least one table.
                x=DB.Common.GetDataMySQL.GetDataSet(sql).Tables[0].Rows.Count;
            }
            return x;
        }

        /// <summary>
        /// 表格自动调价过滤控件获取关键词数目
        /// 获取 账户、计划、组、优化关键词、不优化关键词 总数目
        /// </summary>
        /// <param name="accountid">当前账户编号</param>
        /// <param name="tagName">优化关键词名称</param>
        /// <param name="objid">当前层级编号</param>
        /// <param name="objtype">当前层级类型</param>
        /// <param name="isToday">是否当天</param>
        /// <param name="cntAll">返回关键词总数</param>
        /// <param name="cntTF">返回优化关键词数量</param>
        /// <param name="cntNotTF">返回非优化关键词数量</param>
        public static void GetKeyCnt(int accountid, string tagName, int objid, TKObjType objtype, bool isToday, out int cntAll, out int cntTF, out int cntNotTF)
        {
            // All three outputs start at zero so they are defined even when no keywords match.
            cntTF = cntNotTF = cntAll = 0;

            string where = "", where1 = "";

            // where filters t_keyword directly, while where1 filters the joined role rows aliased
            // a. Only the Account, Plan, Unit and Tag levels set them; any other objtype leaves
            // both strings empty.
            switch (objtype)
            {
                case TKObjType.Account: //按账户统计
                    where = " accountid=" + objid;
                    where1 = " a.accountid=" + objid;
                    break;
                case TKObjType.Plan:
                    where = " campaignid=" + objid;
                    where1 = " a.planid in(select realid from t_campaign where id=" + objid + ")";
                    break;
                case TKObjType.Unit:
                    where = " groupid=" + objid;
                    where1 = " a.objrealid in(select realid from t_keyword where groupid=" + objid + ")";
                    break;
                case TKObjType.Tag:
                    where = " realid in(select keyid from t_tf_usertag where accountid=" + accountid + " and tagname='" + EscapeMySql(tagName) + "' ) and accountid=" + accountid;
                    where1 = " a.objrealid in (select b.realid from t_keyword b where b.realid in(select keyid from t_tf_usertag where accountid=" + accountid + " and tagname='" + EscapeMySql(tagName) + "' ) ) and a.accountid=" + accountid;
                    break;
            }
            // cntAll counts every keyword at the chosen level, whether or not it has a role.
            string sql = string.Format("select count(*) from t_keyword where {0}", where);

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            cntAll = Convert.ToInt32(ds.Tables[0].Rows[0][0]);

            // When no keywords exist, the role count is skipped and all three outputs stay zero.
            if (cntAll > 0)
            {
                // Roles with the CPC goal are excluded, so cntTF counts only keywords joined to a
                // non-CPC role, matched on both role id and realid.
                where1 += " and a.rolegoalid<>" + SEMRuleType.CPC_TYPE.ToString();
                sql = string.Format("select count(*) from t_tf_role a,  t_keyword c where a.id=c.roleid and a.objrealid=c.realid and  {0}", where1);

                ds = DB.Common.GetDataMySQL.GetDataSet(sql);

                cntTF = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
                // The difference is clamped at zero. For example, cntAll 120 and cntTF 30 give 90,
                // while cntTF 130 would give 0 rather than -10.
                cntNotTF = cntAll - cntTF;
                if (cntNotTF < 0) cntNotTF = 0;
            }

        }

        /// <summary>
        /// 取得设置了自动调价的计划数
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static int GetCPCplanCNT(int accountid)
        {

            // Counts plan-level role rows in states 0, 1 or 3 for the account. A plan with several
            // such roles is counted more than once.
            string sql = "select count(*) from t_tf_role where accountid=" + accountid + " and state in(0,1,3) and objtype=" + (int)TKObjType.Plan;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            int cnt1 = Convert.ToInt32(ds.Tables[0].Rows[0][0]);

            return cnt1;
        }


        /// <summary>
        /// 取得设置了自动调价的计划的列表
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet GetPlanCpcList(int accountid)
        {

            // exists returns each campaign once, however many qualifying plan roles point at its
            // realid.
            string sql1 = "select aname,id,realid from t_campaign a where accountid=" + accountid + @" and exists(select 0 from t_tf_role b where a.realid=b.objrealid and b.accountid="
            + accountid + " and objtype=" + (int)TKObjType.Plan + " and state in(0,1,3))";
            DataSet ds1 = DB.Common.GetDataMySQL.GetDataSet(sql1);

            return ds1;
        }

        /// <summary>
        /// 取得所者计划信息
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns>dataset table[0]中有(aname,id,realid,status)</returns>
        public static DataSet GetPlanList(int accountid)
        {

            // Returns all of the account's campaigns, with no status or role filter.
            string sql1 = "select aname,id,realid,status from t_campaign a where accountid=" + accountid;
            DataSet ds1 = DB.Common.GetDataMySQL.GetDataSet(sql1);

            return ds1;
        }

        /// <summary>
        /// 数据接口新增任务
        /// </summary>
        /// <param name="taskType">任务类型</param>
        /// <param name="taskcontent">任务内容</param>
        /// <param name="state">任务状态</param>
        /// <param name="statestr">任务状态说明</param>
        /// <param name="mediaid">平台</param>
        /// <returns></returns>
        public static int InsetToTask(int taskType, string taskcontent, int state, string statestr, int mediaid)
        {
            // Task text is bound through named parameters rather than spliced into the SQL, so no
            // escaping is done here.
            int rs = 0;
            string sql = "insert into t_task(tasktype,taskcontent,state,statestr,mediaid)" +
                         "values(@tasktype,@taskcontent,@state,@statestr,@mediaid)";

            List<DataDB.ParamInfo> ls = new List<DataDB.ParamInfo>();
            DataDB.ParamInfo tasktype = new DataDB.ParamInfo()
            {
                myname = "@tasktype",
                mytype = DbType.Int32,
                value = taskType
            };
            ls.Add(tasktype);

            DataDB.ParamInfo taskcontents = new DataDB.ParamInfo()
            {
                myname = "@taskcontent",
                mytype = DbType.String,
                value = taskcontent
            };
            ls.Add(taskcontents);

            DataDB.ParamInfo state1 = new DataDB.ParamInfo()
            {
                myname = "@state",
                mytype = DbType.Int32,
                value = state
            };
            ls.Add(state1);

            DataDB.ParamInfo statestr1 = new DataDB.ParamInfo()
            {
                myname = "@statestr",
                mytype = DbType.String,
                value = statestr
            };
            ls.Add(statestr1);

            DataDB.ParamInfo mediaid1 = new DataDB.ParamInfo()
            {
                myname = "@mediaid",
                mytype = DbType.Int32,
                value = mediaid
            };
            ls.Add(mediaid1);
            // Returns whatever ExecNoQ reports for the insert.
            rs = DB.Common.GetDataMySQL.ExecNoQ(sql, ls);

            return rs;
        }

        /// <summary>
        /// 数据接口修改任务表状态
        /// </summary>
        /// <param name="taskid">任务id</param>
        /// <param name="state">任务状态</param>
        /// <param name="content">任务json</param>
        /// <param name="statestr">状态说明</param>
        /// <returns></returns>
        public static int UpdateTask(int taskid, int state, string content, string statestr)
        {
            int rs = 0;
            // Overwrites state, content and status text together, so a caller changing only the
            // state must still pass the current content and text.
            string sql = "update t_task set state=@state,taskcontent=@content,statestr=@statestr where id=@taskid";

            // The parameters are added in a different order from their placeholders in the
            // statement; each entry carries its own placeholder name.
            List<DataDB.ParamInfo> ls = new List<DataDB.ParamInfo>();
            DataDB.ParamInfo state1 = new DataDB.ParamInfo()
            {
                myname = "@state",
                mytype = DbType.Int32,
                value = state
            };
            ls.Add(state1);

            DataDB.ParamInfo content1 = new DataDB.ParamInfo()
            {
                myname = "@content",
                mytype = DbType.String,
                value = content
            };
            ls.Add(content1);

            DataDB.ParamInfo taskid1 = new DataDB.ParamInfo()
            {
                myname = "@taskid",
                mytype = DbType.Int32,
                value = taskid
            };
            ls.Add(taskid1);

            DataDB.ParamInfo statestr1 = new DataDB.ParamInfo()
            {
                myname = "@statestr",
                mytype = DbType.String,
                value = statestr
            };
            ls.Add(statestr1);

            rs = DB.Common.GetDataMySQL.ExecNoQ(sql, ls);
            return rs;
        }

        //删除任务
        public static int DeleteTask(int taskid)
        {
            // Returns the ExecNoQ result; a taskid with no row deletes nothing.
            string sql = "delete  from t_task where id=" + taskid;
            int rs = DB.Common.GetDataMySQL.ExecNoQ(sql);
            return rs;
        }



        /// <summary>
        /// 获取任务状态和描述
        /// </summary>
        /// <param name="taskid"></param>
        /// <returns></returns>
        public static DataSet GetTaskType(int taskid, int statetype)
        {
            // Only taskid affects the query; the result holds state and statestr for that task.
            string sql = "select  state,statestr from t_task where id=" + taskid;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            return ds;
        }

        /// <summary>
        /// 根据任务类型和状态查询任务编号
        /// </summary>
        /// <param name="tasktype"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static int GetTaskId(int tasktype, int state)
        {
            int taskId = 0;
            // There is no ORDER BY, so when several tasks share the type and state, whichever row
            // the database returns first is used.
            string sql = "select ID from t_task where tasktype=" + tasktype + " and state=" + state;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            // No matching row, or no table, yields 0.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
             taskId = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]); ;
          
            return taskId;
        }

        /// <summary>
        /// 根据任务类型查询任务编号
        /// </summary>
        /// <param name="tasktype"></param>
        /// <returns></returns>
        public static DataSet GetTaskIdBytasktype(int tasktype)
        {
            
            // Returns every column of every task of the given type.
            string sql = "select * from t_task where tasktype=" + tasktype;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
           
            return ds;
        }

        /// <summary>
        /// UTF转GB2312
        /// </summary>
        /// <param name="inputstr"></param>
        /// <returns></returns>

        public static string UtfConvertToGb2312(string inputstr)
        {


            // The input is encoded to UTF-8 bytes, those bytes are converted to GB2312, and the
            // result is decoded with the system default encoding. Characters GB2312 lacks become
            // the converter's replacement character.
            Encoding GB2312 = System.Text.Encoding.GetEncoding("GB2312");
            Encoding UTF8 = System.Text.Encoding.UTF8;

            byte[] srcbytes = System.Text.Encoding.UTF8.GetBytes(inputstr);

            byte[] dstbytes = System.Text.Encoding.Convert(UTF8, GB2312, srcbytes);
            // The decode uses Encoding.Default, not GB2312, so the returned text depends on the
            // machine's default encoding.
            inputstr = System.Text.Encoding.Default.GetString(dstbytes);


            return inputstr;
        }


        /// <summary>
        /// 根据账户编号查询媒体编号ID
        /// </summary>
        /// <param name="accountid">账户编号ID</param>
        /// <returns>媒体ID</returns>
        public static int GetMediaId(int accountid)
        {
            // Assumes at most one account per ID. Should several rows come back, the loop below
            // keeps the last; none leaves 0.
            string sql = "select searchengineid from t_account where ID=" + accountid;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            int mediaid = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                mediaid = System.Convert.ToInt32(dr["searchengineid"]);

            }
            return mediaid;
        }

        /// <summary>
        /// 根据关键字编号查询关键字信息
        /// </summary>
        /// <param name="realkeyId"></param>
        /// <returns></returns>
        public static DataSet GetkeywordforTask(long realkeyId)
        {
            // Returns the keyword with its campaign's downareaid and its account's searchengineid
            // as mediaid. These are the values a Task_keylist entry carries.
            string sql = "select k.ID,k.realid,k.accountid,k.aname,k.realcampaignid,k.realgroupid,(SELECT downareaid FROM t_campaign where id=k.campaignid) as downareaid,(select searchengineid from t_account where id=k.accountid ) as mediaid from t_keyword k where realid=" + realkeyId;

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            return ds;
        }
        /// <summary>
        /// 取得批量任务批量类型的任务描述
        /// </summary>
        /// <param name="tasktype">任务类型</param>
        /// <returns></returns>
        public static DataSet GetStateStr(int tasktype)
        {
            // Returns statestr for every task of the type, one row per task.
            string sql = "select statestr from t_task where tasktype=" + tasktype;

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            return ds;
        
        }

        /// <summary>
        /// 新增关键字任务条目（批量）
        /// </summary>
        /// <param name="tasklist"></param>
        /// <returns>true 成功 false 失败</returns>
        public static bool Insertt_Taskkeylist(List<Task_keylist> tasklist)
        {
            // Builds one insert per list entry and hands the whole batch to EXECtrance in a single
            // call. An empty list passes an empty batch.
            try
            {
                List<DataDB.SqlAndPrarams> sqlists = new List<DataDB.SqlAndPrarams>(tasklist.Count);

                foreach (var x in tasklist)
                {
                    DataDB.SqlAndPrarams sqlt_key = new DataDB.SqlAndPrarams();
                    // Each entry gets its own statement object and parameter list, since the batch
                    // holds them side by side.
                    sqlt_key.sql = "insert into t_task_keylist(taskid,keyid,keyword,accountid,keyrealid,realcampid,realgroupid,downareaid,mediaid)" +
                                    "values(@taskid,@keyid,@keyword,@accountid,@keyrealid,@realcampid,@realgroupid,@downareaid,@mediaid)";

                    List<DataDB.ParamInfo> paramskey = new List<DataDB.ParamInfo>(8);


                    DataDB.ParamInfo taskid = new DataDB.ParamInfo()
                    {
                        myname = "@taskid",
                        mytype = DbType.Int32,
                        value = x.taskid
                    };
                    paramskey.Add(taskid);

                    DataDB.ParamInfo keyid = new DataDB.ParamInfo()
                    {
                        myname = "@keyid",
                        mytype = DbType.Int64,
                        value = x.keyid
                    };
                    paramskey.Add(keyid);

                    DataDB.ParamInfo keyword = new DataDB.ParamInfo()
                    {
                        myname = "@keyword",
                        mytype = DbType.String,
                        value = x.keyword
                    };
                    paramskey.Add(keyword);

                    DataDB.ParamInfo accountid = new DataDB.ParamInfo()
                    {
                        myname = "@accountid",
                        mytype = DbType.Int32,
                        value = x.accountid
                    };
                    paramskey.Add(accountid);

                    DataDB.ParamInfo realkeywordid = new DataDB.ParamInfo()
                    {
                        myname = "@keyrealid",
                        mytype = DbType.Int64,
                        value = x.keyrealid
                    };
                    paramskey.Add(realkeywordid);

                    DataDB.ParamInfo realcampaignid = new DataDB.ParamInfo()
                    {
                        myname = "@realcampid",
                        mytype = DbType.Int64,
                        value = x.realcampid
                    };
                    paramskey.Add(realcampaignid);

                    // The @realgroupid parameter is filled from the entry's groupid field.
                    DataDB.ParamInfo realgroupid = new DataDB.ParamInfo()
                    {
                        myname = "@realgroupid",
                        mytype = DbType.Int64,
                        value = x.groupid
                    };
                    paramskey.Add(realgroupid);

                    DataDB.ParamInfo downareaid = new DataDB.ParamInfo()
                    {
                        myname = "@downareaid",
                        mytype = DbType.Int32,
                        value = x.downareaid
                    };
                    paramskey.Add(downareaid);

                    DataDB.ParamInfo mediaid = new DataDB.ParamInfo()
                    {
                        myname = "@mediaid",
                        mytype = DbType.Int32,
                        value = x.mediaid
                    };
                    paramskey.Add(mediaid);

                    sqlt_key.myparas = paramskey;
                    sqlists.Add(sqlt_key);
                }

                // The method's result is EXECtrance's bool result.
                return DB.Common.GetDataMySQL.EXECtrance(sqlists);


            }
            catch (System.Exception ex)
            {

                // The rethrown exception keeps only the message; the original exception type,
                // stack trace and inner details are not carried over.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 取得当前账户编号在优化系统中的账户编号
        /// </summary>
        /// <param name="accountid">账户编号</param>
        /// <returns></returns>
        public static int GetAccountCpcid(int accountid)
        {
            // Looks up the account-level role in states 0, 1 or 3 and returns its id, or 0 when
            // there is none. With several matches, the first returned row wins.
            string sql = "select id from t_tf_role where state in(0,1,3) and  accountid=" + accountid + " and objtype=" + (int)TKObjType.Account;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            if (ds.Tables[0].Rows.Count == 0) return 0;

            int cpcid = Convert.ToInt32(ds.Tables[0].Rows[0][0]);

            return cpcid;
   
        }

        /// <summary>
        /// 取得当前计划实际编号在优化系统中计划的编号
        /// </summary>
        /// <param name="accountid">账户编号</param>
        /// <param name="planid">计划编号</param>
        /// <returns>优化系统中计划编号</returns>
        public static int GetPlanCpcid(int accountid, long planid)
        {
            // The campaign row id is mapped to its realid through t_campaign, then the plan-level
            // role on that realid is looked up under the same 0-or-first-row rule.
            string sql = "select id from t_tf_role where state in(0,1,3) and  accountid=" + accountid + " and objtype=" + (int)TKObjType.Plan + @"   and objrealid in(select realid from t_campaign where id=" + planid + ")";
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            if (ds.Tables[0].Rows.Count == 0) return 0;

            int cpcid = Convert.ToInt32(ds.Tables[0].Rows[0][0]);

            return cpcid;

        }


        /// <summary>
        /// 取得没有设置自动调价的计划的关键词数量
        /// </summary>
        /// <param name="accountid">账户cpcID</param>
        /// <param name="cntall">关键词总数量</param>
        /// <param name="cntTF">优化关键词数量</param>
        /// <returns>关键词数量</returns>
        public static int GetCntAccountNotTF(int accountid, int cntall, int cntTF)
        {
            // Zero keywords short-circuits to 0 without querying.
            if (cntall == 0) return 0;


            // Counts the account's keywords whose campaign has an active plan-level role, with
            // role state 0, 1 or 3.
            string sql = "select count(*) from t_keyword where accountid=" + accountid + " and realcampaignid in(select objrealid from t_tf_role where accountid="
                + accountid + " and objtype=" + (int)TKObjType.Plan + " and state in(0,1,3))";
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            int cnt = Convert.ToInt32(ds.Tables[0].Rows[0][0]);

            // The result is not clamped. For example, cntall 200, with 50 keywords under
            // role-bearing plans and cntTF 30, gives 120; larger subtrahends give a negative
            // value.
            return cntall - cnt - cntTF;
        }


        /// <summary>
        /// 获取未设置的组的数量 此关键词也要算入非优化关键词
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="accountid"></param>
        /// <param name="cntAll"></param>
        /// <param name="cntTF"></param>
        /// <returns></returns>
        public static int GetCntTagNotTF(string tagName, int accountid, int cntAll, int cntTF)
        {


            // The same subtraction as GetCntAccountNotTF, limited to keywords carrying the tag.
            // The derived table first narrows t_keyword to the account.
            string sql = "select count(*) from (select * from t_keyword where accountid=" + accountid + ") a where a.realid in (select b.keyid from t_tf_usertag b where " +
                 " b.accountid=" + accountid + " and tagname='" + EscapeMySql(tagName) + "') and realcampaignid in(select objrealid from t_tf_role d where accountid" +
                 "=" + accountid + " and objtype=" + (int)TKObjType.Plan + "  and state in(0,1,3))";


            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);

            int cnt = Convert.ToInt32(ds.Tables[0].Rows[0][0]);

            // There is no zero short-circuit or clamp here. cntAll 40, cnt 10 and cntTF 5 give 25.
            return cntAll - cnt - cntTF;


        }



    }
}
