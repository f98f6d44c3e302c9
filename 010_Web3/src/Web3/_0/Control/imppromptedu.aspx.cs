/*
 * Serves a keyword bid-adjustment page. Its browser script calls the AjaxPro methods registered in
 * Page_Load and gets back plain strings, mostly HTML fragments joined by "$$$" or "$$$$"
 * separators that the client splits into fields. GetFailForPriceTOPLine renders the sortable,
 * filterable keyword table with its checkboxes and position-filter options. UpdateRule and
 * ChangePrice write rule settings and max prices; their "All" variants first re-run the keyword
 * query to collect the rule ids to act on. AddGoal validates and stores a new position goal, then
 * caches the refreshed goal list in Session["rolegoalname"]. GetLogNew renders recent adjustment
 * log rows and a trailing budget-status flag. Several methods turn any exception into an empty or
 * failure reply instead of throwing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Text.RegularExpressions;
using DB.Common;
using DB.Lib;
using DB.BU;
using IxnoFen;
using DB;
using Newtonsoft.Json;
using System.Collections.Generic;
using SydeRa;
using Web3._0.Code;
using ZalvoVex;

namespace Web3._0.Control
{
    /// <summary>
    /// Page whose public AjaxMethod members are invoked from client script rather than through
    /// postback events, so each one builds its complete reply string itself.
    /// </summary>
    public class imppromptedu : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Web3.Setup.RoleControlEdu RoleControl2;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, postbacks included, and emits client proxies for
            // this class. It does the same for impprompt and DidJJSZ, so the page's script can
            // also call the AjaxMethods declared in those two classes.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Web3._0.Control.imppromptedu));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Web3._0.Control.impprompt));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Web3._0.Setup.DidJJSZ));
        }
        public static string GetUrlDomainName(string strSrcUrl)
        {
            Uri myUri = new Uri(strSrcUrl);
            return myUri.Host.ToString();
        }

       
        [AjaxPro.AjaxMethod]
        public string AddGoal(string info)
        {
            string[] strGoad;
            Int64 x;
            if (info.Contains("-"))
            {
                // Empty pieces are dropped, so "3-5" gives two parts, while "3-", "-5" and "3--"
                // give one part and are rejected by the length check. "1-2-3" gives three parts
                // and is rejected too.
                strGoad = info.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (strGoad.Length != 2) return "0$$$非法的数字！";
                // Both parts are parsed into the same variable only to test that they are valid;
                // the parsed values are not kept, and the original string is what gets stored.
                if (!(Int64.TryParse(strGoad[0], out x) && Int64.TryParse(strGoad[1], out x)))
                {
                    return "0$$$非法的数字！";
                }
            }
            else
            {
                if (!(Int64.TryParse(info, out x)))
                {
                    return "0$$$非法的数字！";
                }
            }
            // Any row returned for this exact goal text counts as a duplicate, so the same range
            // cannot be added twice.
            DataSet ds = DBkeyword.GetRolegoalName(info);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return "0$$$您添加的策略已经存在！";
            }
            bool flag = DBkeyword.addGoal(info);
            if (!flag)
            {
                return "0$$$执行失败！";
            }
            // Reloads the goal list through the integer overload and caches the DataSet in
            // session, so later requests in this session can reuse it without querying again.
            ds = DBkeyword.GetRolegoalName(1);
            Session["rolegoalname"] = ds;
            StringBuilder sb2 = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each goal becomes one option, with the id column as its value and the aname
                // column as its visible text.
                sb2.Append("<option value='").Append(dr["id"]).Append("'>").Append(dr["aname"]).Append("</option>");
            }
            // Preselects the goal just added by matching its display text right after the tag's
            // closing '>'. For info "3", "'>竞价排名3位</option>" becomes "'
            // selected='selected'>竞价排名3位</option>". If no aname has that form, nothing is
            // selected.
            return "1$$$" + sb2.Replace(">竞价排名" + info + "位", " selected='selected'>竞价排名" + info + "位").ToString();
        } 

        [AjaxPro.AjaxMethod]
        public string GetFailForPriceTOPLine(int accountid, string userNameAccount, int searchID , int pageIndex, int pageSize, int[] selectedRoleids, string sort, int sortType, string filter)
        {
            try
            {
                string order = "";
                // An empty sort code falls back to price, so the price header receives the sort
                // mark. An unknown code also orders by price, but then no header gets the mark,
                // because the mark depends on the raw code.
                if (sort == "")
                    sort = "pr";
                switch (sort)
                {
                    case "qs":
                        order = "qscore";
                        break;
                    case "pr":
                        order = "price";
                        break;
                    case "pn":
                        order = "planname";
                        break;
                    case "gn":
                        order = "groupname";
                        break;
                    case "kw":
                        order = "keyword";
                        break;
                    case "an":
                        order = "areaname";
                        break;
                    case "mp":
                        order = "maxprice";
                        break;
                    case "le":
                        order = "level";
                        break;
                    case "pon":
                        order = "rolegoalid";
                        break;
                    case "pot":
                        order = "postype";
                        break;
                    case "ro":
                        order = "roleid";
                        break;
                    case "lpos":
                        // The position sort uses two columns. The leading space and the comma are
                        // part of the ORDER BY text handed to the query.
                        order = " kpostype,lastpos ";
                        break;
                    default:
                        order = "price";
                        break;
                }
                // A sortType of 0 means ascending and any other value means descending. For
                // ascending "lpos", the appended " asc" binds only to lastpos, which leaves
                // kpostype at its default ascending order anyway.
                if (sortType == 0)
                {
                    order += " asc";
                }
                else
                {
                    if (sort == "lpos")
                    {
                        // The descending position sort is rebuilt in full, because appending "
                        // desc" would make only lastpos descending while kpostype stayed
                        // ascending.
                        order = "kpostype desc,lastpos desc";
                    }
                    else
                    {
                        order += " desc";
                    }
                }
                string count1;
                // only the position filters that this method's own options carry reach the query
                if (!string.IsNullOrEmpty(filter) && !Regex.IsMatch(filter, @"^(kpostype|lastpos|machinetype)=-?\d+( and (kpostype|lastpos|machinetype)=-?\d+)*$"))
                    return "";
                // The out string count1 goes unchanged to GetDataSQLiteHis.GetDataSet, whose first
                // table supplies the role ids for the third reply field.
                DataSet ds = DBkeyword.GetFailForPriceTOPLineNew( out count1, 0,accountid, userNameAccount, searchID, pageIndex, pageSize, order, filter);
                string selectedIds = "";
                StringBuilder sb = new StringBuilder();
                int indexr = 0;
                DataSet set = GetDataSQLiteHis.GetDataSet(count1);
                if (set.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in set.Tables[0].Rows)
                    {
                        if (dr["roleid"].ToString() != "")
                        {
                            // Builds a comma-terminated list such as "12,15,". Duplicates are
                            // kept, and rows with an empty roleid are skipped.
                            selectedIds = selectedIds + dr["roleid"].ToString() + ",";
                        }
                    }
                }
                // Each sortable header calls the client's GetDataNew with the same short codes the
                // switch above understands. The active column shows
                // SetupFun.GetSortMark(sortType); the others show the neutral up-down icon.
                sb.Append("<table  width='100%' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop'><tr>");
                sb.Append("<th width='30' scope='col'></th>");
                sb.Append("<th   scope='col'> <a style='cursor:hand;text-decoration:none;'  onclick=\"GetDataNew(1,'kw');\">关键词 ").Append(sort == "kw" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");
                sb.Append("<th width='110' scope='col'> <a style='cursor:hand;text-decoration:none;'  onclick=\"GetDataNew(1,'pn');\">广告计划 ").Append(sort == "pn" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");
                sb.Append("<th   scope='col'> <a style='cursor:hand;text-decoration:none;'  onclick=\"GetDataNew(1,'gn');\">广告组 ").Append(sort == "gn" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");
                sb.Append("<th width='90' scope='col'> <a style='cursor:hand;text-decoration:none;'  onclick=\"GetDataNew(1,'pr');\">价格 " ).Append(sort == "pr" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");

                sb.Append("<th width='90' scope='col'> <a style='cursor:hand;text-decoration:none;'  onclick=\"GetDataNew(1,'mp');\">调价上限 " ).Append(sort == "mp" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");
                sb.Append("<th width='100' scope='col'> <a  style='cursor:hand;text-decoration:none;' onclick=\"GetDataNew(1,'qs');\">质量度 " ).Append(sort == "qs" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");

                sb.Append("<th width='80' scope='col' title='采样地域'> <a style='cursor:hand;text-decoration:none;'  onclick=\"GetDataNew(1,'an');\">地域").Append(sort == "an" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");
                sb.Append("<th width='80' scope='col'> <a style='cursor:hand;text-decoration:none;' onclick=\"GetDataNew(1,'lpos');\">当前排位 ").Append(sort == "lpos" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>").Append("</a></th>");
                sb.Append("</tr>");
                int z = 0;
                // z counts rendered rows so that even rows (0, 2, 4…) get the bgf8 class and pass
                // 0 to changecolor on mouseout, while odd rows pass 1. This lets the script
                // restore each row's own background.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string roleid = "0";
                    // A missing rule is normalised to "0", so the Convert.ToInt64 below never sees
                    // an empty string.
                    if (dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                    {
                        roleid = dr["roleid"].ToString();
                    }
                    string goal = "";
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        goal = share.GetGoalNameByid(Convert.ToInt64(dr["rolegoalid"].ToString())).ToLower();
                    }
                    string postype = dr["postype"].ToString() == "" ? TFdesPosType.跟随.ToString() : ((TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                    if (postype == "跟随" || postype == "压制")
                    {
                        postype = "";
                    }
                    string goalclass = "";
                    if (goal == "使用最低展现价格")
                    {
                        goalclass = goal;
                    }
                    else
                    {
                        goalclass = postype + goal;
                    }
                    bool oddrow = (z % 2 == 0);
                    sb.Append("<tr  onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (oddrow ? 0 : 1) + ")' class='" + (oddrow ? "bgf8" : "") + "'>");
                    string check = "";
                    Int64 id = Convert.ToInt64(roleid);
                    // The checkbox starts checked when the row's rule id is in the caller's
                    // selection, which preserves the ticks across paging and re-sorting. A null or
                    // empty selection leaves every box unchecked.
                    if (selectedRoleids != null && selectedRoleids.Length > 0)
                    {
                        foreach (int roleidtmp in selectedRoleids)
                        {
                            if (roleidtmp == id)
                            {
                                check = " checked='checked'";
                                break;
                            }
                        }
                    }

                    // The checkbox attributes give client script the plan, unit and key ids of the
                    // row. UpdateRule expects these three ids, in that order, in each strAdd
                    // entry.
                    sb.Append("<td><input type='checkbox'  name='cbKeywords' id=' ").Append(id).Append("' ").Append(check).Append(" roleid='").Append(roleid).Append("' planid='").Append(dr["planid"]).Append("' groupid='").Append(dr["unitid"]).Append("' keyid='").Append(dr["keyid"]).Append("' keyword='").Append(dr["keyword"]).Append("' level='").Append(dr["level"]).Append("' rolegoalid='").Append(dr["rolegoalid"]).Append("'  machinetype='"+dr["machinetype"]+"'  /></td>");
                    sb.Append("<td>").Append(dr["keyword"]).Append("</td>");
                    sb.Append("<td>").Append(dr["planname"]).Append("</td>");
                    sb.Append("<td>").Append(dr["groupname"]).Append("</td>");
                    sb.Append("<td  >" ).Append(dr["price"].ToString()==""?"":"￥"+Convert.ToDouble(dr["price"]).ToString("f2")).Append("</td>");
                    sb.Append("<td  >").Append(dr["maxprice"].ToString()==""?"":"￥"+Convert.ToDouble(dr["maxprice"]).ToString("f2")).Append("</td>");
                    // The quality score text comes from a new updateJjb instance for each row, and
                    // depends on searchID as well as the stored score.
                    sb.Append("<td  >").Append(dr["qscore"].ToString() == "" ? "" : (new updateJjb().Get_DataNew_String(Convert.ToInt32(dr["qscore"].ToString()), searchID))).Append("</td>");

                    sb.Append("<td>").Append(dr["areaname"]).Append("</td>");
                    string lastpos = string.Empty;
                    // Position codes map as follows: "0" means not yet checked, "-1" gets the
                    // unstable-network text, "9999" gets the not-found-on-first-page text, and any
                    // other value prints as is. The same mapping recurs in the filter options and
                    // in GetLogNew.
                    if (dr["lastpos"].ToString() != "0")
                    {
                        if (dr["lastpos"].ToString() == "-1")
                        {
                            lastpos = "网络不稳，稍后再试";
                            sb.Append("<td>").Append(lastpos).Append("</td>");
                        }
                        else if (dr["lastpos"].ToString() == "9999")
                        {
                            lastpos = "首页未发现";
                            sb.Append("<td>").Append(lastpos).Append("</td>");
                        }
                        else
                        {
                            sb.Append("<td>").Append(dr["lastpos"]).Append("</td>");

                        }
                    }
                    else
                    {
                        sb.Append("<td >").Append("未检测").Append("</td>");
                    }
                    sb.Append("</tr>");
                    z++;
                }

                // A separate query lists the positions seen for this account and search. From it
                // the code builds the filter dropdown, whose option values are filter clauses that
                // come back through the filter parameter.
                DataSet lastposds = DBkeyword.GetFailForPriceOfPosition(accountid, userNameAccount, searchID);

               List<string> span = new List<string>();
                foreach (DataRow dr in lastposds.Tables[0].Rows)
                {
                    string lastpos = string.Empty;
                    string lastposvalu = dr["lastpos"].ToString();
                    string kpostype = dr["kpostype"].ToString();
                    string machinetype = dr["machinetype"].ToString();
                    string data = "  lastpos='" + lastposvalu + "'   kpostype='" + kpostype + "'   machinetype='" + machinetype + "'  ";
                    string template = "<option value='{0}'>{1}</option>";
                    if (dr["lastpos"].ToString() != "0")
                    {
                        if (dr["lastpos"].ToString() == "-1")
                        {
                            lastpos = "网络不稳，稍后再试";
                            span.Add(string.Format(template, "lastpos=" + lastposvalu + "", lastpos));
                        }
                        else if (dr["lastpos"].ToString() == "9999")
                        {
                            lastpos = "首页未发现";
                            span.Add(string.Format(template, "lastpos=" + lastposvalu + "", lastpos));
                        }
                        else
                        {
                            // Left-side types 0–2 make values like "kpostype=1 and lastpos=4".
                            // Rows with machinetype 2 add " and machinetype=2" and show the bare
                            // number; the others show "左" plus the number. Type 3 shows "右" plus
                            // the number. Any other kpostype with a real position adds no option.
                            if (dr["kpostype"].ToString() == "0" || dr["kpostype"].ToString() == "1" || dr["kpostype"].ToString() == "2")
                            {

                                if (dr["machinetype"].ToString() == "2")
                                {
                                    span.Add(string.Format(template, "kpostype=" + kpostype + " and lastpos=" + lastposvalu + " and machinetype=2", dr["lastpos"].ToString()));

                                }
                                else
                                {
                                    span.Add(string.Format(template, "kpostype=" + kpostype + " and lastpos=" + lastposvalu + "", "左" + dr["lastpos"].ToString()));
                                }
                            }
                            if (dr["kpostype"].ToString() == "3")
                            {
                                span.Add(string.Format(template, "kpostype=" + kpostype + " and lastpos=" + lastposvalu + "", "右" + dr["lastpos"].ToString()));

                            }
                        }
                    }
                    else
                    {
                        span.Add(string.Format(template, "lastpos=0", "未检测"));
                    }
                }

                List<string>  spanli = new List<string>();
                string span1="";
                // Drops repeated option strings and keeps the first one in the original order. For
                // example, two rows with kpostype 3 and lastpos 2 give identical options, and only
                // one is emitted.
                for (int spannumber = 0; spannumber < span.Count; spannumber++)
                { 
                    if(!spanli.Contains(span[spannumber])){
                        spanli.Add(span[spannumber]);
                        span1 = span1 + span[spannumber];
                    }
                }                



                // The total count is read from the second table of the query result. If that table
                // or its first row is missing, the exception is caught and the whole reply becomes
                // "".
                sb.Append("$$$$").Append(ds.Tables[1].Rows[0][0]);
                sb.Append("$$$$").Append(selectedIds);
                sb.Append("$$$$").Append(span1);
                return sb.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        //更新批量调价规则
        [AjaxPro.AjaxMethod]
        public bool UpdateRuleAll(string txtstring, int accountid, string userNameAccount, int searchID, int pageIndex, int pageSize, int[] selectedRoleids, string sort, int sortType, string strAdd, string strUpdate, double maxprice, double minprice, int roleGoalId, TFdesPosType posType, int state, string followUrl,int rolemodel,int maxpricemode, int execcnt)
        {
            try
            {
                string order = "";
                DataSet ds = DBkeyword.GetFailForPriceTOPLineNew(1, accountid, userNameAccount, searchID, pageIndex, pageSize, order, "");
                StringBuilder sb = new StringBuilder();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                    {
                        sb.Append(dr["roleid"].ToString()).Append(",");
                    }
                }

                return UpdateRule(txtstring, accountid, strAdd, sb.ToString(), maxprice, minprice, roleGoalId, posType, state, followUrl, rolemodel, maxpricemode, execcnt);
            }
            catch (Exception)
            {
                return false;
            }
        }
        //更新批量调价规则
        [AjaxPro.AjaxMethod]
        public bool UpdateRule(string txtstring, int accountId, string strAdd, string strUpdate, double maxprice, double minprice, int roleGoalId, TFdesPosType posType, int state, string followUrl, int rolemodel, int maxpricemode,int execcnt)
        {
            bool flag = false;
            // Rejects a max price above 999 or a min price above the max. For example, max 5 with
            // min 6 returns false before anything is written.
            if (maxprice > 999 || minprice > maxprice)
            {
                return false;
            }
            // Both mobile position types need a non-empty follow URL, except when the request only
            // pauses rules (state 2).
            if (posType == TFdesPosType.手机搜索结果页面 || posType == TFdesPosType.手机列表页)
            {
                if (state != 2)
                {
                    if (followUrl.Length <= 0)
                        return false;
                }
            }

            // Any rule model outside 0–1 is forced to 1, so 5 or -1 both become 1.
            if (rolemodel < 0 || rolemodel > 1)
                rolemodel = 1;
            if (strAdd != "" && state != 2)
            {
                //添加规则
                List<TfRule> ruleList = new List<TfRule>();
                // strAdd holds "planid,unitid,keyid" groups joined by "||". For example,
                // "10,20,30||11,21,31" creates two keyword rules. A group with fewer than three
                // numbers throws, and UpdateRule has no catch, so the exception reaches the
                // caller.
                string[] rolestr = strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string role in rolestr)
                {
                    string[] roledetail = role.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    TfRule ruleBase = new TfRule();
                    ruleBase.accountid = accountId;
                    ruleBase.planid = Convert.ToInt64(roledetail[0]);
                    ruleBase.unitid = Convert.ToInt64(roledetail[1]);
                    ruleBase.objtype = TKObjType.关键词;
                    ruleBase.objrealid = Convert.ToInt64(roledetail[2]);
                    ruleBase.maxprice = maxprice;
                    ruleBase.minprice = minprice;
                    ruleBase.rolegoalid = roleGoalId;
                    ruleBase.state = state;
                    ruleBase.creatorID = 0;
                    ruleBase.desPosType = posType;
                    ruleBase.url = followUrl.Trim();
                    ruleBase.rmodel = rolemodel;
                    // With no extra settings, the second and third slots copy the primary URL,
                    // position type, goal and model. Otherwise txtstring is a
                    // "name=value,name=value" list, such as "url2=a.example.com,leftOfright2=3",
                    // and sets only the slots it names.
                    if (txtstring == "")
                    {
                        ruleBase.url2 = followUrl.Trim();
                        ruleBase.url3 = followUrl.Trim();
                        ruleBase.leftOfright2 = Convert.ToInt32(posType);
                        ruleBase.leftOfright3 = Convert.ToInt32(posType);
                        ruleBase.rolegoalid2 = roleGoalId;
                        ruleBase.rolegoalid3 = roleGoalId;
                        ruleBase.rmodel2 = rolemodel;
                        ruleBase.rmodel3 = rolemodel;
                    }
                    else
                    {
                        string[] youhua = txtstring.Split(',');
                        for (int i = 0; i < youhua.Length; i++)
                        {
                            // Names that are not recognised are ignored. A pair without "=" makes
                            // oneyouhua[1] throw, a value cannot contain a comma, and any text
                            // after a second "=" is dropped.
                            string[] oneyouhua = youhua[i].ToString().Split('=');
                            if (oneyouhua[0] == "url2") ruleBase.url2 = oneyouhua[1].ToString();
                            if (oneyouhua[0] == "url3") ruleBase.url3 = oneyouhua[1].ToString();
                            if (oneyouhua[0] == "leftOfright2") ruleBase.leftOfright2 = Convert.ToInt32(oneyouhua[1].ToString());
                            if (oneyouhua[0] == "leftOfright3") ruleBase.leftOfright3 = Convert.ToInt32(oneyouhua[1].ToString());
                            if (oneyouhua[0] == "rolegoalid2") ruleBase.rolegoalid2 = Convert.ToInt32(oneyouhua[1].ToString());
                            if (oneyouhua[0] == "rolegoalid3") ruleBase.rolegoalid3 = Convert.ToInt32(oneyouhua[1].ToString());
                            if (oneyouhua[0] == "rmodel2") ruleBase.rmodel2 = Convert.ToInt32(oneyouhua[1].ToString());
                            if (oneyouhua[0] == "rmodel3") ruleBase.rmodel3 = Convert.ToInt32(oneyouhua[1].ToString());
                        }
                    }
                    ruleList.Add(ruleBase);
                }
                // The create result is kept only when strUpdate is empty. Otherwise the update or
                // stop branch below overwrites flag, so the method returns the outcome of the last
                // operation it ran.
                flag = DBkeyword.CreateRule(ruleList, TKObjType.关键词, accountId);
            }
            if (strUpdate != "")
            {
                // strUpdate is a comma list of rule ids. A trailing comma, as in "12,15,", is
                // harmless because empty entries are removed.
                string[] rolestr = strUpdate.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                List<Int64> roleids = new List<Int64>();
                foreach (string role in rolestr)
                {
                    roleids.Add(Convert.ToInt64(role));
                }

                string updataRuleSql = "";

                if (state == 2)//暂停
                {
                    // Pausing only calls StopRule for the ids; the prices, URLs and goals passed
                    // in are not written on this path.
                    flag = DBkeyword.StopRule(accountId, roleids.ToArray());
                }
                else
                {
                    //修改规则
                    if (txtstring != "")
                    {
                        // Builds a comma-terminated column list from the same name=value syntax.
                        // For example, "url2=a'b,rmodel2=1" gives "m2='a''b',rolemode2=1,". Single
                        // quotes in URLs are doubled, and numeric values go through
                        // Convert.ToInt32, so non-numeric text throws.
                        string[] youhua = txtstring.Split(',');
                        for (int i = 0; i < youhua.Length; i++)
                        {
                            string[] oneyouhua = youhua[i].ToString().Split('=');
                            if (oneyouhua[0] == "url2") updataRuleSql = updataRuleSql + "m2='" + oneyouhua[1].ToString().Replace("'", "''") + "',";
                            if (oneyouhua[0] == "url3") updataRuleSql = updataRuleSql + "m3='" + oneyouhua[1].ToString().Replace("'", "''") + "',";
                            if (oneyouhua[0] == "leftOfright2") updataRuleSql = updataRuleSql + "postype2=" + Convert.ToInt32(oneyouhua[1].ToString()) + ",";
                            if (oneyouhua[0] == "leftOfright3") updataRuleSql = updataRuleSql + "postype3=" + Convert.ToInt32(oneyouhua[1].ToString()) + ",";
                            if (oneyouhua[0] == "rolegoalid2") updataRuleSql = updataRuleSql + "rolegoalid2=" + Convert.ToInt32(oneyouhua[1].ToString()) + ",";
                            if (oneyouhua[0] == "rolegoalid3") updataRuleSql = updataRuleSql + "rolegoalid3=" + Convert.ToInt32(oneyouhua[1].ToString()) + ",";
                            if (oneyouhua[0] == "rmodel2") updataRuleSql = updataRuleSql + "rolemode2=" + Convert.ToInt32(oneyouhua[1].ToString()) + ",";
                            if (oneyouhua[0] == "rmodel3") updataRuleSql = updataRuleSql + "rolemode3=" + Convert.ToInt32(oneyouhua[1].ToString()) + ",";

                        }
                    }
                    else
                    {
                        // Without extra settings, the columns for the second and third slots are
                        // set from the primary URL, position type, goal and rule model, mirroring
                        // the create branch above.
                        updataRuleSql = "rolemode2=" + rolemodel + ",rolemode3=" + rolemodel + ",m2='" + followUrl.Trim().Replace("'", "''") + "',m3='" + followUrl.Trim().Replace("'", "''") + "',postype2=" + Convert.ToInt32(posType) + ",postype3=" + Convert.ToInt32(posType) + ",rolegoalid2=" + roleGoalId + ",rolegoalid3=" + roleGoalId + ",";
                    }


                    // The fragment goes to DBkeyword.UpdateRule together with the primary values,
                    // and state is cast to RoleState.
                    flag = DBkeyword.UpdateRule(updataRuleSql, accountId, roleids.ToArray(), maxprice, minprice, followUrl.Trim(), roleGoalId, posType, (RoleState)state, false, rolemodel, maxpricemode, execcnt);
                }
            }
            return flag;
        }

        //批量更新批量调价账户内所有关键词出价上限
        [AjaxPro.AjaxMethod]
        public string ChangePriceAll(int accountid, string userNameAccount, int searchID, int pageIndex, int pageSize, int[] selectedRoleids, string sort, int sortType, string[] roleids, double newMaxPrice)
        {
            try
            {
                string order = "";
                DataSet ds = DBkeyword.GetFailForPriceTOPLineNew(1,accountid, userNameAccount, searchID, pageIndex, pageSize, order, "");
                StringBuilder sb = new StringBuilder();
                List<string> roleidList = new List<string>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                    {
                        sb.Append(dr["roleid"].ToString()).Append(",");
                        roleidList.Add(dr["roleid"].ToString());
                    }
                }
                return ChangePrice(roleidList.ToArray(), newMaxPrice);
            }
            catch (Exception)
            {
                return "操作失败！";
            }
        }

        //批量更新批量调价关键词出价上限
        [AjaxPro.AjaxMethod]
        public string ChangePrice(string[] roleids, double newMaxPrice)
        {
            // The only bound checked here is a max price above 999. The reply is a success or
            // failure message, not a boolean.
            if (newMaxPrice > 999)
            {
                return "操作失败！";
            }
            bool flag = DBkeyword.UpdateRuleMaxPrices(roleids, newMaxPrice);
            if (flag)
            {
                return "操作成功！";
            }
            else
                return "操作失败！";
        }


        //获取日志
        [AjaxPro.AjaxMethod]
        public string GetLogNew(string username, int searchID, int maxID, int accountId)
        {
            bool pushManagementSign;
            try
            {
                DataSet ds = DBkeyword.GetLast3Log(username, searchID, maxID);

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    int wall = 0;
                    int wall1 = 0;
                    sb.Append(wall).Append("$$$$").Append(wall1).Append("$$$$");
                    sb.Append(ds.Tables[0].Rows[0]["id"].ToString()).Append("$$$$").Append(ds.Tables[0].Rows.Count).Append("$$$$");
                    sb.Append("<span style='display:none'>");
                    int number = 0;

                    StringBuilder sb1 = new StringBuilder("");
                    sb1.Append(wall).Append("$$$$").Append(wall1).Append("$$$$");
                    sb1.Append(ds.Tables[0].Rows[0]["id"].ToString()).Append("$$$$").Append(ds.Tables[0].Rows.Count).Append("$$$$");
                    sb1.Append("<span style='display:none'>");
                    sb1.Append("<table width='100%' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop'>");
                    sb1.Append("<tr>");
                    sb1.Append("<th width='110'  scope='col'>日期</th>");
                    sb1.Append("<th scope='col'width='200' >关键词</th>");
                    sb1.Append("<th width='70' scope='col'>调价前价格</th>");
                    sb1.Append("<th width='70' scope='col'>调价前排位</th>");
                    sb1.Append("<th width='60' scope='col'>目标排位</th>");
                    sb1.Append("<th width='50' scope='col'>调价</th>");
                    sb1.Append("<th width='50' scope='col'>当前价格</th>");
                    sb1.Append("<th scope='col'>详情</th>");
                    sb1.Append("</tr>");


                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {

                        if (dr["keyword"].ToString() == "") continue;//如果关键词为空，则不查看
                        string goal = dr["goal"].ToString();
                        string postypexx = dr["despostype"].ToString() == "" ? "左侧" : ((TFdesPosType)Convert.ToInt32(dr["despostype"])).ToString();
                        if (dr["machinetype"].ToString() == "2")
                        {
                            postypexx = "";
                        }
                        postypexx = "";

                        string goalnew = "";
                        if (dr["despostype"].ToString() == "100" || dr["despostype"].ToString() == "101")
                        {
                            string url = dr["m2"].ToString();
                            url = url.Replace("http://", "");
                            goal = postypexx + "：" + url;
                            goalnew = SubStrBeautiful.cutStr(goal, 50, "...");
                        }
                        else
                        {
                            if (goal == "使用最低展现价格")
                            {
                                goalnew = goal;
                            }
                            else
                            {
                                // An empty goal or "0" is shown as the first-page
                                // lowest-display-price label. The lowest-display-price goal itself
                                // passes through unchanged.
                                if (goal == "0" || goal == "") goal = "首页最低展现价格";
                                if (!goal.Contains("首页")) goal = postypexx + goal;
                                goalnew = goal;
                            }
                        }
                        // The change is the current price minus the old price. For example, 1.20
                        // and 1.00 give "<span class="red">+0.20</span>", 0.85 and 1.00 give a
                        // green "-0.15", and equal prices give an empty string.
                        double addprice = Convert.ToDouble(dr["price"].ToString()) - Convert.ToDouble(dr["oldprc"].ToString());
                        string tempclass = "style=\"color:Green\">" + addprice.ToString("f2");
                        double prcnow = Convert.ToDouble(dr["price"].ToString());
                        if (addprice > 0)
                        {
                            tempclass = "class=\"red\">+" + addprice.ToString("f2");
                        }
                        if (addprice != 0)
                        {
                            tempclass = "<span " + tempclass + "</span>";
                        }
                        else
                        {
                            tempclass = "";
                        }

                        bool isok = true;
                        string reason = dr["reasonnew"].ToString();
                        // States 999 and 0 count as adjusted rows and keep the price-change
                        // markup. Every other state is shown as "未调价" with its reason, and the
                        // change markup is cleared.
                        if (dr["state"].ToString() == (999).ToString() || dr["state"].ToString() == (0).ToString())
                        {
                            isok = false;
                        }
                        else
                        {
                            tempclass = "";
                        }


                        string jjgoal = "目标排位";
                        // The column label switches to the adjustment-target wording when the goal
                        // text mentions 平均CPC.
                        if (goal.Contains("平均CPC"))
                            jjgoal = "调价目标";
                        
                        string postype = dr["postype"].ToString() == "" ? "" : ((TFCurPosType)Convert.ToInt32(dr["postype"])).ToString();
                        if (dr["machinetype"].ToString() == "2")
                        {
                            postype = "";
                        }
                        postype = "";
                        string pos = "";
                        if (dr["pos"].ToString() == "-1")
                        {
                            pos = "网络不稳，稍后再试";
                        }
                        else if (dr["pos"].ToString() == "9999")
                        {
                            pos = "首页未发现";
                        }
                        else
                        {
                            pos += dr["pos"].ToString();
                        }

                        DateTime nowDate = Convert.ToDateTime(dr["sdate"]);
                        string path = dr["m1"].ToString();
                        string spanBeg = "";
                        string spanEnd = "";
                        // The snapshot link is offered only when m1 names a file and the log time
                        // is under three hours old. For example, a row at 10:00 links until 13:00,
                        // after which the position shows as plain red text.
                        if (string.IsNullOrEmpty(path) || nowDate.AddHours(3) < DateTime.Now)
                        {
                            path = "";
                            spanBeg = "<span class=\"red\">";
                            spanEnd = "</span>";
                        }
                        else
                        {
                            // getpath receives the log time split into year, month, day, hour,
                            // minute and second, plus a path under "../kz/".
                            spanBeg = "<a onclick=\"getpath(" + nowDate.Year + "," + nowDate.Month + "," + nowDate.Day + "," + nowDate.Hour + "," + nowDate.Minute + "," + nowDate.Second + ",'../kz/" + path + "');return false;\" href='#'><span class=\"blue\">";
                            spanEnd = "</span></a>";
                        }
                        // Even rows get the bgf8 class here but pass 1 to changecolor, the reverse
                        // of the keyword table above, so the client's colour restore follows each
                        // table's own pairing.
                        bool odd = (number % 2 == 0);
                        sb1.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (odd ? 1 : 0) + ")' name='showdiv_msg' id='div_lineone_" + number + "' class='" + (odd ? "bgf8" : "") + "' >");
                        // Each row shows the full timestamp, and the keyword is cut to 34
                        // characters with the full text kept in the title.
                        sb1.Append("<td class='orange'  width='110' > " + Convert.ToDateTime(dr["sdate"]).ToString("yyyy-MM-dd HH:mm:ss") + " </td>");
                        sb1.Append("<td width='200' title='" + dr["keyword"].ToString() + "' >").Append(SubStrBeautiful.cutStr(dr["keyword"].ToString(), 34, "...")).Append("</td>");
                        sb1.Append("<td width='70'><span class='orange'>" + dr["oldprc"].ToString() + "</span></td>");
                        sb1.Append("<td width='70'><span class='blue'>" + spanBeg + postype + pos + spanEnd + "</span></td>");
                        sb1.Append("<td width='60' title='" + goal + "' ><span class='orange'>" + SubStrBeautiful.cutStr(goal, 8, "..") + "</span></td>");
                        string cntent1 =  "调价前价格 <span class=\"red\">" + dr["oldprc"].ToString() + "</span>，"
                      + "调价前排位 " + spanBeg + postype + pos + spanEnd + "，"
                      + "" + jjgoal + " <span class=\"red\" title='" + goalnew + "'>" + goal + "</span>" + tempclass;

                        string cont = cntent1;
                        if (dr["state"].ToString() == (0).ToString())
                        {
                            cont = cont + "，<span title='" + reason + "'>" + SubStrBeautiful.cutStr(reason, 26, "...") + "</span>";

                        }
                        if (isok)
                        {
                            sb1.Append("<td width='50'>未调价</td>");
                           
                            cont = cont + "，未调价，<span title='" + reason + "'>" + SubStrBeautiful.cutStr(reason, 20, "...") + "</span>";
                            // Single quotes are stripped from the reason only on this branch,
                            // before it fills the title attributes of the detail cell below.
                            reason = reason.Replace("'", "");
                        }
                        else
                        {
                            sb1.Append("<td width='50' >" + tempclass + " </td>");
                        }



                        // The current price uses default number formatting, so 1.5 shows as "1.5",
                        // not the two-decimal form used in the keyword table.
                        sb1.Append("<td width='50' title='" + prcnow + "'>" + prcnow + "</td>");

                        sb1.Append("<td title='" + reason + "' >").Append(SubStrBeautiful.cutStr(reason, 28, "...")).Append("</td>");

                        sb1.Append("</tr>");

                        //span记录缓存
                        sb.Append("<div titleme='" + reason + "' name='showdiv_msg' id='div_lineone_" + number + "' style='line-hight: 20px;clear:both;margin-left:20px'><div class=\"red\" style=\"float:left;width:250px\">" + Convert.ToDateTime(dr["sdate"]).ToString("M月d日 H:m:s") + "\n" + dr["keyword"].ToString() + "</div>").Append(cont);
                        sb.Append("</div>");
                        number++;
                    }
                    // Only the first (latest) row's state decides the trailing flag. States 101
                    // and 102 trigger a budget check, which appends "2" and the names of matching
                    // rows as <li> items, or "1" if there are none. Any other state appends "0".
                    sb1.Append("</span>$$$$");
                    if (ds.Tables[0].Rows[0]["state"].ToString() == (101).ToString() || ds.Tables[0].Rows[0]["state"].ToString() == (102).ToString())
                    {
                        DataSet dsFailForBudget = DBkeyword.GetFailForBudget(accountId, username, searchID,out pushManagementSign);
                        if (dsFailForBudget.Tables[0].Rows.Count > 0)
                        {
                            sb1.Append(2).Append("$$$$");
                            foreach (DataRow dr in dsFailForBudget.Tables[0].Rows)
                            {
                                sb1.Append("<li>" + dr["aname"].ToString() + "</li>");
                            }
                        }
                        else
                        {
                            sb1.Append(1);
                        }
                    }
                    else
                    {
                        sb1.Append(0);
                    }

                    return   sb1.ToString();
                }
                else
                {
                    return "";
                }
                
                
            }
            catch(Exception ex)
            {
                // The exception is logged and then falls through to an empty reply, which the
                // client cannot tell apart from having no log rows.
                DB.Common.LogInfo.WLlog(ex.ToString());
            }
            return "";
          
        }

    }
}
