/*
 * Builds HTML fragments for a page that lists ad accounts with search id 132 and shows a weekly
 * report for one of them. Page_Load registers this class and report._default with AjaxPro so
 * browser script can call the [AjaxMethod] members. GetAcountListS returns table rows, each with a
 * clickable span that calls a script function named GetAccountDetial with that account's id and
 * name. The server-side GetAccountDetial runs two DataSet queries and returns one report table:
 * week-over-week totals, per-day rows, keyword rows, and two hidden inputs that carry
 * colon-separated chart data. GetWeekOfNow supplies the week-within-month number shown in the
 * report header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DB.Common;

namespace Web3._0
{
    public partial class daitou : System.Web.UI.Page
    {
        /// <summary>
        /// Reassigned by GetAcountListS on every call to the accounts whose searchid is 132;
        /// nothing else in this class reads it.
        /// </summary>
        public List<JJB201005Account> myaccountList { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering both types lets AjaxPro emit client proxies for their [AjaxMethod]
            // members, so the page script can call them once the page has loaded.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(daitou));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(report._default));
        }
        //获取账户ID
        [AjaxPro.AjaxMethod]
        public string GetAcountListS()
        {
            try
            {
                // If no account matches, the loop below appends nothing and the method returns an
                // empty string.
                myaccountList = DBUserInfo.GetMyAccountList().FindAll(a => a.searchid == 132);//132为百度
                StringBuilder html = new StringBuilder();
                for (int i = 0; i < myaccountList.Count; i++)
                {
                    html.Append("<tr>");
                    // Username and url are HTML-encoded so account text cannot inject markup into
                    // the row.
                    html.Append("<td>").Append(HttpUtility.HtmlEncode(Convert.ToString(myaccountList[i].username))).Append("</td>");
                    html.Append("<td>").Append(HttpUtility.HtmlEncode(Convert.ToString(myaccountList[i].url))).Append("</td>");
                    html.Append("<td>").Append("百度").Append("</td>");
                    // Encoding happens in two layers. Each value is first
                    // JavaScript-string-encoded, then the whole call is attribute-encoded for the
                    // single-quoted onclick. The id is passed unquoted and the name inside double
                    // quotes. For id 5 and name abc the attribute becomes
                    // GetAccountDetial(5,&quot;abc&quot;), which the browser decodes back to
                    // GetAccountDetial(5,"abc").
                    html.Append("<td>").Append("<span style='cursor:pointer' onclick='" + HttpUtility.HtmlAttributeEncode("GetAccountDetial(" + HttpUtility.JavaScriptStringEncode(Convert.ToString(myaccountList[i].accountid)) + ",\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(myaccountList[i].username)) + "\")") + "' >查看").Append("</span></td>");
                    html.Append("</tr>");
                }
                return html.ToString();
            }

            catch (Exception ex)
            {
                // Any failure is logged with its full stack text, and the caller receives an empty
                // string instead of an exception.
                LogInfo.WLlog(ex.ToString());
                return "";
            }
        }
        //获取过去一周账户详情
        [AjaxPro.AjaxMethod]
        public string GetAccountDetial(string accountid, string accountname)
        {
            try
            {
                StringBuilder html = new StringBuilder();

                // The window is measured back from today's midnight, T. The variable yesterday
                // becomes T−8 at 23:59:59 and date becomes T−15 at 00:00. The header then labels
                // T−7..T−1 as this week and T−14..T−8 as last week.
                DateTime today = DateTime.Now.Date;
                DateTime yesterday = DateTime.Now.Date;
                yesterday = DateTime.Parse(DateTime.Now.Date.AddDays(-8).ToString("yyyy-MM-dd") + " 23:59:59");
                DateTime date = yesterday.AddDays(-7).Date;

                // Both boundaries are shifted one day forward. For day T the query receives today
                // T 00:00, T−7 23:59:59 and T−14 00:00, plus the account id.
                DataSet dsCost = DBUserInfo.GetAcountCostPlay(today.ToString("yyyy-MM-dd HH:mm:ss"), yesterday.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), date.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), accountid);
                // When the query returns no tables, nothing is appended and the method returns an
                // empty string without logging.
                if (dsCost != null && dsCost.Tables != null && dsCost.Tables.Count > 0)
                {
                    // Table 0 must contain a row with dt1=1 (used as this week) and a row with
                    // dt1=2 (used as last week). If either row is missing, indexing [0] throws,
                    // the catch block runs and the method returns an empty string.
                    double sumCost1 = double.Parse(dsCost.Tables[0].Select("dt1=1")[0]["sumcost"].ToString());
                    double sumclks1 = double.Parse(dsCost.Tables[0].Select("dt1=1")[0]["sumclks"].ToString());

                    double sumCost2 = double.Parse(dsCost.Tables[0].Select("dt1=2")[0]["sumcost"].ToString());
                    double sumclks2 = double.Parse(dsCost.Tables[0].Select("dt1=2")[0]["sumclks"].ToString());

                    // Both spans truncate to whole days. today − yesterday is 7 days and 1 second,
                    // giving 7. yesterday − date is 7 days 23:59:59, also giving 7. Each daily
                    // average below is therefore the weekly sum divided by 7.
                    int day1 = (today - yesterday).Days;
                    int day2 = (yesterday - date).Days;

                    html.Append("<table style='overflow: auto;' class='new-tbl-b' border='1' bordercolor='#d6d6d6' cellpadding='0' cellspacing='0' width='100%'>");
                    #region 第一表
                    html.Append("<tr>");
                    html.Append("<td colspan=\"8\" style=\"background-color:ButtonHighlight\">");
                    html.Append("<span style=\"font-size: 20px;\"><b>百度搜索引擎营销周报<br />");
                    html.Append(HttpUtility.HtmlEncode(accountname)).Append("<br />(" + yesterday.AddDays(1).ToString("yyyy-MM-dd") + "至" + today.AddDays(-1).ToString("yyyy-MM-dd") + ")</b></span>");
                    html.Append("</td>");
                    html.Append("</tr>");

                    html.Append("<tr>");
                    // The month comes from the current clock, while the week number is computed
                    // for yesterday (today−1) by GetWeekOfNow.
                    html.Append("<td colspan=\"4\">").Append(DateTime.Now.Month).Append("月 ").Append("第").Append(GetWeekOfNow(today.AddDays(-1)).ToString()).Append("周</td>");
                    html.Append("<td colspan=\"4\">生成报告日期：" + DateTime.Now.Date.ToString("yyyy-MM-dd") + "</td>");
                    html.Append("</tr>");
                    html.Append("<tr> <td colspan=\"8\"><br /></td></tr>");
                    html.Append("<tr> <td colspan=\"8\" style=\"text-align:left; \"><span ><b>一、本周营销效果分析</b> </span></td></tr>");
                    html.Append("<tr><td>时间</td><td>周总消费(元)</td><td>日均消费(元)</td><td>点击均价(元)</td><td>点击量(次)</td><td>备注</td><td></td><td></td></tr>");
                    //上周
                    html.Append("<tr><td>").Append(date.AddDays(1).ToString("yyyy-MM-dd")).Append("至").Append(yesterday.ToString("yyyy-MM-dd"))
                        .Append("</td>")
                        .Append("<td>").Append(sumCost2).Append("</td>")
                        .Append("<td>").Append((sumCost2 / day2).ToString("f2")).Append("</td>")
                        .Append("<td>").Append(sumclks2 == 0 ? "0.00" : (sumCost2 / sumclks2).ToString("f2")).Append("</td>")
                        .Append("<td>").Append(sumclks2).Append("</td>")
                        .Append("<td></td><td></td><td></td>")
                        .Append("</tr>");
                    //本周
                    html.Append("<tr><td>").Append(yesterday.AddDays(1).ToString("yyyy-MM-dd")).Append("至").Append(today.AddDays(-1).ToString("yyyy-MM-dd"))
                        .Append("</td>")
                        .Append("<td>").Append(sumCost1).Append("</td>")
                        .Append("<td>").Append((sumCost1 / day1).ToString("f2")).Append("</td>")
                        .Append("<td>").Append(sumclks1 == 0 ? "0.00" : (sumCost1 / sumclks1).ToString("f2")).Append("</td>")
                        .Append("<td>").Append(sumclks1).Append("</td>")
                        .Append("<td></td><td></td><td></td>")
                        .Append("</tr>");
                    // Holds the change in average cost per click. For example, this week 100/50 =
                    // 2.00 against last week 90/30 = 3.00 gives "-1.00". If only this week has
                    // zero clicks, the value is minus last week's average. If only last week has
                    // zero clicks, it is this week's average. If both weeks have zero clicks, it
                    // stays "0".
                    string bxjjPrice = "0";
                    if (sumclks1 == 0)
                    {
                        if (sumclks2 != 0)
                        {
                            bxjjPrice = "-" + (sumCost2 / sumclks2).ToString("f2");
                        }
                    }
                    else
                    {
                        if (sumclks2 == 0)
                        {
                            bxjjPrice = (sumCost1 / sumclks1).ToString("f2");
                        }
                        else
                        {
                            bxjjPrice = (sumCost1 / sumclks1 - sumCost2 / sumclks2).ToString("f2");
                        }
                    }

                    // Totals and clicks are shown as raw differences. The daily-average difference
                    // divides each week by its own day count, which is 7 for both.
                    html.Append("<tr><td>变化情况：</td>")
                        .Append("<td>").Append((sumCost1 - sumCost2)).Append("</td>")
                        .Append("<td>").Append((sumCost1 / day1 - sumCost2 / day2).ToString("f2")).Append("</td>")
                        .Append("<td>").Append(bxjjPrice).Append("</td>")
                        .Append("<td>").Append((sumclks1 - sumclks2)).Append("</td>")
                        .Append("<td></td><td></td><td></td>")
                        .Append("</tr>");

                    html.Append("<tr><td colspan=8></td></tr>");

                    html.Append("<tr><td>日期</td><td>点击量</td><td>消费</td><td>点击均价</td><td></td><td></td><td></td><td></td>");

                    // These two strings collect the first chart's series. The variable dates
                    // receives the account name once per emitted day, and imps receives that day's
                    // pingjun with two decimals, each entry followed by a colon.
                    string dates = "";
                    string imps = "";
                    // The chart ceiling starts at 10 and rises to the largest pingjun.
                    // Convert.ToInt32 rounds to the nearest integer, so 12.6 becomes 13.
                    int maxYaxis = 10;
                    // j counts emitted day rows, whether real or zero-filled. The day expected
                    // next is yesterday + (j+1), at 23:59:59.
                    int j = 0;
                    for (int i = 0; i < dsCost.Tables[1].Rows.Count; i++)
                    {
                        if (double.Parse(dsCost.Tables[1].Rows[i]["pingjun"].ToString()) > maxYaxis)
                        {
                            maxYaxis = Convert.ToInt32(double.Parse(dsCost.Tables[1].Rows[i]["pingjun"].ToString()));
                        }
                        DateTime time = DateTime.Parse(dsCost.Tables[1].Rows[i]["dt"].ToString());
                        string pingjun = dsCost.Tables[1].Rows[i]["pingjun"].ToString();
                        string clicks = dsCost.Tables[1].Rows[i]["clks"].ToString();
                        string cost = dsCost.Tables[1].Rows[i]["cost"].ToString();
                        // This fills gaps in the daily series. If the row's date is later than the
                        // expected day, a zero row is emitted for the expected day, and i-- makes
                        // the same table row be examined again on the next pass. Example: with j=0
                        // the expected day is T−7 23:59:59; a first row dated T−6 00:00 is later,
                        // so a zero row labelled T−7 is written first. Only gaps before a returned
                        // row are filled this way.
                        if (yesterday.AddDays(j + 1) < time)
                        {
                            time = yesterday.AddDays(j + 1);
                            pingjun = "0.0";
                            clicks = "0";
                            cost = "0";
                            i--;
                        }

                        // Clicks and cost are inserted exactly as the dataset text renders them;
                        // only pingjun is reformatted to two decimals.
                        html.Append("<tr><td>" + time.ToShortDateString() + "</td><td>" + clicks + "</td><td>" + cost + "</td><td>" + double.Parse(pingjun).ToString("f2") + "</td><td></td><td></td><td></td><td></td>");

                        dates += accountname + ":";
                        imps += double.Parse(pingjun).ToString("f2") + ":";
                        j++;
                    }
                    // Trim drops the trailing colon left by the last appended entry.
                    imps = imps.Trim(':');
                    dates = dates.Trim(':');
                    // Packs the first chart's data into a <gdi> markup string. It holds the title,
                    // the account name, the ceiling as "max:0", the colon-separated name and value
                    // lists, the day range T−7..T−1, and today's date as memo.
                    string html1 = "<gdi><title>点击单价趋势图</title><name>" + accountname + "</name><max>" + maxYaxis + ":0</max><user><name>" + dates + "</name><value>" + imps + "</value></user><color></color><days>" + yesterday.AddDays(1).ToString("yyyy-MM-dd") + ":" + today.AddDays(-1).ToString("yyyy-MM-dd") + "</days>  <memo>" + DateTime.Now.ToString("yyyy-MM-dd") + "</memo></gdi>";
                    html.Append("<tr><td colspan=8></td></tr>");
                    // The total average takes a round trip through a string: sumCost1/sumclks1 is
                    // converted to text, parsed back, then formatted with two decimals. Zero
                    // clicks yields 0.00.
                    html.Append("<tr><td>总计及均价:</td><td>" + sumclks1 + "</td><td>" + sumCost1 + "</td><td>" + double.Parse((sumclks1 == 0 ? "0" : (sumCost1 / sumclks1).ToString())).ToString("f2") + "</td><td></td><td></td><td></td><td></td>");
                    // The chart payload is attribute-encoded into the hidden input hiddentHtmls.
                    // The empty divflsh1 cell in the next row is left for page script to fill.
                    html.Append("<tr><td colspan=8 style=\"text-align:left; \">二、本周点击单价趋势图 <input type='hidden' id='hiddentHtmls' name='outs' value='" + HttpUtility.HtmlAttributeEncode(html1) + "' /></td></tr>");

                    html.Append("<tr style='height:500px' rowspan=22><td colspan=8 ><div id='divflsh1'></div></td></tr>");


                    // Unlike the first query, this one passes yesterday and date without the
                    // one-day shift.
                    DataSet dsDate = DBUserInfo.GetAcountDatePlay(today.ToString("yyyy-MM-dd HH:mm:ss"), yesterday.ToString("yyyy-MM-dd HH:mm:ss"), date.ToString("yyyy-MM-dd HH:mm:ss"), accountid);
                    // Resetting the ceiling separates this chart's scale from the price chart's.
                    // If the query returns no rows, all four series stay empty and the ceiling
                    // stays 10.
                    maxYaxis = 10;
                    string costs = "";
                    string costs1 = "";
                    string clk = "";
                    string clk1 = "";
                    if (dsDate != null && dsDate.Tables.Count > 0 && dsDate.Tables[0].Rows.Count > 0)
                    {
                        j = 0;
                        // Here j advances in the for header, so zero-filled rows and real rows
                        // both move it forward.
                        for (int i = 0; i < dsDate.Tables[0].Rows.Count; i++, j++)
                        {
                            // Cost and clicks share one y axis, so the ceiling is raised by
                            // whichever value is larger.
                            if ((double.Parse(dsDate.Tables[0].Rows[i]["cost"].ToString()) > maxYaxis))
                            {
                                maxYaxis = Convert.ToInt32(double.Parse(dsDate.Tables[0].Rows[i]["cost"].ToString()));
                            }
                            if (double.Parse(dsDate.Tables[0].Rows[i]["clks"].ToString()) > maxYaxis)
                            {
                                maxYaxis = Convert.ToInt32(double.Parse(dsDate.Tables[0].Rows[i]["clks"].ToString()));
                            }

                            DateTime time = DateTime.Parse(dsDate.Tables[0].Rows[i]["dt"].ToString());
                            string clicks = dsDate.Tables[0].Rows[i]["clks"].ToString();
                            string cost = dsDate.Tables[0].Rows[i]["cost"].ToString();
                            // Uses the same gap rule as the first loop. A missing day contributes
                            // 0 to both series, and i-- replays the current row on the next pass.
                            if (yesterday.AddDays(j + 1) < time)
                            {
                                clicks = "0";
                                cost = "0";
                                i--;
                            }
                            // The two series names repeat once per value, so each name list stays
                            // the same length as its value list.
                            costs += "消费:";
                            costs1 = costs1 + cost + ":";
                            clk += "点击:";
                            clk1 = clk1 + clicks + ":";
                        }
                        costs = costs.Trim(':');
                        costs1 = costs1.Trim(':');
                        clk = clk.Trim(':');
                        clk1 = clk1.Trim(':');
                    }

                    // This payload has the same <gdi> shape as the first one, but with two <user>
                    // series, cost then clicks, under the combined name 消费:点击.
                    html1 = "<gdi>  <title>消费点击趋势</title>  <name>消费:点击</name>  <max>" + maxYaxis + ":0</max>  <user>    <name>" + costs + "</name>" +
                        "<value>" + costs1 + "</value>  </user>  <user>    <name>" + clk + "</name> " +
                        "<value>" + clk1 + "</value>  </user>  <color></color>  <days>" + yesterday.AddDays(1).ToString("yyyy-MM-dd") + ":" +
                        today.AddDays(-1).ToString("yyyy-MM-dd") + "</days>  <memo>消费点击趋势</memo></gdi>";

                    // These rows are hidden with display:none and add no visible content to the
                    // table.
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");

                    // Stores the second chart payload in the hidden input hiddentHtmls1; divflsh2
                    // in the next row is its empty container.
                    html.Append("<tr><td colspan=8 style=\"text-align:left; \">三、消费点击趋势<input type='hidden' id='hiddentHtmls1' name='outs1' value='" + HttpUtility.HtmlAttributeEncode(html1) + "' /></td></tr>");
                    html.Append("<tr style='height:500px' rowspan=22 ><td colspan=8 ><div id='divflsh2'></div></td></tr>");

                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    html.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");


                    #endregion
                    html.Append("<tr><td colspan=8></td></tr>");
                    html.Append("<tr> <td colspan=\"8\" style=\"text-align:left; \"><span ><b>四、本周效果评估</b> </span></td></tr>");
                    html.Append("<tr><td>核心关键词</td><td>本周平均单价(元)</td><td>上周平均单价(元)</td><td>本周消费额(元)</td><td>消费占比(%)</td><td>点击量(次)</td><td>展示量(次)</td><td>点击占比(%)</td></tr>");
                    // Builds one row per keyword from table 2. bzdj and szdj fill the this-week
                    // and last-week unit-price columns.
                    for (int i = 0; i < dsCost.Tables[2].Rows.Count; i++)
                    {
                        html.Append("<tr>");
                        html.Append("<td>").Append(HttpUtility.HtmlEncode(Convert.ToString(dsCost.Tables[2].Rows[i]["keyname"]))).Append("</td>");
                        html.Append("<td>").Append(double.Parse(dsCost.Tables[2].Rows[i]["bzdj"].ToString()).ToString("f2")).Append("</td>");
                        html.Append("<td>").Append(double.Parse(dsCost.Tables[2].Rows[i]["szdj"].ToString()).ToString("f2")).Append("</td>");
                        html.Append("<td>").Append(dsCost.Tables[2].Rows[i]["cost"]).Append("</td>");
                        // Cost share is the keyword's cost over this week's total. For example, 25
                        // of 200 gives 12.50%. When sumCost1 is 0, double division gives infinity
                        // or NaN instead of throwing.
                        html.Append("<td>").Append((double.Parse(dsCost.Tables[2].Rows[i]["cost"].ToString()) / sumCost1 * 100).ToString("f2")).Append("%</td>");
                        html.Append("<td>").Append(dsCost.Tables[2].Rows[i]["clicks"]).Append("</td>");
                        html.Append("<td>").Append(dsCost.Tables[2].Rows[i]["imps"]).Append("</td>");
                        // Click share uses this week's total clicks as the denominator, following
                        // the same rule as the cost share.
                        html.Append("<td>").Append((double.Parse(dsCost.Tables[2].Rows[i]["clicks"].ToString()) / sumclks1 * 100).ToString("f2")).Append("%</td>");
                        html.Append("</tr>");
                    }

                    html.Append("</table>");
                }
                return html.ToString();
            }
            catch (Exception ex)
            {

                // Any parse failure lands here, including a missing row, a missing column or a
                // non-numeric cell. It is logged, and the client receives an empty string.
                LogInfo.WLlog(ex.ToString());
                return "";
            }


        }
        //统计展现
        [AjaxPro.AjaxMethod]
        public string GetClickCost(string accountid)
        {
            StringBuilder html = new StringBuilder();
            DateTime today = DateTime.Now.Date;
            DateTime yesterday = DateTime.Now.Date;
            // DayOfWeek counts Sunday as 0 and Monday as 1. On a Monday, yesterday becomes T−8 at
            // 23:59:59. On a Sunday it becomes T−7. On any other day it becomes the most recent
            // Sunday: for Wednesday (3), that is T−3.
            if ((int)DateTime.Now.DayOfWeek <= 1)
            {
                if ((int)DateTime.Now.DayOfWeek == 1) //如果是星期一
                {
                    yesterday = DateTime.Parse(DateTime.Now.Date.AddDays(-8).ToString("yyyy-MM-dd") + " 23:59:59");
                }
                else //如果是星期天
                {
                    yesterday = DateTime.Parse(DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd") + " 23:59:59");
                }
            }
            else
            {
                yesterday = DateTime.Parse(DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek).ToString("yyyy-MM-dd") + " 23:59:59");
            }
            // The start point is seven days before yesterday, at midnight.
            DateTime date = yesterday.AddDays(-7).Date;
            return html.ToString();
        }
        /// <summary>
        /// Returns a week number counted within dt's month, where weeks run Monday to Sunday and
        /// the partial first week is week 1. A month that starts on a Sunday gives that Sunday to
        /// the previous month's last week.
        /// </summary>
        public int GetWeekOfNow(DateTime dt) //计算第n周
        {

            int weekOfYear = 0;

            DateTime firstDay = new DateTime(dt.Year, dt.Month, 1);

            // In this numbering, 0 means Sunday.
            int weekday1 = (int)firstDay.DayOfWeek;//1号是星期几

            if (weekday1 != 0)//1号不是星期天
            {

                weekOfYear = weekOfYear + 1;
                // temp is the day number of the first Sunday in the month. If the 1st is a Monday,
                // temp is 7. Then day 3 gives 1 + (−4/7 = 0), remainder −4, so week 1; day 8 gives
                // 1 + 0, remainder 1, so week 2; day 15 gives 1 + 1 + 1 = week 3.
                int temp = 8 - weekday1;
                weekOfYear = weekOfYear + ((dt.Day - temp) / 7);

                // Only a positive remainder adds a week. Integer division truncates toward zero,
                // so days on or before temp stay in week 1.
                if ((dt.Day - temp) % 7 > 0)
                {

                    weekOfYear = weekOfYear + 1;

                }

            }

            else if (weekday1 == 0 && DateTime.Compare(firstDay.Date, dt.Date) != 0)//1号是星期天，但不是当天

            {

                weekOfYear = weekOfYear + 1;

                // When the 1st is a Sunday, temp is 8, so days 2 through 8 give week 1 and day 9
                // starts week 2.
                int temp = 8 - weekday1;

                weekOfYear = weekOfYear + ((dt.Day - temp) / 7);

                if ((dt.Day - temp) % 7 > 0)
                {

                    weekOfYear = weekOfYear + 1;

                }

            }

            else
            {

                // The 1st itself, when it is a Sunday, takes the week number of the previous
                // month's last day. In January the recursion uses December 31 of the previous
                // year.
                if (dt.Month == 1)
                {

                    DateTime time1 = new DateTime(dt.AddYears(-1).Year, 12, 31);

                    weekOfYear = GetWeekOfNow(time1);

                }

                else
                {

                    // For other months, the previous month's last day is built in the same year,
                    // and its week number is used.
                    DateTime time1 = new DateTime(dt.Year, dt.AddMonths(-1).Month, DateTime.DaysInMonth(dt.Year, dt.AddMonths(-1).Month));

                    weekOfYear = GetWeekOfNow(time1);

                }

            }

            return weekOfYear;

        }


    }
}
