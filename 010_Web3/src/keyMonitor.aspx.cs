/*
 * Shows a keyword's bid price-change history in two ways. A form post that carries the export
 * fields gets the history back as a spreadsheet download. Otherwise Page_Load registers the class
 * with AjaxPro so the page's script can call the methods marked [AjaxMethod]. The history methods
 * split a '$'-separated filter string, fetch rows through DBkeyword.GetPriceChangeHistory and turn
 * each row into table markup, sharing the same position, region and goal formatting rules. The
 * other AJAX methods edit or delete a bidding rule, delete history, build a price chart, return
 * '$'-delimited statistics and queue click-cost adjustment tasks, where CpcOpinionexe builds its
 * keyword lists through Task_keyList. No state is kept between calls, and each method reads what
 * it needs from DBkeyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AjaxPro;
using DB.Lib;
using DB.Lib.Task;
using System.Data;
using System.Text;
using DB.Common;
using DB.BU;
using Web3._0.Code;

public partial class keyMonitor : System.Web.UI.Page
{
    /// <summary>
    /// Picks one of two modes from the posted form. If every required export field is present, the
    /// whole response is replaced by a file. Otherwise the page renders normally with its AJAX
    /// proxy.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The export runs only when out_un, out_se, out_y, out_m, out_time and out_tfstate are all
        // non-empty. The other fields are optional, and Convert.ToInt32 turns a missing (null)
        // numeric field such as out_execcnt or out_roleMode into 0.
        if (!string.IsNullOrEmpty(Request.Form["out_un"]) && !string.IsNullOrEmpty(Request.Form["out_se"]) && !string.IsNullOrEmpty(Request.Form["out_y"]) &&
            !string.IsNullOrEmpty(Request.Form["out_m"]) && !string.IsNullOrEmpty(Request.Form["out_time"]) && !string.IsNullOrEmpty(Request.Form["out_tfstate"]))
        {
            // A missing keyword becomes the empty string, so GetDataOut never receives null for
            // it.
            string keyword = Request.Form["out_key"] == null ? "" : Request.Form["out_key"];
            int tfstate = Convert.ToInt32(Request.Form["out_tfstate"]);
            int execcnt = Convert.ToInt32(Request.Form["out_execcnt"]);
            int level = Convert.ToInt32(Request.Form["out_level"]);

            // out_time carries the same '$'-separated filter string that GetDataOut splits, and
            // out_se is passed as the search id.
            string result = GetDataOut(Request.Form["out_un"], keyword, tfstate, Request.Form["out_time"], Convert.ToInt32(Request.Form["out_se"]),
                Convert.ToInt32(Request.Form["out_y"]), Convert.ToInt32(Request.Form["out_m"]), execcnt, level, Convert.ToInt32(Request.Form["out_roleMode"]),
                Request.Form["out_groups"], Request.Form["out_plans"]);

            // Clearing drops anything already buffered, so the download holds only the table or
            // the message.
            Response.Clear();//清除页面：将明细处理结果写到文件中，给用户下载  
            if (result != "")
            {
                // The body is an HTML table sent with an Excel content type and an .xls file name.
                // The leading meta tag and the charset declare utf-8 so the Chinese text decodes
                // correctly.
                Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                Response.ContentType = "application/vnd.xls";
                Response.Charset = "utf-8";
                Response.Write(result);
            }
            else
            {
                // An empty result writes a plain message instead of a file.
                Response.Write("没有数据可以导出!");
            }
            // Response.End stops the page lifecycle, so no page markup is appended after the
            // export.
            Response.End();
        }
        else
        {
            // Registers this class with AjaxPro so the browser script can call the [AjaxMethod]
            // members. The export branch skips this because it never renders the page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(keyMonitor));
        }
    }

    /// <summary>
    /// 竞价历史
    /// </summary>
    /// <param name="accountUsername">账户</param>
    /// <param name="keyword">关键词</param> 
    /// <param name="tfstate">状态：-1所有 0正常 2已删除</param>
    /// <param name="dateStr">起始时间及排位限制</param>
    /// <param name="year">年</param>
    /// <param name="month">月</param>
    public string GetDataOut(string accountUsername, string keyword, int tfstate, string dateStr, int searchId, int year, int month, int execcnt, int level, int rolemode, string groups, string plans)
    {
        // dateStr must hold at least nine '$'-separated integers in this order: hour, minute,
        // second, zstatu, frepos, cPos, aPos, datatype, dateShowType. For example,
        // "8$0$0$1$0$0$0$0$1" gives hour 8 and dateShowType 1. Fewer fields or a non-number throw
        // out of this method uncaught.
        string[] strArr = dateStr.Split("$".ToCharArray());
        int hour = Convert.ToInt32(strArr[0]);
        int minute = Convert.ToInt32(strArr[1]);
        int second = Convert.ToInt32(strArr[2]);
        int zstatu = Convert.ToInt32(strArr[3]);

        int frepos = Convert.ToInt32(strArr[4]);
        int cPos = Convert.ToInt32(strArr[5]);
        int aPos = Convert.ToInt32(strArr[6]);

        int datatype = Convert.ToInt32(strArr[7]);
        int dateShowType = Convert.ToInt32(strArr[8]);

        // Page index 1 with a page size of 1,000,000 fetches the whole filtered history in one
        // table, unlike GetDataTable, which passes the caller's paging.
        DataSet ds = DBkeyword.GetPriceChangeHistory(accountUsername, keyword, tfstate, searchId, 0, 1, 1000000, year, month, false,
            hour, minute, second, zstatu, frepos, cPos, aPos, datatype, dateShowType, execcnt, level, rolemode, 0, groups, plans);
        // No data set, no table or no rows returns "", which Page_Load turns into the no-data
        // message.
        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            return "";
        }
        else
        {
            StringBuilder html = new StringBuilder();
            // The header fixes thirteen columns, and every data row below appends exactly thirteen
            // cells in the same order: time, strategy, keyword, region, old price, position, left
            // and right counts, goal, frepos, nextpos, new price and reason.
            html.Append("<table><tr><td>时间</td><td>竞价策略</td><td>关键词</td><td>采样地域</td><td>原始价格</td><td>调价前排位</td><td>左最大排位</td><td>右最大排位</td><td>调价策略</td><td>上一排位</td><td>下一排位</td><td>新价格</td><td>调价状态</td></tr>");
            int colCount = ds.Tables[0].Columns.Count;
            long ruleGoalId;
            string areaName;
            // The areaid column stores region ids joined with '-', and this array is the separator
            // used to split them.
            string[] areaIdArr = new string[] { "-" };
            foreach (DataRow it in ds.Tables[0].Rows)
            {                
                // TryParse sets ruleGoalId on every row (0 on failure), so no value carries over
                // from the previous row. A zero id keeps the default goal text for that row.
                Int64.TryParse(it["rolegoalid"].ToString(), out ruleGoalId);
                html.Append("<tr>");
                html.Append("<td>").Append(it["sdate"]).Append("</td>");

                // The strategy cell joins up to three short labels with '/'. The first comes from
                // rolelevel ("0" versus any other value), the second from rolemode (only "0" or
                // "1" add a label), and the third from execcnt ("0" versus anything else).
                if (it["rolelevel"].ToString() == "0")
                    html.Append("<td>常/");
                else
                    html.Append("<td>高/");

                if (it["rolemode"].ToString() == "0")
                {
                    html.Append("快/");
                }
                else if (it["rolemode"].ToString() == "1")
                {
                    html.Append("经/");
                }

                if (it["execcnt"].ToString() == "0")
                    html.Append("循</td>");
                else
                    html.Append("单</td>");

                html.Append("<td>").Append(it["keyword"]).Append("</td>");
                // Reset for each row because areaName is declared outside the loop.
                areaName = "";
                if (it["areaid"].ToString() != "")
                {
                    // Splits areaid on '-' and drops empty pieces. Each piece that parses as an
                    // int is shown as its downRegion name, with commas only between parsed pieces.
                    // For example, "3--x-7" yields the names for 3 and 7 separated by one comma.
                    string[] aryStr = it["areaid"].ToString().Split(areaIdArr, StringSplitOptions.RemoveEmptyEntries);
                    if (aryStr != null && aryStr.Length > 0)
                    {
                        int count = 0;
                        for (int i = 0; i < aryStr.Length; i++)
                        {
                            int tempRegion;
                            if (int.TryParse(aryStr[i], out tempRegion))
                            {
                                if (count > 0)
                                {
                                    areaName += ",";
                                }
                                areaName += ((downRegion)tempRegion).ToString();
                                count += 1;
                            }
                        }
                    }
                }
                html.Append("<td>").Append(areaName).Append("</td>");
                html.Append("<td>").Append(it["oldprc"]).Append("</td>");

                // The position text is the TFCurPosType name of postype followed by the number in
                // pos. machinetype "2" drops the name prefix, and pos 9999 or -1 replace the whole
                // text with fixed messages. These are the same rules as getShowPosition plus the
                // machinetype check.
                string frePosType = it["postype"].ToString() == "" ? "" : ((TFCurPosType)Convert.ToInt32(it["postype"])).ToString();
                if (it["machinetype"].ToString() == "2")
                {
                    frePosType = "";
                }
                if (it["pos"].ToString() == "9999")
                {
                    frePosType = "首页未发现";
                }
                else if (it["pos"].ToString() == "-1")
                {
                    frePosType = "网络不稳，稍后再试";
                }
                else
                {
                    frePosType = frePosType + it["pos"].ToString();
                }
                html.Append("<td>").Append(frePosType).Append("</td>")
                    .Append("<td>").Append(it["leftcnt"]).Append("</td>")
                    .Append("<td>").Append(it["rightcnt"]).Append("</td>");

                // Rows without a positive rule goal id keep this default label in both the cell
                // and its tooltip.
                string goalDisplay = "同步数据或执行竞价";
                string goalMouseDisplay = "同步数据或执行竞价";
                if (ruleGoalId > 0)
                {
                    // An empty despostype falls back to a fixed left-side label, otherwise its
                    // TFdesPosType name is used. machinetype "2" clears the label entirely.
                    string desPosDisplay = it["despostype"].ToString() == "" ? "左侧" : ((TFdesPosType)Convert.ToInt32(it["despostype"])).ToString();
                    if (it["machinetype"].ToString() == "2")
                    {
                        desPosDisplay = "";
                    }
                    if ((it["despostype"].ToString() == "100") || (it["despostype"].ToString() == "101"))
                    {
                        string domain = it["m2"].ToString();
                        domain = domain.Replace("http://", "");
                        goalMouseDisplay = desPosDisplay + "：" + domain;
                        goalDisplay = SubStrBeautiful.cutStr(goalMouseDisplay, 15, "...");
                    }
                    else
                    {
                        // Otherwise the goal name comes from share.GetGoalNameByid. Names without
                        // the first-page marker get the position label in front, except goal id 9,
                        // which gets nothing in front.
                        goalMouseDisplay = share.GetGoalNameByid(ruleGoalId);
                        if (!goalMouseDisplay.Contains("首页"))//9排位下的出价上限不显示
                        {
                            goalMouseDisplay = ((ruleGoalId == 9) ? "" : desPosDisplay) + share.GetGoalNameByid(ruleGoalId);
                        }
                        goalDisplay = goalMouseDisplay;
                        
                    }
                }

                // The title attribute holds the untruncated goal text and the cell holds the
                // possibly shortened one.
                html.Append("<td title='" + goalMouseDisplay + "'>").Append(goalDisplay).Append("</td>");
                html.Append("<td>").Append(it["frepos"]).Append("</td>")
                .Append("<td>").Append(it["nextpos"]).Append("</td>")
                .Append("<td>").Append(it["price"]).Append("</td>");

                // The raw reason is written both as the cell text and as its tooltip.
                var oldReason = it["reason"].ToString();
                html.Append("<td title='" + oldReason + "'>").Append(oldReason).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
            return html.ToString();
        }
    }
    /// <summary>
    /// 删除有问题的竞价历史数据
    /// </summary>
    /// <param name="accountUsername"></param>
    /// <param name="searchId"></param>
    /// <param name="year"></param>
    /// <param name="month"></param>
    /// <returns></returns>
    [AjaxMethod]
    public int delData(string accountUsername, int searchId, int year, int month)
    {
        // Returns 1 when DBkeyword.delHistory reports success and 0 otherwise, a number the
        // browser script can test directly.
        bool reVal = DBkeyword.delHistory(accountUsername, searchId, year, month);
        return reVal ? 1 : 0;
    }
    /// <summary>
    /// 竞价历史
    /// </summary>
    /// <param name="accountUsername">账户</param>
    /// <param name="keyword">关键词</param> 
    /// <param name="tfstate">状态：-1所有 0正常 2已删除</param>
    /// <param name="dateStr">起始时间及排位限制</param>
    /// <param name="pageIndex">页索引</param>
    /// <param name="pageSize">页大小</param> 
    /// <param name="year">年</param>
    /// <param name="month">月 </param> 
    /// <param name="pval">排位值</param>
    /// <param name="runM">抢位标志</param>
    /// <param name="roleMode">竞价策略</param>
    /// <param name="wd">页面宽度</param> 
    /// <returns>结果：日志数/$/共N条数据(分页用）</returns>
    [AjaxMethod]
    public string GetDataTable(string accountUsername, string keyword, string dateStr, int tfstate, int searchId, int pageIndex, int pageSize, int year, int month, int pval, int runM, int roleMode, int wd, int hideHistory, string groups, string plans)
    { 
        // dateStr needs at least thirteen '$'-separated integers in this order: hour, minute,
        // second, zstatu, frepos, cPos, aPos, datatype, dateShowType, tgType, blgId, grank,
        // execcnt. A shorter string or a non-number throws out of this method.
        string[] strArr = dateStr.Split("$".ToCharArray());
        int hour = Convert.ToInt32(strArr[0]);
        int minute = Convert.ToInt32(strArr[1]);
        int second = Convert.ToInt32(strArr[2]);

        int zstatu = Convert.ToInt32(strArr[3]);
        int frepos = Convert.ToInt32(strArr[4]);
        int cPos = Convert.ToInt32(strArr[5]);
        int aPos = Convert.ToInt32(strArr[6]);

        int datatype = Convert.ToInt32(strArr[7]);
        int dateShowType = Convert.ToInt32(strArr[8]);
        int tgType = Convert.ToInt32(strArr[9]);
        int blgId = Convert.ToInt32(strArr[10]);
        int grank = Convert.ToInt32(strArr[11]);
        int execcnt = Convert.ToInt32(strArr[12]);

        // Passes the caller's pageIndex and pageSize, so only one page of rows comes back. A
        // second table, when present, carries the total count.
        DataSet ds = DBkeyword.GetPriceChangeHistory(
            accountUsername, keyword, tfstate, 
            searchId, 0, pageIndex, pageSize, 
            year, month, false,
            second, 
            zstatu, 
            frepos, 
            cPos, 
            dateShowType, 
            tgType, 
            blgId, 
            grank, 
            execcnt, 
            runM,
            pval, roleMode, hideHistory, groups, plans,
            aPos, datatype
            );
        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            // An empty result keeps the same "rows$$$total" shape as success, with no rows and a
            // total of 0, so the client can split both cases the same way.
            return "$$$0";
        }
        else
        {
            StringBuilder html = new StringBuilder();
            int trNum = 0;//数据序号
            int totalNum =  0;
            if (ds.Tables.Count > 1)
            {
                // With a second table, its first cell is the total across all pages. Without one,
                // this page's row count is used as the total.
                totalNum =  Convert.ToInt32(ds.Tables[1].Rows[0][0]);//总共数据数量
            }
            else
            {
                totalNum = ds.Tables[0].Rows.Count;
            }
            string[] areaIdArr = new string[] { "-" };
            foreach (DataRow it in ds.Tables[0].Rows)
            {
                long ruleGoalId;
                Int64.TryParse(it["rolegoalid"].ToString(), out ruleGoalId);
                // Rows without a positive rule goal id are skipped and subtracted from the total.
                // For example, a total of 40 with two such rows on this page reports 38.
                if (! (ruleGoalId > 0)) {
                    totalNum--;
                    continue;
                }
                string kw = it["keyword"].ToString();
                // Rows with an empty keyword are also skipped, but unlike the case above they are
                // not subtracted from the total.
                if (String.IsNullOrEmpty(kw))
                {
                    continue;//关键词为空的，疑似添加了过期数据
                }

                // Plan, unit and keyword ids joined with '|' are kept in a hidden input on each
                // row for the page script.
                string keystr = it["planid"] + "|" + it["unitid"] + "|" + it["keyid"];
                // trNum counts only rows actually written, so skipped rows do not break the
                // alternating background. Even rows get class bgf8 and pass 0 to changecolor, odd
                // rows pass 1.
                bool bgcolor = trNum % 2 == 0;
                string lastdata = "0"; //本条竞价历史为中间状态的竞价历史
                // lastdata is "1" when islast is "1" and both firstpos and firstpostype are not
                // "0". It is "2" when islast is "1" but either of them is "0", and "0" for any
                // other islast.
                if (it["islast"].ToString() == "1")
                {
                    if (it["firstpos"].ToString() != "0" && it["firstpostype"].ToString() != "0")
                    {
                        lastdata = "1"; //本条竞价历史为完整竞价历史（含第一和最后）
                    }
                    else
                        lastdata = "2";  //本条竞价历史为最终竞价历史        
                }
                else
                    lastdata = "0";

                html.Append("<tr onmouseover='changecolor(this,1);' onmouseout='changecolor(this,2," + (bgcolor ? 0 : 1) + ");' ").Append(bgcolor ? " class='bgf8'" : "").Append(">");

                string firstprice = it["firstprice"].ToString();
                string price = it["price"].ToString();
                string reasonnFew = it["reasonnew"].ToString();
                if (string.IsNullOrEmpty(firstprice))
                {
                    firstprice = "0";
                }
                if (string.IsNullOrEmpty(price))
                {
                    price = "0";
                }

                
                // The checkbox carries the row's rule, keyword, plan and group ids, the lastdata
                // flag, the first and current position texts from getShowPosition, both prices at
                // two decimals and machinetype as attributes for script that reads the checked
                // rows.
                html.Append("<td><input name='cbKeywords' id='chkbox' type='checkbox' value='on' "
                    + "rolegoalid='" + it["rolegoalid"] + "' "
                    + "roleid='" + it["roleid"] + "' "
                    + "keyid='" + it["keyid"] + "' "
                    + "planid='" + it["planid"] + "' "
                    + "groupid='" + it["unitid"] + "' " 
                    + " isLastData='" + lastdata + "' "
                    + " firstpos='" + getShowPosition(it["firstpostype"].ToString(), it["firstpos"].ToString()) + "' "
                    + "nowpos='" + getShowPosition(it["postype"].ToString(), it["pos"].ToString()) + "' "
                    + "firstprice='" + Convert.ToDouble(firstprice).ToString("f2") + "' "
                    + "nowprice='" + Convert.ToDouble(price).ToString("f2") + "' "
                    + "machinetype='" + it["machinetype"] + "' "
                    + "/></td>");

                // sDate drives the displayed time, the one-hour screenshot window and the getpath
                // arguments. The "d日H:m:s" format prints the day of month and unpadded time, so
                // the 5th at 09:03:07 shows as 5日9:3:7.
                DateTime sDate = Convert.ToDateTime(it["sdate"]);
                html.Append("<td onmouseover='OpenLayerLastData(this);' onmouseout='CloseLayerLastData();'>").Append(sDate.ToString("d日H:m:s")).Append(
                    "<input type='hidden' id='hid_plan_" + it["id"] + "' value='" + keystr + "'  ruleid='" + it["roleid"].ToString() + "'/></td>");
                //策略
                if (wd == 1024 || wd == 1152 || wd == 1280)
                {
                    html.Append("<td style='text-align:center;padding-left:0px;padding-right:0px;' >");//修改宽度
                }
                else
                {
                    html.Append("<td style='text-align:center;' >");
                }
                // Uses the same three strategy labels as GetDataOut, here as separate div badges.
                if (it["rolelevel"].ToString() == "0")
                {
                    if (wd == 1024 || wd == 1152 || wd == 1280)
                        html.Append("<div id=\"new_ww_bluek_wxb\">常</div>");
                    else
                        html.Append("<div id=\"new_ww_bluek_wxb\">常</div>");
                }
                else
                {
                    if (wd == 1024 || wd == 1152 || wd == 1280)
                        html.Append("<div id=\"new_ww_bluek_wxb\" >高</div>");
                    else
                        html.Append("<div id=\"new_ww_bluek_wxb\">高</div>");
                }

                if (it["rolemode"].ToString() == "0")
                {
                    if (wd == 1024 || wd == 1152 || wd == 1280)
                        html.Append("<div id=\"new_ww_greenk_wxb\" >快</div>");
                    else
                        html.Append("<div id=\"new_ww_greenk_wxb\">快</div>");
                }
                else if (it["rolemode"].ToString() == "1")
                {
                    if (wd == 1024 || wd == 1152 || wd == 1280)
                        html.Append("<div id=\"new_ww_greenk_wxb\" >经</div>");
                    else
                        html.Append("<div id=\"new_ww_greenk_wxb\">经</div>");
                }

                if (it["execcnt"].ToString() == "0")
                {
                    if (wd == 1024 || wd == 1152 || wd == 1280)
                        html.Append("<div id=\"new_ww_fenk_wxb\" >循</div>");
                    else
                        html.Append("<div id=\"new_ww_fenk_wxb\">循</div>");
                }
                else
                {
                    if (wd == 1024 || wd == 1152 || wd == 1280)
                        html.Append("<div id=\"new_ww_fenk_wxb\" >单</div>");
                    else
                        html.Append("<div id=\"new_ww_fenk_wxb\">单</div>");
                }
                html.Append("</td>");

                //核心词出价关键词
                html.Append("<td title='" + HttpUtility.HtmlEncode(kw) + "'>").Append(HttpUtility.HtmlEncode(SubStrBeautiful.cutStr(kw, 14, "..."))).Append("</td>");

                //地域
                //areaid应对的地域名称
                string areaName = "";
                // Uses the same region parsing as GetDataOut: split on '-', keep integer pieces
                // and join their downRegion names with commas.
                if (it["areaid"].ToString() != "")
                {
                    string[] aryStr = it["areaid"].ToString().Split(areaIdArr, StringSplitOptions.RemoveEmptyEntries);
                    if (aryStr != null && aryStr.Length > 0)
                    {
                        int count = 0;
                        for (int i = 0; i < aryStr.Length; i++)
                        {
                            int tempRegion;
                            if (int.TryParse(aryStr[i], out tempRegion))
                            {
                                if (count > 0)
                                {
                                    areaName += ",";
                                }
                                areaName += ((downRegion)tempRegion).ToString();
                                count += 1;
                            }
                        }
                    }
                }
                // The cell shows at most 4 characters plus "..." while the title attribute keeps
                // the full region list.
                string areaShow = SubStrBeautiful.cutStr(areaName, 4, "...");
                html.Append("<td class='alignC' title='" + areaName + "'>").Append(areaShow).Append("</td>");

                if (ruleGoalId > 0)
                {
                    // The old price is prefixed with a currency sign.
                    html.Append("<td class='alignC'>￥").Append(it["oldprc"]).Append("</td>");

                    // The position text follows the same rules as the export: the TFCurPosType
                    // name plus pos, no name for machinetype "2", and fixed messages for 9999 and
                    // -1.
                    string frePosType = it["postype"].ToString() == "" ? "" : ((TFCurPosType)Convert.ToInt32(it["postype"])).ToString();
                    if (it["machinetype"].ToString() == "2")
                    {
                        frePosType = "";
                    }
                    if (it["pos"].ToString() == "9999")
                    {
                        frePosType = "首页未发现";
                    }
                    else if (it["pos"].ToString() == "-1")
                    {
                        frePosType = "网络不稳，稍后再试";
                    }
                    else
                    {
                        frePosType = frePosType + it["pos"].ToString();
                    }
                    //显示历史数据截图满足条件 ：竞价历史数据距离现在1个小时以内（截图总共1个小时时间）
                    String picName = it["m1"].ToString();
                    string onclickPicStartS = "";
                    string onclickPicEndS = "";
                    // A screenshot link is added only when m1 names a file and the record is less
                    // than an hour old. With sDate at 10:00, a request at 10:45 links the position
                    // text, while one at 11:05 shows it plain.
                    if (String.IsNullOrEmpty(picName) || sDate.AddHours(1) < DateTime.Now)
                    {
                        picName = "";
                        onclickPicStartS = "";
                        onclickPicEndS = "";
                    }
                    else
                    {
                        // getpath receives the record's year, month, day, hour, minute and second
                        // and the image path under ../kz/, and the click returns false so the '#'
                        // link does not navigate.
                        onclickPicStartS = "<a onclick=\"getpath("
                            + sDate.Year + ","
                            + sDate.Month + ","
                            + sDate.Day + ","
                            + sDate.Hour + ","
                            + sDate.Minute + ","
                            + sDate.Second
                            + ",'../kz/" + picName
                            + "');return false;\" href='#'><span class='blue'>";
                        onclickPicEndS = "</span></a>";
                    }
                    html.Append("<td class='alignC'>").Append(onclickPicStartS).Append(frePosType).Append(onclickPicEndS).Append("</td>")
                    .Append("<td class='alignC'>").Append(it["leftcnt"]).Append("</td>")//左最大排位
                    .Append("<td class='alignC'>").Append(it["rightcnt"]).Append("</td>");//右最大排右
                }
                else {
                    // A single cell spanning four columns takes the place of the old price,
                    // position, left count and right count cells so the row stays aligned.
                    html.Append("<td class='alignC' colspan='4'></td>");
                }
                string goalDisplay = "同步数据或执行竞价";
                string goalMouseDisplay = "同步数据或执行竞价";
                if (ruleGoalId > 0)
                {
                    // Same despostype fallback as the export: a fixed left-side label when empty,
                    // otherwise the TFdesPosType name, cleared for machinetype "2".
                    string desPosDisplay = it["despostype"].ToString() == "" ? "左侧" : ((TFdesPosType)Convert.ToInt32(it["despostype"])).ToString();
                    if (it["machinetype"].ToString() == "2")
                    {
                        desPosDisplay = "";
                    }
                    // Here the goal text comes from the row's goal column, not from
                    // share.GetGoalNameByid as in GetDataOut.
                    goalMouseDisplay = it["goal"].ToString();
                    goalDisplay = "";
                    if ((it["despostype"].ToString() == "100") || (it["despostype"].ToString() == "101"))
                    {
                        string domain = it["m2"].ToString();
                        domain = domain.Replace("http://", "");
                        goalMouseDisplay = desPosDisplay + "：" + domain;
                        goalDisplay = SubStrBeautiful.cutStr(goalMouseDisplay, 15, "...");
                    }
                    else
                    {
                        // One fixed minimum-price text is shown unchanged. "0" or empty becomes
                        // the first-page minimum-price text, and any text without the first-page
                        // marker gets the position label in front.
                        if (goalMouseDisplay == "使用最低展现价格")
                        {
                            goalDisplay = goalMouseDisplay;
                        }
                        else
                        {   
                            if (goalMouseDisplay == "0" || goalMouseDisplay == "")
                            { 
                                goalMouseDisplay = "首页最低展现价格"; 
                            }
                            
                            if (!goalMouseDisplay.Contains("首页")) 
                            {
                                goalMouseDisplay = desPosDisplay + goalMouseDisplay;
                            }
                            goalDisplay = goalMouseDisplay;
                        }
                    }
                }
                // The tooltip keeps the full goal text used for the cell.
                html.Append("<td class='alignC' title='" + goalMouseDisplay + "'>").Append(goalDisplay).Append("</td>");

                // frepos and nextpos are cut to 8 characters plus "..." in the cell, with the full
                // value in the title.
                html.Append("<td title='" + it["frepos"] + "'>").Append(SubStrBeautiful.cutStr(it["frepos"].ToString(), 8, "...")).Append("</td>");
                html.Append("<td title='" + it["nextpos"] + "'>").Append(SubStrBeautiful.cutStr(it["nextpos"].ToString(), 8, "...")).Append("</td>");
                if (ruleGoalId > 0)
                {
                    //本次调价幅度
                    double pval2 = Convert.ToDouble(it["price"]) - Convert.ToDouble(it["oldprc"]);
                    // The change is price minus oldprc. It is shown only when non-zero and state
                    // is "999" or "0", otherwise "--". A rise shows in red with a '+' and a drop
                    // in green: price 1.50 over oldprc 1.20 shows +0.30, and 1.00 shows -0.20.
                    string str = "--";
                    string color = "";
                    var intvalue = 999.ToString();//提价成功
                    var heavyvalue = 0.ToString();//降价成功
                    if (pval2 != 0 && (it["state"].ToString() == intvalue || it["state"].ToString() == heavyvalue))
                    {
                        str = pval2.ToString("f2");
                        color = " style='color:Green'";
                        if (pval2 > 0)
                        {
                            color = " style='color:Red'";
                            str = "+" + str;
                        }
                    }
                    html.Append("<td class='alignR' " + color + ">").Append(str).Append("</td>");
                }
                else
                {
                    html.Append("<td></td>");
                }

                //增加：【修改竞价策略】  【删除竞价策略】
                //修改条件： rolestate：0，1可修改，2：已删除， rolegoalid==0说明该关键词没有使用策略
                string state = it["rolestate"].ToString();
                // The edit and delete icons appear only for rows with a rule goal whose rolestate
                // is "0" or "1".
                bool canEdit = false;
                if (ruleGoalId>0 && (state == "0" || state == "1"))
                {
                    canEdit = true;
                }

                string reason = "";
                string showReason = "";
                reason = it["reason"].ToString();
                showReason = SubStrBeautiful.cutStr(reason, 8, "...");
                // The price cell uses the adjusted string from above, so an empty price shows 0.
                html.Append("<td style='padding-left:15px' title='" + price + "'>").Append(price).Append("</td>");
                // reasonnew is HTML-encoded for both the text and the tooltip.
                html.Append("<td style='padding-left:15px' title='" + HttpUtility.HtmlEncode(reasonnFew) + "'>").Append(HttpUtility.HtmlEncode(reasonnFew)).Append("</td>");
                if (canEdit)
                {
                    // Edit calls ShowRoleControl with the keyword id and the button id. Delete
                    // opens the 'del' layer with the row id. Hidden inputs keyed by row id keep
                    // the encoded keyword and a flag that is "1" when the goal text contains the
                    // average-lowering marker.
                    html.Append("<td class='alignC'>")
                        .Append("<a href='javascript:void(0)' title='修改竞价策略和出价上限' onclick=\"ShowRoleControl('0','").Append(it["keyid"]).Append("','btnEditRule_" + it["id"] + "')\" id=\"btnEditRule_" + it["id"] + "\">  <img src='../images/edit_P.gif' /></a> ")
                        .Append("<a href='javascript:void(0)' title='删除竞价策略' onclick=\"OpenLayer('del'," + it["id"] + ")\" id=\"btnDelRule_" + it["id"] + "\"><img src='../images/edit_D.gif' /></a>"
                        + "<input type='hidden' id='hidname_" + it["id"] + "' value='" + HttpUtility.HtmlEncode(it["keyword"].ToString()) + "'/>"
                        + "<input type='hidden' id='hidiscpc_" + it["id"] + "' value='" + (goalMouseDisplay.Contains("降低平均") ? "1" : "0") + "'/></td>");
                }
                else
                {
                    html.Append("<td class='alignC'></td>");
                }

                if (ruleGoalId > 0)
                {
                    // The trend icon opens the 'info' layer with the row id.
                    html.Append("<td class='alignC'> <a href='javascript:void(0)' title='查看价格变化趋势' onclick=\"OpenLayer('info'," + it["id"] + ")\" id=\"btnInfo_" + it["id"] + "\"> <img src='../images/icon-qushi.png' /></a> </td>");
                }
                else
                {
                    html.Append("<td class='alignC'></td>");
                }
                html.Append("</tr>");
                trNum++;
            }

            // Returns "rows$$$total", where rows is bare <tr> markup with no table wrapper, so the
            // client inserts it into its own table.
            return html.ToString() + "$$$" + totalNum;
        }
    }

    /// <summary>
    /// 更改rule
    /// </summary>
    /// <param name="accountid"></param>
    /// <param name="ruleid"></param>
    /// <param name="maxprice"></param>
    /// <param name="minprice"></param>
    /// <param name="goal"></param>
    /// <param name="despostype"></param>
    /// <param name="isstarti">关键词是否开启</param>
    /// <param name="followUrl"></param>
    /// <param name="rolemodel">竞价模式，0为经济，1为快速，速率模式为Null,NULL为不变</param>
    /// <param name="maxpricemode"></param>
    /// <param name="execcnt">执行类型，0为循环，1为单次,(偶尔开频繁关)</param>
    /// <returns></returns>
    [AjaxMethod]
    public string UpdateRule(int accountid, long ruleid, double maxprice, double minprice, long goal, TFdesPosType despostype, int isstarti, string followUrl, int rolemodel,int maxpricemode,int execcnt)
    {
        // Rejects a maximum price above 999, or a minimum above the maximum, before touching the
        // database. For example, maxprice 5 with minprice 6 returns "failed".
        if (maxprice > 999 || minprice > maxprice)
            return "failed";
        // The first-position and last-position goals need a non-empty followUrl, and the URL is
        // trimmed before it is saved.
        if (despostype == TFdesPosType.首位 || despostype == TFdesPosType.末位)
        {
            if (!(followUrl.Length > 0))
                return "failed";
        }
        // DBkeyword.UpdateRule takes an array of rule ids, so the single rule is wrapped in a
        // one-element array.
        long[] arr = new long[1];
        arr[0] = ruleid;
        // isstarti 1 maps to the open state, and any other value pauses the rule.
        RoleState isstart = RoleState.暂停;
        if (isstarti == 1)
            isstart = RoleState.开启;

        // The boolean result becomes "success" or "failed" for the script.
        bool result = DBkeyword.UpdateRule("", accountid, arr, maxprice, minprice, followUrl.Trim(), goal, despostype, isstart, false, rolemodel, maxpricemode, execcnt);
        return result ? "success" : "failed";
    }

    /// <summary>
    /// 删除某个竞价策略
    /// </summary>
    /// <param name="accountid"></param>
    /// <param name="roleid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string delRule(int accountid, long roleid)
    {
        // Passes false as the third argument and maps the boolean result to "success" or "failed".
        bool result = DBkeyword.DELrule(accountid, roleid, false);
        return result ? "success" : "failed";
    }

    /// <summary>
    /// 价格变化曲线图
    /// </summary>
    /// <param name="year"></param>
    /// <param name="month"></param>
    /// <param name="planid"></param>
    /// <param name="unitid"></param>
    /// <param name="keyid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string getLineChart(int year, int month, long planid, long unitid, long keyid)
    {
        // Builds a <graph> XML string with styling attributes and the month in the caption. Each
        // row of the first table adds one <set>, in the order the rows come back, with value set
        // to price and hover text set to sdate. An empty table yields a graph with no sets.
        DataSet ds = DBkeyword.GetPriceChangeLine(year, month, planid, unitid, keyid);

        StringBuilder linechart = new StringBuilder();
        linechart.Append("<graph caption='价格变化趋势(" + month + "月)' PYAxisName='' SYAxisName='' showvalues='0' anchorSides='10' anchorRadius='3' anchorBorderColor='009900' " +
            "baseFontSize='12' animation='1' showColumnShadow='0' showShadow='0' canvasBorderThickness='1'" +
            " formatNumber='0' formatNumberScale='2' chartTopMargin='30' " +
            " divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' " +
            "canvasBgColor='a6bfdd' bgColor='a6bfdd' " +
            "decimalPrecision='2' divLineDecimalPrecision='2' limitsDecimalPrecision='2' " +
            "chartTopMargin='0' chartBottomMargin='0' showAnchors='0'>");

        foreach (DataRow item in ds.Tables[0].Rows)
        {
            linechart.Append("<set name=\"\" value=\"" + item["price"] + "\" hoverText='" + item["sdate"] + "'/> ");
        }

        linechart.Append("</graph>");
        return linechart.ToString();
    }

    /// <summary>
    /// 检验要添加的优先级核心词
    /// </summary>
    /// <param name="valValue"></param>
    [AjaxMethod]
    public string ValKeyWd(string valValue)
    {
        // Splits on commas and drops empty entries, then keeps each word that DBkeyword.ValKeyWd
        // accepts, in input order. For example, "a,,b,c" with a and c accepted returns "a,c", and
        // nothing accepted returns "".
        string[] valValueArray = valValue.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        string resulWd = string.Empty;
        for (int i = 0; i < valValueArray.Length; i++)
        {
            if (DBkeyword.ValKeyWd(valValueArray[i]))
                resulWd += valValueArray[i] + ",";
        }

        // Removes the trailing comma left after the last accepted word.
        if (resulWd.Length > 0)
            resulWd = resulWd.Substring(0, resulWd.Length - 1);
        return resulWd;
    }
    /// <summary>
    /// 结果排名位置描述
    /// </summary>
    /// <param name="posType">位置类型</param>
    /// <param name="pos">排名</param>
    /// <returns></returns>
    public string getShowPosition(string posType, string pos)
    {
        // Builds the position text from the TFCurPosType name of posType followed by pos. For
        // example, posType "" with pos "3" gives "3". pos "9999" and "-1" replace the text with
        // fixed messages, and a non-numeric posType throws FormatException.
        string showPosi = posType == "" ? "" : ((TFCurPosType)Convert.ToInt32(posType)).ToString();
        if (pos == "9999")
        {
            showPosi = "首页未发现";
        }
        else if (pos == "-1")
        {
            showPosi = "网络不稳，稍后再试";
        }
        else
        {
            showPosi = showPosi + pos.ToString();
        }
        return showPosi;
    }

    /// <summary>
    /// 获取上次的竞价时间
    /// </summary>
    /// <param name="accountid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string getBaiDuTime(string accountid)
    {
        try
        {
            // Returns the first cell of the first row as text. It returns "" when there are no
            // rows or when any exception occurs, and the exception message is logged.
            DataSet ds = DBkeyword.getBaiDuTime(accountid);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][0].ToString();               
            }
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.Message);
        }
        return ""; 
    }

    /// <summary>
    /// 新的统计
    /// </summary>
    /// <param name="username">账户名称</param>
    /// <returns></returns>
    [AjaxMethod]
    public string GethisTongJi2(string username, string searchengine, string accountid)
    {
        try
        {
            // Builds four '$'-prefixed fields. Three rows in the first table give three values,
            // two rows give two values plus an empty field, and any other count gives only the
            // first row's value. The first cell of the second table follows. For example, 5, 3, 8
            // and 2 give "$5$3$8$2", which is returned as "5$3$8$2".
            DataSet ds = DBkeyword.GetHisTongJi2(username, searchengine, accountid);
            string resultstr = string.Empty;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Count == 3)
                {//提价|成功降价|成功调价|操作次数
                    resultstr += "$" + ds.Tables[0].Rows[0][0].ToString() + "$" + ds.Tables[0].Rows[1][0].ToString() + "$" + ds.Tables[0].Rows[2][0].ToString();
                }
                else if (ds.Tables[0].Rows.Count == 2)
                {
                    //提价|成功降价|成功调价|操作次数
                    resultstr += "$" + ds.Tables[0].Rows[0][0].ToString() + "$" + ds.Tables[0].Rows[1][0].ToString() + "$";
                }
                else
                {
                    //提价|成功降价|成功调价|操作次数
                    resultstr += "$" + ds.Tables[0].Rows[0][0].ToString() + "$$";
                }
            }
            else
            {
                resultstr += "$$$";
            }


            if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                resultstr += "$" + ds.Tables[1].Rows[0][0].ToString();//未开启策略词数
            }
            else
            {
                resultstr += "$";
            }

            // When both tables are empty every field is blank, and "0" is returned in place of
            // "$$$$". Otherwise the leading '$' characters are trimmed.
            if (resultstr == "$$$$")
            {
                return "0";
            }
            else
            {
                resultstr = resultstr.TrimStart('$');
                return resultstr;
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged with their full text and also return "0".
            LogInfo.WLlog(ex.ToString());
        }
        return "0";
    }

    /// <summary>
    /// 竞价统计调价信息
    /// </summary>
    /// <param name="accountname">账户名称</param>
    /// <param name="accountid">账户ID</param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetHisTongJi(string accountname, string accountid)
    {
        try
        {
            // Returns keycnt, keycntGao, keycntff at two decimals, and the time since logintime1,
            // joined by '$'. The day part appears only once at least a day has passed: 1 day 2 h 3
            // min 4 s gives "1天2小时3分4秒", and 2 h alone gives "2小时0分0秒".
            DataSet ds = DBkeyword.GetHisTongJi(accountname, accountid);
            if (ds.Tables[0].Rows.Count > 0)
            {
                string timediffstr = "";
                TimeSpan ts = DateTime.Now - DateTime.Parse(ds.Tables[0].Rows[0]["logintime1"].ToString());
                if (ts.Days > 0)
                {
                    timediffstr = "" + ts.Days + "天";
                }
                return ds.Tables[0].Rows[0]["keycnt"].ToString() + "$" +
                    ds.Tables[0].Rows[0]["keycntGao"].ToString() + "$" +
                    Convert.ToDouble(ds.Tables[0].Rows[0]["keycntff"]).ToString("f2") + "$" + timediffstr + ts.Hours + "小时" + ts.Minutes + "分" + ts.Seconds + "秒";
            }
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.ToString());
        }
        // No rows, or any logged exception, returns "".
        return "";
    }

    /// <summary>
    /// 加载下方的点击均价和点击数量
    /// </summary>
    /// <param name="accountid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetClicksCpc(string accountid)
    {
        try
        {
            // Each row becomes "clicks,average", where the average is sumcost divided by sumclicks
            // in "f" format. For example, sumcost 30 over sumclicks 12 typically gives "12,2.50".
            // A sumclicks of "0" gives "0,0" without dividing.
            DataSet ds = DBkeyword.GetClickCpc(accountid);
            if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
            {
                string result = "";
                if (ds.Tables[0].Rows.Count == 1)
                {
                    if (ds.Tables[0].Rows[0]["sumclicks"].ToString() == "0")
                    {
                        result = "0,0";
                    }
                    else
                    {
                        result = ds.Tables[0].Rows[0]["sumclicks"] + "," + (Convert.ToDouble(ds.Tables[0].Rows[0]["sumcost"]) / Convert.ToDouble(ds.Tables[0].Rows[0]["sumclicks"])).ToString("f");
                    }
                    return result;
                }
                else if (ds.Tables[0].Rows.Count == 2)
                {
                    if (ds.Tables[0].Rows[0]["sumclicks"].ToString() == "0")
                    {
                        result = "0,0";
                    }
                    else
                    {
                        result = ds.Tables[0].Rows[0]["sumclicks"] + "," + (Convert.ToDouble(ds.Tables[0].Rows[0]["sumcost"]) / Convert.ToDouble(ds.Tables[0].Rows[0]["sumclicks"])).ToString("f");
                    }
                    if (ds.Tables[0].Rows[1]["sumclicks"].ToString() == "0")
                    {
                        result += "$0,0";
                    }
                    else
                    {
                        result += "$" + ds.Tables[0].Rows[1]["sumclicks"] + "," + (Convert.ToDouble(ds.Tables[0].Rows[1]["sumcost"]) / Convert.ToDouble(ds.Tables[0].Rows[1]["sumclicks"])).ToString("f");
                    }
                    return result;
                }
            }
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.ToString());
        }
        return "";
    }

    /// <summary>
    /// 根据条件显示关键词
    /// </summary>
    /// <param name="accountid"></param>
    /// <param name="type"></param>
    /// <param name="cpcprice"></param>
    /// <param name="pindex"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetCpcKeyData(string accountid, string type, string cpcprice, string pindex)
    {
        string html = "";
        try
        {
            // Expects exactly two tables and returns "count$$$rows$$$,id1,id2,". The count is the
            // first cell of the second table, and the id list keeps a leading and a trailing
            // comma. Any other table count, or an exception, returns "".
            DataSet ds = DBkeyword.GetCpcKeyData(accountid, type, cpcprice, pindex);
            if (ds != null && ds.Tables != null && ds.Tables.Count == 2)
            {
                html = ds.Tables[1].Rows[0][0] + "$$$";
                string realids = ",";
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // A postype below 3 gets the left label, and 3 or above gets the right label.
                    // machinetype "2" clears it. lastpos 9999, -1 and 0 get fixed messages, and
                    // any other lastpos is appended to the side label.
                    string showPosi = Convert.ToInt32(ds.Tables[0].Rows[i]["postype"]) < 3 ? "左侧" : "右侧";
                    if (ds.Tables[0].Rows[i]["machinetype"].ToString() == "2")
                    {
                        showPosi = "";
                    }
                    if (ds.Tables[0].Rows[i]["lastpos"].ToString() == "9999")
                    {
                        showPosi = "首页未发现";
                    }
                    else if (ds.Tables[0].Rows[i]["lastpos"].ToString() == "-1")
                    {
                        showPosi = "网络不稳，稍后再试";
                    }
                    else if (ds.Tables[0].Rows[i]["lastpos"].ToString() == "0")
                    {
                        showPosi = "未检测";
                    }
                    else
                    {
                        showPosi = showPosi + ds.Tables[0].Rows[i]["lastpos"].ToString();
                    }

                    // Collects the real ids of every listed row so the client gets them back in
                    // the last field.
                    realids += ds.Tables[0].Rows[i]["realid"] + ",";

                    // The row id joins type and realid, and the remove icon calls the client
                    // function whose name ends in type. This keeps the lists for different types
                    // apart on one page.
                    html += "<tr id='tr" + type.ToString() + ds.Tables[0].Rows[i]["realid"].ToString() + "'>";
                    html += "<td>" + ds.Tables[0].Rows[i]["aname"] + "</td>";
                    html += "<td>" + Convert.ToDouble(ds.Tables[0].Rows[i]["price"]).ToString("f2") + "</td>";
                    html += "<td>" + showPosi + "</td>";                    
                    html += "<td><img src='../images/0dui.gif' title='不调整这个词' style='cursor:pointer;' onclick=\"removeCpc"+type+"('" + ds.Tables[0].Rows[i]["realid"] + "')\"/></td>";
                    html += "</tr>";
                }

                html += "$$$" + realids;
                return html;
            }
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.ToString());
        }
        return "";
    }

    /// <summary>
    /// 执行
    /// </summary>
    /// <param name="realids0">调整价格</param>
    /// <param name="realids1">不调整价格</param>
    /// <param name="accountid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string CpcOpinionexe(string realids0, string realids1, int accountid, string cpcprice)
    {
        try
        {
            // realids0 lists keywords to lower. One task with parameter "down:10%" is created for
            // them, then DBkeyword.UpdateRolePice runs, and its own exception is logged without
            // stopping the rest.
            if (realids0 != "" && realids0 != ",")
            {
                realids0 = realids0.Replace(",,", ",").Trim(',');

                int taskid = 0;
                int mId = DBkeyword.GetMediaId(accountid);
                // Every task follows the same four steps. InsetToTask inserts it, GetTaskId reads
                // back its id for this task type, Insertt_Taskkeylist stores the rows built by
                // Task_keyList, and UpdateTask sets the parameter and the pending status. A failed
                // step skips the steps after it.
                int tkResult = DBkeyword.InsetToTask(1, "", (int)TaskType.根据点击均价调整关键词, "", mId);
                if (tkResult > 0)
                {
                    int ctaskid = DBkeyword.GetTaskId(1, (int)TaskType.根据点击均价调整关键词);
                    bool tabkeylistResult = DBkeyword.Insertt_Taskkeylist(Task_keyList(realids0, ctaskid));
                    if (tabkeylistResult)
                    {
                        int utaskResult = DBkeyword.UpdateTask(ctaskid, 0, "down:10%", "待执行");
                        if (utaskResult > 0)
                        {
                            taskid = ctaskid;
                        }
                    }
                }
                try
                {
                    DBkeyword.UpdateRolePice(realids0);
                }
                catch (Exception ex)
                {
                    LogInfo.WLlog(ex.ToString());
                }
            }
            // realids1 lists keywords to keep. The ids that GetKeyWordByID returns for cpcprice
            // move to exekeyids and get a task set "to:" that price, while the remaining ids get a
            // "up:5%" task. For example, ",5,7,9," with 7 returned leaves "5,9" for up and "7" for
            // to.
            if (realids1 != "" && realids1 != ",")
            {
                string exekeyids = ",";

                realids1 = realids1.Trim(',');

                DataSet lk = DBkeyword.GetKeyWordByID(realids1, cpcprice);
                if (lk != null && lk.Tables != null && lk.Tables.Count > 0 && lk.Tables[0].Rows != null && lk.Tables[0].Rows.Count > 0)
                {
                    // Wrapping the list in commas lets each id be removed as ",id," without
                    // touching a longer id. For example, removing 7 leaves 17 intact.
                    realids1 = "," + realids1 + ",";
                    for (int p = 0; p < lk.Tables[0].Rows.Count; p++)
                    {
                        realids1 = realids1.Replace("," + lk.Tables[0].Rows[p]["realid"] + ",", ",");
                        exekeyids += lk.Tables[0].Rows[p]["realid"] + ",";
                    }
                }


                // Collapses doubled commas and trims both ends before testing whether any ids are
                // left in each group.
                realids1 = realids1.Replace(",,", ",").Trim(',');
                exekeyids = exekeyids.Replace(",,", ",").Trim(',');

                if (realids1 != "" && realids1 != ",")
                {
                    int taskid = 0;
                    int mId = DBkeyword.GetMediaId(accountid);
                    int tkResult = DBkeyword.InsetToTask(1, "", (int)TaskType.根据点击均价调整关键词, "", mId);
                    if (tkResult > 0)
                    {
                        int ctaskid = DBkeyword.GetTaskId(1, (int)TaskType.根据点击均价调整关键词);
                        bool tabkeylistResult = DBkeyword.Insertt_Taskkeylist(Task_keyList(realids1, ctaskid));
                        if (tabkeylistResult)
                        {
                            int utaskResult = DBkeyword.UpdateTask(ctaskid, 0, "up:5%", "待执行");
                            if (utaskResult > 0)
                            {
                                taskid = ctaskid;
                            }
                        }
                    }
                }
                if (exekeyids != "" && exekeyids != ",")
                {
                    int taskid = 0;
                    int mId = DBkeyword.GetMediaId(accountid);
                    int tkResult = DBkeyword.InsetToTask(1, "", (int)TaskType.根据点击均价调整关键词, "", mId);
                    if (tkResult > 0)
                    {
                        int ctaskid = DBkeyword.GetTaskId(1, (int)TaskType.根据点击均价调整关键词);
                        bool tabkeylistResult = DBkeyword.Insertt_Taskkeylist(Task_keyList(exekeyids, ctaskid));
                        if (tabkeylistResult)
                        {
                            int utaskResult = DBkeyword.UpdateTask(ctaskid, 0, "to:" + cpcprice, "待执行");
                            if (utaskResult > 0)
                            {
                                taskid = ctaskid;
                            }
                        }
                    }
                }
            }
            // The success text comes back whenever no exception escapes, whatever the task steps
            // returned. Only an exception gives "".
            return "执行成功";
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.ToString());
        }
        return "";
    }

    /// <summary>
    /// Builds one Task_keylist for each comma-separated real id, filled from
    /// DBkeyword.GetkeywordforTask and tagged with taskId. If the query returns several rows, the
    /// last row's values remain. If it returns none, an entry with only default field values,
    /// taskid included, is still added. A non-numeric id throws FormatException.
    /// </summary>
    public List<Task_keylist> Task_keyList(string realId, int taskId)
    {
        var keylist = new List<Task_keylist>();

        string[] realid = realId.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var item in realid)
        {
            DataSet ds = DBkeyword.GetkeywordforTask(Convert.ToInt64(item));
            var keyTask = new Task_keylist();
            foreach (DataRow it in ds.Tables[0].Rows)
            {
                keyTask.keyid = Convert.ToInt64(it["ID"]);
                keyTask.keyrealid = Convert.ToInt64(it["realid"]);
                keyTask.keyword = it["aname"].ToString();
                keyTask.realcampid = Convert.ToInt64(it["realcampaignid"]);
                keyTask.groupid = Convert.ToInt64(it["realgroupid"]);
                keyTask.accountid = Convert.ToInt32(it["accountid"]);
                keyTask.downareaid = Convert.ToInt32(it["downareaid"]);
                keyTask.mediaid = Convert.ToInt32(it["mediaid"]);
                keyTask.taskid = taskId;
            }
            keylist.Add(keyTask);
        }
        return keylist;
    }
}
