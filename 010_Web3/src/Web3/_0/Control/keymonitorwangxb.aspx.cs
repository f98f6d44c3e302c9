/*
 * Shows a keyword bid-history monitor and answers its client-side calls. A form post that carries
 * the export fields is turned into an HTML table and sent back as an .xls download. Any other
 * request registers the class with AjaxPro so that script can call the [AjaxMethod] members. Those
 * members page through the same history, build price-trend chart XML, update or delete a bidding
 * rule, delete history and filter keywords, all through DB.BU.DBkeyword. Both history renderers
 * repeat the same translation of strategy flags, target type, sample regions and position codes
 * into display text.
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
using DB;
using DB.Lib;
using System.Web.Services;
using Newtonsoft.Json;
using Web3._0.Code;
using DB.Common;
using Web3._0.Setup;
using AjaxPro;
using System.Data.SqlClient;
namespace Web3._0.Control
{
    /// <summary>
    /// Between calls the page keeps no data of its own. Each AjaxPro method gets everything it
    /// needs from its arguments and returns a string or number for the client script to insert or
    /// test.
    /// </summary>
    public class keymonitorwangxb : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected DidJJSZwangxb DidJJSZ1;

        /// <summary>
        /// There are two request modes. An export post writes a file and ends the response.
        /// Otherwise the page renders normally and exposes its AjaxPro methods.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Export runs only when all six of these fields are non-empty; missing any one falls
            // through to AjaxPro registration. out_key, out_execcnt, out_level, out_roleMode,
            // out_groups and out_plans are optional. A missing numeric field becomes 0 because
            // Convert.ToInt32 maps a null string to 0.
            if (!String.IsNullOrEmpty(Request.Form["out_un"]) && !String.IsNullOrEmpty(Request.Form["out_se"]) && !String.IsNullOrEmpty(Request.Form["out_y"]) && !String.IsNullOrEmpty(Request.Form["out_m"]) && !String.IsNullOrEmpty(Request.Form["out_time"]) && !String.IsNullOrEmpty(Request.Form["out_tfstate"])) //导出EXCEL
            {
                // A missing keyword becomes an empty string rather than null before it reaches the
                // query.
                string key = Request.Form["out_key"] == null ? "" : Request.Form["out_key"];
                int tfstate = Convert.ToInt32(Request.Form["out_tfstate"]);
                int execcnt = Convert.ToInt32(Request.Form["out_execcnt"]);
                int level = Convert.ToInt32(Request.Form["out_level"]);
                string dt = GetDataOut(Request.Form["out_un"]
     , key
     , tfstate
     , Request.Form["out_time"]
     , Convert.ToInt32(Request.Form["out_se"])
     , Convert.ToInt32(Request.Form["out_y"])
     , Convert.ToInt32(Request.Form["out_m"])
     , execcnt, level
     , Convert.ToInt32(Request.Form["out_roleMode"])
     , Request.Form["out_groups"]
     , Request.Form["out_plans"]);
                // Clearing drops any output already buffered, so the response holds only the
                // export or the no-data message.
                Response.Clear();
                if (dt != "")
                {
                    // The meta tag comes before the table so the spreadsheet program reading the
                    // HTML decodes the Chinese headers as UTF-8. The "inline" disposition gives
                    // the suggested name FileName.xls.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentType = "application/vnd.xls";
                    Response.Charset = "utf-8";
                    Response.Write(dt);
                }
                else
                {
                    Response.Write("没有数据可以导出!");
                }
                // Ending the response stops the rest of the page lifecycle, so no page markup is
                // appended after the exported table.
                Response.End();
            }
            else
                AjaxPro.Utility.RegisterTypeForAjax(typeof(keymonitorwangxb));
        }


        //用于数据导出
        public string GetDataOut(string accountUsername, string keyword, int tfstate, string dateStr, int searchId, int year, int month, int execcnt, int level, int rolemode, string groups, string plans)
        {
            // out_time must hold at least nine integers separated by '$'. Fewer fields throw
            // IndexOutOfRangeException, and a non-numeric field throws FormatException. For
            // example "1$2$3$4$5$6$7$8$9" gives hour1=1 through roleMode=9.
            string[] dateArr = dateStr.Split("$".ToCharArray());
            int hour1 = Convert.ToInt32(dateArr[0]);
            int hour2 = Convert.ToInt32(dateArr[1]);
            int min1 = Convert.ToInt32(dateArr[2]);
            int min2 = Convert.ToInt32(dateArr[3]);
            int sec1 = Convert.ToInt32(dateArr[4]);
            int sec2 = Convert.ToInt32(dateArr[5]);
            int pval = Convert.ToInt32(dateArr[6]);
            int runM = Convert.ToInt32(dateArr[7]);
            int roleMode = Convert.ToInt32(dateArr[8]);


            // Page 1 with a size of 1000000 asks for every matching row in one call, so the export
            // is not paged.
            DataSet ds = DB.BU.DBkeyword.GetPriceChangeHistory(accountUsername, keyword, tfstate, searchId, 0, 1, 1000000, year, month, false, hour1, hour2, min1, min2, sec1, sec2, pval, runM, roleMode, execcnt, level, rolemode, 0, groups, plans);
            // A null set, a missing table or an empty first table all return "". Page_Load treats
            // that as "nothing to export".
            if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
            {
                return "";
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // The header has 13 columns, and each data row below appends exactly 13 cells in
                // the same order.
                sb.Append("<table><tr><td>时间</td><td>关键词</td><td>竞价策略</td><td>目标排位</td><td>采样地域</td>");
                sb.Append("<td>原始价格</td><td>调价前排位</td><td>左最大排位</td><td>右最大排位</td><td>上一排位</td><td>下一排位</td><td>新价格</td><td>调价状态</td>");
                sb.Append("</tr>");
                string[] split1 = new string[] { "-" };
                long goalForCheck;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // An empty or non-numeric rolegoalid parses as 0. That routes the row to the
                    // default target text.
                    long.TryParse(dr["rolegoalid"].ToString(), out goalForCheck);
                    sb.Append("<tr>");
                    sb.Append("<td>").Append(dr["sdate"]).Append("</td>");
                    sb.Append("<td>").Append(dr["keyword"]).Append("</td>");
                    // The strategy cell joins three flags. rolelevel "0" gives 常 and anything else
                    // 高. rolemode "0" gives 快, "1" gives 经, and any other value adds nothing.
                    // execcnt "0" gives 循 and anything else 单, which closes the cell. For example,
                    // levels 1/0/0 yield "高/快/循".
                    if (dr["rolelevel"].ToString() == "0")
                        sb.Append("<td>常/");
                    else
                        sb.Append("<td>高/");
                    if (dr["rolemode"].ToString() == "0")
                    {
                        sb.Append("快/");
                    }
                    else if (dr["rolemode"].ToString() == "1")
                    {
                        sb.Append("经/");
                    }
                    if (dr["execcnt"].ToString() == "0")
                        sb.Append("循</td>");
                    else
                        sb.Append("单</td>");

                    // Rows without a positive goal id keep this fixed text in both the cell and
                    // its title.
                    string goal = "同步数据或执行竞价";
                    string goalshow = "同步数据或执行竞价";
                    if (goalForCheck > 0)
                    {
                        // An empty despostype counts as the left side. Otherwise the number is
                        // cast to TFdesPosType and its enum name is used as the prefix.
                        string posType = dr["despostype"].ToString() == "" ? "左侧" : ((TFdesPosType)Convert.ToInt32(dr["despostype"])).ToString();
                        if (dr["despostype"].ToString() == "100" || dr["despostype"].ToString() == "101")
                        {
                            string m2 = dr["m2"].ToString();
                            m2 = m2.Replace("http://", "");
                            goalshow = posType + "：" + m2;
                            goal = SubStrBeautiful.cutStr(goalshow, 15, "...");
                        }
                        else
                        {
                            // For other target types, goal id 9 gets no position prefix. Every
                            // other id is prefixed with the position name before the goal name
                            // looked up by id.
                            goalshow = (goalForCheck == 9 ? "" : posType) + share.GetGoalNameByid(goalForCheck);
                            goal = goalshow;
                        }
                    }
                    sb.Append("<td title='" + goalshow + "'>").Append(goal).Append("</td>");//目标
                    string areas = "";
                    if (dr["areaid"].ToString() != "")
                    {
                        // areaid is a '-'-separated list of region numbers. Empty parts are
                        // dropped, and non-numeric parts are skipped without adding a comma,
                        // because areanum counts only appended names. For example "3--x-5" yields
                        // the downRegion names for 3 and 5 joined by one comma.
                        string[] areaid = dr["areaid"].ToString().Split(split1, StringSplitOptions.RemoveEmptyEntries);
                        if (areaid != null && areaid.Length > 0)
                        {
                            int areanum = 0;
                            for (int n = 0; n < areaid.Length; n++)
                            {
                                int areaVal;
                                if (int.TryParse(areaid[n], out areaVal))
                                {
                                    if (areanum > 0)
                                    {
                                        areas += ",";
                                    }
                                    areas += ((DB.Lib.downRegion)areaVal).ToString();
                                    areanum++;
                                }
                            }
                        }
                    }
                    sb.Append("<td>").Append(areas).Append("</td>");//城市



                    sb.Append("<td>").Append(dr["oldprc"]).Append("</td>");
                    // The position text follows the same rule as getShowPosition. The two sentinel
                    // values replace the whole text, and any other pos is appended to the
                    // position-type name.
                    string oldPos = dr["postype"].ToString() == "" ? "" : ((TFCurPosType)Convert.ToInt32(dr["postype"])).ToString();
                    if (dr["pos"].ToString() == "-1")
                    {
                        oldPos = "网络不稳，稍后再试";
                    }
                    else if (dr["pos"].ToString() == "9999")
                    {
                        oldPos = "首页未发现";
                    }
                    else
                    {
                        oldPos += dr["pos"].ToString();
                    }
                    sb.Append("<td>").Append(oldPos).Append("</td>")
                    .Append("<td>").Append(dr["leftcnt"]).Append("</td>")
                    .Append("<td>").Append(dr["rightcnt"]).Append("</td>");
                    sb.Append("<td>").Append(dr["frepos"]).Append("</td>");
                    sb.Append("<td>").Append(dr["nextpos"]).Append("</td>");
                    sb.Append("<td>").Append(dr["price"]).Append("</td>");

                    string reason = dr["reason"].ToString();
                    // The status reason goes into both the title and the cell. Unlike the paged
                    // view, here it is neither shortened nor HTML-encoded.
                    sb.Append("<td title='" + reason + "'>").Append(reason).Append("</td>");
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
                return sb.ToString();
            }
        }
        /// <summary>
        /// Returns 1 when the history delete for that account, search id and month reports success,
        /// and 0 otherwise, so script can branch on a number.
        /// </summary>
        [AjaxMethod]
        public int delData(string accountUsername, int searchId, int year, int month)
        {
            return DB.BU.DBkeyword.delHistory(accountUsername, searchId, year, month) ? 1 : 0;
        }
        /// <summary>
        /// Returns the HTML rows for one page of history, then "$$$", then the total count the
        /// client uses for paging. An empty result is just "$$$0".
        /// </summary>
        [AjaxMethod]
        public string GetDataTable(string accountUsername, string keyword, string dateStr, int tfstate, int searchId, int pageIndex, int pageSize, int year, int month,
            int pval, int runM, int roleMode, int hideHistory, string groups, string plans)
        {
            // dateStr here holds at least thirteen '$'-separated integer filter flags, in a
            // different layout from the export string. A short or non-numeric string throws before
            // the query runs.
            string[] dateArr = dateStr.Split("$".ToCharArray());

            int ishside = Convert.ToInt32(dateArr[0]);
            int ischecktop = Convert.ToInt32(dateArr[1]);
            int ischeckfirst = Convert.ToInt32(dateArr[2]);
            int isonlyhighside = Convert.ToInt32(dateArr[3]);
            int ischecklast = Convert.ToInt32(dateArr[4]);
            int pricefirst = Convert.ToInt32(dateArr[5]);
            int maxprice = Convert.ToInt32(dateArr[6]);
            int isshowdel = Convert.ToInt32(dateArr[7]);
            int isxyok = Convert.ToInt32(dateArr[8]);
            int isonly = Convert.ToInt32(dateArr[9]);
            int issel = Convert.ToInt32(dateArr[10]);
            int isshowhigh = Convert.ToInt32(dateArr[11]);
            int isshowlow = Convert.ToInt32(dateArr[12]);

            // pageIndex and pageSize are passed through, so the page query decides which rows come
            // back. The first table holds the rows, and the second table's first cell holds the
            // unfiltered total.
            DataSet ds = DB.BU.DBkeyword.GetPriceChangeHistory(accountUsername, keyword, tfstate, searchId, 0, pageIndex, pageSize, year, month, false, ischeckfirst, isonlyhighside, ischecklast, pricefirst, isxyok, isonly, issel, isshowhigh, isshowlow, runM, pval, roleMode, hideHistory, groups, plans, maxprice, isshowdel);

            StringBuilder sb = new StringBuilder();
            if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
            {
                // The separator is kept even when empty, so the client can always split on "$$$".
                return "$$$" + "0";
            }
            else
            {
                int i = 0;

                // The total is read only when rows exist, which requires the query to return a
                // second table with at least one row.
                int totalCnt = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                string[] split1 = new string[] { "-" };
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    long goalForCheck;
                    long.TryParse(dr["rolegoalid"].ToString(), out goalForCheck);
                    // Rows without a positive goal id are not bidding strategies. They are skipped
                    // and removed from the total, so the pager counts only displayable rows.
                    if (!(goalForCheck > 0))//不是竞价策略
                    {
                        totalCnt--;
                        continue;
                    }
                    string keyshow = dr["keyword"].ToString();
                    // Rows with an empty keyword are skipped, but unlike the case above the total
                    // is not reduced.
                    if (string.IsNullOrEmpty(keyshow))
                    {
                        continue;
                    }
                    // The hidden value packs plan, unit and keyword ids as "plan|unit|keyid" for
                    // client script to split.
                    string checkbox = dr["planid"] + "|" + dr["unitid"] + "|" + dr["keyid"];
                    // i counts only emitted rows, so striping stays regular after skipped rows.
                    // Even rows get class bgf8 and pass 0 to the mouse-out colour reset, and odd
                    // rows pass 1.
                    bool isAltRow = i % 2 == 0;
                    string isLastData = "0";
                    // isLastData is "0" when islast is not "1". When islast is "1", it is "1" if
                    // both firstpos and firstpostype are non-zero and "2" otherwise.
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
                    else
                    {
                        isLastData = "0";
                    }
                    sb.Append("<tr onmouseover='changecolor(this,1); ' onmouseout='changecolor(this,2," + (isAltRow ? 0 : 1) + ");' ")
                        .Append(isAltRow ? " class='bgf8'" : "")
                        .Append(">");
                    string fp = dr["firstprice"].ToString();
                    string np = dr["price"].ToString();
                    if (string.IsNullOrEmpty(fp))
                    {
                        fp = "0";
                    }
                    if (string.IsNullOrEmpty(np))
                    {
                        np = "0";
                    }
                    // The checkbox carries the ids and the first/current positions and prices as
                    // attributes for client-side batch actions. Prices are formatted with two
                    // decimals, so 1.5 becomes "1.50".
                    sb.Append("<td><input name='cbKeywords' id='chkbox' type='checkbox' value='on' rolegoalid='" + dr["rolegoalid"] + "' roleid='" + dr["roleid"] + "' keyid='" + dr["keyid"] + "' planid='" + dr["planid"] + "' groupid='" + dr["unitid"] + "'  isLastData='" + isLastData + "'  firstpos='" + getShowPosition(dr["firstpostype"].ToString(), dr["firstpos"].ToString()) + "' nowpos='" + getShowPosition(dr["postype"].ToString(), dr["pos"].ToString()) + "' firstprice='" + (Convert.ToDouble(fp).ToString("f2")) + "' nowprice='" + (Convert.ToDouble(np).ToString("f2")) + "'/></td>");
                    DateTime nowTime = Convert.ToDateTime(dr["sdate"]);
                    // The time format omits month and zero padding. Day 5 at 09:07:03 renders as
                    // "5日9:7:3".
                    sb.Append("<td style='text-align:center;'  onmouseover='OpenLayerLastData(this);' onmouseout='CloseLayerLastData();'>").Append(nowTime.ToString("d日H:m:s")).Append("<input type='hidden' id='hid_plan_" + dr["id"] + "' value='" + checkbox + "'  ruleid='" + dr["roleid"].ToString() + "'/></td>");


                    //关键词
                    sb.Append("<td  style='text-align:center;' title='" + HttpUtility.HtmlEncode(keyshow) + "'>").Append(HttpUtility.HtmlEncode(SubStrBeautiful.cutStr(keyshow, 14, "..."))).Append("</td>");

                    //竞价策略
                    sb.Append("<td style='text-align:center;'>");
                    if (dr["rolelevel"].ToString() == "0")
                        sb.Append("<div id=\"new_ww_bluek_jalvivo\">常</div>");
                    else
                        sb.Append("<div id=\"new_ww_bluek_jalvivo\">高</div>");
                    if (dr["rolemode"].ToString() == "0")
                    {
                        sb.Append("<div id=\"new_ww_greenk_jalvivo\">快</div>");
                    }
                    else if (dr["rolemode"].ToString() == "1")
                    {
                        sb.Append("<div id=\"new_ww_greenk_jalvivo\">经</div>");
                    }
                    if (dr["execcnt"].ToString() == "0")
                        sb.Append("<div id=\"new_ww_fenk_jalvivo\">循</div>");
                    else
                        sb.Append("<div id=\"new_ww_fenk_jalvivo\">单</div>");
                    sb.Append("</td>");

                    //当前目标
                    string goal = "同步数据或执行竞价";
                    string goalshow = "同步数据或执行竞价";
                    if (goalForCheck > 0)
                    {
                        // The default target text set above is replaced by the row's goal column.
                        // goal starts empty and is filled by one of the branches below.
                        string posType = dr["despostype"].ToString() == "" ? "左侧" : ((TFdesPosType)Convert.ToInt32(dr["despostype"])).ToString();
                        goalshow = dr["goal"].ToString();
                        goal = "";
                        if (dr["despostype"].ToString() == "100" || dr["despostype"].ToString() == "101")
                        {
                            string m2 = dr["m2"].ToString();
                            m2 = m2.Replace("http://", "");
                            goalshow = posType + "：" + m2;
                            goal = SubStrBeautiful.cutStr(goalshow, 15, "...");
                        }
                        else
                        {
                            // The first-page minimum-price goal is shown as is, without a position
                            // prefix.
                            if (goalshow == "首页最低展现价格")
                            {
                                goal = goalshow;
                            }
                            else
                            {
                                // A goal of "0" or empty is treated as the first-page minimum
                                // price. Any goal not mentioning the first page gets the position
                                // name in front; for example an empty despostype and a goal of "3"
                                // give "左侧3".
                                if (goalshow == "0" || goalshow == "")
                                {
                                    goalshow = "首页最低展现价格";
                                }
                                if (!goalshow.Contains("首页"))
                                {
                                    goalshow = posType + goalshow;
                                }
                                goal = goalshow;
                            }
                        }
                    }
                    sb.Append("<td style='text-align:center;' class='alignC' title='" + goalshow + "'>").Append(goal).Append("</td>");
                    //采样城市
                    string areas = "";
                    if (dr["areaid"].ToString() != "")
                    {
                        string[] areaid = dr["areaid"].ToString().Split(split1, StringSplitOptions.RemoveEmptyEntries);
                        if (areaid != null && areaid.Length > 0)
                        {
                            int areanum = 0;
                            for (int n = 0; n < areaid.Length; n++)
                            {
                                int areaVal;
                                if (int.TryParse(areaid[n], out areaVal))
                                {
                                    if (areanum > 0)
                                    {
                                        areas += ",";
                                    }
                                    areas += ((DB.Lib.downRegion)areaVal).ToString();
                                    areanum++;
                                }
                            }
                        }
                    }
                    // Region names are cut to four characters for the cell, while the title holds
                    // the full comma-joined list.
                    string areasshow = SubStrBeautiful.cutStr(areas, 4, "...");
                    sb.Append("<td style='text-align:center;' class='alignC' title='" + areas + "'>").Append(areasshow).Append("</td>");
                    if (goalForCheck > 0)
                    {
                        sb.Append("<td style='text-align:center;' class='alignC'>￥").Append(dr["oldprc"]).Append("</td>");
                        string oldPos = dr["postype"].ToString() == "" ? "" : ((TFCurPosType)Convert.ToInt32(dr["postype"])).ToString();
                        if (dr["pos"].ToString() == "-1")
                        {
                            oldPos = "网络不稳，稍后再试";
                        }
                        else if (dr["pos"].ToString() == "9999")
                        {
                            oldPos = "首页未发现";
                        }
                        else
                        {
                            oldPos += dr["pos"].ToString();
                        }
                        string m1 = dr["m1"].ToString();
                        string front = "";
                        string back = "";
                        // The screenshot link appears only when m1 is set and the sample is under
                        // an hour old. A row from 10:00 viewed at 11:30 fails because 11:00 is
                        // earlier than now.
                        if (string.IsNullOrEmpty(m1) || nowTime.AddHours(1) < DateTime.Now)
                        {
                            m1 = "";
                            front = "";
                            back = "";
                        }
                        else
                        {
                            // getpath receives the sample time as separate numbers plus a relative
                            // path built from m1.
                            front = "<a onclick=\"getpath(" + nowTime.Year + "," + nowTime.Month + "," + nowTime.Day + "," + nowTime.Hour + "," + nowTime.Minute + "," + nowTime.Second + ",'../kz/" + m1 + "');return false;\" href='#'><span class='blue'>";
                            back = "</span></a>";
                        }

                        sb.Append("<td style='text-align:center;' class='alignC'>")
                            .Append(front).Append(oldPos).Append(back).Append("</td>")
                            .Append("<td class='alignC'>").Append(dr["leftcnt"]).Append("</td>")
                            .Append("<td style='text-align:center;' class='alignC'>").Append(dr["rightcnt"]).Append("</td>");
                    }
                    else
                    {
                        sb.Append("<td style='text-align:center;' class='alignC' colspan='4'></td>");
                    }

                    if (goalForCheck > 0)
                    {
                        // The change is the new price minus the old price. It is shown only when
                        // non-zero and the state is 999 or 0. For example 1.50 − 1.20 displays as
                        // "+0.30" in red, and a fall displays in green without a sign.
                        double showRate = Convert.ToDouble(np) - Convert.ToDouble(dr["oldprc"]);
                        string showRateStr = "--";
                        string showRateStrStyle = "";
                        string state999 = 999.ToString();
                        string state0 = 0.ToString();
                        if (showRate != 0 && (dr["state"].ToString() == state999 || dr["state"].ToString() == state0)) //只有状态等于999或0才给予提示
                        {
                            showRateStr = showRate.ToString("f2");
                            showRateStrStyle = " style='color:Green'";
                            if (showRate > 0)
                            {
                                showRateStrStyle = " style='color:Red'";
                                showRateStr = "+" + showRateStr;
                            }
                        }
                        sb.Append("<td  class='alignR' " + showRateStrStyle + ">").Append(showRateStr).Append("</td>");
                    }
                    else
                    {
                        sb.Append("<td style='text-align:center;'></td>");
                    }

                    //roleState判断操作是否有效，1，0可以操作，其他不可以操作
                    string roleState = dr["rolestate"].ToString();
                    bool bRoleState = false;
                    // The edit and delete buttons appear only for a positive goal id with
                    // rolestate "0" or "1"; other states leave the cell empty.
                    if (goalForCheck > 0 && (roleState == "0" || roleState == "1"))
                    {
                        bRoleState = true;
                    }

                    //状态
                    string theReasonStr = "";
                    string theReasonOut = "";

                    theReasonStr = dr["reason"].ToString();
                    // The reason is shortened to 8 characters for display. Both the full title and
                    // the short text are HTML-encoded.
                    theReasonOut = SubStrBeautiful.cutStr(theReasonStr, 8, "...");
                    sb.Append("<td style='padding-left:15px' title='" + HttpUtility.HtmlEncode(theReasonStr) + "'>").Append(HttpUtility.HtmlEncode(theReasonOut)).Append("</td>");

                    //操作
                    if (bRoleState)
                    {
                        // OpenLayer receives the history row id. The same id makes each button's
                        // element id unique within the table.
                        sb.Append("<td class='alignC'><a href='javascript:void(0)' title='修改竞价策略和出价上限' onclick=\"OpenLayer('update'," + dr["id"] + ")\" id=\"btnEditRule_" + dr["id"] + "\">  <img src='../images/edit_P.gif' /></a> ");
                        // hidiscpc is 1 when the shown goal mentions lowering the average, and 0
                        // otherwise. The client reads it together with the hidden keyword value
                        // when opening the edit or delete layer.
                        sb.Append("<a href='javascript:void(0)' title='删除竞价策略' onclick=\"OpenLayer('del'," + dr["id"] + ")\" id=\"btnDelRule_" + dr["id"] + "\"><img src='../images/edit_D.gif' /></a><input type='hidden' id='hidname_" + dr["id"] + "' value='" + dr["keyword"] + "'/><input type='hidden' id='hidiscpc_" + dr["id"] + "' value='" + (goalshow.Contains("降低平均") ? 1 : 0) + "'/></td>");
                    }
                    else
                    {
                        sb.Append("<td class='alignC'></td>");
                    }



                    if (goalForCheck > 0)
                    {
                        // The trend button opens the price-trend layer for this row. The client
                        // presumably fetches its data through getLineChart.
                        sb.Append("<td class='alignC'> <a href='javascript:void(0)' title='查看价格变化趋势' onclick=\"OpenLayer('info'," + dr["id"] + ")\" id=\"btnInfo_" + dr["id"] + "\"> <img src='../images/icon-qushi.png' /></a> </td>");
                    }
                    else
                    {
                        sb.Append("<td class='alignC'></td>");
                    }

                    sb.Append("</tr>");
                    i++;
                }
                // The count follows the separator and reflects the decrements made for
                // non-strategy rows on this page.
                return sb.ToString() + "$$$" + totalCnt;
            }
        }
        /// <summary>
        /// Returns "success" or "failed". Validation failures return "failed" before the database
        /// is touched.
        /// </summary>
        [AjaxMethod]
        public string UpdateRule(int accountid, long ruleid, double maxprice, double minprice, long goal, TFdesPosType despostype, int isstarti, string followUrl, int rolemodel, int maxpricemode, int execcnt)
        {
            // A maximum above 999 or a minimum above the maximum is rejected. Equal minimum and
            // maximum values pass.
            if (maxprice > 999 || minprice > maxprice)
            {
                return "failed";
            }
            // Both random-follow target types need a non-empty follow URL; the URL is trimmed only
            // when passed on.
            if (despostype == TFdesPosType.RandomFollow1Place || despostype == TFdesPosType.RandomFollow2Place)
            {
                if (followUrl.Length <= 0) return "failed"; //如果是点击随机，则必须设置url
            }

            long[] ruleids = new long[1];
            ruleids[0] = ruleid;

            // Any isstarti other than 1 saves the rule as invalid, which leaves it stored but not
            // running.
            RoleState state = RoleState.invalid;
            if (isstarti == 1)
                state = RoleState.normal;
            // The update takes an array of rule ids, so the single id is wrapped in a one-element
            // array.
            string bres = DB.BU.DBkeyword.UpdateRule(string.Empty, accountid, ruleids, maxprice, minprice, followUrl.Trim(), goal, despostype, state, false, rolemodel, maxpricemode, execcnt) ? "success" : "failed";
            return bres;
        }
        /// <summary>
        /// Deletes one rule for the account and maps the boolean result to "success" or "failed".
        /// </summary>
        [AjaxMethod]
        public string delRule(int accountid, long roleid)
        {
            string bres = DB.BU.DBkeyword.DELrule(accountid, roleid, false) ? "success" : "failed";
            return bres;
        }
        /// <summary>
        /// Builds chart XML for one keyword's price changes in the given month. The graph element
        /// holds all chart settings, and the month appears in the caption.
        /// </summary>
        [AjaxMethod]
        public string getLineChart(int year, int month, long planid, long unitid, long keyid)
        {
            DataSet ds = DB.BU.DBkeyword.GetPriceChangeLine(year, month, planid, unitid, keyid);
            StringBuilder sb = new StringBuilder();
            // This graph element with one child set per point is the XML layout the client chart
            // reads.
            sb.Append("<graph caption='价格变化趋势(" + month + "月)' PYAxisName='' SYAxisName='' showvalues='0' anchorSides='10' anchorRadius='3' anchorBorderColor='009900' baseFontSize='12' animation='1' showColumnShadow='0' showShadow='0' canvasBorderThickness='1' formatNumber='0' formatNumberScale='2' chartTopMargin='30'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBgColor='a6bfdd' bgColor='a6bfdd' decimalPrecision='2' divLineDecimalPrecision='2' limitsDecimalPrecision='2' chartTopMargin='0' chartBottomMargin='0' showAnchors='0'>");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each row becomes one point in query order. The price is the value, the sample
                // time is the hover text, and names are left blank.
                sb.Append("<set name=\"\" value=\"").Append(dr["price"]).Append("\" hoverText='").Append(dr["sdate"]).Append("'/> ");
            }
            sb.Append("</graph>");
            return sb.ToString();
        }
        /// <summary>
        /// Checks a comma-separated keyword list and returns, comma-joined, only those
        /// DBkeyword.ValKeyWd accepts. Input order is kept.
        /// </summary>
        [AjaxMethod]
        public string ValKeyWd(string valValue)
        {
            // Empty entries are dropped, so "a,,b" is checked as "a" and "b". An empty input
            // returns "".
            string[] vars = valValue.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            string show = string.Empty;
            for (int i = 0; i < vars.Length; i++)
            {
                if (DB.BU.DBkeyword.ValKeyWd(vars[i]))
                    show = show + vars[i] + ",";
            }
            // The trailing comma from the loop is removed only when at least one keyword passed.
            if (show.Length > 0)
                show = show.Substring(0, show.Length - 1);

            return show;
        }
        //获得位置
        public string getShowPosition(string posType, string pos)
        {
            // An empty posType gives no prefix; otherwise the number is cast to TFCurPosType and
            // its name is used. A non-numeric posType throws FormatException.
            string posShow = posType == "" ? "" : ((TFCurPosType)Convert.ToInt32(posType)).ToString();
            // The sentinels -1 and 9999 replace the whole text with an unstable-network message or
            // a not-on-first-page message.
            if (pos == "-1")
            {
                posShow = "网络不稳，稍后再试";
            }
            else if (pos == "9999")
            {
                posShow = "首页未发现";
            }
            else
            {
                // Any other pos is appended to the type name, so posType "1" with pos "3" gives
                // the enum name for 1 followed by "3".
                posShow += pos.ToString();
            }
            return posShow;
        }
    }
}
