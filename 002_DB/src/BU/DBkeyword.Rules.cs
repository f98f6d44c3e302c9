/*
 * Writes bidding-rule rows in t_tf_role and keeps each keyword's roleid and rolestatus in
 * t_keyword in step with those rules. Writes are gathered into a list and passed to
 * GetDataMySQL.EXECtrance in one call, so the order of statements in that list is what keeps the
 * two tables consistent: rule rows are inserted or deleted before or after the keyword update,
 * depending on whether that update reads them. CreateRule inserts per-keyword rules and links them
 * to their keywords. addCpcRule clears an account's or plan's rules down to a single CPC rule.
 * UpdateRule rewrites existing rules through updateRuleCom, or for 暂停 deletes them through
 * StopRule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DB.Lib;
using System.Data.SqlClient;
using System.Data;
using DB.Common;
using System.Drawing.Imaging;
using System.Web;
using System.Linq.Expressions;
using DataDB;
namespace DB.BU
{
    public static partial class DBkeyword
    {
        /// <summary>
        /// Inserts one t_tf_role row per TfRule and then points the matching keywords at their new
        /// rules. For any objtype other than Keyword it writes nothing and returns true. Otherwise
        /// the result is whatever EXECtrance returns for the whole batch.
        /// </summary>
        public static bool CreateRule(List<TfRule> list, TKObjType objtype, int myAccountid)
        {
            if (objtype == TKObjType.Keyword)
            {
                // itype is the numeric objtype stored in every inserted row; inside this branch it
                // is always the Keyword value.
                int itype = (int)objtype;
                #region MySQL方式
                List<SqlAndPrarams> targetSList = new List<SqlAndPrarams>(list.Count);
                // repStr collects each item's objrealid as a comma-separated list, e.g. items with
                // objrealid 101 and 205 give "101,205", which becomes the IN list of the keyword
                // update after the loop.
                StringBuilder repStr = new StringBuilder();
                int k = 0;
                foreach (TfRule item in list)
                {
                    if (k > 0) repStr.Append(",");
                    repStr.Append(item.objrealid);
                    k++;
                    SqlAndPrarams SAP = new SqlAndPrarams();
                    // Column and parameter names do not match everywhere: m1, m2 and m3 receive
                    // @followurl, @followurl2 and @followurl3, and [level] is bracketed in the
                    // column list. Each column gets exactly one parameter below, added in the same
                    // order.
                    SAP.sql = "insert into t_tf_role(accountid,objtype,objrealid,rolegoalid,isuserdefined,sdate,edate,maxprice,stepprice,state,intervaltime,creatorid,cdate,desccpc,manual,planid,unitid,stopreason,[level],postype,minprice,[m1],rolemode,maxpricemode,execcnt,rolegoalid2,rolegoalid3,rolemode2,rolemode3,m2,m3,postype2,postype3,roleoldprice,machinetype,setnature,isforce,isforce1,isforce2,maxprice2,maxprice3,minprice2,minprice3) values(@accountid,@objtype,@objrealid,@rolegoalid,@isuserdefined,@sdate,@edate,@maxprice,@stepprice,@state,@intervaltime,@creatorid,@cdate,@desccpc,@manual,@planid,@unitid,@stopreason,@level,@postype,@minprice,@followurl,@rolemode,@maxpricemode,@execcnt,@rolegoalid2,@rolegoalid3,@rolemode2,@rolemode3,@followurl2,@followurl3,@postype2,@postype3,@roleoldprice,@machinetype,@setnature,@isforce,@isforce1,@isforce2,@maxprice2,@maxprice3,@minprice2,@minprice3)";
                    List<ParamInfo> listPara = new List<ParamInfo>(21);
                    ParamInfo param;
                    param = new ParamInfo();
                    param.myname = "@accountid";
                    param.mytype = DbType.Int32;
                    param.value = item.accountid;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@objtype";
                    param.mytype = DbType.Int16;
                    param.value = itype;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@objrealid";
                    param.mytype = DbType.Int64;
                    param.value = item.objrealid;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@rolegoalid";
                    param.mytype = DbType.Int32;
                    param.value = item.rolegoalid;
                    listPara.Add(param);
                    // Values not taken from the item are fixed. isuserdefined, stepprice, state,
                    // intervaltime, creatorid, desccpc, manual and stopreason are 0, cdate is the
                    // current time and level is 2.
                    param = new ParamInfo();
                    param.myname = "@isuserdefined";
                    param.mytype = DbType.Int16;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@sdate";
                    param.mytype = DbType.DateTime;
                    param.value = item.sdate;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@edate";
                    param.mytype = DbType.DateTime;
                    param.value = item.edate;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@maxprice";
                    param.mytype = DbType.Double;
                    param.value = item.maxprice;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@stepprice";
                    param.mytype = DbType.Double;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@state";
                    param.mytype = DbType.Int16;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@intervaltime";
                    param.mytype = DbType.Int16;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@creatorid";
                    param.mytype = DbType.Int16;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@cdate";
                    param.mytype = DbType.DateTime;
                    param.value = DateTime.Now;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@desccpc";
                    param.mytype = DbType.Double;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@manual";
                    param.mytype = DbType.Int16;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@planid";
                    param.mytype = DbType.Int64;
                    param.value = item.planid;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@unitid";
                    param.mytype = DbType.Int64;
                    param.value = item.unitid;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@stopreason";
                    param.mytype = DbType.Int16;
                    param.value = 0;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@level";
                    param.mytype = DbType.Int16;
                    param.value = 2;
                    listPara.Add(param);
                    param = new ParamInfo();
                    // postype stores the desPosType enum as its integer value.
                    param.myname = "@postype";
                    param.mytype = DbType.Int16;
                    param.value = (int)item.desPosType;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@minprice";
                    param.mytype = DbType.Double;
                    param.value = (double)item.minprice;
                    listPara.Add(param);
                    param = new ParamInfo();
                    // The item's url is written to column m1 through this parameter.
                    param.myname = "@followurl";
                    param.mytype = DbType.String;
                    param.value = item.url;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@rolemode";
                    param.mytype = DbType.Int16;
                    param.value = item.rmodel;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@maxpricemode";
                    param.mytype = DbType.Int32;
                    param.value = item.maxpricemode;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@execcnt";
                    param.mytype = DbType.Int32;
                    param.value = item.execcnt;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@rolegoalid2";
                    param.mytype = DbType.Int32;
                    param.value = item.rolegoalid2;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@rolegoalid3";
                    param.mytype = DbType.Int32;
                    param.value = item.rolegoalid3;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@rolemode2";
                    param.mytype = DbType.Int16;
                    param.value = item.rmodel2;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@rolemode3";
                    param.mytype = DbType.Int32;
                    param.value = item.rmodel3;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@followurl2";
                    param.mytype = DbType.String;
                    param.value = item.url2;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@followurl3";
                    param.mytype = DbType.String;
                    param.value = item.url3;
                    listPara.Add(param);
                    param = new ParamInfo();
                    // The second and third position types come from leftOfright2 and leftOfright3.
                    param.myname = "@postype2";
                    param.mytype = DbType.Int32;
                    param.value = item.leftOfright2;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@postype3";
                    param.mytype = DbType.Int32;
                    param.value = item.leftOfright3;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@roleoldprice";
                    param.mytype = DbType.Double;
                    param.value = item.roleoldprice;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@machinetype";
                    param.mytype = DbType.Int32;
                    param.value = item.machinetype;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@setnature";
                    param.mytype = DbType.String;
                    param.value = item.setnature;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@isforce";
                    param.mytype = DbType.Int32;
                    param.value = item.isforce;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@isforce1";
                    param.mytype = DbType.Int32;
                    param.value = item.isforce1;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@isforce2";
                    param.mytype = DbType.Int32;
                    param.value = item.isforce2;
                    listPara.Add(param);
                    param = new ParamInfo();
                    // maxprice2, maxprice3, minprice2 and minprice3 repeat the item's maxprice and
                    // minprice, so all three price tiers start out equal.
                    param.myname = "@maxprice2";
                    param.mytype = DbType.Double;
                    param.value = item.maxprice;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@maxprice3";
                    param.mytype = DbType.Double;
                    param.value = item.maxprice;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@minprice2";
                    param.mytype = DbType.Double;
                    param.value = (double)item.minprice;
                    listPara.Add(param);
                    param = new ParamInfo();
                    param.myname = "@minprice3";
                    param.mytype = DbType.Double;
                    param.value = (double)item.minprice;
                    listPara.Add(param);
                    // Each item gets its own statement and parameter list; nothing is shared
                    // across iterations.
                    SAP.myparas = listPara;
                    targetSList.Add(SAP);
                }
                SqlAndPrarams SAP1 = new SqlAndPrarams();
                // This update is added after every insert so that its coalesce subquery can find
                // the rows just inserted. It sets each listed keyword's roleid to the id of the
                // t_tf_role row with accountid myAccountid and objrealid equal to the keyword's
                // realid, or 0 when none matches, and clears rolestatus. Rules inserted with an
                // item.accountid other than myAccountid are not found here.
                SAP1.sql = "update t_keyword set roleid=coalesce((select id from t_tf_role where accountid=" + myAccountid + " and objrealid=t_keyword.realid),0),rolestatus=0 where accountid=" + myAccountid + " and realid in(" + repStr.ToString() + ")";
                targetSList.Add(SAP1);
                return GetDataMySQL.EXECtrance(targetSList);
                #endregion MySQL方式
            }
            else return true;
        }

        /// <summary>
        /// CPC通地域规则
        /// </summary>
        /// <param name="planRealid">推广计划ID：若为-1，则认为是全帐户指点规则，否则是批量设置时为计划设置长尾词规则</param>
        public static bool addCpcRule(int accountid,long planRealid, double maxPrice,int creatorID)
        {
            // objtype 3 marks an account-wide rule and 4 a plan rule; this variable is used only
            // when a new row is inserted.
            int objtype = 3;
            List<SqlAndPrarams> targetSList = new List<SqlAndPrarams>();
            string sql = "select id from t_tf_role where ";
            string wherestr = "";
            // Any planRealid above 0 selects the plan branch; 0 and -1 both fall through to the
            // account-wide branch.
            if (planRealid > 0L)
            {
                objtype = 4;
                // In the plan branch the plan's non-CPC rules are removed and every keyword of
                // that campaign is reset to roleid 0 and rolestatus 0. The plan's existing CPC
                // rules are kept so they can be updated below.
                targetSList.Add(new SqlAndPrarams() {sql = "delete from t_tf_role where accountid="+accountid+" and planid=" + planRealid+" and rolegoalid<>"+((int)SEMRuleType.CPC_TYPE).ToString()});
                targetSList.Add(new SqlAndPrarams(){sql = "update  t_keyword set roleid=0,rolestatus=0 where accountid="+accountid+" and realcampaignid="+planRealid});
                // Matches the plan's CPC rules whatever their objtype.
                wherestr = " accountid="+ accountid+" and planid="+planRealid+" and rolegoalid="+((int)SEMRuleType.CPC_TYPE).ToString();

            }
            else
            {
                // In the account branch all of the account's non-CPC rules are deleted, all of its
                // CPC rules (plan ones included) are set to state 2, and every keyword is
                // unlinked.
                targetSList.Add(new SqlAndPrarams() { sql = "delete from t_tf_role where accountid=" + accountid  + " and rolegoalid<>" + ((int)SEMRuleType.CPC_TYPE).ToString() });
                targetSList.Add(new SqlAndPrarams() { sql = "update t_tf_role set state=2 where accountid=" + accountid + " and rolegoalid=" + ((int)SEMRuleType.CPC_TYPE).ToString() });
                targetSList.Add(new SqlAndPrarams() { sql = "update  t_keyword set roleid=0,rolestatus=0 where accountid=" + accountid });
                // Matches only the account-wide CPC rule, the one stored with objtype 3.
                wherestr = " accountid="+accountid+" and objtype="+3+" and rolegoalid=" + ((int)SEMRuleType.CPC_TYPE).ToString();

            }
           
            sql += wherestr;
            // This lookup runs at once, before any queued statement. The queued deletes spare CPC
            // rules, so the rows it finds still exist when the batch runs.
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            // An existing rule is updated in place rather than duplicated. Example: in the
            // account-wide case with one objtype 3 CPC rule and one plan CPC rule, the batch first
            // sets both to state 2. This update then returns the objtype 3 rule to state 0 with
            // the new maxPrice, and the plan rule stays at state 2.
            if (ds.Tables[0].Rows.Count > 0)
            {
                SqlAndPrarams sap = new SqlAndPrarams();
                // Reuses the lookup's wherestr, so it changes every matching row, not just one id.
                sap.sql = "update t_tf_role set maxprice=@maxprice,state=@state,creatorid=@creatorid,cdate=@cdate where " + wherestr;
                List<ParamInfo> listPara = new List<ParamInfo>();
                ParamInfo param;
                param = new ParamInfo();
                param.myname = "@maxprice";
                param.mytype = DbType.Double;
                param.value = maxPrice;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@state";
                param.mytype = DbType.Int16;
                param.value = 0;
                listPara.Add(param);
                
                param = new ParamInfo();
                param.myname = "@creatorid";
                param.mytype = DbType.Int32;
                param.value = creatorID;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@cdate";
                param.mytype = DbType.DateTime;
                param.value = DateTime.Now;
                listPara.Add(param);
                sap.myparas = listPara;
                targetSList.Add(sap);
            }
            else
            {
                SqlAndPrarams sap = new SqlAndPrarams();
                // Only these columns are listed, so any other t_tf_role column gets whatever the
                // table supplies for an omitted column.
                sap.sql = "insert into t_tf_role(accountid,objtype,objrealid,rolegoalid,isuserdefined,sdate,edate,maxprice,stepprice,state,intervaltime,creatorid,cdate,desccpc,manual,planid,unitid,stopreason,[level]) values(@accountid,@objtype,@objrealid,@rolegoalid,@isuserdefined,@sdate,@edate,@maxprice,@stepprice,@state,@intervaltime,@creatorid,@cdate,@desccpc,@manual,@planid,@unitid,@stopreason,@level)";
                List<ParamInfo> listPara = new List<ParamInfo>();
                ParamInfo param;
                param = new ParamInfo();
                param.myname = "@accountid";
                param.mytype = DbType.Int32;
                param.value = accountid;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@objtype";
                param.mytype = DbType.Int16;
                param.value = objtype;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@objrealid";
                param.mytype = DbType.Int64;
                // Account-wide rules store the account id as objrealid, and plan rules store the
                // plan id. E.g. accountid 7 with planRealid -1 gives objrealid 7 and planid 0.
                param.value = (planRealid > 0L ? planRealid : accountid);
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@rolegoalid";
                param.mytype = DbType.Int16;
                param.value = (int)SEMRuleType.CPC_TYPE;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@isuserdefined";
                param.mytype = DbType.Int16;
                // CPC rules are stored with isuserdefined 1, while CreateRule writes 0.
                param.value = 1;
                listPara.Add(param);
 
                param = new ParamInfo();
                param.myname = "@sdate";
                param.mytype = DbType.DateTime;
                param.value = DateTime.Now;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@edate";
                param.mytype = DbType.DateTime;
                // The rule is valid from now until one year from now.
                param.value = DateTime.Now.AddYears(1);
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@maxprice";
                param.mytype = DbType.Double;
                param.value = maxPrice;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@stepprice";
                param.mytype = DbType.Double;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@state";
                param.mytype = DbType.Int16;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@intervaltime";
                param.mytype = DbType.Int16;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@creatorid";
                param.mytype = DbType.Int32;
                param.value =creatorID;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@cdate";
                param.mytype = DbType.DateTime;
                param.value = DateTime.Now;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@desccpc";
                param.mytype = DbType.Double;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@manual";
                param.mytype = DbType.Int16;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@planid";
                param.mytype = DbType.Int64;
                param.value = (planRealid > 0L ? planRealid : 0L);
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@unitid";
                param.mytype = DbType.Int64;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@stopreason";
                param.mytype = DbType.Int16;
                param.value = 0;
                listPara.Add(param);

                param = new ParamInfo();
                param.myname = "@level";
                param.mytype = DbType.Int16;
                // Level 3 here, compared with level 2 for keyword rules in CreateRule.
                param.value = 3;
                listPara.Add(param);
                sap.myparas = listPara;
                targetSList.Add(sap);
            }
            // Runs the queued deletes and resets first, then the update or insert, in list order.
            return GetDataMySQL.EXECtrance(targetSList);
        }
        /// <summary>
        /// 修改指点规则
        /// </summary>
        /// <param name="roleid">规则编号数组</param>
        /// <param name="maxPrice">最高价</param>
        /// <param name="state">规则状态</param>
        public static bool UpdateRule(string txtstring, int accountid, long[] roleid, double maxPrice, double minPrice, string followUrl, long roleGoalid, TFdesPosType desPosType, RoleState state, bool iscpc, int rolemodel, int maxpricemode, int execcnt)
        {
            // A null or empty id array returns false before anything runs.
            if (roleid == null || roleid.Length == 0) return false;
            // A 暂停 state does not edit the rules; it hands off to StopRule, which unlinks the
            // keywords and deletes the rules.
            if (state == RoleState.暂停)
            {
                return StopRule(accountid, roleid);
            }
            // All three max-price columns and all three min-price columns get the same value, each
            // quoted as text. E.g. maxPrice 1.5 and minPrice 0.3 give
            // maxprice='1.5',maxprice2='1.5',maxprice3='1.5' and the same pattern with '0.3' for
            // minprice.
            var updateStr = "maxprice='" + maxPrice + "',maxprice2='" + maxPrice + "',maxprice3='" + maxPrice + "',minprice='" + minPrice + "',minprice2='" + minPrice + "',minprice3='" + minPrice + "'";
            // txtstring is placed directly in front of this clause, so it must be empty or end
            // with a comma. followUrl becomes m1, with null turned into an empty string and each
            // single quote doubled so it stays inside the SQL literal. The ids are converted to
            // strings, and the whole SET clause is passed to updateRuleCom.
            return updateRuleCom(txtstring + updateStr + ",m1='" + (followUrl ?? "").Replace("'", "''") + "',rolegoalid=" + roleGoalid + ",postype=" + (int)desPosType + ", rolemode=" + rolemodel + ",maxpricemode=" + maxpricemode + ",execcnt=" + execcnt, DB.Common.IntArrayToStringArray.ConvertTo(roleid), iscpc);
        }
        /// <summary>
        /// Deletes the given rules and releases the keywords attached to them in one EXECtrance
        /// call. Returns false at once for a null or empty array.
        /// </summary>
        public static bool StopRule(int accountid, long[] roleid)
        {
            if (roleid == null || roleid.Length == 0) return false;
            // E.g. ids {4, 9} become "4,9", which is used in both IN lists.
            string ruleIds = string.Join(",", DB.Common.IntArrayToStringArray.ConvertTo(roleid));
            // The keyword update must run first, because it finds keywords through the rules'
            // objrealid, and those rules are gone after the delete. The matched keywords of this
            // account get roleid 0 and rolestatus 1. The delete itself is limited only by rule id.
            return GetDataMySQL.EXECtrance(new string[] { "update t_keyword  set roleid=0,rolestatus=1 where accountid=" + accountid + " and realid in(select objrealid from t_tf_role where id in(" + ruleIds + "))", "delete from t_tf_role  where id in(" + ruleIds + ")" });
        }
        /// <summary>
        /// GetUpdateRuleComSql appends statements for updateStr, the ids and iscpc to a fresh list
        /// through ref. Whatever it collected then runs as one EXECtrance batch, and that result is
        /// returned.
        /// </summary>
        private static bool updateRuleCom(string updateStr, string[] roleid, bool iscpc)
        {
            List<string> target = new List<string>();
            GetUpdateRuleComSql(updateStr, roleid, iscpc, ref target);
            return GetDataMySQL.EXECtrance(target.ToArray());
        }
    }
}
