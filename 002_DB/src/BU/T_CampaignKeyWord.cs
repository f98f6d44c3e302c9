/*
 * Builds SQL text by string concatenation and runs it through DB.Common.GetDataMySQL, which
 * returns DataSets for reads and row counts or a bool for writes. The class has no fields, so
 * every call stands alone. Callers pass account ids and comma-separated id lists that are pasted
 * straight into the SQL, so ids must arrive as bare digits and lists as text such as "12,34". The
 * reads cover groups, campaigns, keywords and bidding rules in t_tf_role, where objtype 4 marks a
 * rule on a campaign and objtype 6 rows are rendered as JSON text. The writes change rule state,
 * detach rules from keywords and add goal rows.
 */
using System;
using System.Data;
using IxnoFen;
namespace DB.BU
{
    /// <summary>
    /// T_CampaignKeyWord 的摘要描述
    /// </summary>
    public class T_CampaignKeyWord
    {

        public static DataSet GetGroup(string accountid)
        {

            // accountid is unquoted, so it must be numeric text; an empty string leaves
            // "accountid=" and the query fails.
            string sql = " select * from t_group where accountid=" + accountid + "";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        public static DataSet GetCampaign(string accountid)
        {
            // Returns only unpaused campaigns that have a reqtime and own at least one keyword
            // row, since the IN list comes from campaignids in t_keyword for the same account.
            string sql = " select * from   t_campaign where pause=0   and accountid=" + accountid + "   and reqtime is not null  and id in(select campaignid from t_keyword  where accountid=" + accountid + "  group by campaignid ) ";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        public static DataSet GetPlanByAccountId(int acId)
        {
            // acId appears twice, once through the {0} placeholder and once by concatenation. cnt
            // is the number of campaign-level rules (objtype 4) on the campaign in state 0, 1 or
            // 3, the same count GetKeyList returns as cntplancpc.
            string sql = string.Format(@"select id, aname,realid,(select count(*) from t_tf_role where objrealid=a.realid and accountid=a.accountid and objtype=4 and state in(0,1,3)) as cnt,status, machinetype ,mprice_factor from t_campaign a where accountid={0} and id in(select campaignid from t_keyword  where accountid=" + acId + "  group by campaignid ) ", acId);
            DataSet ds = new DataSet();
            ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            return ds;

        }

        public static DataSet GetCampaignRealidandAname(string accountid)
        {
            // Same filter as GetCampaign except that paused campaigns are kept, and only realid
            // and aname come back.
            string sql = " select realid,aname from   t_campaign where  accountid=" + accountid + "   and reqtime is not null  and id in(select campaignid from t_keyword  where accountid=" + accountid + "  group by campaignid ) ";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        public static DataSet GetCampaignRealidandAname(string accountid, string realidstr)
        {
            // This overload ignores reqtime, pause and keywords and selects purely by the given
            // realid list.
            string sql = " select realid,aname from   t_campaign where   accountid=" + accountid + " and realid in(" + realidstr + ") ";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        public static DataSet GetPlanRoleByAccount(string accountid)
        {
            // The first query lists the distinct planids that have any rule for the account; both
            // queries go to GetDataSet in one call, this one first.
            string sql = " select distinct planid from t_tf_role   where accountid=" + accountid;
            // Each objtype 6 rule row becomes one JSON-like string built with ||. The C# escapes
            // put a backslash before every double quote in the SQL text, so the stored value reads
            // {\"lastexectime\":\"...\"}. Columns wrapped in ifnull become "" when NULL; goal ids
            // are swapped for the goal text from t_tf_role_goal.
            string sql2 = "select  '{\\\"lastexectime\\\":\\\"'||ifnull(lastexectime,'')||'\\\",\\\"Objtype\\\":\\\"'||Objtype||'\\\",\\\"Objrealid\\\":\\\"'||Objrealid||'\\\",\\\"Maxprice\\\":\\\"'|| Maxprice||'\\\",\\\"Minprice\\\":\\\"'||Minprice||'\\\",\\\"State\\\":\\\"'||State||'\\\",\\\"Cdate\\\":\\\"'||ifnull(Cdate,'')||'\\\",\\\"Planid\\\":\\\"'||Planid||'\\\",\\\"Unitid\\\":\\\"'||Unitid|| '\\\",\\\"Level\\\":\\\"'||Level||'\\\",\\\"M1\\\":\\\"'||ifnull(M1,'')|| '\\\",\\\"M2\\\":\\\"'||ifnull(M2,'')||'\\\",\\\"M3\\\":\\\"'||ifnull(M3,'')||'\\\",\\\"Maxpricemode\\\":\\\"'||Maxpricemode||'\\\",\\\"Execcnt\\\":\\\"'||Execcnt|| '\\\",\\\"Rolegoalidstr\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Rolegoalid),'') ||  '\\\",\\\"Rolegoalid2str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Rolegoalid2),'') || '\\\",\\\"Rolegoalid3str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Rolegoalid3),'') || '\\\",\\\"Rolemode\\\":\\\"'||Rolemode||'\\\",\\\"Rolemode2\\\":\\\"'||Rolemode2|| '\\\",\\\"Rolemode3\\\":\\\"'||Rolemode3|| '\\\",\\\"Postype\\\":\\\"'||Postype||'\\\",\\\"Postype2\\\":\\\"'||Postype2||'\\\",\\\"Postype3\\\":\\\"'||Postype3||'\\\",\\\"Roleoldprice\\\":\\\"'||ifnull(Roleoldprice,'')|| '\\\",\\\"Machinetype\\\":\\\"'||Machinetype|| '\\\",\\\"Setnature\\\":\\\"'||Setnature||'\\\",\\\"Isforce\\\":\\\"'||Isforce||'\\\",\\\"Isforce1\\\":\\\"'||Isforce1||'\\\",\\\"Isforce2\\\":\\\"'||Isforce2||'\\\",\\\"Backrolegoalidstr\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Backrolegoalid),'') ||'\\\",\\\"Backrolegoalid2str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Backrolegoalid2),'') || '\\\",\\\"Backrolegoalid3str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Backrolegoalid3),'') || '\\\",\\\"Backpostype\\\":\\\"'||Backpostype||'\\\",\\\"Backpostype2\\\":\\\"'||Backpostype2|| '\\\",\\\"Backpostype3\\\":\\\"'||Backpostype3||'\\\",\\\"Fixedstartingtime\\\":\\\"'||Fixedstartingtime||'\\\",\\\"Backmaxprice\\\":\\\"'||Backmaxprice|| '\\\",\\\"Backminprice\\\":\\\"'||Backminprice||'\\\",\\\"maxprice2\\\":\\\"'||maxprice2||'\\\",\\\"maxprice3\\\":\\\"'||maxprice3|| '\\\",\\\"backmaxprice2\\\":\\\"'||backmaxprice2||'\\\",\\\"backmaxprice3\\\":\\\"'||backmaxprice3||'\\\",\\\"minprice2\\\":\\\"'||minprice2|| '\\\",\\\"minprice3\\\":\\\"'||minprice3||'\\\",\\\"backminprice2\\\":\\\"'||backminprice2||'\\\",\\\"backminprice3\\\":\\\"'||backminprice3|| '\\\"}' as json,planid  from t_tf_role where Objtype=6 and accountid=" + accountid + "";
            // Any column not wrapped in ifnull that is NULL makes the whole || chain NULL, so this
            // outer filter drops those rules instead of returning a NULL json value.
            sql2 = "select * from (" + sql2 + ") role where json is not null";
            return DB.Common.GetDataMySQL.GetDataSet(sql, sql2);
        }

        public static DataSet GetPlanRoleByPlan(string accountid, string planstr)
        {
            // Same JSON text as GetPlanRoleByAccount, narrowed to the plan ids in planstr; unlike
            // that method, no planid list query is run.
            string sql2 = "select  '{\\\"lastexectime\\\":\\\"'||ifnull(lastexectime,'')||'\\\",\\\"Objtype\\\":\\\"'||Objtype||'\\\",\\\"Objrealid\\\":\\\"'||Objrealid||'\\\",\\\"Maxprice\\\":\\\"'|| Maxprice||'\\\",\\\"Minprice\\\":\\\"'||Minprice||'\\\",\\\"State\\\":\\\"'||State||'\\\",\\\"Cdate\\\":\\\"'||ifnull(Cdate,'')||'\\\",\\\"Planid\\\":\\\"'||Planid||'\\\",\\\"Unitid\\\":\\\"'||Unitid|| '\\\",\\\"Level\\\":\\\"'||Level||'\\\",\\\"M1\\\":\\\"'||ifnull(M1,'')|| '\\\",\\\"M2\\\":\\\"'||ifnull(M2,'')||'\\\",\\\"M3\\\":\\\"'||ifnull(M3,'')||'\\\",\\\"Maxpricemode\\\":\\\"'||Maxpricemode||'\\\",\\\"Execcnt\\\":\\\"'||Execcnt|| '\\\",\\\"Rolegoalidstr\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Rolegoalid),'') ||  '\\\",\\\"Rolegoalid2str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Rolegoalid2),'') || '\\\",\\\"Rolegoalid3str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Rolegoalid3),'') || '\\\",\\\"Rolemode\\\":\\\"'||Rolemode||'\\\",\\\"Rolemode2\\\":\\\"'||Rolemode2|| '\\\",\\\"Rolemode3\\\":\\\"'||Rolemode3|| '\\\",\\\"Postype\\\":\\\"'||Postype||'\\\",\\\"Postype2\\\":\\\"'||Postype2||'\\\",\\\"Postype3\\\":\\\"'||Postype3||'\\\",\\\"Roleoldprice\\\":\\\"'||ifnull(Roleoldprice,'')|| '\\\",\\\"Machinetype\\\":\\\"'||Machinetype|| '\\\",\\\"Setnature\\\":\\\"'||Setnature||'\\\",\\\"Isforce\\\":\\\"'||Isforce||'\\\",\\\"Isforce1\\\":\\\"'||Isforce1||'\\\",\\\"Isforce2\\\":\\\"'||Isforce2||'\\\",\\\"Backrolegoalidstr\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Backrolegoalid),'') ||'\\\",\\\"Backrolegoalid2str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Backrolegoalid2),'') || '\\\",\\\"Backrolegoalid3str\\\":\\\"'||ifnull((select goal from t_tf_role_goal where id=Backrolegoalid3),'') || '\\\",\\\"Backpostype\\\":\\\"'||Backpostype||'\\\",\\\"Backpostype2\\\":\\\"'||Backpostype2|| '\\\",\\\"Backpostype3\\\":\\\"'||Backpostype3||'\\\",\\\"Fixedstartingtime\\\":\\\"'||Fixedstartingtime||'\\\",\\\"Backmaxprice\\\":\\\"'||Backmaxprice|| '\\\",\\\"Backminprice\\\":\\\"'||Backminprice||'\\\",\\\"maxprice2\\\":\\\"'||maxprice2||'\\\",\\\"maxprice3\\\":\\\"'||maxprice3|| '\\\",\\\"backmaxprice2\\\":\\\"'||backmaxprice2||'\\\",\\\"backmaxprice3\\\":\\\"'||backmaxprice3||'\\\",\\\"minprice2\\\":\\\"'||minprice2|| '\\\",\\\"minprice3\\\":\\\"'||minprice3||'\\\",\\\"backminprice2\\\":\\\"'||backminprice2||'\\\",\\\"backminprice3\\\":\\\"'||backminprice3|| '\\\"}' as json,planid  from t_tf_role where Objtype=6 and accountid=" + accountid + " and planid in(" + planstr + ")";
            sql2 = "select * from (" + sql2 + ") role where json is not null";
            return DB.Common.GetDataMySQL.GetDataSet(sql2);
        }
        public static DataSet GetRoleGoal()
        {
            string sql2 = "select * from t_tf_role_goal";
            return DB.Common.GetDataMySQL.GetDataSet(sql2);
        }
        public static DataSet GetKeyWordByRealcampaignid(string accountid, string realcampaignid)
        {
            // Both ids are unquoted numeric fragments; returns each keyword's realid and current
            // price within one campaign.
            string sql = " select realid,price from t_keyword where accountid=" + accountid + "  and realcampaignid=" + realcampaignid + "";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        public static bool InsertRoleGoal(string aname, string goal)
        {
            // Doubling single quotes keeps a value such as O'Neil inside the quoted literal as
            // O''Neil.
            string safeAname = aname == null ? null : aname.Replace("'", "''");
            string safeGoal = goal == null ? null : goal.Replace("'", "''");
            // A null argument concatenates as an empty string in C#, so the row gets '' rather
            // than NULL.
            string sql2 = "insert into t_tf_role_goal (aname,goal) values('" + safeAname + "','" + safeGoal + "')";
            // True when the insert reports at least one affected row.
            return DB.Common.GetDataMySQL.ExecNoQ(sql2) > 0;
        }

        /// <summary>
        /// Builds one keyword listing and returns a page of it plus the total count. Most rule
        /// columns are read from the keyword's own rule (id = roleid) and fall back through
        /// coalesce to the campaign's objtype 4 rule when the keyword has none.
        /// </summary>
        public static DataSet GetKeyList(SMB_BDO_QueSql mod)
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("SELECT ");
            sb.Append("rolestatus AS state ,");
            sb.Append("(SELECT maxpricemode  FROM t_tf_role WHERE accountid = p.accountid AND id = p.roleid ) AS maxpricemode ,");
            sb.Append("(SELECT t.searchengineid FROM t_account t WHERE  id = p.accountid ) AS mediaid ,");
            sb.Append("(SELECT searchengineid FROM t_account WHERE id = p.accountid) AS searchengineid ,");
            sb.Append("(SELECT aname FROM t_campaign WHERE id = p.campaignid ) AS planname,");
            sb.Append("realcampaignid AS planid ,");
            sb.Append("(SELECT aname FROM t_group WHERE id = p.groupid ) AS groupname ,");
            sb.Append("realgroupid AS groupid ,");
            sb.Append("p.aname AS keyword ,");
            sb.Append("(coalesce((SELECT [level] FROM t_tf_role WHERE accountid =p.accountid  AND id = p.roleid ) ,(SELECT [level] FROM  t_tf_role  WHERE  accountid = p.accountid  AND objrealid = p.realcampaignid AND objtype = 4 ) ) ) AS [level] , ");
            // mod.rolegoalid, maxprice, minprice, m1, rolemode and posttype are column names, not
            // values, so the caller chooses which rule column fills each output column.
            sb.Append("( coalesce((SELECT  " + mod.rolegoalid + " FROM t_tf_role WHERE accountid = p.accountid  AND id = p.roleid ),(SELECT " + mod.rolegoalid + "  FROM t_tf_role WHERE accountid = p.accountid  AND objrealid = p.realcampaignid AND objtype = 4 )) ) AS rolegoalid,");
            sb.Append("p.price,");
            sb.Append(" (coalesce((SELECT  " + mod.maxprice + "   FROM  t_tf_role WHERE accountid =p.accountid  AND id = p.roleid),(SELECT " + mod.maxprice + " FROM t_tf_role WHERE accountid =p.accountid  AND objrealid = p.realcampaignid AND objtype = 4 ))) AS maxprice , ");
            sb.Append("( coalesce( ( SELECT  " + mod.minprice + "   FROM  t_tf_role WHERE accountid =p.accountid  AND id = p.roleid ),(SELECT " + mod.minprice + "  FROM t_tf_role WHERE accountid =p.accountid  AND objrealid = p.realcampaignid AND objtype = 4 ))) AS minprice,");
            sb.Append("(coalesce((SELECT  " + mod.m1 + "  FROM t_tf_role WHERE  accountid =p.accountid  AND id = p.roleid ),( SELECT  " + mod.m1 + "  FROM  t_tf_role  WHERE accountid =p.accountid  AND objrealid = p.realcampaignid AND objtype = 4  ) ) ) AS follwurl ,");
            sb.Append("(coalesce((SELECT " + mod.rolemode + " FROM t_tf_role WHERE  accountid =p.accountid  AND id = p.roleid ),(SELECT  " + mod.rolemode + " FROM  t_tf_role WHERE accountid =p.accountid  AND objrealid = p.realcampaignid AND objtype = 4 ))) AS rolemode ,");
            sb.Append("(coalesce((SELECT execcnt FROM t_tf_role WHERE accountid =p.accountid  AND id = p.roleid) ,(SELECT execcnt FROM t_tf_role WHERE  accountid =p.accountid  AND objrealid = p.realcampaignid AND objtype = 4 ) ) ) AS execcnt ,");
            sb.Append("roleid ,");
            sb.Append(" p.realid AS keyid ,");
            sb.Append("(SELECT region FROM t_campaign WHERE id = p.campaignid) AS areaid ,");
            sb.Append("matchtype ,");
            sb.Append("clicks , ");
            sb.Append("cpc , ");
            sb.Append("showtimes , ");
            sb.Append(" p.id ,");
            sb.Append("(coalesce( (SELECT " + mod.posttype + "  FROM  t_tf_role WHERE accountid =p.accountid  AND id = p.roleid ) ,( SELECT " + mod.posttype + " FROM t_tf_role WHERE accountid =p.accountid  AND objrealid = p.realcampaignid AND objtype = 4))) AS postype ,");
            sb.Append("p.postype AS kpostype ,");  //执行关键词上次postype 
            sb.Append("qscore ,");
            sb.Append("lastpos ,");
            // Counts the campaign's rules in state 0, 1 or 3, regardless of whether the keyword
            // has its own rule.
            sb.Append("(SELECT count( * ) FROM t_tf_role s WHERE  s.accountid = p.accountid  AND s.objtype = 4 AND s.objrealid = p.realcampaignid AND state IN  (0,1,3)) AS cntplancpc ,");
            sb.Append(" (SELECT machinetype FROM  t_campaign      WHERE   id = p.campaignid  ) AS machinetype ,");
            sb.Append("( SELECT mprice_factor FROM t_campaign WHERE id = p.campaignid ) AS mprice_factor,");
            sb.Append(" (  coalesce( ( SELECT machinetype FROM t_tf_role WHERE  accountid = p.accountid  AND id = p.roleid ) ,(  SELECT  machinetype  FROM  t_tf_role  WHERE accountid = p.accountid  AND objrealid = p.realcampaignid AND objtype = 4  ) )  ) AS machinetypetf ");
            // -1 means the keyword's roleid matches no rule row, such as roleid 0 after
            // qingchuRole.
            sb.Append(", ifnull(( select state from t_tf_role WHERE  accountid = p.accountid  AND id = p.roleid ),-1) as rolestate ");
            sb.Append(", p.lastfittime as exelasttime ");
            sb.Append(", p.consultation,cvr,cpcv ");
            sb.Append(",ordertrans,bridgetrans,pcurl,mobileurl");
            // tagSql is placed between the table alias and WHERE, and sqlWhere follows the account
            // condition, so sqlWhere must begin with a connector such as AND.
            sb.Append(" FROM t_keyword p  " + mod.tagSql + " WHERE p.accountid = " + mod.accountid + " " + mod.sqlWhere + " ");
            // The count wraps the unpaged query, so it reports all matching rows, not just the
            // current page.
            string sqlbase1 = "select count(0) from (" + sb.ToString() + ")";
            // orderby is appended after the subquery and must carry its own ORDER BY. Page is
            // 1-based: Page "3" with RowCount "20" gives LIMIT 20 OFFSET 40. Non-numeric Page or
            // RowCount makes int.Parse throw before any query runs.
            string sql2 = "select * from (" + sb.ToString() + ")" + mod.orderby + " LIMIT " + mod.RowCount + " OFFSET " + ((int.Parse(mod.Page) - 1) * int.Parse(mod.RowCount)).ToString() + "";
            // Side effect: the caller receives the full unpaged, unordered query text in outsql.
            mod.outsql = "select * from(" + sb.ToString() + ")";
            // The paged query is passed first and the count query second.
            return DB.Common.GetDataMySQL.GetDataSet(sql2, sqlbase1);

        }

        public static int ZanTingRole(string accountid, string keylist)
        {
            // Sets state 7 on the account's rules whose objrealid is in keylist; returns the
            // affected-row count.
            string sql = "update t_tf_role set state=7 where accountid=" + accountid + " and objrealid in(" + keylist + ")";
            return DB.Common.GetDataMySQL.ExecNoQ(sql);
        }
        public static int ZanTingAllRole()
        {
            // Has no WHERE clause, so it sets state 7 on every rule of every account.
            string sql = "update t_tf_role set state=7";
            return DB.Common.GetDataMySQL.ExecNoQ(sql);
        }
        public static bool qingchuRole(string accountid, string keylist)
        {
            // keylist is matched both as keyword realid and as rule objrealid. Keywords are reset
            // to rolestatus 1 and roleid 0 before their rules are deleted, and both statements go
            // to EXECtrance together, whose bool is returned.
            string[] sql = new string[] { "update t_keyword set rolestatus=1,roleid=0 where accountid=" + accountid + " and realid in(" + keylist + ")", "delete from t_tf_role where accountid=" + accountid + " and objrealid in(" + keylist + ")" };
            return DB.Common.GetDataMySQL.EXECtrance(sql);
        }
        public static int exeRole(string accountid, string keylist)
        {
            // Rules not in state 1 move to state 5 and rules in state 1 move to state 3.
            // lastexectime becomes one day before the earliest lastexectime in the whole table,
            // across all accounts, so these rows sort before every other rule by that column. When
            // every lastexectime is NULL, the min is NULL and so is the new time.
            string sql = "update t_tf_role set state=5,lastexectime=datetime((select min(lastexectime) from t_tf_role),'-1 day') where accountid=" + accountid + " and objrealid in(" + keylist + ") and state!=1";
            string sql2 = "update t_tf_role set state=3,lastexectime=datetime((select min(lastexectime) from t_tf_role),'-1 day') where accountid=" + accountid + " and objrealid in(" + keylist + ") and state=1";
            // Order matters: run second, the state != 1 update would also catch rows just moved to
            // state 3 and turn them into 5. Because the first update lowers the table minimum,
            // rows changed by the second statement can end up a further day earlier.
            int ret = DB.Common.GetDataMySQL.ExecNoQ(sql);
            int ret1 = DB.Common.GetDataMySQL.ExecNoQ(sql2);
            // 1 if either update touched a row, else 0.
            return (ret > 0 || ret1 > 0) ? 1 : 0;
        }

        public static DataSet GetRole(string accountid, string keyid)
        {
            // keyid is compared with objrealid for any objtype, so a campaign or keyword rule with
            // that realid can both match.
            return DB.Common.GetDataMySQL.GetDataSet("select * from t_tf_role where accountid=" + accountid + " and objrealid=" + keyid);
        }
        public static DataSet GetRoleByID(string roidlist)
        {
            // roidlist is a comma-separated list of rule ids.
            return DB.Common.GetDataMySQL.GetDataSet("select * from t_tf_role where id in(" + roidlist + ")");
        }




        public static DataSet GetAccountDataInfo(string sql)
        {
            // Runs whatever SQL text the caller supplies, unchanged.
            return DB.Common.GetDataMySQL.GetDataSet(sql);

        }



    }
}
