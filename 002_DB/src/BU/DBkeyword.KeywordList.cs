/*
 * Builds and runs the filtered, sorted and paged keyword list of one account. SqlText, SqlNumber
 * and SqlOrderBy turn caller text into quoted literals, invariant-culture numbers or a checked
 * ORDER BY list. GetKeyword first uses the time slots from Get_t_p1_SetTime to choose which of
 * three sets of rule columns applies at the current hour, then appends every active filter to one
 * WHERE string, then builds per-row subselects for the rule fields whose form depends on iscpc,
 * isplancpc and the selection type. A page query and a count query sharing that WHERE run in one
 * call, and the total and the unpaged SQL leave through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DB.Common;
using System.Data.OleDb;
using System.Globalization;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Compression;
using DB;
using System.Web.Services;
using GetData;
using IxnoFen;
using DB.Lib;

namespace DB.BU
{
    public static partial class DBkeyword
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside '...': "it's" becomes "it''s".
        /// Null passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the text as a double in the invariant culture and prints it back the same way, so
        /// only a number reaches the SQL: " 3.50 " becomes "3.5". Non-numeric text throws
        /// FormatException.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return double.Parse(value.Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private static string SqlOrderBy(string value)
        {
            // Accepts one or more comma-separated items made of word characters, dots, brackets or
            // backticks, each optionally followed by asc or desc in any case: "price desc,
            // keyword" passes, while text with quotes, parentheses or semicolons throws
            // ArgumentException naming sortFieldstr.
            if (value == null || !Regex.IsMatch(value, @"^\s*[\w.\[\]`]+(\s+(asc|desc))?\s*(,\s*[\w.\[\]`]+(\s+(asc|desc))?\s*)*$", RegexOptions.IgnoreCase))
            {
                throw new ArgumentException("Invalid sort expression.", "sortFieldstr");
            }
            return value;
        }

        public static DataSet GetKeyword(string searchType,int allflag, int accountid, string tagName,
          KeywordFilter keywordFilter, string sortFieldstr, int iscpc, string isplancpc,
          int isValid, int pageIndex, int pageSize, out int cntAll, out string tsql,
            int policy1, int policy2, int Pattern, string[] sty,
            double pica, double picb, string txtboxz, string txtboxggz,
            string equipment , string areaid,int selLevel)
        {
            // The defaults select the first slot's rule columns and stay in force when no slot
            // data is available.
            string rolegoalid = "rolegoalid";
            string rolemode = "rolemode";
           
            string m = "m1";
            string postype = "postype";

            // Two copies of the hour because each slot may shift its own copy by 24 when that slot
            // wraps past midnight.
            int hourNow = System.DateTime.Now.Hour;
            int hourNow2 = System.DateTime.Now.Hour;
           
            DataSet dsset = Get_t_p1_SetTime();
            if (dsset != null)
            {
                if (dsset.Tables != null)
                {
                    // The time-slot query aggregates without GROUP BY and yields exactly one row,
                    // so Rows[0] below is present.
                    if (dsset.Tables[0].Rows != null)
                    {
                        // A slot whose start is later than its end crosses midnight, so its end is
                        // moved 24 hours on, and an hour earlier than its start is moved as well.
                        // With fs 22 and fe 6, me becomes 30; at hour 2 the hour becomes 26 and 22
                        // <= 26 < 30 holds, while at hour 10 it becomes 34 and fails.
                        int me = int.Parse(dsset.Tables[0].Rows[0]["fe"].ToString());
                        if (int.Parse(dsset.Tables[0].Rows[0]["fs"].ToString()) > me)
                        {
                            me += 24;
                            if (hourNow < int.Parse(dsset.Tables[0].Rows[0]["fs"].ToString()))
                            {
                                hourNow += 24;
                            }
                        }
                        int se = int.Parse(dsset.Tables[0].Rows[0]["se"].ToString());
                        if (int.Parse(dsset.Tables[0].Rows[0]["ss"].ToString()) > se)
                        {
                            se += 24;
                            if (hourNow2 < int.Parse(dsset.Tables[0].Rows[0]["ss"].ToString()))
                            {
                                hourNow2 += 24;
                            }
                        }

                        // With the defaults (8 to 12, 12 to 18) hour 9 picks the first slot and
                        // hour 15 the second; an hour in neither slot, such as 20, falls to the
                        // third set. The first slot is tested first, so it wins when slots
                        // overlap.
                        if ((int.Parse(dsset.Tables[0].Rows[0]["fs"].ToString()) <= hourNow) && (hourNow < me))
                        {
                            rolegoalid = "rolegoalid";
                            rolemode = "rolemode";

                            m = "m1";
                            postype = "postype";
                        }
                        else if ((int.Parse(dsset.Tables[0].Rows[0]["ss"].ToString()) <= hourNow2) && (hourNow2 < se))
                        {
                            // The chosen names feed later column references: rolegoalid and
                            // postype in the policy filters, m as follwurl and rolemode in the
                            // select list.
                            rolegoalid = "rolegoalid2"; rolemode = "rolemode2"; m = "m2";
                            postype = "postype2"; 
                        }
                        else {
                            rolegoalid = "rolegoalid3";
                            rolemode = "rolemode3"; m = "m3";
                            postype = "postype3"; 
                        }
                    }
                }
            }
            //时段相关 -------------


            keywordFilter.EffDays = 1; //先不支持多种数据过滤.因为要针对不同数据不同天处理


             // Every condition below is appended with a leading ' and ', and the same string
             // serves both the count query and the page query, where t_keyword is aliased p.
             // isValid 1 adds a condition dropping keywords whose own, campaign or group status
             // contains 暂停 or 删除.
             string where = "  accountid=" + accountid;

            // "-1" means any device; other values go through SqlNumber, so non-numeric text throws
            // before any query runs.
            if (equipment != "-1")
            {
                where = where + " and machinetype=" + SqlNumber(equipment);
            }

            // policy1 6 keeps only rows whose computed machinetypetf is 2; the same value skips
            // the position-type condition further down.
            if( policy1==6)
            {
                where = where + " and machinetypetf=2 ";
            }
           

            //查询条件
            if (isValid == 1)
            {
                where += " and status not like '%暂停%' and status not like '%删除%'  and not exists(select 0 from t_campaign where id=p.campaignid and accountid="+accountid+" and (status like '%暂停%' or status like '%删除%')) and not exists(select 0 from t_group where id=p.groupid  and (status like '%暂停%' or status like '%删除%'))";

            }


            string s1;

            string[] s2;
            string ss2;

            if (keywordFilter != null)
            {
                // A positive selectid narrows to one campaign for Plan or one group for Unit;
                // other selection types add nothing here.
                if (keywordFilter.selectid > 0)
                {
                    switch (keywordFilter.selectType)
                    {
                        case TKObjType.Plan:
                            where += " and  campaignid=" + keywordFilter.selectid;
                            break;
                        case TKObjType.Unit:
                            where += " and groupid=" + keywordFilter.selectid;     //单元
                            break;
                    }
                }

                // A tag selection keeps keywords whose realid is tagged with tagName for this
                // account, whether or not selectid is set.
                if (keywordFilter.selectType == TKObjType.Tag)
                {
                    where += " and p.realid in(select keyid from t_tf_usertag where accountid="+accountid+" and tagname='" + SqlText(tagName) + "')";
                }

                if (!string.IsNullOrEmpty(keywordFilter.keyword))
                {
                    s1 = " and p.aname";
                    // keywordIsExact 1 means equality, 2 means substring match, and any other
                    // value a list of exact names.
                    if (keywordFilter.keywordIsExact == 1)
                    {
                        where += s1 + "='" + SqlText(keywordFilter.keyword) + "'";
                    }
                    else if (keywordFilter.keywordIsExact == 2)
                    {
                        where += s1 + " like '%" + SqlText(keywordFilter.keyword) + "%'";
                    }
                    else
                    {
                        // Splitting on the char array cuts at every '|' and drops empty pieces, so
                        // "a||b" and "a|b" both give a and b. One piece becomes an equality,
                        // several an IN list whose trailing comma is removed, giving aname in (
                        // 'a', 'b').
                        s2 = keywordFilter.keyword.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (s2.Length == 1)
                        {
                            where += s1 + " = '" + SqlText(s2[0].Trim()) + "'";
                        }
                        else
                        {
                            where += s1 + " in (";

                            foreach (string s2item in s2)
                            {
                                ss2 = s2item.Trim();

                                where += " '" + SqlText(ss2) + "',";
                            }
                            where = where.Remove(where.LastIndexOf(","), 1);
                            where += ") ";
                        }
                    }
                }
                //规则是否有效

                if (keywordFilter.ruleShow > 0)
                {
                    // ruleShow 1 shows keywords without a rule: under iscpc that means roleid
                    // -100, otherwise roleid 0 with no plan-level rule in state 0, 1 or 3 on the
                    // campaign. 3 keeps prices at or above the rule's maxprice, 4 at or below its
                    // minprice.
                    if (keywordFilter.ruleShow == 1)
                    {
                        if (iscpc == 1)  //关键词cpc
                        {
                            where += " and roleid=-100";
                        }
                        else
                        {
                            where += " and roleid=0";

                            where += " and not exists(select 0 from t_campaign where id=p.campaignid and accountid="+accountid+" and realid in(select objrealid from t_tf_role where accountid=" + accountid + " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + "  and state in(0,1,3)))";
                        }
                    }
                    else if (keywordFilter.ruleShow == 3)  //超到顶价
                    {
                        where += " and exists (select 0 from t_tf_role where  accountid="+accountid+" and p.roleid=id and  p.price>=maxprice )";
                    }
                    else if (keywordFilter.ruleShow == 4)   //低于底价
                    {
                        where += " and exists (select 0 from t_tf_role where  accountid=" + accountid + " and p.roleid=id and  p.price<=minprice )";
                    }
                    else
                    {
                        // Any other positive ruleShow keeps keywords with a keyword-type rule or
                        // whose campaign has a plan rule in state 0, 1 or 3; under iscpc it adds
                        // no condition.
                        if (!(iscpc == 1))
                        {
                            where += " and (roleid>0 and exists(select 0 from t_tf_role where id=p.roleid and objtype=" + (int)DB.Lib_References.Rule_SubType.关键词 + ") or exists(select 0 from t_campaign where id=p.campaignid and accountid="+accountid+" and realid in(select objrealid from t_tf_role where accountid="+accountid+" and objtype="+ (int)DB.Lib_References.Rule_SubType.计划 + "  and state in(0,1,3))))";
                        }

                    }
                }
            }


            if (policy1 != -1)
            {
                // Requires a rule with machinetype other than 2 and rolegoalid not equal to
                // ObjStatus.暂停 whose slot-specific postype column equals policy1; the goal test
                // uses the plain rolegoalid column whatever the slot.
                if (policy1 != 6)  //除暂停移动
                {
                    where += " and (exists(select 0 from t_tf_role where id=p.roleid and machinetype!=2 and  rolegoalid  !="+ (int)Lib_References.ObjStatus.暂停 +" and (" + postype + "=" + policy1 + ")))";
                }
            }

            // policy2 is compared with the slot-specific goal column chosen above.
            if (policy2 != -1)
            {
                
                where += " and (exists(select 0 from t_tf_role where id=p.roleid and (" + rolegoalid + "=" + policy2 + ")))";
            }

            if (Pattern != -1)
            {
                where += " and   matchtype=" + Pattern;
            }

            // A bound of 0 means no bound, so pica 0 and picb 0 leave price unfiltered; a negative
            // value is still applied.
            if (pica.ToString() != "0")
            {
                where += "  and   price >=" + pica; //单价最小值
            }
            if (picb.ToString() != "0")
            {
                where += " and    price <=" + picb;//单价最大值
            }


            // Group-name filter: text with '+' becomes an OR of substring matches opened by the
            // always-false 1>2, so "shoe+bag" matches group names containing either word and empty
            // pieces are skipped; text without '+' is a single substring match.
            if (!string.IsNullOrEmpty(txtboxz.Trim().ToString()))
            {
                string str = txtboxz.Trim();
                if (str.Contains("+"))
                {
                    string[] str3 = str.Split('+');
                    string result = string.Empty;
                    where += "  and   groupid IN (SELECT id FROM t_group  WHERE 1>2 ";
                    for (int f = 0; f < str3.Length; f++)
                    {
                        if (!string.IsNullOrEmpty(str3[f].ToString()))
                        {
                            where += "OR aname LIKE  '%" + SqlText(str3[f].ToString().Trim()) + "%' ";
                        }
                    }
                    where += ")";
                }
                else
                {
                    where += "  and   groupid in (select id from t_group where aname like ('%" + SqlText(txtboxz.ToString().Trim()) + "%'))";
                }

            }

            // Campaign-name filter with the same '+' rule as the group-name filter above.
            if (!string.IsNullOrEmpty(txtboxggz.Trim().ToString()))
            {
                string str = txtboxggz.Trim();
                if (str.Contains("+"))
                {
                    string[] str3 = str.Split('+');
                    string result = string.Empty;
                    where += "  and  campaignid in (select id from t_campaign where 1>2 ";
                    for (int f = 0; f < str3.Length; f++)
                    {
                        if (!string.IsNullOrEmpty(str3[f].ToString()))
                        {
                            where += "OR aname LIKE  '%" + SqlText(str3[f].ToString().Trim()) + "%' ";
                        }
                    }
                    where += ")";
                }
                else
                {
                    where += "  and  campaignid in (select id from t_campaign where aname like ('%" + SqlText(txtboxggz.ToString().Trim()) + "%'))";
                }
            }

            // selLevel 1 keeps keywords whose rule has level 1, any larger value keeps levels
            // above 1, and 0 or below adds nothing.
            if (selLevel == 1)
            {
                where += " and roleid in (select id from t_tf_role where level=1)  ";
            }
            else if (selLevel > 1)
            {
                where += " and roleid in (select id from t_tf_role where level>1)  ";
            }
                    // EffDays was set to 1 above, so this runs whenever the filter list is
                    // non-empty; each entry maps to cpc, clicks or qscore.
                    if (keywordFilter.EffDays > 0 && keywordFilter.effFilter != null && keywordFilter.effFilter.Count > 0)
                {
                    foreach (EffFilter effFilter in keywordFilter.effFilter)
                    {
                        string columnName = "";
                        switch (effFilter.efftype)
                        {
                            case EffType.CPC:
                                columnName = "cpc";
                                break;
                            case EffType.点击量:
                                columnName = "clicks";
                                break;
                            case EffType.质量度:
                                columnName = "qscore";
                                break;
                        }

                        // Reversed bounds are swapped in the caller's filter object itself: min 5
                        // and max 2 become 2 and 5. A negative bound leaves that side open.
                        if (effFilter.max >= 0 && effFilter.min > effFilter.max)
                        {
                            double temp = effFilter.min;
                            effFilter.min = effFilter.max;
                            effFilter.max = temp;
                        }
                        // With searchType "2012" qscore uses min and max like the other columns;
                        // otherwise the qscore range comes from sty instead.
                        if (searchType.Equals("2012"))
                        {//加这条件是不分天,整个时段的数据,但有数据截止到某一天，所以当天的数据没有，所以就拿另外要求的天数来显示
                            if (effFilter.min >= 0)
                                where += " and " + columnName + " >= " + effFilter.min;
                            if (effFilter.max >= 0)
                                where += " and " + columnName + " <=" + effFilter.max;
                        }
                        else
                        {
                            if (columnName != "qscore")
                            {
                                if (effFilter.min >= 0)
                                    where += " and " + columnName + " >= " + effFilter.min;
                                if (effFilter.max >= 0)
                                    where += " and " + columnName + " <=" + effFilter.max;
                            }
                            else
                            {
                                string tem = "";
                                // Each sty entry is "low,high" and must contain a comma. Several
                                // entries are OR-ed: {"1,3","6,8"} adds and ((qscore>=1 and
                                // qscore<=3) or (qscore>=6 and qscore<=8)); a single non-empty
                                // entry adds its two bounds with and.
                                if (sty.Length > 1)
                                {
                                    where += " and  (";
                                    for (int f = 0; f < sty.Length; f++)
                                    {
                                        tem = sty[f].ToString();
                                        string[] bo = tem.Split(',');
                                        if (f != 0)
                                        {
                                            where += " or ";
                                        }
                                        where += "( qscore  >=" + SqlNumber(bo[0].ToString());

                                        where += " and qscore <=" + SqlNumber(bo[1].ToString()) + ")";
                                    }
                                    where += ")";
                                }
                                else
                                {
                                    if (sty[0].ToString() != "" && sty[0].ToString() != null)
                                    {
                                        tem = sty[0].ToString();
                                        string[] bo = tem.Split(',');
                                        where += " and qscore  >=" + SqlNumber(bo[0].ToString());

                                        where += " and qscore <=" + SqlNumber(bo[1].ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                // areaid is "province|city" and must contain the '|'. region holds a
                // comma-separated code list, so each code is tested in four shapes: code 5 matches
                // ',5,' inside, '5,' at the start, ',5' at the end or the whole value '5'.
                if (!string.IsNullOrEmpty(areaid))
                {
                    string[] aidStr=areaid.Split('|');
                    string aidStr_province=aidStr[0];
                    string aidStr_city=aidStr[1];
                    
                    // With an empty province part only the city code is matched.
                    if (string.IsNullOrEmpty(aidStr_province))
                    {
                        string city = SqlText(aidStr_city);
                        where += " and  (campaignid in (select id from t_campaign  where region like '%,"+city
                                + ",%' or region like '"+city
                                + ",%' or region like '%,"+city+"' or region='"+city+"' ) ) ";
                    }
                    else
                    {
                        string province = SqlText(aidStr_province);
                        System.Data.DataSet dataSetc = getCountryByP(aidStr_province);
                        // When getCountryByP returns no rows for the province, or the province is
                        // "0", only its own code is matched; otherwise an OR chain opened by 1!=1
                        // accepts campaigns carrying any returned id or the province code.
                        if (dataSetc.Tables[0].Rows.Count <= 0 || aidStr_province == "0")
                        {
                            where += " and  (campaignid in (select id from t_campaign  where region like '%," + province
                                + ",%' or region like '"+province
                                + ",%' or region like '%,"+province+"' or region='"+province+"' ) ) ";
                        }
                        else
                        {

                            where += "  and (  1!=1   ";
                            foreach (System.Data.DataRow datarow in dataSetc.Tables[0].Rows)
                            {
                                string code = SqlText(datarow["id"].ToString());//查地域

                                where += "  or  (campaignid in (select id from t_campaign  where region like '%," + code
                                    + ",%' or region like '" + code
                                    + ",%' or region like '%," + code + "' or region='" + code + "' ) ) ";
                            }
                            where += "  or  (campaignid in (select id from t_campaign  where region like '%," + province
                                + ",%' or region like '" + province
                                + ",%' or region like '%," + province + "' or region='" + province + "' ) ) ";
                            where += " )";

                        }
                    }
                }

                // The count wraps t_keyword as p with computed machinetype and machinetypetf
                // columns, so a WHERE referencing them works in the count as in the page query.
                // machinetypetf takes the machinetype of the keyword's own rule and falls back to
                // the plan rule of its campaign.
                string s_cnt = " select count(*) from "
                    + " ( select c.* , (SELECT machinetype FROM t_campaign where id=c.campaignid) as machinetype, ( coalesce( (select machinetype from t_tf_role where accountid="+accountid+"  and id=c.roleid) ,(select machinetype from t_tf_role where accountid="+accountid+" and objrealid=c.realcampaignid and objtype="+(int)DB.Lib_References.Rule_SubType.计划 + ") ) ) as machinetypetf "
                    + " from  t_keyword  c ) p"
                    + " where " + where;

                // Base subselects for the rule fields, restricted to the account only; the
                // branches below tie them to the row, and rolegoalid, m and rolemode already carry
                // the slot suffix.
                string s_level = " select [level] from t_tf_role where accountid="+accountid ;
                string s_goalid = " select " + rolegoalid + " from t_tf_role where accountid=" + accountid;
                string s_maxprice = " select maxprice from t_tf_role where accountid=" + accountid;
                string s_minprice = " select minprice from t_tf_role where accountid=" + accountid;
                string s_follwurl = " select " + m + " from t_tf_role where accountid=" + accountid;
                string s_rolemode = " select " + rolemode + " from t_tf_role where accountid=" + accountid;
                string s_execcnt = " select execcnt from t_tf_role where accountid=" + accountid;

                string s_state = "rolestatus as state";

                



                // isplancpc is compared as the exact text "False" or "True"; with iscpc 1 and any
                // other text these subselects keep only the account filter.
                if (iscpc == 1 && isplancpc == "False")
                {
                    // These subselects gain only objtype 3 and no condition on p.
                    s_level += " and objtype=3";
                    s_goalid += " and objtype=3";
                    s_maxprice += " and objtype=3";
                    s_minprice += " and objtype=3";
                    s_follwurl += " and objtype=3";
                    s_rolemode += " and objtype=3";
                    s_execcnt += " and objtype=3";

                }
                else if (iscpc == 1 && isplancpc == "True")
                {
                    // Each field comes from the plan rule whose planid equals the keyword's
                    // realcampaignid.
                    s_level += " and objtype="+(int)DB.Lib_References.Rule_SubType.计划+" and planid =p.realcampaignid";
                    s_goalid += " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + " and planid =p.realcampaignid";
                    s_maxprice += " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + " and planid =p.realcampaignid";
                    s_minprice += " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + " and planid =p.realcampaignid";
                    s_follwurl += " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + " and planid =p.realcampaignid";
                    s_rolemode += " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + " and planid =p.realcampaignid";
                    s_execcnt += " and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + " and planid =p.realcampaignid";

                }
                else if (!(iscpc == 1))
                {
                    /*策略查询特殊处理*/
                    bool tag = true ;
                    if (keywordFilter != null)
                    {
                        if (keywordFilter.selectid > 0)
                        {
                            // For a tag or account selection with a positive selectid every field
                            // takes the keyword's own rule first and falls back to the plan rule
                            // of its campaign, as machinetypetf does.
                            if (keywordFilter.selectType == TKObjType.Tag || keywordFilter.selectType == TKObjType.Account)
                            {
                                tag = false;
                                s_execcnt = "coalesce((select execcnt from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select execcnt from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype="+(int)DB.Lib_References.Rule_SubType.计划+"))";
                                s_rolemode = "coalesce((select " + rolemode + " from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select " + rolemode + " from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype="+(int)DB.Lib_References.Rule_SubType.计划+"))";
                                s_follwurl = "coalesce((select " +  m + " from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select " +  m + " from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype="+(int)DB.Lib_References.Rule_SubType.计划+"))";
                                s_minprice = "coalesce((select minprice from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select minprice from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype="+(int)DB.Lib_References.Rule_SubType.计划+"))";
                                s_maxprice = "coalesce((select maxprice from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select maxprice from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype="+(int)DB.Lib_References.Rule_SubType.计划+"))";
                                s_goalid = " coalesce( (select "
                                    + rolegoalid + " from t_tf_role where accountid="+ accountid+" and id=p.roleid) ,(select "
                                    + rolegoalid + " from t_tf_role where accountid="+ accountid+"   and objrealid=p.realcampaignid and objtype="+(int)DB.Lib_References.Rule_SubType.计划 + ") ) "; ;

                                s_level = " coalesce((select [level] from t_tf_role where accountid=" + accountid + "  and id=p.roleid) ,(select [level] from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid and objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + ") ) ";
                                s_state = "rolestatus as state ";
                               
                            }
                        }
                    }

                    // Otherwise each field comes only from the keyword's own rule, so a keyword
                    // without one gets null in these columns.
                    if (tag)
                    {
                        s_level += " and id=p.roleid";
                        s_goalid += " and id=p.roleid";
                        s_maxprice += " and id=p.roleid";
                        s_minprice += " and id=p.roleid";
                        s_follwurl += " and id=p.roleid";
                        s_rolemode += " and id=p.roleid";
                        s_execcnt += " and id=p.roleid";
                    }
                   /*策略查询特殊处理*/
                }

                // postype is derived by text replacement on the goal subselect, keeping its slot
                // suffix: 'select rolegoalid2 ...' becomes 'select postype2 ...'. Under iscpc it
                // is the constant 0.
                string postype_pc = s_goalid.Replace("rolegoalid", "postype");
                if (iscpc == 1)
                {
                    postype_pc = "0";
                }

                // mediaid and searchengineid both read searchengineid of the account, and [level]
                // is bracket-quoted as a column alias.
                string s = "select "+s_state+",(select maxpricemode  from t_tf_role where accountid=" + accountid + "  and   id = p.roleid ) as maxpricemode, " + "(Select t.searchengineid From t_account t  where id=" + accountid + ") as mediaid,"
                    + "(select searchengineid from t_account where id=" + accountid + ") as searchengineid,"
                    + "(select aname from t_campaign where id=p.campaignid) as planname,realcampaignid as planid,(select aname from t_group where id=p.groupid) as groupname,realgroupid as groupid,p.aname as keyword,"
                    + "(" + s_level + ") as [level],(" + s_goalid + ") as rolegoalid ,p.price,(" + s_maxprice + ") as maxprice ,(" + s_minprice + ") as minprice,"
                    + "(" + s_follwurl + ") as follwurl,(" + s_rolemode + ") as rolemode,(" + s_execcnt + ") as execcnt,roleid,p.realid as keyid,"
                    + "(SELECT region FROM t_campaign where id=p.campaignid) as areaid,"
                    + "matchtype,clicks,cpc,showtimes,id,(" + postype_pc + ") as postype,p.postype as kpostype,qscore,lastpos";



                if (!(iscpc == 1))
                {
                    // cntplancpc counts plan rules in state 0, 1 or 3 for the keyword's campaign,
                    // and is added only outside cpc mode.
                    s += " ,(select count(*) from t_tf_role s where s.accountid=" + accountid + " and s.objtype=" + (int)DB.Lib_References.Rule_SubType.计划 + "  and s.objrealid=p.realcampaignid and state in(0,1,3)) as cntplancpc";
                }

                s += ",(SELECT machinetype FROM t_campaign where id=p.campaignid) as machinetype ";
                s +=" ,(SELECT mprice_factor FROM t_campaign where id=p.campaignid) as mprice_factor  ";

                s += ",( coalesce( (select machinetype from t_tf_role where accountid=" + accountid + "  and id=p.roleid) ,(select machinetype from t_tf_role where accountid=" + accountid + " and objrealid=p.realcampaignid and objtype="+(int)DB.Lib_References.Rule_SubType.计划 + ") ) ) as machinetypetf ";

                s += " from t_keyword p where " + where;

                string sql = "";
                string sqlAll = "";

                // allflag 1 returns every matching row ordered by id and ignores sortFieldstr,
                // pageIndex and pageSize.
                if (allflag == 1)
                {
                    sql = "select * from(" + s + ")  order by id ";
                    sqlAll = sql;
                }
                else
                {
                    string orderBy = SqlOrderBy(sortFieldstr);
                    // Otherwise the sort list is checked by SqlOrderBy and id is appended as a
                    // tie-breaker so consecutive pages do not repeat rows; pageSize 50 and
                    // pageIndex 2 give limit 50 offset 50.
                    sql = "select * from(" + s + ")  order by " + orderBy + ",id limit " + pageSize + " offset " + ((pageIndex - 1) * pageSize);
                    sqlAll = "select * from(" + s + ")  order by  " + orderBy + ",id  ";
                }
                // The page query comes first and the count second, so the total is read from
                // Tables[1].
                DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql,s_cnt);

                // tsql receives the same query without limit and offset.
                tsql = sqlAll;
                cntAll = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                return ds;
        }
    }
}
