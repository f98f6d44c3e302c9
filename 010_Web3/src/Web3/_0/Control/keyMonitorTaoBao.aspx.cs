/*
 * Serves a price-change history page for keyword bidding rules: a full form post exports the
 * history as an HTML table sent as an Excel download, and any other request registers the page's
 * AjaxPro methods for the browser to call. The query methods pass user filters to
 * DBkeyword.GetPriceChangeHistory and render each returned row into table markup. The on-screen
 * table's edit, delete and trend buttons hand row ids to client script, which comes back through
 * UpdateRule, delRule and getLineChart. UpdateRuleOne handles batch changes: it creates rules for
 * keywords without one and updates or stops rules that exist. AddGoal and ValKeyWd validate input
 * and return delimited status strings that the client splits on "$$$" or commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using DB;
using DB.BU;
using DB.Lib;
using System.Text;
using Web3._0.Code;
using DB.Common;
using System.Data.SqlClient;




namespace Web3._0.Control
{
    public partial class keyMonitorTaoBao : System.Web.UI.Page
    {

        /// <summary>
        /// Picks one of two modes per request: export when all six required form fields are
        /// present, otherwise AjaxPro registration for the interactive page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // out_key, out_execcnt, out_level, out_groups and out_plans are not in this check, so
            // the export still runs when they are missing.
            if (!string.IsNullOrEmpty(Request.Form["out_un"]) &&
                !string.IsNullOrEmpty(Request.Form["out_se"]) &&
                !string.IsNullOrEmpty(Request.Form["out_y"]) &&
                !string.IsNullOrEmpty(Request.Form["out_m"]) &&
                !string.IsNullOrEmpty(Request.Form["out_time"]) &&
                !string.IsNullOrEmpty(Request.Form["out_tfstate"]))
            {
                // A missing keyword becomes an empty string, so the query gets an empty filter
                // rather than null.
                string keyWord = Request.Form["out_key"]==null?"":Request.Form["out_key"];
                int priceStatus = Convert.ToInt32(Request.Form["out_tfstate"]);
                
                // Convert.ToInt32 returns 0 for a null string, so an absent out_execcnt or
                // out_level becomes 0 instead of throwing. Non-numeric text still throws a
                // FormatException.
                int execCnt = Convert.ToInt32(Request.Form["out_execcnt"]);
                int rolelevel = Convert.ToInt32(Request.Form["out_level"]);
                string strReturn =  GetDataOut(Request.Form["out_un"], keyWord, priceStatus, Request.Form["out_time"],
                    Convert.ToInt32(Request.Form["out_se"]),
                                           Convert.ToInt32(Request.Form["out_y"]),
                                           Convert.ToInt32(Request.Form["out_m"]),
                                           execCnt, rolelevel, Request.Form["out_groups"], Request.Form["out_plans"]);

                // Clears anything already buffered so that only the export body or the no-data
                // message reaches the client.
                Response.Clear();
                if (strReturn != "")
                {
                    // The META tag declares UTF-8 in the body itself, so the spreadsheet program
                    // reads the Chinese headers correctly when it opens the HTML as a workbook.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentType = "application/vnd.xls";
                    Response.Charset = "utf-8";
                    Response.Write(strReturn);
                }
                else
                {
                    // GetDataOut returns an empty string only when the query has no rows, so this
                    // shows the "no data to export" text in place of a file.
                    Response.Write("没有数据可以导出!");
                }
                // Response.End stops the page lifecycle, so no page markup is appended after the
                // exported table.
                Response.End();
                
            }
            else
        
            AjaxPro.Utility.RegisterTypeForAjax(typeof(keyMonitorTaoBao));
        }


        /// <summary>
        /// Builds a plain nine-column HTML table of every matching history row for the Excel
        /// export. It returns an empty string when the query finds nothing, and Page_Load relies on
        /// that to choose the no-data message.
        /// </summary>
        public string GetDataOut(string accountUsername, string keyword, int tfstate, string dateStr, int searchId, 
            int year, int month, int execcnt, int level, string groups, string plans)
        {

            // dateStr must carry at least five "$"-separated integers. For example, "5$8$6$18$1"
            // gives day1=5, hour1=8, day2=6, hour2=18 and queryType=1. A shorter string throws
            // IndexOutOfRangeException, and a non-numeric part throws FormatException.
            string[] arrDate = dateStr.Split("$".ToCharArray());
            int day1 = Convert.ToInt32(arrDate[0]);
            int hour1 = Convert.ToInt32(arrDate[1]);
            int day2 = Convert.ToInt32(arrDate[2]);
            int hour2 = Convert.ToInt32(arrDate[3]);
            int queryType = Convert.ToInt32(arrDate[4]);

            // Asks for page 1 with a page size of 1000000, so the whole result comes back in one
            // page for export. The "0" argument fills the hide-history slot that GetDataTable
            // takes from the client.
            DataSet ds = DB.BU.DBkeyword.GetPriceChangeHistory
             (accountUsername, keyword, tfstate, searchId, 0,
             1, 1000000, year, month, false,
             day1, hour1, day2, hour2, queryType,
             execcnt, level, "0", groups,plans);

            // Treats a null DataSet, a DataSet with no tables and an empty first table the same
            // way.
            if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
            {
                return "";
            }

            StringBuilder strb = new StringBuilder();
            
            // The nine header cells match, in order, the nine cells appended for each row below:
            // time, strategy, keyword, regions, old price, rank before the change, goal, new price
            // and reason.
            strb.Append("<table><tr><td>时间</td><td>竞价策略</td><td>关键词</td><td>采样地域</td><td>原始价格</td><td>调价前排位</td><td>调价策略</td><td>新价格</td><td>调价状态</td></tr>");
            int columCount = ds.Tables[0].Columns.Count;
            string[] splitSpaceStr = { "-" };
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                long goalId = 0;
                // A non-numeric or empty rolegoalid leaves goalId at 0, and that selects the
                // default goal label further down.
                long.TryParse(dr["rolegoalid"].ToString(), out goalId);
                strb.Append("<tr>");
                
                strb.Append("<td>").Append(dr["sdate"]).Append("</td>");
                strb.Append("<td>");
                // The strategy cell joins two characters. rolelevel "0" gives 普 and anything else
                // gives 高; execcnt "0" gives 循 and anything else gives 单. For example, rolelevel 0
                // with execcnt 1 shows "普单".
                if (dr["rolelevel"].ToString() == "0")
                    strb.Append("普");
                else
                    strb.Append("高");
                if (dr["execcnt"].ToString() == "0")
                    strb.Append("循");
                else
                    strb.Append("单");
                strb.Append("</td>");
                

                strb.Append("<td>").Append(dr["keyword"]).Append("</td>");


                // areaid is a "-"-separated list of numbers. Each part that parses is cast to the
                // downRegion enum and its name is added, and n places commas only between names
                // that were added. For example, "3-x-7" skips "x" and yields the names for 3 and 7
                // separated by one comma.
                string listRegion1 = "";
                if (dr["areaid"].ToString() != "")
                {
                    string[] arrDownRegion = dr["areaid"].ToString().Split(splitSpaceStr, StringSplitOptions.RemoveEmptyEntries);
                    if (arrDownRegion != null && arrDownRegion.Length > 0)
                    {
                        int n = 0;
                        for (int j = 0; j < arrDownRegion.Length; j++)
                        {
                            int i;
                            if (Int32.TryParse(arrDownRegion[j], out i))
                            {
                                if (n > 0)
                                {
                                    listRegion1 += ",";
                                }
                                listRegion1 += ((DB.Lib.downRegion)i).ToString();
                                n++;
                            }
                        }
                    }
                }
                strb.Append("<td>").Append(listRegion1).Append("</td>");


                strb.Append("<td>").Append(dr["oldprc"]).Append("</td>");

                string backPos = "";
                // pos -1 shows a "network unstable, try later" message, 9999 shows "no rank", and
                // any other value is copied as it stands.
                if (dr["pos"].ToString() == "-1")
                {
                    backPos = ("网络不稳，稍后再试");
                }
                else if (dr["pos"].ToString() == "9999")
                {
                    backPos = ("没有排位");
                }
                else
                {
                    backPos += dr["pos"].ToString();
                }
                strb.Append("<td>").Append(backPos).Append("</td>");


                // Rows without a positive goal id keep the default "sync data or run bidding"
                // label.
                string shownameStr = "同步数据或执行竞价";
                string showname = "同步数据或执行竞价";
                if (goalId > 0)
                {
                    string strShow = "";
                    if (dr["despostype"].ToString() == "100" || dr["despostype"].ToString() == "101")
                    {
                        string linkUrl = dr["m2"].ToString();
                        linkUrl = linkUrl.Replace("http://", "");
                        showname = strShow + "：" + linkUrl;
                        shownameStr = SubStrBeautiful.cutStr(showname, 15, "..."); ;
                    }
                    else
                    {
                        showname = (goalId == (int)TFgoal.minimumPrice ? "" : strShow) + Code.share.GetGoalNameByid(goalId);
                        shownameStr = showname;
                    }
                }
                strb.Append("<td title='" + showname + "'>").Append(shownameStr).Append("</td>");

                strb.Append("<td>").Append(dr["price"]).Append("</td>");


                // The reason text is written unchanged into both the title attribute and the cell
                // body.
                string strReason = dr["reason"].ToString();

                strb.Append("<td title='" + strReason + "'>").Append(strReason).Append("</td>");


                strb.Append("</tr>");

            }
            strb.Append("</table>");
            return strb.ToString();


        }
        #region 删除价格变化历史
        /// <summary>
        /// 删除价格变化历史
        /// </summary>
        /// <param name="accountUsername">会员</param>
        /// <param name="searchId">搜索引擎id</param>
        /// <param name="year">要删除记录到哪一年以前</param>
        /// <param name="month">要删除记录到哪一月以前</param>
        /// <returns>成功1，失败0</returns>
        [AjaxPro.AjaxMethod]
        public int delData(string accountUsername, int searchId,
               int year, int month)
        {
            // Converts the boolean result of DBkeyword.delHistory into the 1 or 0 that the client
            // script expects.
            return DBkeyword.delHistory(accountUsername, searchId, year, month) ? 1 : 0;
        }
        #endregion

        /// <summary>
        /// 价格变化历史查询
        /// </summary>
        /// <param name="accountUsername">帐户用户名</param>
        /// <param name="keyword">关键词</param>
        /// <param name="tfstate">调价状态条件</param>
        /// <param name="dateStr">查询日期字符串集合</param>
        /// <param name="searchId">搜索引擎id</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示条数</param>
        /// <param name="year">开始年份</param>
        /// <param name="month">开始月</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetDataTable(string accountUsername, string keyword,
            string dateStr,
                                   int tfstate, int searchId, int pageIndex, int pageSize,
                                   int year, int month, int execcnt, int level,
             string hideHistroy, string groups, string plans)
        {


            // Returns one page of history rows as on-screen table rows plus the total, in the form
            // "rows$$$count". dateStr needs at least 13 "$"-separated integers; a shorter string
            // or a non-numeric part throws before any query runs. Fields 2 and 3 give the start
            // day and hour, fields 6 to 9 give the end year, month, day and hour, and field 12
            // gives the query type.
            string[] arrDate = dateStr.Split("$".ToCharArray());
            int wYear = Convert.ToInt32(arrDate[0]);
            int wMonth = Convert.ToInt32(arrDate[1]);
            int day1 = Convert.ToInt32(arrDate[2]);
            int hour1 = Convert.ToInt32(arrDate[3]);
            int wMinter = Convert.ToInt32(arrDate[4]);
            int minPrice = Convert.ToInt32(arrDate[5]);
            int year2 = Convert.ToInt32(arrDate[6]);
            int month2 = Convert.ToInt32(arrDate[7]);
            int day2 = Convert.ToInt32(arrDate[8]);
            int hour2 = Convert.ToInt32(arrDate[9]);
            int maxRank2 = Convert.ToInt32(arrDate[10]);
            int minNew = Convert.ToInt32(arrDate[11]);
            int queryType = Convert.ToInt32(arrDate[12]);


            // The year and month parameters give the start month and year2/month2 the end month,
            // and hideHistroy is passed straight through from the client.
            DataSet ds = DB.BU.DBkeyword.GetPriceChangeHistory
              (accountUsername, keyword, tfstate, searchId, 0,
              pageIndex, pageSize, year, month, false,
              day1, hour1, day2, hour2, queryType,
              execcnt, level, hideHistroy, groups, plans, year2, month2);

            if (ds == null || ds.Tables.Count < 1
                || ds.Tables[0].Rows.Count < 1)
            {
                // "$$$0" keeps the same shape as a normal result: empty markup and a count of
                // zero, so the client's split on "$$$" still gives two parts.
                return "$$$0";
            }
            else
            {
                StringBuilder strb = new StringBuilder();
                
                int trid = 0;
                // The total comes from the first cell of the second result table. It is reduced
                // below for each row without a goal, so the pager counts only rows that can be
                // shown.
                int RecordCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                string[] splitSpaceStr = { "-" };
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    long goalId = 0;
                    long.TryParse(dr["rolegoalid"].ToString(), out goalId);

                    // Rows without a positive goal id are dropped and taken off the total. For
                    // example, a total of 20 with 3 such rows on this page reports 17.
                    if (goalId <= 0)
                    {
                        RecordCount--;
                        continue;
                    }
                    string rowKeyword = dr["keyword"].ToString();
                    // Rows with an empty keyword are also dropped, but unlike goal-less rows they
                    // are not taken off the total.
                    if (string.IsNullOrEmpty(rowKeyword))
                    {
                        continue;
                    }


                    /**
                     * AccountID单条数据的计算公式为：planid | unitid | keyid的值
                     */
                    string AccountID = (dr["planid"]) + "|" + dr["unitid"] + "|" + dr["keyid"];

                    // isLastData is "0" for a row that is not the latest. A latest row (islast
                    // "1") gets "1" when both firstpos and firstpostype are non-zero, and "2"
                    // otherwise.
                    string isLastData = "0";
                    if (dr["islast"].ToString() == "1")
                    {
                        if (dr["firstpos"].ToString() != "0" && dr["firstpostype"].ToString() != "0")
                        {
                            isLastData = "1";
                        }
                        else
                        {
                            isLastData = "2";
                        }
                    }

                    // trid counts only the rows actually rendered, so even rows get the bgf8
                    // stripe and the mouse-out handler receives the matching "0" or "1" to restore
                    // the right background.
                    strb.Append("<tr onmouseover='changecolor(this,1); ' onmouseout='changecolor(this,2," + (trid % 2 == 0 ? "0" : "1") + "); ' ")
                        .Append(trid % 2 == 0 ? " class='bgf8'" : "").Append(">");



                    string firstPriceValue = dr["firstprice"].ToString();
                    string nowPriceValue = dr["price"].ToString();
                    if (string.IsNullOrEmpty(firstPriceValue))
                    {
                        firstPriceValue = "0";
                    }
                    if (string.IsNullOrEmpty(nowPriceValue))
                    {
                        nowPriceValue = "0";
                    }


                    // The checkbox carries the row's ids, rank texts and two-decimal prices as
                    // attributes, so client script can act on the selected keywords without
                    // another server call. The rank attributes use the same -1 and 9999 message
                    // mapping as getShowPosition.
                    string cb = "<td><input " +
                        "name='cbKeywords' " +
                        "id='chkbox" + "' type='checkbox' value='on' " +
                                   "rolegoalid='" + dr["rolegoalid"] + "' " +
                                   "roleid='" + dr["roleid"] + "' " +
                                   "keyid='" + dr["keyid"] + "' " +
                                   "planid='" + dr["planid"] + "' " +
                                   "groupid='" + dr["unitid"] + "' " +
                                   " isLastData='" + isLastData + "' " +
                                   " firstpos='" + getShowPosition(dr["firstpostype"].ToString(), dr["firstpos"].ToString()) + "' " +
                                   "nowpos='" + getShowPosition(dr["postype"].ToString(), dr["pos"].ToString()) + "' " +
                                   "firstprice='" + Convert.ToDouble(firstPriceValue).ToString("f2") + "' " +
                                  "nowprice='" + Convert.ToDouble(nowPriceValue).ToString("f2") + "'" +
                                   "/></td>";


                    
                    strb.Append(cb);
                    // The time shows only day and unpadded time with the Chinese day sign; for
                    // example, day 5 at 9:07:03 shows as "5日9:7:3". The hidden input stores the
                    // plan, unit and keyword ids joined by "|", together with the rule id, for the
                    // row's hover layer.
                    DateTime sDate = Convert.ToDateTime(dr["sdate"]);
                    strb.Append("<td onmouseover='OpenLayerLastData(this);' onmouseout='CloseLayerLastData();'>")
                        .Append(sDate.ToString("d日H:m:s"))
                        .Append("<input type='hidden' id='hid_plan_" + dr["id"] + "' value='" + AccountID + "' ruleid='" + dr["roleid"].ToString()
                                + "'/></td>");

                    strb.Append("<td>");
                    if (dr["rolelevel"].ToString() == "0")
                        strb.Append("<div id=\"new_ww_bluek\">普</div>");
                    else
                        strb.Append("<div id=\"new_ww_bluek\">高</div>");
                    if (dr["execcnt"].ToString() == "0")
                        strb.Append("<div id=\"new_ww_fenk\">循</div>");
                    else
                        strb.Append("<div id=\"new_ww_fenk\">单</div>");
                    strb.Append("</td>");
                    // The keyword is HTML-encoded and cut to 14 characters for display, and the
                    // full encoded keyword is kept in the title. The cell spans two columns.
                    strb.Append("<td title='" + HttpUtility.HtmlEncode(rowKeyword) + "' colspan=2 >").Append(HttpUtility.HtmlEncode(SubStrBeautiful.cutStr(rowKeyword, 14, "..."))).Append("</td>");



                    string listRegion = "";
                    if (dr["areaid"].ToString() != "")
                    {
                        string[] arrDownRegion = dr["areaid"].ToString().Split(splitSpaceStr, StringSplitOptions.RemoveEmptyEntries);
                        if (arrDownRegion != null && arrDownRegion.Length > 0)
                        {
                            int n = 0;
                            for (int j = 0; j < arrDownRegion.Length; j++)
                            {
                                int i;
                                if (Int32.TryParse(arrDownRegion[j], out i))
                                {
                                    if (n > 0)
                                    {
                                        listRegion += ",";
                                    }
                                    listRegion += ((DB.Lib.downRegion)i).ToString();
                                    n++;
                                }
                            }
                        }
                    }
                    // The region list is cut to 4 characters with "..." for the cell, and the full
                    // comma list goes in the title.
                    string listRegion1 = SubStrBeautiful.cutStr(listRegion, 4, "...");
                    strb.Append("<td class='alignC' title='" + listRegion + "'>").Append(listRegion1).Append("</td>");

                    if (goalId > 0)
                    {

                        strb.Append("<td class='alignC'>￥")
                            .Append(dr["oldprc"]).Append("</td>");

                        // The same -1 and 9999 rank mapping is used as in the export and in
                        // getShowPosition.
                        string backPos = "";
                        if (dr["pos"].ToString() == "-1")
                        {
                            backPos = ("网络不稳，稍后再试");
                        }
                        else if (dr["pos"].ToString() == "9999")
                        {
                            backPos = ("没有排位");
                        }
                        else
                        {
                            backPos += dr["pos"].ToString();
                        }

                        string originUrl = dr["m1"].ToString();
                        string preOriginUrl = "";
                        string sufOriginUrl = "";
                        // The rank becomes a link only when m1 is non-empty and the sample is less
                        // than an hour old. The link calls getpath with the sample's date and time
                        // parts and "../kz/" plus m1. Older or link-less rows show plain rank
                        // text.
                        if (string.IsNullOrEmpty(originUrl) || sDate.AddHours(1) < DateTime.Now)
                        {
                            originUrl = "";
                            preOriginUrl = "";
                            sufOriginUrl = "";
                        }
                        else
                        {
                            preOriginUrl = "<a onclick=\"getpath("
                                + sDate.Year + ","
                                + sDate.Month + ","
                                + sDate.Day + ","
                                + sDate.Hour + ","
                                + sDate.Minute + ","
                                + sDate.Second
                                + ",'../kz/" + originUrl + "')"
                                + ";return false;\" href='#'>"
                                + "<span class='blue'>";
                            originUrl = preOriginUrl;
                            sufOriginUrl = "</span></a>";
                        }

                        strb.Append("<td class='alignC'>")
                            .Append(originUrl)
                            .Append(backPos).Append(sufOriginUrl)
                            .Append("</td>");
                    }
                    else
                    {
                        strb.Append("<td class='alignC' colspan='4'></td>");
                    }


                    // The label starts as the row's goal column. Only the "lowest first-page
                    // display price" goal is left exactly as it is, and despostype 100 or 101
                    // switches to the trimmed m2 link text, cut to 15 characters.
                    string shownameStr = "同步数据或执行竞价";
                    string showname = "同步数据或执行竞价";
                    if (goalId > 0)
                    {
                        string strShow = "";
                        showname = dr["goal"].ToString();
                        if (dr["despostype"].ToString() == "100" || dr["despostype"].ToString() == "101")
                        {
                            string linkUrl = dr["m2"].ToString();
                            linkUrl = linkUrl.Replace("http://", "");
                            showname = strShow + "：" + linkUrl;
                            shownameStr = SubStrBeautiful.cutStr(showname, 15, "...");
                        }
                        else
                        {
                            if (showname == "首页最低展现价格")
                            {
                                shownameStr =  showname;
                            }
                            else
                            {
                                showname = strShow + showname;
                                shownameStr = showname;
                            }
                        }
                    }
                    strb.Append("<td class='alignC' title='" + showname + "'>").Append(shownameStr).Append("</td>");

                    if (goalId > 0)
                    {
                        // The change is the new price minus the old one, shown to two decimals
                        // only when the row's state equals the unchanged or strategystop enum
                        // value. For example, 1.50 − 1.20 shows "+0.30" in red and 1.20 − 1.50
                        // shows "-0.30" in green. A zero change or any other state shows "--".
                        double t = Convert.ToDouble(dr["price"]) - Convert.ToDouble(dr["oldprc"]);

                        string price_t = "--";
                        string priceStyle = "";
                        string upStatus = ((int)PriceRulePriceStatus.unchanged).ToString();
                        string startMultiStatus = ((int)PriceRulePriceStatus.strategystop).ToString();
                        if (t != 0 && (dr["state"].ToString() == upStatus || dr["state"].ToString() == startMultiStatus))
                        {
                            price_t = t.ToString("f2");
                            priceStyle = " style='color:Green'";
                            if (t > 0)
                            {
                                priceStyle = " style='color:Red'";
                                price_t = "+" + price_t;
                            }
                        }
                        strb.Append("<td class='alignR' " + priceStyle + ">").Append(price_t).Append("</td>");
                    }
                    else
                    {
                        strb.Append("<td></td>");
                    }
                    string strState = dr["rolestate"].ToString();
                    bool isDelBtn = false;
                    // The edit and delete buttons appear only when rolestate is "0" or "1".
                    if (goalId > 0)
                    {
                        if (strState == "0" || strState == "1")
                        {
                            isDelBtn = true;
                        }
                    }

                    string strReason = "";
                    string strTitle = "";
                    {
                        strReason = dr["reason"].ToString();

                        strTitle = SubStrBeautiful.cutStr(strReason, 8, "...");
                    }

                    strb.Append("<td style='padding-left:15px' title='" + HttpUtility.HtmlEncode(strReason) + "'>").Append(HttpUtility.HtmlEncode(strTitle)).Append("</td>");

                    if (isDelBtn)
                    {
                        // The rule is reloaded by roleid so that the edit button opens with its
                        // current three goal ids, price limits, three modes and execcnt. Each
                        // group is joined with "$" to match the arguments OpenLayer expects. An
                        // empty result gives an empty cell.
                        DataTable dt = DBkeyword.Get_t_tf_role_ArraList(Convert.ToInt64(dr["roleid"])).Tables[0];
                        try
                        {
                            if (dt.Rows.Count > 0)
                            {
                                strb.Append("<td class='alignC'>" +
                                    "<a href='javascript:void(0)' title='修改竞价策略和出价上限' onclick=\"OpenLayer('update',"
                                    + dr["id"] + "," + dr["roleid"] + ", '"
                                    + dt.Rows[0]["rolegoalid"] + "$"
                                    + dt.Rows[0]["rolegoalid2"] + "$"
                                    + dt.Rows[0]["rolegoalid3"] + "',2,'"
                                    + dt.Rows[0]["maxprice"] + "$"
                                    + dt.Rows[0]["minprice"] + "','"
                                    + dt.Rows[0]["rolemode"] + "$"
                                    + dt.Rows[0]["rolemode2"] + "$"
                                    + dt.Rows[0]["rolemode3"] + "','"
                                    + dt.Rows[0]["execcnt"]

                                    + "')\" id=\"btnEditRule_" + dr["id"] + "\">"
                                    + "  <img src='../images/edit_P.gif' /></a> ");


                                // The hidden hidiscpc input is 1 when the goal label contains
                                // "降低平均", and the hidden hidname input holds the keyword. The
                                // delete layer reads both by the row id.
                                strb.Append("<a href='javascript:void(0)' title='删除竞价策略' "
                                    + "onclick=\"OpenLayer('del',"
                                    + dr["id"] + "," + dr["roleid"]
                                    + ")\" id=\"btnDelRule_" + dr["id"] + "\">"
                                    + "<img src='../images/edit_D.gif' /></a>"
                                    + "<input type='hidden' id='hidname_" + dr["id"] + "' value='" + dr["keyword"] + "'/>"
                                    + "<input type='hidden' id='hidiscpc_" + dr["id"] + "' value='" + (showname.Contains("降低平均") ? 1 : 0) + "'/>"
                                    + "</td>");

                            }
                            else
                                strb.Append("<td class='alignC'></td>");
                        }
                        catch (Exception ex1)
                        {
                        }
                    }
                    else
                    {
                        strb.Append("<td class='alignC'></td>");
                    }

                    // The trend button passes the row id and rule id to OpenLayer('info'), which
                    // leads to getLineChart.
                    if (goalId > 0)
                    {
                        strb.Append("<td class='alignC'> <a href='javascript:void(0)' title='查看价格变化趋势' onclick=\"OpenLayer('info',"
                            + dr["id"] + "," + dr["roleid"] + ")\" id=\"btnInfo_" + dr["id"] + "\"> <img src='../images/icon-qushi.png' /></a> </td>");
                    }
                    else
                    {
                        strb.Append("<td class='alignC'></td>");
                    }

                    strb.Append("</tr>");
                    trid++;
                }
                // The total is appended after "$$$"; it is the stored count minus the goal-less
                // rows counted above.
                return strb.ToString() + "$$$" + RecordCount;

            }

        }



        /// <summary>
        /// 修改策略
        /// </summary>
        /// <param name="accountid">账户</param>
        /// <param name="ruleid">策略id</param>
        /// <param name="maxprice">上限</param>
        /// <param name="minprice">下限</param>
        /// <param name="goal">效果</param>
        /// <param name="despostype">目标状态</param>
        /// <param name="isstatri">是1,否0</param>
        /// <param name="followUrl"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string UpdateRule(int accountid, long ruleid,
            double maxprice, double minprice, long goal,
            TFdesPosType despostype, int isstarti, string followUrl, int rolemodel, int maxpricemode, int execcnt)
        {

            // Limits above 999, or a minimum above the maximum, are refused before any database
            // call.
            if (maxprice > 999 || minprice > maxprice)
            {
                return "failed";
            }

            // The lastN1 and lastN2 position types need a follow URL. An empty one returns
            // "failed".
            if (despostype == TFdesPosType.lastN1 || despostype == TFdesPosType.lastN2)
            {
                if (followUrl.Length > 0)
                {
                }
                else
                    return "failed";
            }
            long[] ruleids = new long[] { ruleid };

            // isstarti 1 saves the rule as enabled; any other value saves it as committed.
            RoleState roleState = RoleState.committed;
            if (isstarti == 1)
            {
                roleState = RoleState.enabled;
            }
            string result = DB.BU.DBkeyword.UpdateRule("", accountid, ruleids, maxprice, minprice,
            followUrl.Trim(), goal, despostype, roleState, false, rolemodel, maxpricemode, execcnt) ? "success" : "failed";

            return result;
        }

        /// <summary>
        /// 删除策略
        /// </summary>
        /// <param name="roleid"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string delRule(int accountid, long roleid)
        {
            // Converts the boolean result of DBkeyword.DELrule into the "success" or "failed"
            // strings the client checks.
            string result = DB.BU.DBkeyword.DELrule(accountid, roleid, false) ? "success" : "failed";
            return result;
        }
        #region 生成趋势图
        /// <summary>
        /// 生成趋势图
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="planid">计划id</param>
        /// <param name="unitid">单元id</param>
        /// <param name="keyid">关键词id</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string getLineChart(int year, int month, long planid, long unitid, long keyid)
        {

            // Returns chart XML for one keyword's price history in the given month: a styled graph
            // element with a caption naming the month, and one set element per row.
            DataSet ds = DBkeyword.GetPriceChangeLine(year, month, planid, unitid, keyid);

            StringBuilder strb = new StringBuilder();


            string fromColor = "0e90ce";//div line 线条颜色
            // set chart name , x position. and y positon.
            strb.Append("<graph caption='价格变化趋势(" + month + "月)' PYAxisName='' SYAxisName='' showvalues='0' " +
                "anchorSides='10' anchorRadius='3' anchorBorderColor='009900' baseFontSize='12' " +
                "animation='1' showColumnShadow='0' showShadow='0' canvasBorderThickness='1' " +
                "formatNumber='0' formatNumberScale='2' " +

                "chartTopMargin='30'  " +

                "divLineColor='" + fromColor + "' divLineAlpha='30' alternateHGridAlpha='5' " +

                "canvasBgColor='a6bfdd' bgColor='a6bfdd' " +
                "decimalPrecision='2' " +
                "divLineDecimalPrecision='2' " +
                "limitsDecimalPrecision='2' " +
                "chartTopMargin='0' " +
                "chartBottomMargin='0' " +
                "showAnchors='0'" +
                ">");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each point has an empty name, the row's price as its value and sdate as the
                // hover text, so points follow the row order of the query result.
                strb.Append("<set name=\"\" value=\"" + dr["price"] + "\" hoverText='" + dr["sdate"] + "'/> ");
            }

            strb.Append("</graph>");
            return strb.ToString();
        }
        #endregion
        #region 批量改成功返回true，失败返回false
        /// <summary>
        /// Batch-applies one rule setting to many keywords. strAdd lists keywords as
        /// "planid,unitid,keyid" entries ended by "||", and strUpdate lists rule ids separated by
        /// commas. The returned flag is the result of the last operation that ran, so when both
        /// lists are processed the update result replaces the create result, and it is false when
        /// neither runs.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public bool UpdateRuleOne(string txtStr, int allfalg, string keyidCheck, int accountId, string strAdd, string strUpdate,double maxprice,
            double minprice, int roleGoalId, int roleGoalId2, int roleGoalId3, TFdesPosType posType, int state, int rolemodel,
            int rolemodel2,int rolemodel3, int maxpricemode, int execcnt)
        {


            // With allfalg 1, both lists sent by the client are replaced by lists rebuilt from the
            // rows that DBkeyword.Get_htdtableid returns for keyidCheck.
            if (allfalg == 1)
            {
                DataSet dshtd =   DBkeyword.Get_htdtableid(keyidCheck.ToString());

                StringBuilder strAddstr = new StringBuilder();
                StringBuilder strUpdatestr = new StringBuilder();
                foreach (DataRow dr in dshtd.Tables[0].Rows)
                {
                    bool state1 = false;
                    if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                    {
                    }
                    else
                    {
                        if (dr["state"].ToString() == "0")
                        {
                            state1 = true;
                        }
                        else
                        {
                        }
                    }
                    string valueT = "0";
                    // A row goes to the update list only when its planid and groupid are present,
                    // its state is "0" and its roleid is non-empty and not "0". Every other row
                    // goes to the add list. For example, a state-0 row with roleid 905 adds "905,"
                    // and a row without a rule adds "11,22,33||".
                    if ( state1 && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                    {
                        valueT = dr["roleid"].ToString();
                    }
                    if (valueT == "0")
                    {
                        strAddstr.Append(dr["planid"]).Append(",")
                            .Append(dr["groupid"]).Append(",")
                            .Append(dr["keyid"])
                            .Append("||");
                    }
                    else
                    {
                        strUpdatestr.Append(valueT).Append(",");
                    }

                }

                strAdd = strAddstr.ToString();
                strUpdate = strUpdatestr.ToString();
            }





            bool success = false;

            // The price check runs after the optional rebuild, so a refused request has still run
            // the lookup but has changed nothing.
            if (maxprice > 999 || minprice > maxprice)
            {
                return false;
            }

            // A rolemodel outside 0..1 is forced to 1. rolemodel2 and rolemodel3 are copied
            // without this check.
            if (rolemodel < 0 || rolemodel > 1)

                rolemodel = 1;

            // New rules are created only when the requested state is not committed; with the
            // committed state, keywords without a rule are left alone.
            if (strAdd != "" && state != (int)RoleState.committed)
            {
                List<DB.Lib.TfRule> list = new List<TfRule>();
                // Each "||" entry must hold three numbers, taken in order as plan, unit and
                // keyword id. A shorter entry throws IndexOutOfRangeException and a non-numeric
                // one throws FormatException.
                string[] arrAdd = strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in arrAdd)
                {
                    string strvalid = s;

                    string[] arrValid = strvalid.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    TfRule rule = new TfRule();
                    rule.accountid = accountId;
                    rule.planid = Convert.ToInt64(arrValid[0]);
                    rule.unitid = Convert.ToInt64(arrValid[1]);
                    rule.objtype = TKObjType.kw;
                    rule.objrealid = Convert.ToInt64(arrValid[2]);


                    rule.maxprice = maxprice;
                    rule.minprice = minprice;
                    rule.rolegoalid = roleGoalId;
                    rule.rolegoalid2 = roleGoalId2;
                    rule.rolegoalid3 = roleGoalId3;
                    rule.state = state;
                    rule.creatorID = 0;
                    rule.desPosType = posType;
                    rule.url = "";
                    rule.rmodel = rolemodel;
                    rule.rmodel2 = rolemodel2;
                    rule.rmodel3 = rolemodel3;
                    rule.maxpricemode = maxpricemode;
                    rule.execcnt = execcnt;


                    list.Add(rule);
                }

                success = DBkeyword.CreateRule(list, TKObjType.kw, accountId);
            }

            if (strUpdate != "")
            {

                string[] arrupdate = strUpdate.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                List<long> ruleids = new List<long>();
                foreach (string ss in arrupdate)
                {
                    string sss = ss;
                    ruleids.Add(Convert.ToInt64(sss));
                }
                // The committed state means stop: the listed rules are passed to StopRule. Any
                // other state updates them with the new limits, the first goal id and the mode,
                // passing txtStr through.
                if (state == (int)RoleState.committed)
                {
                    success = DBkeyword.StopRule(accountId, ruleids.ToArray());
                }
                else
                {
                    success = DBkeyword.UpdateRule(txtStr, accountId, ruleids.ToArray(), maxprice, minprice, "",
                        roleGoalId, posType, (RoleState)state, false, rolemodel, maxpricemode, execcnt);
                }
            }


            return success;
        }
        #endregion
        #region 添加新目标,失败返回0$$$失败原因,成功返回1$$$目标值
        /// <summary>
        /// 添加新目标,失败返回0$$$失败原因,成功返回1$$$目标值
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string AddGoal(string info)
        {

            // info is either one integer or two integers joined by "-", such as "3" or "3-5".
            // Anything else returns "0$$$" with an invalid-number message and reaches no database
            // call.
            if (info.Contains("-"))
            {
                string[] arrInfo = info.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (arrInfo.Length != 2)
                    return "0$$$非法的数字！";
                int pos;
                if (!Int32.TryParse(arrInfo[0], out pos) ||
                    !Int32.TryParse(arrInfo[1], out pos))
                {
                    return "0$$$非法的数字！";
                }
            }
            else
            {
                int pos;
                if (!Int32.TryParse(info, out pos))
                {
                    return "0$$$非法的数字！";
                }
            }

            // An existing goal returns a three-part answer, "0$$$message$$$id", so the client can
            // select the existing goal instead.
            DataSet ds = DBkeyword.GetRolegoalName(info);
            if (ds.Tables[0].Rows.Count > 0)
            {

                return "0$$$您添加的策略已经存在！$$$" + Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
            }

            bool success = DBkeyword.addGoal(info);
            if (!success) { return "0$$$执行失败！"; }

            // After a successful add, the goal list is reloaded and cached in the "rolegoalname"
            // session entry, and it is rendered as option elements.
            ds = DBkeyword.GetRolegoalName(1);
            HttpContext.Current.Session["rolegoalname"] = ds;
            StringBuilder strb = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)        
            {
                strb.Append("<option value='").Append(dr["id"]).Append("'>").Append(dr["aname"]).Append("</option>");
            }
            // The option whose text is "竞价排名" + info + "位" is marked selected through a string
            // replace. For example, info "3" selects the option reading "竞价排名3位". The result
            // starts with "1$$$".
            return "1$$$" + strb.Replace(">竞价排名" + info + "位", " selected='selected'>竞价排名" + info + "位").ToString();


        }
        #endregion
        #region 关键词验证,失败返回关键词
        /// <summary>
        /// 关键词验证,失败返回关键词
        /// </summary>
        /// <param name="valValue">要验证的关键词数组，以逗号分隔</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string ValKeyWd(string valValue)
        {
            // Empty entries are dropped by the split, so "a,,b" checks only "a" and "b".
            string[] listKey = valValue.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string listErr = string.Empty;//新人关键词数组，以逗号分隔
            for (int i = 0; i < listKey.Length; i++)
            {
                // Collects the keywords for which DBkeyword.ValKeyWd returns true.
                if (DBkeyword.ValKeyWd(listKey[i]))
                    listErr = listErr + listKey[i] + ",";
            }
            // Removes the trailing comma, so two flagged keywords give "a,b", and an empty string
            // means none were flagged.
            if (listErr.Length > 0)
                listErr = listErr.Substring(0, listErr.Length - 1);
            return listErr;
        }
        #endregion
        /// <summary>
        /// 获取排位和排位类型的显示字符串
        /// </summary>
        /// <param name="posType">排位类型</param>
        /// <param name="pos">排位</param>
        /// <returns>排位字符串</returns>
        public string getShowPosition(string posType, string pos)
        {
            // Maps a rank to display text: -1 gives the network message, 9999 gives "no rank" and
            // any other value is returned as it stands. GetDataTable uses it for the checkbox's
            // firstpos and nowpos attributes.
            string str = "";
            if (pos == "-1")
            {
                str = ("网络不稳，稍后再试");
            }
            else if (pos == "9999")
            {
                str = ("没有排位");
            }
            else
            {
                str = pos.ToString();
            }
            return str;
        }
    }
}
