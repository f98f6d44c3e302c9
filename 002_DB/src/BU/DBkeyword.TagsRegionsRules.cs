/*
 * Builds and runs SQL text against the ranking-rule table t_tf_role, keywords, user tags, regions,
 * goal names, daily cost series and task keyword lists, returning DataSets, counts or success
 * flags. Bulk rule edits turn a SET fragment or a prepared script plus a list of rule ids into a
 * batch of statements: rule values change, rule states move and their schedule resets, and linked
 * keywords are relinked or cleared. The whole batch is run through one GetDataMySQL.EXECtrance
 * call. RuleRows reads each rule's current prices before writing, so the statements it builds
 * depend on stored values. JoinIds parses every id as an integer before it is spliced into an in()
 * list, and free text is passed through EscapeSql or parameters.
 */
namespace DB.BU
{
    using DB.Common;
    using DB.Lib;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// DB类-对关键词的操作
    /// </summary>
    public static partial class DBkeyword
    {
        /// <summary>
        /// 取得修改排名规则的sql集合 
        /// </summary>
        /// <param name="updateStr">额外更新的事件段</param>
        /// <param name="roleid">规则集合</param>
        /// <param name="iscpc">是否是cpc类型</param>
        /// <param name="sqls">返回的SQLS集合</param>
        private static void GetUpdateRuleComSql(string updateStr, string[] roleid, bool iscpc, ref List<string> sqls)
        {
            // Builds the shared statement batch for a bulk rule edit and appends it to sqls, which
            // the caller runs later as one EXECtrance call. Ids go through JoinIds first, so a
            // non-integer id throws here before any SQL is produced. For updateStr
            // "maxpricemode=1" and ids {"5","6"}, the third statement is "update t_tf_role set
            // maxpricemode=1,lastexectime=null,exestate=0 where id in(5,6)".
            string strRoleid = JoinIds(roleid);
            sqls.Add("update t_tf_role set state=" + (int)RuleState.CLOSE + "  where state=" + (int)RuleState.EXEING + " and id in(" + strRoleid + ")");//同时将正在执行的排名规则暂停选中
            // Runs after the CLOSE statement in the same batch, so rows it just moved to CLOSE
            // also match here unless RuleState.CLOSE equals COMING or 7. Rows in COMING or state 7
            // keep their state.
            sqls.Add("update t_tf_role set state=" + (int)RuleState.RUNNING + "  where state<>" + (int)RuleState.COMING + " and state!=7  and id in(" + strRoleid + ")");//将暂停和新建和异常的排名规则开启
            // With an empty updateStr no rule values change, but lastexectime and exestate are
            // still reset in the else branch.
            if (updateStr != "" || updateStr.Length > 0)//额外的更新字段
                sqls.Add("update t_tf_role set " + updateStr + ",lastexectime=null,exestate=0 where id in(" + strRoleid + ")");
            else
                //尽快开始操作
                sqls.Add("update t_tf_role set lastexectime=null,exestate=0 where id in(" + strRoleid + ")");//重置规则下一次执行的时间

            // For non-CPC rules, each affected keyword gets the id of the rule whose objrealid
            // equals its realid, or 0 through coalesce when none matches, and rolestatus returns
            // to 0. Only keywords that are objects of the listed rules are touched.
            if (!iscpc)//更改关键词中的排名规则id为自身，并且重置预估价格
                sqls.Add("update t_keyword  set roleid=coalesce((select id from t_tf_role where  objrealid=t_keyword.realid),0), rolestatus=0 where realid in (select objrealid from t_tf_role where id in(" + strRoleid + "))");
            else
            {
                // The CPC branch reads only roleid[0] to decide whether the keywords of an account
                // or of a campaign are cleared.
                long accoid;
                bool istypeAccount = GetCpcTypeAccount(roleid[0], out accoid);
                // Account rules clear every keyword in that account; otherwise objrealid is used
                // as a campaign real id. If the rule row is missing, accoid stays 0 and the
                // campaign branch runs with realcampaignid=0.
                if (istypeAccount)
                    sqls.Add("update t_keyword set roleid=0,rolestatus=0 where accountid=" + accoid);//去关键词中查找单元真实id的关键词，并更改其排名规则为0和预估排名为0
                else
                    sqls.Add("update t_keyword set roleid=0,rolestatus=0 where realcampaignid=" + accoid);//去关键词中查找计划真实id的关键词，并更改其排名规则为0和预估排名为0
            }
        }

        /// <summary>
        /// 根据规则id取得规则对象类型是否是账户
        /// </summary>
        /// <param name="roleid">规则id</param>
        /// <param name="objid">默认输出账户或计划真实id</param>
        /// <returns>规则对象类型是否是账户</returns>
        private static bool GetCpcTypeAccount(string roleid, out long objid)
        {
            // Reads objtype and objrealid of one rule. objid is set to 0 first so it has a value
            // when no row is found and false is returned.
            objid = 0;
            string getSql = "select objtype,objrealid from t_tf_role where id=" + JoinIds(new string[] { roleid });
            DataSet ds = GetDataMySQL.GetDataSet(getSql);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            // Column 1 is objrealid and column 0 is objtype, following the order of the select
            // list.
            objid = Convert.ToInt64(ds.Tables[0].Rows[0][1]);
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]) == (int)TKObjType.Account;
        }

        /// <summary>
        /// 批量修改排名规则的最高最低出价
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="maxPrice">最高价格</param>
        /// <param name="minprice">最低价格</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateRule(string[] roleid, double maxPrice, double minprice)
        {
            // Every public bulk editor returns false on a null or empty id array before touching
            // the database.
            if (roleid == null || roleid.Length == 0)
                return false;
            // Writes the same max into maxprice, maxprice2 and maxprice3, and the same min into
            // minprice, minprice2 and minprice3. The fragment and the ids go to updateRuleCom with
            // iscpc=false.
            return updateRuleCom("maxprice=" + maxPrice + ",maxprice2=" + maxPrice + ",maxprice3=" + maxPrice + ",minprice2=" + minprice + ",minprice3=" + minprice + ",minprice=" + minprice, roleid, false);
        }

        /// <summary>
        /// 批量修改排名规则最高出价
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="maxPrice">最高价格</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateRuleMaxPrice(string[] roleid, double maxPrice)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // Only the three max slots change and minimum prices stay as stored, unlike
            // UpdateRuleMaxPrices, whose RuleRows script rescales minimums when the max goes down.
            return updateRuleCom("maxprice2=" + maxPrice + ",maxprice3=" + maxPrice + ",maxprice=" + maxPrice, roleid, false);
        }


        /// <summary>
        /// 批量修改排名规则模式
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="rolemodel">规则模式值</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateRuleModel(string[] roleid, int rolemodel)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // Writes one mode value into rolemode and into its slot-2 and slot-3 copies.
            return updateRuleCom("rolemode=" + rolemodel + ",rolemode2=" + rolemodel + ",rolemode3=" + rolemodel, roleid, false);
        }

        /// <summary>
        /// 批量修改排名规则最高排名达到后的处理方式0-降价除非7,  1-不降价暂停 ,2- 不降价继续  ,3-迈进      
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="ProcessMode">处理模式</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateProcessMode(string[] roleid, int ProcessMode)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // Only the single maxpricemode column is set; the per-slot columns are left unchanged.
            return updateRuleCom("maxpricemode=" + ProcessMode, roleid, false);
        }

        /// <summary>
        /// 批量修改排名规则的最高最低出价
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="maxprice">最高价格</param>
        /// <param name="minprice">最低价格</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateMaxAndMinPrice(string[] roleid, double maxprice, double minprice)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // Produces the same assignments as UpdateRule(roleid, maxPrice, minprice), listed in a
            // different order.
            return updateRuleCom("maxprice=" + maxprice + ",maxprice2=" + maxprice + ",maxprice3=" + maxprice + ", minprice2=" + minprice + ",minprice3=" + minprice + ",minprice=" + minprice, roleid, false);
        }

        //-----------同时修改多个规则--------
        /// <summary>
        /// 批量修改-通用（排名规则，修改最高价格）
        /// </summary>
        /// <param name="updateStr">更新方案（修改最高价格）</param>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="iscpc">操作的对象类型是否是CPC</param>
        /// <returns>操作是否成功</returns>
        private static bool updateRuleComs(string updateStr, string[] roleid, bool iscpc)
        {
            // Variant for multi-rule edits where updateStr is already a full script of UPDATE
            // statements from RuleRows, not a SET fragment. The collected list is run through
            // EXECtrance and its result is returned.
            List<string> sqls = new List<string>();
            GetUpdateRuleComSqls(updateStr, roleid, iscpc, ref sqls);
            return GetDataMySQL.EXECtrance(sqls.ToArray());
        }

        /// <summary>
        /// 取得修改排名规则的sql集合 
        /// </summary>
        /// <param name="updateStr">额外更新的事件段</param>
        /// <param name="roleid">规则集合</param>
        /// <param name="iscpc">是否是cpc类型</param>
        /// <param name="sqls">返回的SQLS集合</param>
        private static void GetUpdateRuleComSqls(string updateStr, string[] roleid, bool iscpc, ref List<string> sqls)
        {
            string strRoleid = JoinIds(roleid);
            sqls.Add("update t_tf_role set state=" + (int)RuleState.CLOSE + "  where state=" + (int)RuleState.EXEING + " and id in(" + strRoleid + ")");//同时将正在执行的排名规则暂停选中
            sqls.Add("update t_tf_role set state=" + (int)RuleState.RUNNING + "  where state<>" + (int)RuleState.COMING + " and state!=7  and id in(" + strRoleid + ")");//将暂停和新建和异常的排名规则开启
            // Unlike GetUpdateRuleComSql, a non-empty updateStr is added as-is as its own
            // statement. It must therefore carry its own WHERE clauses and lastexectime/exestate
            // resets, as RuleRows output does.
            if (updateStr != "" || updateStr.Length > 0)//额外的更新字段
                sqls.Add(updateStr);
            else
                //尽快开始操作
                sqls.Add("update t_tf_role set lastexectime=null,exestate=0 where id in(" + strRoleid + ")");//重置规则下一次执行的时间

            // Same keyword relink as the fragment-based builder, with islastfit also set to '9999'
            // on the relinked keywords.
            if (!iscpc)//更改关键词中的排名规则id为自身，并且重置预估价格
                sqls.Add("update t_keyword  set roleid=coalesce((select id from t_tf_role where  objrealid=t_keyword.realid),0), rolestatus=0, islastfit='9999' where realid in (select objrealid from t_tf_role where id in(" + strRoleid + "))");
            else
            {
                long accoid;
                // As in GetUpdateRuleComSql, only roleid[0] decides between the account scope and
                // the campaign scope.
                bool istypeAccount = GetCpcTypeAccount(roleid[0], out accoid);
                if (istypeAccount)
                    sqls.Add("update t_keyword set roleid=0,rolestatus=0 where accountid=" + accoid);//去关键词中查找单元真实id的关键词，并更改其排名规则为0和预估排名为0
                else
                    sqls.Add("update t_keyword set roleid=0,rolestatus=0 where realcampaignid=" + accoid);//去关键词中查找计划真实id的关键词，并更改其排名规则为0和预估排名为0
            }
        }


        /// <summary>
        /// 批量修改排名规则最高出价-----------同时修多个规则
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="maxPrice">最高价格</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateRuleMaxPrices(string[] roleid, double maxPrice)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // RuleRows reads current prices and builds per-rule statements before updateRuleComs
            // queues the state changes. When no rule row is found it returns an empty string, and
            // GetUpdateRuleComSqls then only resets the schedule.
            return updateRuleComs(RuleRows(roleid, maxPrice), roleid, false);

        }

        /// <summary>
        /// 处理同时修改排名的sql语句的拼凑
        /// </summary>
        /// <param name="roleid">多个排名id</param>
        /// <param name="maxPrice">最高价格</param>
        /// <returns>返回sql</returns>
        public static string RuleRows(string[] roleid, double maxPrice)
        {
            StringBuilder sb = new StringBuilder();

            // Returns an empty string for null or empty ids, and also when no rule row exists.
            if (roleid == null || roleid.Length == 0)
                return sb.ToString();

            string roleids = JoinIds(roleid);

            // Reads id, the position types and the current max/min and back prices of all three
            // slots; all of them are accessed by name below.
            string selectSql = " select id,backpostype,postype,postype2,postype3,backpostype2,backpostype3,maxprice,maxprice2,maxprice3,minprice, minprice2,minprice3,backmaxprice, backmaxprice2,backmaxprice3,backminprice, backminprice2,backminprice3 " +
                "from t_tf_role where id in(" + roleids + ")";
            DataSet ds = GetDataMySQL.GetDataSet(selectSql);

            if (ds.Tables[0].Rows.Count > 0)
            {
                double maxprice;

                // Each rule becomes one "update t_tf_role set ... where id=N;" statement in the
                // same string, so several rules produce a semicolon-separated script.
                foreach (DataRow dataRowitem in ds.Tables[0].Rows)
                {
                    // The SET list is opened here, and each appended assignment ends with a comma.
                    // The closing lastexectime=null,exestate=0 assignment follows every slot, so
                    // the list still holds an assignment when all three slots are skipped.
                    sb.Append(" update t_tf_role set ");
                    // A postype of "404" skips the slot entirely and leaves its prices unchanged.
                    // Slot 1 uses the unsuffixed columns, and slots 2 and 3 use the suffixed ones.
                    if (dataRowitem["postype"].ToString() != "404")
                    {
                        // maxprice holds the new-to-old ratio for this slot; for example, a new
                        // max of 3.00 over an old max of 4.00 gives 0.75.
                        maxprice = getdouble(maxPrice, double.Parse(dataRowitem["maxprice"].ToString()));
                        // When the new max is at least the old one, only the max is written. When
                        // it is lower, the min is scaled by the same ratio: min 2.00 becomes
                        // round(2.00*0.75,2)=1.5, keeping its proportion to the max.
                        if (maxPrice >= double.Parse(dataRowitem["maxprice"].ToString()))
                        {
                            sb.Append("  maxprice= " + maxPrice + ",");
                        }
                        else
                        {
                            sb.Append("  maxprice= " + maxPrice + ",minprice=round(minprice*" + maxprice + ",2),");
                        }

                        // Back prices are scaled only when the back slot is active and its
                        // backmaxprice is at or above the new max. With a new max of 3.00 and
                        // ratio 0.75, backmaxprice 4.00 becomes 3.00 and backminprice 2.00 becomes
                        // 1.50.
                        if (dataRowitem["backpostype"].ToString() != "404")
                        {
                            if (double.Parse(dataRowitem["backmaxprice"].ToString()) >= maxPrice)
                            {
                                sb.Append(" backmaxprice=round(backmaxprice*" + maxprice + ",2),backminprice=round(backminprice*" + maxprice + ",2),");
                            }
                        }
                    }

                    // Slot 2 repeats the slot-1 logic with maxprice2, minprice2, backmaxprice2 and
                    // backminprice2, recomputing the ratio from maxprice2.
                    if (dataRowitem["postype2"].ToString() != "404")
                    {
                        maxprice = getdouble(maxPrice, double.Parse(dataRowitem["maxprice2"].ToString()));
                        if (maxPrice >= double.Parse(dataRowitem["maxprice2"].ToString()))
                        {
                            sb.Append("  maxprice2= " + maxPrice + ",");
                        }
                        else
                        {
                            sb.Append("  maxprice2= " + maxPrice + ",minprice2=round(minprice2*" + maxprice + ",2),");
                        }

                        if (dataRowitem["backpostype2"].ToString() != "404")
                        {
                            if (double.Parse(dataRowitem["backmaxprice2"].ToString()) >= maxPrice)
                            {
                                sb.Append(" backmaxprice2=round(backmaxprice2*" + maxprice + ",2),backminprice2=round(backminprice2*" + maxprice + ",2),");
                            }
                        }
                    }

                    // Slot 3 repeats the same logic with the columns ending in 3.
                    if (dataRowitem["postype3"].ToString() != "404")
                    {
                        maxprice = getdouble(maxPrice, double.Parse(dataRowitem["maxprice3"].ToString()));
                        if (maxPrice >= double.Parse(dataRowitem["maxprice3"].ToString()))
                        {
                            sb.Append("  maxprice3= " + maxPrice + ",");
                        }
                        else
                        {
                            sb.Append("  maxprice3= " + maxPrice + ",minprice3=round(minprice3*" + maxprice + ",2),");
                        }

                        if (dataRowitem["backpostype3"].ToString() != "404")
                        {
                            if (double.Parse(dataRowitem["backmaxprice3"].ToString()) >= maxPrice)
                            {
                                sb.Append(" backmaxprice3=round(backmaxprice3*" + maxprice + ",2),backminprice3=round(backminprice3*" + maxprice + ",2),");
                            }
                        }
                    }


                    sb.ToString().Trim(new char[] { ',' });

                    //尽快开始操作
                    sb.Append(" lastexectime=null,exestate=0 where id =" + dataRowitem["id"].ToString() + ";");//重置规则下一次执行的时间

                }
            }

            return sb.ToString();

        }

        /// <summary>
        /// 取得比例
        /// </summary>
        /// <param name="maxpriceA">修改后</param>
        /// <param name="maxpriceB">修改前</param>
        /// <returns>比例</returns>
        public static double getdouble(double maxpriceA, double maxpriceB)
        {
            // Computes 1-(B-A)/B, which equals A/B, and rounds it to two decimals by formatting
            // with "f2" and parsing back in the current culture. For example, A=3 and B=4 give
            // 0.75, while A=5 and B=4 give 1.25.
            double ss = double.Parse((1 - ((maxpriceB - maxpriceA) / maxpriceB)).ToString("f2"));
            return ss;
        }

        //-----------同时修改多个规则-------



        /// <summary>
        /// 批量修改排名规则
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="roleGoalid">目的id</param>
        /// <param name="desPosType">目的类型</param>
        /// <param name="followUrl">跟随url</param>
        /// <param name="rolemolde">排名模式  </param>
        /// <param name="maxpricemode">最高排名模式 </param>
        /// <param name="execcnt">执行频度</param>
        /// <param name="typeid">规则类型id</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateRule(string[] roleid, int roleGoalid, TFdesPosType desPosType, string followUrl, int rolemolde, int maxpricemode, int execcnt, int typeid)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // followUrl is passed through EscapeSql because it is placed inside quotes in the SET
            // list.
            followUrl = EscapeSql(followUrl);
            string tmpsql = "";
            // typeid 0 copies the goal, mode, follow url and position type into slots 2 and 3 as
            // well. Any other typeid changes only slot 1 plus maxpricemode and execcnt.
            if (typeid == 0)
            {
                tmpsql = tmpsql + ",rolegoalid2=" + roleGoalid + ",rolegoalid3=" + roleGoalid;
                tmpsql = tmpsql + ",rolemode2=" + rolemolde + ",rolemode3=" + rolemolde;
                tmpsql = tmpsql + ",m2='" + followUrl + "',m3='" + followUrl + "'";
                tmpsql = tmpsql + ",postype2=" + (int)desPosType + ",postype3=" + (int)desPosType;
            }
            // Slot 1 stores the follow url in m1, while slots 2 and 3 use m2 and m3.
            return updateRuleCom("rolegoalid=" + roleGoalid + tmpsql + ",postype=" + (int)desPosType + ",m1='" + followUrl + "',rolemode=" + rolemolde + ",maxpricemode=" + maxpricemode + ",execcnt=" + execcnt, roleid, false);
        }

        /// <summary>
        /// 批量修改排名规则
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdateRestart(string[] roleid)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // Passes an empty fragment, so this method sets no rule field values of its own.
            return updateRuleCom("", roleid, false);
        }

        /// <summary>
        /// 批量修改排名规则的优先级
        /// </summary>
        /// <param name="roleid">排名规则id集合</param>
        /// <param name="desPriority">目的优先级</param>
        /// <returns>操作是否成功</returns>
        public static bool UpdatePriority(string[] roleid, RolePriority desPriority)
        {
            if (roleid == null || roleid.Length == 0)
                return false;
            // [level] is bracket-quoted in the SQL text and set to the enum's integer value.
            return updateRuleCom("[level]=" + (int)desPriority, roleid, false);
        }

        /// <summary>
        /// 批量修改排名规则优先级
        /// </summary>
        /// <param name="highIDS">高优先级排名规则ID</param>
        /// <param name="lowIDS">低优先级排名规则ID</param>
        /// <returns>是否成功</returns>
        public static bool UpdatePriority(string[] highIDS, string[] lowIDS)
        {
            // Fails only when both lists are empty; a single empty list just adds no statements.
            if ((highIDS == null || highIDS.Length == 0) && (lowIDS == null || lowIDS.Length == 0))
            {
                return false;
            }

            // Both groups append to one list, so high and low changes reach the database in a
            // single EXECtrance call, with the high statements first.
            List<string> sqls = new List<string>();
            /******************高优先级------------------******************/
            if (highIDS != null && highIDS.Length > 0)
            {

                GetUpdateRuleComSql("[level]=" + (int)RolePriority.HIGH, highIDS, false, ref sqls);

            }

            /******************低优级别------------------******************/
            if (lowIDS != null && lowIDS.Length > 0)
            {

                GetUpdateRuleComSql("[level]=" + (int)RolePriority.LOW, lowIDS, false, ref sqls);
            }

            return GetDataMySQL.EXECtrance(sqls.ToArray());
        }

        /// <summary>
        /// 取得已经有的可用高优先级规则数
        /// </summary>
        /// <param name="accountid">账户ID</param>
        /// <returns>可用高优先级数</returns>
        public static int GetPriorityHighCnt(int accountid)
        {
            // Counts every rule of the account at HIGH level, whatever its state.
            string sql = "select count(*) from t_tf_role where accountid=" + accountid + " and [level]=" + (int)RolePriority.HIGH;
            // count(*) yields one row, so Rows[0] exists whenever the query returns a result
            // table.
            return Convert.ToInt32(GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 取得已经有的可用高优先级规则数
        /// </summary>
        /// <param name="accountid">账户ID</param>
        /// <returns>可用高优先级数</returns>
        public static DataSet GetPriorityHighKeys(int accountid)
        {
            // Pairs each high-priority rule with the aname of the keyword whose realid, group and
            // campaign match the rule's objrealid, unitid and planid. The scalar subquery gives
            // null when no keyword matches.
            string sql = "select id as roleid,(select aname from t_keyword b where a.objrealid=b.realid and b.realgroupid=a.unitid and b.realcampaignid=a.planid) as keyword " +
                "from t_tf_role a where accountid=" + accountid + " and [level]=" + (int)RolePriority.HIGH;
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 更改排名规则任务的状态为已删除
        /// </summary>
        /// <param name="accountid">账户ID</param>
        /// <param name="roleid">排名规则ID</param>
        /// <param name="isCPC">判断是否CPC排名规则</param>
        /// <returns>执行是否成功</returns>
        public static bool DELrule(int accountid, long roleid, bool isCPC)
        {
            // Two statements go through EXECtrance together: one removes or marks the rule, and
            // the other resets the affected keywords to roleid 0 and rolestatus 1.
            string[] sqlStr = new string[2];

            if (isCPC)
            {
                // CPC rules are kept and marked with state 2 rather than deleted.
                sqlStr[0] = "update t_tf_role set state=2 where id=" + roleid;//排名规则删除

                string getSql = "select objtype,objrealid from t_tf_role where id=" + roleid;
                DataSet ds = GetDataMySQL.GetDataSet(getSql);
                // When the rule row cannot be read, true is returned without running either
                // statement.
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    return true;

                TKObjType mode = (TKObjType)(Convert.ToInt32(ds.Tables[0].Rows[0][0]));
                // Account rules reset all keywords of the given accountid; otherwise the campaign
                // real id in objrealid selects the keywords.
                if (mode == TKObjType.Account)
                    sqlStr[1] = "update t_keyword set roleid=0,rolestatus=1 where accountid=" + accountid; //更改关键词的排名规则和预估排名为默认值
                else
                    sqlStr[1] = "update t_keyword set roleid=0,rolestatus=1 where realcampaignid=" + ds.Tables[0].Rows[0][1];

            }
            else
            {
                // Non-CPC rules are deleted, and only keywords pointing at this rule id are reset.
                sqlStr[0] = "delete from t_tf_role where id=" + roleid;//排名规则删除
                sqlStr[1] = "update t_keyword set roleid=0,rolestatus=1 where roleid=" + roleid;//更改关键词的排名规则和预估排名为默认值
            }

            return GetDataMySQL.EXECtrance(sqlStr);
        }

        /// <summary>
        /// 更改排名规则中的价格
        /// </summary>
        /// <param name="keylist">排名名规则列表以，分割-体现为关键词id</param>
        /// <returns>是否成功</returns>
        public static bool UpdateRolePice(string keylist)
        {
            // Cuts max and min by 10% for rules whose objrealid is in the comma list, so maxprice
            // 2.00 becomes 1.80. Each entry must parse as an integer or JoinIds throws; true means
            // at least one row changed.
            return GetDataMySQL.ExecNoQ(" update t_tf_role set  maxprice=round(maxprice*0.9,2),minprice=round( minprice*0.9,2) where 1=1 and objrealid in(" + JoinIds(keylist.Split(',')) + ")") > 0;
        }

        /// <summary>
        /// 超过1.05的关键词列表
        /// </summary>
        /// <param name="keylist">关键词id列表</param>
        /// <param name="cpcprice">排名值,如果1直接传1</param>
        /// <returns>列表</returns>
        public static DataSet GetKeyWordByID(string keylist, string cpcprice)
        {
            // cpcprice is parsed with the invariant culture and rewritten in the round-trip "R"
            // format, so only a plain number reaches the SQL; for example, "1" stays 1.
            string price = double.Parse(cpcprice, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            // Returns keywords whose price plus 5% exceeds the value. Price 1.00 gives 1.05 > 1
            // and is included; price 0.95 gives 0.9975 and is not.
            return GetDataMySQL.GetDataSet("select * from t_keyword where realid in(" + JoinIds(keylist.Split(',')) + ") and price*1.05>" + price);
        }

        #region List<T>过滤

        /// <summary>
        /// 数据日期
        /// </summary>
        /// <returns>数据集</returns>
        public static DataSet GetTfDatetype()
        {
            // Returns every row of t_tf_datetype as id and name.
            string sql = "select id, name from t_tf_datetype";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;
        }

        /// <summary>
        /// 过滤条件类型
        /// </summary>
        /// <returns>列表</returns>
        public static List<TKFilterType> GetFilterType()
        {
            // Turns each filter type row into a TKFilterType whose values holds the statistics
            // column name used for filtering, with the display name taken from the row.
            string sql = "select id,name from t_tf_filtertype";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            List<TKFilterType> list = new List<TKFilterType>();
            TKFilterType keywordadd;
            // No rows gives an empty list rather than null.
            if (ds.Tables[0].Rows.Count == 0)
                return list;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                keywordadd = new TKFilterType();
                keywordadd.id = Convert.ToInt32(dr["id"]);
                // Ids 1 and 5, and any unknown id, map to imps; ids 2, 3, 4 and 6 map to clicks,
                // cpc, ctr and pos.
                switch (Convert.ToInt32(dr["id"]))
                {
                    case 1: keywordadd.values = "imps"; //直接中文无法查
                        break;
                    case 2: keywordadd.values = "clicks"; //点击
                        break;
                    case 3: keywordadd.values = "cpc";//平均点击价格
                        break;
                    case 4: keywordadd.values = "ctr";//点击率
                        break;
                    case 5: keywordadd.values = "imps";//展现
                        break;
                    case 6: keywordadd.values = "pos";
                        break;
                    default: keywordadd.values = "imps"; //直接中文无法查
                        break;
                }

                keywordadd.name = dr["name"].ToString();
                list.Add(keywordadd);
            }

            return list;
        }

        #endregion

        /// <summary>
        /// 获取账户中已添加的标签
        /// </summary>
        /// <param name="accountid">accountid</param>
        /// <returns>数据集</returns>
        public static DataSet GetTagList(int accountid)
        {
            // distinct returns each tag name of the account once, however many keywords carry it.
            string sql = string.Format("select distinct tagname from t_tf_usertag where accountid={0}", accountid);
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;
        }

        /// <summary>
        /// 标签关键词操作
        /// </summary>
        /// <param name="accountid">accountid</param>
        /// <param name="keywordRealids">keywordRealids</param>
        /// <param name="tagName">tagName</param>
        /// <returns>操作后的结果：成功、失败</returns>
        public static bool AddTagInfo(int accountid, long[] keywordRealids, string tagName)
        {
            // Invalid input returns false. Past this check the method returns true, even when
            // every keyword already has the tag.
            if (keywordRealids == null || keywordRealids.Length == 0 || string.IsNullOrEmpty(tagName) || accountid <= 0)
                return false;

            // Loads the keyids that already carry this tag in the account, so they can be skipped
            // below.
            string sql = string.Format("select keyid from t_tf_usertag where accountid={0} and tagname='{1}'", accountid, EscapeSql(tagName));
            DataSet ds = GetDataMySQL.GetDataSet(sql);

            int tr = ds.Tables[0].Rows.Count;

            // The insert is parameterized: one value dictionary per new keyword is collected for a
            // batched EXECtrance call, which takes its types from parameInfo.
            sql = "insert into t_tf_usertag(accountid,tagname,keyid) values(@accountid,@tagname,@keyid)";


            var parameInfo = new Dictionary<string, DbType>(3);
            var parameValue = new List<Dictionary<string, object>>(keywordRealids.Length);


            parameInfo.Add("@accountid", DbType.Int32);
            parameInfo.Add("@tagname", DbType.String);
            parameInfo.Add("@keyid", DbType.Int64);


            foreach (long item in keywordRealids)
            {
                // A keyword is queued when the tag has no rows at all, or when DataTable.Select
                // finds no row with its keyid. The check runs against the snapshot loaded above,
                // so an id repeated in keywordRealids is queued once per occurrence.
                if ((tr == 0) || (ds.Tables[0].Select("keyid=" + item).Length == 0))
                {
                    var item2 = new Dictionary<string, object>(3);
                    item2.Add("@accountid", accountid);
                    item2.Add("@tagname", tagName);
                    item2.Add("@keyid", item);

                    parameValue.Add(item2);
                }

            }

            // Skips the database call when every keyword already carries the tag.
            if (parameValue.Count > 0)
                GetDataMySQL.EXECtrance(sql, parameInfo, parameValue);

            return true;

        }

        /// <summary>
        /// del
        /// </summary>
        /// <param name="accountid">accountid</param>
        /// <param name="keywordRealids">keyid</param>
        /// <param name="tagName">tagName</param>
        /// <returns>bool</returns>
        public static bool DelTagInfo(int accountid, long[] keywordRealids, string tagName)
        {
            // Returns false on invalid input; otherwise it returns true without checking how many
            // rows were deleted.
            if (keywordRealids == null || keywordRealids.Length == 0 || string.IsNullOrEmpty(tagName) || accountid <= 0)
                return false;

            // The same delete runs once per keyword id, so ids without the tag simply match
            // nothing.
            string sql = "delete from t_tf_usertag where accountid=@accountid and tagname=@tagname and keyid=@keyid";

            var parameInfo = new Dictionary<string, DbType>(3);
            var parameValue = new List<Dictionary<string, object>>(keywordRealids.Length);

            parameInfo.Add("@accountid", DbType.Int32);
            parameInfo.Add("@tagname", DbType.String);
            parameInfo.Add("@keyid", DbType.Int64);

            foreach (long item in keywordRealids)
            {
                var item2 = new Dictionary<string, object>(3);
                item2.Add("@accountid", accountid);
                item2.Add("@tagname", tagName);
                item2.Add("@keyid", item);

                parameValue.Add(item2);
            }

            if (parameValue.Count > 0)
                GetDataMySQL.EXECtrance(sql, parameInfo, parameValue);

            return true;

        }

        /// <summary>
        /// delTag
        /// </summary>
        /// <param name="accountid">accountid</param>
        /// <param name="tagName">tagName</param>
        /// <returns>bool</returns>
        public static bool DelTag(int accountid, string tagName)
        {
            if (string.IsNullOrEmpty(tagName) || accountid <= 0)
                return false;
            // Single quotes are doubled because tagName is placed inside a quoted SQL literal. The
            // result is true only if at least one row was deleted.
            tagName = tagName.Replace("'", "''");

            string sql = string.Format("delete from t_tf_usertag where accountid={0} and tagname='{1}'", accountid, tagName);

            return GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 获取计划的地域信息
        /// </summary>
        /// <param name="campaignId">计划的关键词本地ID</param>
        /// <returns>计划地域信息</returns>
        public static DataSet GetRegion(int campaignId)
        {
            // Returns region and downareaid of one campaign by local ID; an unknown id gives an
            // empty table.
            string sql = "select region,downareaid from t_campaign where ID=" + campaignId;
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取360地域
        /// </summary>
        /// <param name="downareaid">地域id</param>
        /// <returns>360地域</returns>
        public static DataSet GetRegionTo360(string downareaid)
        {
            // JoinIds on a one-element array forces the id to parse as an integer and throws on
            // other text.
            string sql = "select parent from t_jj_downloadname where ID=" + JoinIds(new string[] { downareaid });
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取计划下载地域ID
        /// </summary>
        /// <param name="campaignId">计划ID</param>
        /// <returns>计划的下载地域ID</returns>
        public static DataSet GetdownareaId(int campaignId)
        {
            // Same campaign lookup as GetRegion, limited to downareaid.
            string sql = "select downareaid from t_campaign where ID=" + campaignId;
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取账户地域信息
        /// </summary>
        /// <param name="accountId">账户ID</param>
        /// <returns>账户地域</returns>
        public static DataSet GetRegionByAccount(int accountId)
        {
            // Reads the account's region column by ID.
            string sql = "select region from t_account where ID=" + accountId;
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 根据ID获取地域名称
        /// </summary>
        /// <param name="downareaId">地域ID</param>
        /// <returns>地区名称</returns>
        public static DataSet GetdownareaById(string downareaId)
        {
            // downareaId is a comma list, and each entry must parse as an integer for JoinIds.
            string sql = "select ID,aname from t_jj_downloadname where ID in (" + JoinIds(downareaId.Split(',')) + ")";
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取省份信息ID
        /// </summary>
        /// <param name="downareaId">地域ID</param>
        /// <returns>省份ID</returns>
        public static DataSet GetProvinceById(string downareaId)
        {
            // Returns null for an empty id; a non-numeric id throws in Convert.ToInt32.
            int i = 0;
            string sql = string.Empty;

            //对传过来的编码小于37则查父级
            if (string.IsNullOrEmpty(downareaId))
            {
                return null;
            }

            i = Convert.ToInt32(downareaId);

            // Ids below 37 are looked up directly. Larger ids resolve to their parent row, so for
            // id 120 the row whose id equals the parent of 120 is returned.
            if (i < 37)
            {
                sql = "select ID,aname from t_jj_downloadname where id=" + downareaId;
            }
            else
            {
                sql = "select ID,aname from t_jj_downloadname where id=(select parent from t_jj_downloadname where id='" + downareaId + "')";
            }

            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取属于某个省份的城市
        /// </summary>
        /// <param name="provinceid">省份ID</param>
        /// <param name="downareaId">地域ID</param>
        /// <returns>数据集</returns>
        public static DataSet GetCountyById(string provinceid, string downareaId)
        {
            // Lists rows under the given parent whose ids are in the comma list, leaving out rows
            // with id360 equal to 9999. provinceid is escaped and quoted, and the ids go through
            // JoinIds.
            string sql = "SELECT ID,aname from t_jj_downloadname where parent='" + EscapeSql(provinceid) + "' and id in (" + JoinIds(downareaId.Split(',')) + ") and id360!=9999 ";
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 返回省名和所在城市
        /// </summary>
        /// <param name="downareaId">下载地域ID</param>
        /// <returns>提高时工作描述</returns>
        public static string GetProAndCountryDesc(string downareaId)
        {
            int i = 0;
            string sql = string.Empty;

            // An empty id returns an empty string; a non-numeric id throws in Convert.ToInt32.
            if (string.IsNullOrEmpty(downareaId))
            {
                return "";
            }

            i = Convert.ToInt32(downareaId);

            if (i < 37)
            {
                //直接城市，或郑州等市等
                if ((i >= 1 && i <= 3) || i == 12)
                {
                    sql = "select  aname||'市' as p from t_jj_downloadname where id=" + downareaId;
                }
                else if (i >= 32)
                {
                    sql = "select  aname as p from t_jj_downloadname where id=" + downareaId;
                }
                else
                {
                    sql = "select  aname||'省' as p from t_jj_downloadname where id=" + downareaId;
                }

                DataSet ds = GetDataMySQL.GetDataSet(sql);
                // Rows[0] throws when no row matches the id.
                return ds.Tables[0].Rows[0]["p"].ToString();
            }
            else
            {
                //把其的父类地域下得城市名，及本身的城市名返回
                sql = "select  (select aname||'省' from t_jj_downloadname as b where b.id=a.parent) as p,aname||'市'" +
                    " as c from t_jj_downloadname as a where id=" + downareaId;

                // For ids from 37 up, the parent's name with 省 is followed by the row's own name
                // with 市. A missing parent yields a null p, which ToString turns into an empty
                // string.
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                return ds.Tables[0].Rows[0]["p"].ToString() + ds.Tables[0].Rows[0]["c"].ToString();
            }
        }

        /// <summary>
        /// 返回省名和所在城市
        /// </summary>
        /// <param name="downname">account地域</param>
        /// <returns>返回描述结果</returns>
        public static string GetProAndCountryDesc2(string downname)
        {
            string downid = "";
            // Finds the region row by exact name, takes its first column as the id and reuses
            // GetProAndCountryDesc. Throws when no row has that name.
            string sql = " select  * from t_jj_downloadname where aname='" + EscapeSql(downname) + "'";
            downid = GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0][0].ToString();

            return GetProAndCountryDesc(downid);
        }

        /// <summary>
        /// 更新推广地域
        /// </summary>
        /// <param name="campaignId">计划ID</param>
        /// <param name="downareaId">地域ID</param>
        /// <returns>影响的行数</returns>
        public static int UpdateCampaign(int campaignId, int downareaId)
        {
            // Returns the affected row count, which is 0 for an unknown campaign.
            string sql = "update t_campaign set downareaid=" + downareaId + " where ID=" + campaignId;
            return GetDataMySQL.ExecNoQ(sql);
        }
        /// <summary>
        /// 更新推广地域及报价系数
        /// </summary>
        /// <param name="campaignId">计划ID</param>
        /// <param name="downareaId">地域ID</param>
        /// <param name="price">报价系数</param>
        /// <returns>影响的行数</returns>
        public static int UpdateCampaignBaidu(int campaignId, int downareaId, string price)
        {
            // price is stored as quoted text after EscapeSql, together with the new downareaid.
            string sql = "update t_campaign set downareaid=" + downareaId + ",mprice_factor='" + EscapeSql(price) + "' where ID=" + campaignId;
            return GetDataMySQL.ExecNoQ(sql);
        }

        /// <summary>
        /// 获取数据上传转换地域areaid
        /// </summary>
        /// <returns>当前的地域id</returns>
        public static DataSet GetCurareaid()
        {
            // Reads the m2 value of the t_p1 row keyed by m1='curareaid'.
            string sql = "select m2 from t_p1 where m1='curareaid'";
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 编辑标签
        /// </summary>
        /// <param name="accountid">accountid</param>
        /// <param name="tagOldName">tagOldName</param>
        /// <param name="tagNewTage">tagNewTage</param>
        /// <returns>bool</returns>
        public static bool EditTag(int accountid, string tagOldName, string tagNewTage)
        {
            // Renames the tag on every row of the account that carries the old name. True means at
            // least one row changed, so renaming a tag that does not exist returns false.
            if (string.IsNullOrEmpty(tagNewTage) || string.IsNullOrEmpty(tagOldName) || accountid <= 0)
                return false;

            string sql = string.Format("update t_tf_usertag  set tagname='{0}'  where accountid={1} and tagname='{2}'", EscapeSql(tagNewTage), accountid, EscapeSql(tagOldName));

            return GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 账户折线图
        /// </summary>
        /// <param name="dt1">dt1</param>
        /// <param name="dt2">dt2</param>
        /// <param name="accountid">accountid</param>
        /// <returns> DataSet</returns>
        public static DataSet GetAccountLine(DateTime dt1, DateTime dt2, int accountid)
        {
            // Both ends of the range are inclusive. The "yyy" pattern writes a four-digit year in
            // full and pads only shorter years to three digits; distinct drops identical rows.
            string sql = "select distinct dt,cost,clks as clicks,imps from t_account_cost_daily where accountid=" + accountid + " and dt>='" + dt1.ToString("yyy-MM-dd") + "' and dt<='" + dt2.ToString("yyy-MM-dd") + "'  order by dt";

            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 计划折线图
        /// </summary>
        /// <param name="dt1">dt1</param>
        /// <param name="dt2">dt2</param>
        /// <param name="planrealid">planrealid</param>
        /// <param name="accountid">accountid</param>
        /// <returns> DataSet</returns>
        public static DataSet GetPlanLine(DateTime dt1, DateTime dt2, long planrealid, int accountid)
        {
            // Same daily series as GetAccountLine for one campaign, filtered by accountid and
            // planrealid, with planrealid returned as planid.
            string sql = "select distinct dt,cost,clks as clicks,imps,planrealid as planid from t_campaign_cost_daily where accountid=" + accountid + " and planrealid=" + planrealid + " and dt>='" + dt1.ToString("yyy-MM-dd") + "' and dt<='" + dt2.ToString("yyy-MM-dd") + "' order by dt";

            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 查找最大值
        /// </summary>
        /// <param name="accountid">accountid</param>
        /// <param name="planrealid">planrealid</param>
        /// <returns>最大价格</returns>
        public static double GetMaxPrice(int accountid, long planrealid)
        {
            // A planrealid of 0 or less takes the maximum over the whole account; a positive value
            // restricts it to one campaign.
            string sql = "select max(price) from t_keyword a where  accountid=" + accountid;

            if (planrealid > 0)
            {
                sql += "  and realcampaignid=" + planrealid;
            }

            DataSet ds = GetDataMySQL.GetDataSet(sql);

            // max over no rows is null, which shows as an empty string, and 0 is returned in that
            // case.
            if (ds.Tables[0].Rows[0][0].ToString() == "") return 0;

            return Convert.ToDouble(ds.Tables[0].Rows[0][0]);
        }
        /// <summary>
        /// 排名目的名称
        /// </summary>
        /// <param name="iCase">0不去3,1只取3,2只取4,和8，3统取小于11，</param>
        /// <returns>字典</returns>
        public static DataSet GetRolegoalName(int iCase)
        {
            // Goals whose aname contains cpc are always excluded. iCase then adds a filter, and
            // values other than 1, 2 and 3 add none.
            string sql = "select id,aname from t_tf_role_goal where aname not like '%cpc%'";
            switch (iCase)
            {
                case 1: sql += " and aname not in('跟随','压制')  "; break;
                case 2: sql += "  and aname in('跟随','压制')  "; break;
                // Case 3 keeps goals made of a digit, '-' and a single digit below 11, such as
                // "1-5", plus one- or four-character goals whose integer value is below 11.
                case 3://取小于11名的目的name
                    sql += " and ((length(goal)=3 and cast(substr(goal,3) as integer) < 11 and substr(goal,2, 1)='-') or (length(goal)=1 and cast(goal as integer) < 11)    " +
                        "or (length(goal)=4 and cast(goal as integer) < 11)) ";
                    break;

            }
            sql += "  order by id";
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取排名目的
        /// </summary>
        /// <param name="info">条件</param>
        /// <returns>ds</returns>
        public static DataSet GetRolegoalName(string info)
        {
            // Looks up goals by exact goal text, escaped and quoted.
            string sql = "select id,aname from t_tf_role_goal where goal='" + EscapeSql(info) + "'";
            return GetDataMySQL.GetDataSet(sql);
        }


        /// <summary>
        /// addGoal
        /// </summary>
        /// <param name="info">info</param>
        /// <returns>true</returns>
        public static bool addGoal(string info)
        {
            // Inserts a goal through parameters. aname is built from a fixed prefix, info and a
            // fixed suffix; true means a row was inserted.
            string sql = "insert into t_tf_role_goal(aname,goal) values(@aname,@goal)";
            List<DataDB.ParamInfo> parameValue = new List<DataDB.ParamInfo>();
            parameValue.Add(new DataDB.ParamInfo()
            {
                myname = "@aname",
                mytype = DbType.String,
                value = "竞价排名" + info + "位"
            });

            parameValue.Add(new DataDB.ParamInfo()
            {
                myname = "@goal",
                mytype = DbType.String,
                value = info
            });

            return GetDataMySQL.ExecNoQ(sql, parameValue) > 0;
        }

        /// <summary>
        /// 获取账户的数据（用户名、密码、地址）
        /// </summary>
        /// <param name="accountid">账户ID</param>
        /// <returns>账户的数据（用户名、密码、地址）</returns>
        public static DataSet GetAccountPSWinfo(int accountid)
        {
            // [password] is bracket-quoted in the select, which returns the row for the given
            // account id.
            string sql = "select username,[password],url,searchengineid from t_account a where id=" + accountid;
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;

        }

        /// <summary>
        /// 根据计划本地ID查计划realid
        /// </summary>
        /// <param name="accountid">账户</param>
        /// <param name="localid">计划本地id</param>
        /// <returns>目标</returns>
        public static long GetPlandRealidfromLocalid(int accountid, long localid)
        {
            // Rows[0] throws when the campaign is not found in the account.
            string sql = "select realid from t_campaign where accountid=" + accountid + " and id=" + localid;

            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return Convert.ToInt64(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 获取规则结果执行列表
        /// </summary>
        /// <param name="taskid">任务id</param>
        /// <param name="pageIndex">索引</param>
        /// <param name="pageSize">页码</param>
        /// <param name="allflag">全部检索</param>
        /// <param name="cntAll">总记录数</param>
        /// <returns>数据集</returns>
        public static DataSet GetRecKeyword(int taskid, int pageIndex, int pageSize, int allflag, out int cntAll)
        {
            // Both queries go to GetDataSet together: Tables[0] holds the rows and Tables[1] the
            // total count used for cntAll.
            string sql = "";
            string sqlcnt = "select count(id) from t_tj_keylist where taskid=" + taskid;

            // allflag 1 returns every row. Otherwise pageIndex is 1-based, so page 3 with size 20
            // gives offset 40, and id is a secondary sort key that keeps rows with equal bcnt in a
            // fixed order across pages.
            if (allflag == 1)
            {
                sql = "select * from t_tj_keylist where taskid=" + taskid + " order by bcnt desc";
            }
            else
            {
                sql = "select * from t_tj_keylist where taskid=" + taskid + " order by bcnt desc " +
                    ",id limit " + pageSize + " offset " + ((pageIndex - 1) * pageSize);
            }

            DataSet ds = GetDataMySQL.GetDataSet(sql, sqlcnt);
            cntAll = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;

        }

        /// <summary>
        /// 获取规则结果执行列表_add
        /// </summary>
        /// <param name="taskid">任务id</param>
        /// <param name="pageIndex">索引</param>
        /// <param name="pageSize">页码</param>
        /// <param name="cntAll">总记录数</param>
        /// <param name="dataRow">查询的数量</param>
        /// <returns>数据集</returns>
        public static DataSet GetRecKeyword_Add(int taskid, int pageIndex, int pageSize, out int cntAll, int dataRow)
        {
            string sql = "";
            string sqlcnt = "select count(id) from t_tj_keylist where taskid=" + taskid;

            // Returns the first dataRow rows by bcnt, while cntAll still gets the full count for
            // the task.
            sql = "select * from t_tj_keylist where taskid=" + taskid + " order by bcnt desc" +
                    ",id limit " + dataRow;

            DataSet ds = GetDataMySQL.GetDataSet(sql, sqlcnt);
            cntAll = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;

        }

        /// <summary>
        /// 将ID集合解析为整数并以逗号连接
        /// </summary>
        /// <param name="ids">ID集合</param>
        /// <returns>逗号分隔的ID字符串</returns>
        private static string JoinIds(IEnumerable<string> ids)
        {
            // Each id is parsed as a long with the invariant culture and written back, so " 12" or
            // "+12" becomes "12". Text that is not an integer throws FormatException or
            // OverflowException before any SQL is built, and an empty sequence gives an empty
            // string.
            List<string> list = new List<string>();
            foreach (string id in ids)
                list.Add(long.Parse(id, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            return string.Join(",", list);
        }
    }

}
