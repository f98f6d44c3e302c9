/*
 * Builds and runs a keyword listing query against t_keyword for one account, returning the rows
 * plus a total count. GetKeyword first picks one of three sets of role column names (plain, suffix
 * 2 or suffix 3) by comparing the current hour with two time windows read from Get_t_p1_SetTime.
 * It then grows one WHERE string from the filter object and the scalar arguments, and assembles
 * correlated subqueries that pull role settings for each keyword row. The same WHERE feeds both a
 * count query and the data query, which are handed to GetDataMySQL.GetDataSet together. The
 * private helpers quote text literals, normalise numbers and check sort-field syntax before those
 * values are concatenated into SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using DB.Lib;
using DB.Common;
using System.Data;

namespace DB.BU
{
    /// <summary>
    /// 关键词的数据库功能
    /// </summary>
    public static partial class DBkeyword
    {
        /// <summary>
        /// 查询关键词
        /// </summary>
        public static DataSet GetKeyword(string searchType, int allflag, int accountid, string tagName, KeywordFilter keywordFilter,
                string sortFieldstr, int iscpc, string isplancpc, int isValid, int pageIndex, int pageSize, out int cntAll, out string tsql,int policy1,int policy2,int Pattern,string [] sty, double pica, double picb, string txtboxz, string txtboxggz, int selLevel, int selConpareModel, string selRelevancy) 
        { 
            // These four names are the first-slot defaults; they stay in force when the
            // time-window DataSet is null or has no rows.
            string rolegoalid = "rolegoalid";
            string rolemode = "rolemode";
            string m_keywordffectiveCntKey="m1";
            string postype = "postype";
            // Two copies of the hour are kept because each window may need its own +24 shift when
            // it wraps past midnight.
            int hour = DateTime.Now.Hour;
            int hour2 = DateTime.Now.Hour; 
            // Only the first row is read; its fs/fe columns bound the first window and ss/se the
            // second, as hours of the day.
            DataSet dsanglinght = Get_t_p1_SetTime();
            int fe;
            int se;
            if (dsanglinght != null)
            {
                if (dsanglinght.Tables != null)
                {
                    if (dsanglinght.Tables[0].Rows != null && dsanglinght.Tables[0].Rows.Count > 0)
                    {
                        fe = int.Parse(dsanglinght.Tables[0].Rows[0]["fe"].ToString());
                        // A start later than the end means the window wraps midnight, so the end
                        // moves to the next day and an hour before the start is shifted too.
                        // Example: fs=22, fe=6 gives fe=30; at 3 o'clock hour becomes 27, and
                        // 22<=27<30 selects the first window; at 10 o'clock hour becomes 34, which
                        // falls outside.
                        if (int.Parse(dsanglinght.Tables[0].Rows[0]["fs"].ToString()) > fe)
                        {
                            fe = fe + 24;
                            if (hour < int.Parse(dsanglinght.Tables[0].Rows[0]["fs"].ToString()))
                            {
                                hour = hour + 24;
                            }
                        }
                        // Same wrap-around handling for the second window, applied to hour2 so the
                        // first window's shift does not leak in.
                        se = int.Parse(dsanglinght.Tables[0].Rows[0]["se"].ToString());
                        if (int.Parse(dsanglinght.Tables[0].Rows[0]["ss"].ToString()) > se)
                        {
                            se = se + 24;
                            if (hour2 < int.Parse(dsanglinght.Tables[0].Rows[0]["ss"].ToString()))
                            {
                                hour2 = hour2 + 24;
                            }
                        }
                        // The first window is tested first, so it wins if both match; an hour
                        // outside both windows selects the suffix-3 columns.
                        if (int.Parse(dsanglinght.Tables[0].Rows[0]["fs"].ToString()) <= hour && hour < fe)
                        {
                            rolegoalid = "rolegoalid";
                            rolemode = "rolemode";
                            m_keywordffectiveCntKey = "m1";
                            postype = "postype";
                        }
                        else if (int.Parse(dsanglinght.Tables[0].Rows[0]["ss"].ToString()) <= hour2 && hour2 < se)
                        {
                            rolegoalid = "rolegoalid2";
                            rolemode = "rolemode2";
                            m_keywordffectiveCntKey = "m2";
                            postype = "postype2";
                        }
                        else
                        {
                            rolegoalid = "rolegoalid3";
                            rolemode = "rolemode3";
                            m_keywordffectiveCntKey = "m3";
                            postype = "postype3";
                        }
                    }
                }
            }   
            if (keywordFilter != null)
            {
                // Forcing EffDays to 1 means the effect filter block further down depends only on
                // whether effFilter has entries.
                keywordFilter.EffDays = 1;
            }
            // The account id starts the clause; later filters are appended with " and ".
            string wheresql = "  accountid=" + accountid;

            if (isValid == 1)
            {
                // Keywords are excluded when their own status, their campaign's status or their
                // group's status contains either marker word; the group subquery is not limited by
                // account.
                wheresql += " and status not like '%暂停%' and status not like '%删除%' "
                            + " and not exists(select 0 from t_campaign where id=p.campaignid and accountid=" + accountid
                            + " and (status like '%暂停%' or status like '%删除%'))"
                            + " and not exists(select 0 from t_group where id=p.groupid  and (status like '%暂停%' or status like '%删除%'))";
            }

            if (keywordFilter != null)
            {
                // Only a positive selectid narrows to one plan or unit; other selectType values
                // fall through the switch unchanged.
                if (keywordFilter.selectid > 0)
                {
                    switch (keywordFilter.selectType)
                    {
                        case TKObjType.Plan:
                            // This assigns instead of appending, so the clause restarts from this
                            // single condition and the account and status conditions built above
                            // are no longer part of it.
                            wheresql = " campaignid=" + keywordFilter.selectid;
                            break;
                        case TKObjType.Unit:
                            wheresql = " groupid=" + keywordFilter.selectid;
                            break;
                    }

                }
                // The tag condition is tested independently of selectid and matches keyword
                // realids against the tagName argument, not a field of the filter.
                if (keywordFilter.selectType == TKObjType.Tag)
                {
                    wheresql = wheresql + " and p.realid in(select keyid from t_tf_usertag where accountid="+accountid+" and tagname='"+EscapeSqlLiteral(tagName)+"')";
                }
                if (!string.IsNullOrEmpty(keywordFilter.keyword))
                {
                    string whereSan = " and p.aname";
                    // keywordIsExact 1 means equality, 2 means substring match, and any other
                    // value treats the text as a list of exact names.
                    if (keywordFilter.keywordIsExact == 1)
                    {
                        wheresql = wheresql + whereSan +"='" + EscapeSqlLiteral(keywordFilter.keyword) + "'";
                    }
                    else if (keywordFilter.keywordIsExact == 2)
                    {
                        wheresql = wheresql + whereSan + " like '%" + EscapeSqlLiteral(keywordFilter.keyword) + "%'";
                    }
                    else
                    {
                        // The string "||" becomes the char array {'|','|'}, so every single '|' is
                        // a separator and RemoveEmptyEntries drops the empty piece between a
                        // doubled bar; "a||b" and "a|b" both give ["a","b"].
                        string[] keywordStrs = keywordFilter.keyword.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (keywordStrs.Length == 1)
                        {
                            wheresql = wheresql + whereSan+" = '" + EscapeSqlLiteral(keywordStrs[0].Trim()) + "'";
                        }
                        else
                        {
                            wheresql += whereSan+" in (";
                            foreach (string item in keywordStrs)
                            {
                                string temp = item.Trim();
                                wheresql = wheresql + " '" + EscapeSqlLiteral(temp) + "'" + ",";
                            }
                            // Removes the comma after the last item; "a||b" ends as " and p.aname
                            // in ( 'a', 'b') ".
                            wheresql = wheresql.Remove(wheresql.LastIndexOf(","), 1);
                            wheresql += ") ";
                        }
                    }
                }
                if (keywordFilter.ruleShow > 0)
                {
                    //1：未设置出价规则,2：已设置,3：已调高,4：已调低
                    if (keywordFilter.ruleShow == 1)
                    {


                        // For the cpc case an unset rule is marked by roleid -100; otherwise
                        // roleid 0 counts as unset only when the keyword's campaign also has no
                        // plan-level role in state 0, 1 or 3.
                        if (iscpc == 1)
                        {
                            wheresql += " and roleid=-100";
                        }
                        else
                        {
                            wheresql = wheresql + " and roleid=0" 
                                                + " and not exists(select 0 from t_campaign where id=p.campaignid and accountid=" 
                                                                                 + accountid 
                                                                                 + " and realid in(select objrealid from t_tf_role where accountid=" + accountid + " and objtype=" + (int)TKObjType.Plan
                                                                                 + "  and state in(0,1,3)))";
                        }
                    }
                    else if (keywordFilter.ruleShow == 3)
                    {
                        // Matches keywords whose current price has reached or passed their role's
                        // maxprice.
                        wheresql = wheresql + @" and exists (select 0 from t_tf_role where  accountid=" + accountid + " and p.roleid=id and  p.price>=maxprice )";
                    }
                    else if (keywordFilter.ruleShow == 4)
                    {
                        // Matches keywords whose current price has reached or fallen below their
                        // role's minprice.
                        wheresql = wheresql + @" and exists (select 0 from t_tf_role where  accountid=" + accountid + " and p.roleid=id and  p.price<=minprice )";
                    }
                    else
                    {
                        // ruleShow 2, and any value above 4, lands here; it keeps keywords with
                        // their own role of objtype 6 or whose campaign carries an active
                        // plan-level role, and adds nothing when iscpc is 1.
                        if (iscpc != 1)
                        {
                            wheresql = wheresql + " and (roleid>0 and exists(select 0 from t_tf_role where id=p.roleid and objtype=" + 6
                                                                                      + ") or exists(select 0 from t_campaign where id=p.campaignid and accountid=" + accountid
                                                                                      + " and realid in(select objrealid from t_tf_role where accountid=" + accountid
                                                                                                          + " and objtype=" + (int)TKObjType.Plan
                                                                                              + "  and state in(0,1,3))))";
                        }
                    }
                }

                #region 模板信息

                // The column compared is the time-slot postype column chosen above, so the same
                // policy1 matches different settings at different hours; 6 adds no condition, like
                // -1.
                if (policy1 != -1)
                {
                    if (policy1 != 6)
                    {
                        wheresql = wheresql + " and (exists(select 0 from t_tf_role where id=p.roleid and (" + postype + " = " + policy1 + ")))";
                    }
                }

                if (policy2 != -1)
                {
                    // Compares the time-slot goal column of the keyword's role with policy2.
                    wheresql = wheresql + " and (exists(select 0 from t_tf_role where id=p.roleid and (" + rolegoalid + " = " + policy2 + ")))";
                }

                //匹配方式
                if (Pattern != -1)
                {
                    // Pattern is appended as a number; -1 skips the match-type filter.
                    wheresql = wheresql + " and   matchtype=" + Pattern;
                }
                //出价区间 
                if (pica.ToString() != "0")
                {
                    // A bound of 0 is read as "not set", so pica=0 and picb=0 add no price range
                    // at all.
                    wheresql = wheresql + "  and   price >=" + pica;
                }
                if (picb.ToString() != "0")
                {
                    wheresql = wheresql + " and    price <=" + picb;
                }


                // Trim is called before the emptiness test, so txtboxz and txtboxggz must be
                // non-null; a blank or whitespace value adds nothing.
                if (!string.IsNullOrEmpty(txtboxz.Trim().ToString()))
                {
                    string kkk = txtboxz.Trim();
                    if (kkk.Contains("+"))
                    {
                        string[] fff = kkk.Split(new Char[] { '+' });
                        string s3 = string.Empty;
                        // The always-false 1>2 seed lets each piece be appended uniformly with OR.
                        // "a+b" yields WHERE 1>2 OR aname LIKE '%a%' OR aname LIKE '%b%'; an input
                        // of only "+" leaves just 1>2, so no group matches.
                        wheresql += "  and   groupid IN (SELECT id FROM t_group  WHERE 1>2 ";
                        for (int i = 0; i < fff.Length; i++)
                        {
                            if (string.IsNullOrEmpty(fff[i].ToString()))
                            {
                                continue;
                            }
                            else
                                wheresql = wheresql + "OR aname LIKE  '%" + EscapeSqlLiteral(fff[i].ToString().Trim()) + "%' ";
                        }
                        wheresql += ")";
                    }
                    else
                    {
                        // Without a '+', the whole trimmed text is one substring match on group
                        // names.
                        wheresql = wheresql + "  and   groupid in (select id from t_group where aname like ('%" + EscapeSqlLiteral(txtboxz.ToString().Trim()) + "%'))";
                    }

                }

                if (!string.IsNullOrEmpty(txtboxggz.Trim().ToString()))
                {
                    string kkk = txtboxggz.Trim();
                    if (kkk.Contains("+"))
                    {
                        string[] fff = kkk.Split(new Char[] { '+' });
                        string s3 = string.Empty;
                        // Same '+'-separated OR matching as for groups, applied to campaign names.
                        wheresql += "  and  campaignid in (select id from t_campaign where 1>2 ";
                        for (int i = 0; i < fff.Length; i++)
                        {
                            if (string.IsNullOrEmpty(fff[i].ToString()))
                            {
                                continue;
                            }
                            else
                                wheresql = wheresql + "OR aname LIKE  '%" + EscapeSqlLiteral(fff[i].ToString().Trim()) + "%' ";
                        }
                        wheresql += ")";
                    }
                    else
                    {
                        wheresql = wheresql + "  and  campaignid in (select id from t_campaign where aname like ('%" + EscapeSqlLiteral(txtboxggz.ToString().Trim()) + "%'))";
                    }

                }
                // selLevel 1 keeps level-1 roles, anything above 1 keeps higher levels, and 0 or
                // negative adds nothing.
                if (selLevel == 1)
                {
                    wheresql = wheresql + " and roleid in (select id from t_tf_role where level=1)  ";
                }
                if (selLevel > 1)
                {
                    wheresql = wheresql + " and roleid in (select id from t_tf_role where level>1)  ";
                }
                // Only 1 and 0 filter on the time-slot mode column; any other value, such as -1,
                // adds no condition.
                if (selConpareModel == 1)
                {
                    wheresql = wheresql + " and roleid in (select id from t_tf_role where " + rolemode + "=1)  ";
                }
                if (selConpareModel == 0)
                {
                    wheresql = wheresql + " and roleid in (select id from t_tf_role where " + rolemode + "=0)  ";
                }

                // Each digit 0 to 3 found anywhere in the text adds one quality score; "31" gives
                // qscore in ( '1.0' , '3.0' ), always in ascending order, and text with none of
                // these digits adds nothing.
                if (!string.IsNullOrEmpty(selRelevancy))
                {
                    List<string> a = new List<string>();
                    if (selRelevancy.Contains("0"))
                    {
                        a.Add(" '0.0' ");
                    }
                    if (selRelevancy.Contains("1"))
                    {
                        a.Add(" '1.0' ");
                    }
                    if (selRelevancy.Contains("2"))
                    {
                        a.Add(" '2.0' ");
                    }
                    if (selRelevancy.Contains("3"))
                    {
                        a.Add(" '3.0' ");
                    }
                    if (a.Count > 0)
                    {
                        // The first value is written bare and each later one gets a leading comma,
                        // so the list needs no trailing-comma cleanup.
                        wheresql = wheresql + " and qscore in (  ";
                        for (int i = 0; i < a.Count; i++)
                        {
                            if (i == 0)
                            {
                                wheresql = wheresql + a[i];
                            }
                            else
                            {
                                wheresql = wheresql + " ," + a[i];
                            }
                        }
                        wheresql = wheresql + " )";
                    }
                }
                    #endregion
                // Each entry ANDs its own range, so several entries must all hold; an efftype
                // outside the three cases leaves fldname empty.
                if (keywordFilter.EffDays > 0 && keywordFilter.effFilter != null && keywordFilter.effFilter.Count > 0)
                {
                    foreach (EffFilter effFilter in keywordFilter.effFilter)
                    {
                        string fldname = "";
                        switch (effFilter.efftype)
                        {
                            case EffType.CPC:
                                fldname = "cpc";
                                break;
                            case EffType.点击量:
                                fldname = "clicks";
                                break;
                            case EffType.质量度:
                                fldname = "qscore";
                                break;
                        }
                        // A negative bound means "not set"; when both are set and reversed they
                        // are swapped, e.g. min 5, max 2 becomes 2..5. The swap is written back
                        // into the caller's filter object.
                        if (effFilter.max >= 0 && effFilter.min > effFilter.max)
                        {
                            double tempnum = effFilter.min;
                            effFilter.min = effFilter.max;
                            effFilter.max = tempnum;
                        }
                        // Only searchType "2012" filters quality score by the min/max numbers;
                        // other search types take the quality ranges from sty instead.
                        if (searchType.Equals("2012"))
                        {
                            if (effFilter.min >= 0)
                            {
                                wheresql = wheresql + " and " + fldname + " >= " + effFilter.min;
                            }
                            if (effFilter.max >= 0)
                            {
                                wheresql = wheresql + " and " + fldname + " <=" + effFilter.max;
                            }
                        }
                        else
                        {
                            if (fldname != "qscore")
                            {
                                if (effFilter.min >= 0)
                                {
                                    wheresql = wheresql + " and " + fldname + " >= " + effFilter.min;
                                }
                                if (effFilter.max >= 0)
                                {
                                    wheresql = wheresql + " and " + fldname + " <=" + effFilter.max;
                                }
                            }
                            else
                            {
                                string syl = "";
                                // Each sty entry must be "min,max"; an entry without a comma fails
                                // on index 1, and ToSqlNumber throws on non-numeric parts.
                                if (sty.Length > 1)
                                {
                                    wheresql += " and  (";
                                    for (int i = 0; i < sty.Length; i++)
                                    {
                                        syl = sty[i].ToString();
                                        string[] sywzflag = syl.Split(new char[] { ',' });
                                        if (i != 0)
                                        {
                                            wheresql += " or ";
                                        }
                                        // AND binds tighter than OR in SQL, so {"1,3","5,7"} reads
                                        // as (qscore>=1 and qscore<=3 or qscore>=5 and qscore<=7),
                                        // i.e. either range.
                                        wheresql = wheresql + " " + fldname + "  >=" + ToSqlNumber(sywzflag[0].ToString());
                                        wheresql = wheresql + " and " + fldname + " <=" + ToSqlNumber(sywzflag[1].ToString());
                                    }
                                    wheresql += ")";
                                }
                                else
                                {
                                    // A single entry is used only when non-empty; an empty first
                                    // entry adds no quality filter.
                                    if (sty[0].ToString() != "" && sty[0].ToString() != null)
                                    {
                                        syl = sty[0].ToString();
                                        string[] sywzflag = syl.Split(new char[] { ',' });
                                        wheresql = wheresql + " and " + fldname + "  >=" + ToSqlNumber(sywzflag[0].ToString());
                                        wheresql = wheresql + " and " + fldname + " <=" + ToSqlNumber(sywzflag[1].ToString());
                                    }
                                }
                            }

                        }


                    }
                }
           }
            // The count uses exactly the same WHERE as the data query, so cntAll matches the
            // unpaged result set.
            string countsql = "select count(*) from t_keyword p where " + wheresql;
            // Each of these is a scalar subquery for one role setting; the goal, effect-count and
            // mode columns follow the time slot chosen at the top.
            string levelc = @" select [level] from t_tf_role where accountid=" + accountid;
            string goalidsel = @" select " + rolegoalid + " from t_tf_role where accountid=" + accountid;
            string postpriceMax = @" select maxprice from t_tf_role where accountid=" + accountid;
            string postpriceMin = @" select minprice from t_tf_role where accountid=" + accountid;
            string follwurl = @" select " + m_keywordffectiveCntKey + " from t_tf_role where accountid=" + accountid;
            string mode = @" select " + rolemode + " from t_tf_role where accountid=" + accountid;
            string execcnt = @" select execcnt from t_tf_role where accountid=" + accountid;
            string postatus = "rolestatus as state";
            // isplancpc is compared with the exact strings "False" and "True"; any other text with
            // iscpc 1 leaves the subqueries limited by account only.
            if (iscpc == 1 && isplancpc == "False")
            {
                // Unit-level roles are filtered by type alone, with no link to the current keyword
                // row.
                levelc += " and objtype=" + (int)TKObjType.Unit;
                goalidsel += " and objtype=" + (int)TKObjType.Unit;
                postpriceMax += " and objtype=" + (int)TKObjType.Unit;
                postpriceMin += " and objtype=" + (int)TKObjType.Unit;
                follwurl += " and objtype=" + (int)TKObjType.Unit;
                mode += " and objtype=" + (int)TKObjType.Unit;
                execcnt += " and objtype=" + (int)TKObjType.Unit;
            }
            else if (iscpc == 1 && isplancpc == "True")
            {
                // Plan-level roles are tied to the outer keyword row through planid =
                // p.realcampaignid.
                levelc += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
                goalidsel += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
                postpriceMax += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
                postpriceMin += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
                follwurl += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
                mode += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
                execcnt += " and objtype=" + (int)TKObjType.Plan + " and planid =p.realcampaignid";
            }
            else if (iscpc != 1)//取数时候，需要根据搜索词的样式判断数据来自计划还是单元
            {                

                // Stays true unless a Tag or Account selection with a positive selectid switches
                // to the coalesce form below.
                bool blSearchTypePlan = true;
                if (keywordFilter != null)
                {
                    if (keywordFilter.selectid > 0)
                    {
                        if (keywordFilter.selectType == TKObjType.Tag || keywordFilter.selectType == TKObjType.Account)
                        {
                            blSearchTypePlan = false;
                            // Each value comes from the keyword's own role when present and
                            // otherwise from the objtype-4 role of the keyword's campaign.
                            execcnt = "coalesce((select execcnt from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select execcnt from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype=4))";
                            mode = "coalesce((select " + rolemode + " from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select " + rolemode + " from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype=4))";
                            follwurl = "coalesce((select " + m_keywordffectiveCntKey + " from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select " + m_keywordffectiveCntKey + " from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype=4))";
                            postpriceMin = "coalesce((select minprice from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select minprice from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype=4))";
                            postpriceMax = "coalesce((select maxprice from t_tf_role where accountid=" + accountid + " and id=p.roleid) , (select maxprice from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid  and objtype=4))";
                            goalidsel = " coalesce( (select " + rolegoalid + " from t_tf_role where accountid=" + accountid + " and id=p.roleid) ,(select " + rolegoalid + " from t_tf_role where accountid=" + accountid + "   and objrealid=p.realcampaignid and objtype=4) ) ";
                            levelc = " coalesce((select [level] from t_tf_role where accountid=" + accountid + "  and id=p.roleid) ,(select [level] from t_tf_role where accountid=" + accountid + "  and objrealid=p.realcampaignid and objtype=4) ) ";
                            postatus = "rolestatus as state ";
                        }
                    }
                   
                }
                // The default correlation takes every role value from the keyword's own role row.
                if (blSearchTypePlan)
                {
                    levelc += " and id=p.roleid";
                    goalidsel += " and id=p.roleid";
                    postpriceMax += " and id=p.roleid";
                    postpriceMin += " and id=p.roleid";
                    follwurl += " and id=p.roleid";
                    mode += " and id=p.roleid";
                    execcnt += " and id=p.roleid";
                }
            }

     

           
            // The postype subquery is derived textually from the goal subquery; because the slot
            // names share a prefix, "rolegoalid2" turns into "postype2" and the coalesce form
            // converts the same way.
            string typepostype = goalidsel.Replace("rolegoalid", "postype");

            if (iscpc==1)
            {
                // In the cpc case postype is returned as the constant 0 rather than looked up.
                typepostype = "0";
            }

            // Plan and group names, the account's search engine and the campaign region come from
            // per-row subqueries; the role subqueries built above are wrapped in parentheses as
            // columns.
            string sql = "select " + postatus + ",(select maxpricemode  from t_tf_role where accountid=" + accountid + "  and   id = p.roleid ) as maxpricemode,"
                                                                                        + " (Select t.searchengineid From t_account t  where id=" + accountid + ") as mediaid,"
                                                                                       + "(select searchengineid from t_account where id=" + accountid + ") as searchengineid,"
                                                                        + "(select aname from t_campaign where id=p.campaignid) as planname,"
                                                                        + "realcampaignid as planid,"
                                                                        + "(select aname from t_group where id=p.groupid) as groupname,"
                                                                        + "realgroupid as groupid,"
                                                                        + "p.aname as keyword,(" + levelc + ") as [level],"
                                                                        + "(" + goalidsel + ") as rolegoalid ,"
                                                                        + "p.price,"
                                                                        + "(" + postpriceMax + ") as maxprice ,"
                                                                        + "(" + postpriceMin + ") as minprice,"
                                                                        + "(" + follwurl + ") as follwurl,"
                                                                        + "(" + mode + ") as rolemode,"
                                                                        + "(" + execcnt + ") as execcnt,"
                                                                        + "roleid,"
                                                                        + "p.realid as keyid,"
                                                                        + "(SELECT region FROM t_campaign where id=p.campaignid) as areaid,"
                                                                        + "matchtype,clicks,cpc,id,(" + typepostype + ") as postype,p.postype as kpostype,qscore,lastpos,status,showtimes";

            if (!(iscpc == 1))
            {
                // cntplancpc counts active plan-level roles (state 0, 1 or 3) on the keyword's
                // campaign and is only added outside the cpc case.
                sql += " ,(select count(*) from t_tf_role s where s.accountid=" + accountid + " and s.objtype=" + (int)TKObjType.Plan
                                        + "  and s.objrealid=p.realcampaignid and state in(0,1,3)) as cntplancpc";
            }

            sql = sql + " from t_keyword p where " + wheresql;

            string countSql =  "";//执行一次计算两个
            string sqlsql = "";
            if (allflag == 1)
            {
                // With allflag 1 the full list is returned in id order, and tsql gets the same
                // query.
                countSql = "select * from(" + sql + ")  order by id ";
                sqlsql = countSql;
            }
            else
            {
                // Sort fields are checked before use and id is always appended as the last key.
                // Example: pageIndex 3, pageSize 20 gives limit 20 offset 40; pageIndex below 1
                // produces a negative offset.
                countSql = "select * from(" + sql + ")  order by "
                           + (string.IsNullOrEmpty(sortFieldstr) ? "" : CheckSortFields(sortFieldstr) + ",") + "id limit " + pageSize + " offset " + ((pageIndex - 1) * pageSize);
                // tsql receives the same sorted query without limit and offset.
                sqlsql = "select * from(" + sql + ")  order by  "
                           + (string.IsNullOrEmpty(sortFieldstr) ? "" : CheckSortFields(sortFieldstr) + ",") + "id  ";
            }
            // The data query and the count query are passed together, and the count is expected in
            // the second table of the result.
            DataSet ds = GetDataMySQL.GetDataSet(countSql, countsql);
            tsql = sqlsql;
           
            // cntAll is the first cell of table index 1, i.e. the result of the count query.
            cntAll = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// Doubling each apostrophe means SQL reads it as one quote character inside the quoted
        /// literal, e.g. O'Neil becomes O''Neil; null passes through unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses with invariant culture and re-formats, so " 2.50 " becomes "2.5" and the decimal
        /// separator is always '.'; non-numeric text throws a FormatException.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            return double.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the input unchanged when every comma-separated part passes, and throws
        /// ArgumentException on the first part that does not.
        /// </summary>
        private static string CheckSortFields(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            foreach (string part in value.Split(','))
            {
                // A part may be a word or bracketed word, optionally qualified once with a dot,
                // optionally followed by asc or desc in any case; "p.price desc" and "[level]"
                // pass, "price; x" does not.
                if (!Regex.IsMatch(part, @"^\s*(\[\w+\]|\w+)(\.(\[\w+\]|\w+))?(\s+(asc|desc))?\s*$", RegexOptions.IgnoreCase))
                {
                    throw new ArgumentException("Invalid sort field.", "sortFieldstr");
                }
            }
            return value;
        }
    }
}
