/*
 * Serves a weekly search-marketing report page whose methods client script calls through AjaxPro.
 * GetAcountListS lists the accounts whose searchid is 132 as HTML rows. GetAccountDetial builds an
 * HTML report table for one account, and daochu fills an Excel template for one account and saves
 * it under the Excel folder. daochuList starts a background thread running zhoubaoList, which
 * calls daochu for every listed account and writes progress into the static DaoChuState and State
 * fields; GetState is polled to read that progress back. Both reports compare the seven days
 * ending yesterday with the seven days before, reading DataSets from DB.Common.DBUserInfo by table
 * position and column name.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SydeRa;
using System.Text;
using System.Collections.Generic;
using Aspose.Excel;
using System.Threading;
using System.IO;

namespace Web3._0
{
    /// <summary>
    /// 周报页面
    /// </summary>
    public class zhoubao : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Backing field of myaccountList; GetAcountListS overwrites it on every call with the
        /// freshly filtered account list.
        /// </summary>
        private List<DB.Common.JJB201005Account> aw;

        #region 属性设置


        /// <summary>
        ///账户集合
        /// </summary>
        public  List<DB.Common.JJB201005Account> myaccountList
        {
            get { return aw; }
            set { aw = value; }
        }
        /// <summary>
        /// Progress text of the bulk export. Being static, it is shared by every page instance and
        /// request in the application: the zhoubaoList worker thread writes it while GetState reads
        /// it.
        /// </summary>
        public static string DaoChuState = "0";
        /// <summary>
        /// Completion flag of the bulk export: zhoubaoList sets it to "0" when a run starts and to
        /// "1" once its loop over accounts finishes, and GetState changes its reply when it is "1".
        /// </summary>
        public static string State = "0";
        #endregion 

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region ajax

            // Registers this page class with AjaxPro so client script can call the methods marked
            // [AjaxPro.AjaxMethod]; without it those methods are not reachable from the browser.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(zhoubao));
            #endregion       
        }


        /// <summary>
        /// 取得账户列表
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetAcountListS()
        {
            // Builds one four-cell row per account whose searchid is 132: name, url, a fixed
            // engine label and an export link whose onclick passes the account id and name to a
            // client-side daochu function. Only the tr fragments are returned, so the caller
            // supplies the surrounding table. On any exception the error is logged and an empty
            // string comes back, which looks the same as having no accounts.
            try
            {

                myaccountList = DB.Common.DBUserInfo.GetMyAccountList().FindAll(a => a.searchid == 132);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < myaccountList.Count; i++)
                {
                    sb.Append("<tr>");
                    sb.Append("<td>").Append(myaccountList[i].username).Append("</td>");
                    sb.Append("<td>").Append(myaccountList[i].url).Append("</td>");
                    sb.Append("<td>").Append("百度").Append("</td>");
                    sb.Append("<td>").Append("<span style='cursor:pointer' onclick='daochu(" + myaccountList[i].accountid + ",\"" + myaccountList[i].username + "\")' >导出").Append("</span></td>");
                    sb.Append("</tr>");
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString());
                return "";
            }


        }

        /// <summary>
        /// 取得链接的详细信息
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetAccountDetial(string accountid, string accountname)
        {
            // Builds the full HTML report table for one account: a two-week comparison, a daily
            // table, two chart payloads in hidden inputs and a keyword table. A null or table-less
            // DataSet yields an empty string. Any exception, such as a missing dt1 row or an
            // unparsable number, is logged and also yields an empty string.
            try
            {
           
                StringBuilder sb = new StringBuilder();
                DateTime enddatetime = DateTime.Now.Date;
                DateTime enddatetime1 = DateTime.Now.Date;
                DateTime startdatetime = DateTime.Now.Date; ;
                // With T as today at midnight, enddatetime is T, enddatetime1 is T-8 at 23:59:59
                // and startdatetime (next line) is T-15 at midnight. The query below receives T,
                // T-7 23:59:59 and T-14 00:00 as formatted strings. The report labels the current
                // week T-7..T-1 and the previous week T-14..T-8.
                enddatetime1 = DateTime.Parse(enddatetime1.AddDays(-8).ToString("yyyy-MM-dd") + " 23:59:59");
                startdatetime = enddatetime1.AddDays(-7).Date;
                // Dates go in as yyyy-MM-dd HH:mm:ss strings. Table 0 is read for weekly totals,
                // table 1 for daily rows and table 2 for keywords, so the result must have at
                // least three tables in that order.
                DataSet ds = DB.Common.DBUserInfo.GetAcountCostPlay(enddatetime.ToString("yyyy-MM-dd HH:mm:ss"), enddatetime1.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), startdatetime.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), accountid);
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    // Row dt1=1 holds the current week's totals and dt1=2 the previous week's;
                    // Select(...)[0] throws when a row is missing, which lands in the catch below.
                    double innerbencicost = double.Parse(ds.Tables[0].Select("dt1=1")[0]["sumcost"].ToString());
                    double innerbencidianji = double.Parse(ds.Tables[0].Select("dt1=1")[0]["sumclks"].ToString());
                    double outerbencicost = double.Parse(ds.Tables[0].Select("dt1=2")[0]["sumcost"].ToString());
                    double outerbencidianji = double.Parse(ds.Tables[0].Select("dt1=2")[0]["sumclks"].ToString());
                    // Both counts come out as 7. T 00:00 minus T-8 23:59:59 is 7 days and 1
                    // second, T-8 23:59:59 minus T-15 00:00 is 7 days 23:59:59, and Days
                    // truncates, so the daily averages divide by seven.
                    int daycount = (enddatetime - enddatetime1).Days;
                    int daycount1 = (enddatetime1 - startdatetime).Days;
                    sb.Append("<table style='overflow: auto;' class='new-tbl-b' border='1' bordercolor='#d6d6d6' cellpadding='0' cellspacing='0' width='100%'>");
                    sb.Append("<tr>");
                    sb.Append("<td colspan=\"8\" style=\"background-color:ButtonHighlight\">");
                    sb.Append("<span style=\"font-size: 20px;\"><b>百度搜索引擎营销周报<br />");
                    sb.Append(accountname).Append("<br />(").Append(enddatetime1.AddDays(1).ToString("yyyy-MM-dd")).Append("至").Append(enddatetime.AddDays(-1).ToString("yyyy-MM-dd")).Append(")</b></span>");
                    sb.Append("</td>");
                    sb.Append("</tr>");
                    sb.Append("<tr>");
                    // The week number is GetWeekOfNow applied to T-1, the last day of the current
                    // week.
                    sb.Append("<td colspan=\"4\">").Append(DateTime.Now.Month).Append("月 ").Append("第").Append(GetWeekOfNow(enddatetime.AddDays(-1)).ToString()).Append("周</td>");
                    sb.Append("<td colspan=\"4\">" + "生成报告日期：" + DateTime.Now.Date.ToString("yyyy-MM-dd") + "</td>");
                    sb.Append("</tr>");
                    sb.Append("<tr> <td colspan=\"8\"><br /></td></tr>");
                    sb.Append("<tr> <td colspan=\"8\" style=\"text-align:left; \"><span ><b>一、本周营销效果分析</b> </span></td></tr>");
                    sb.Append("<tr><td>时间</td><td>周总消费(元)</td><td>日均消费(元)</td><td>点击均价(元)</td><td>点击量(次)</td><td>备注</td><td></td><td></td></tr>");
                    // The first data row is the previous week (dt1=2) and the next the current
                    // week (dt1=1); the click price shows 0.00 when a week has no clicks instead
                    // of dividing by zero.
                    sb.Append("<tr><td>").Append(startdatetime.Date.AddDays(1).ToString("yyyy-MM-dd")).Append("至").Append(enddatetime1.Date.ToString("yyyy-MM-dd")).Append("</td>").Append("<td>").Append(outerbencicost).Append("</td>").Append("<td>").Append((outerbencicost / daycount1).ToString("f2")).Append("</td>").Append("<td>").Append(outerbencidianji == 0 ? "0.00" : (outerbencicost / outerbencidianji).ToString("f2")).Append("</td>").Append("<td>").Append(outerbencidianji).Append("</td>").Append("<td></td><td></td><td></td></tr>");
                    sb.Append("<tr><td>").Append(enddatetime1.Date.AddDays(1).ToString("yyyy-MM-dd")).Append("至").Append(enddatetime.Date.AddDays(-1).ToString("yyyy-MM-dd")).Append("</td>").Append("<td>").Append(innerbencicost).Append("</td>").Append("<td>").Append((innerbencicost / daycount).ToString("f2")).Append("</td>").Append("<td>").Append(innerbencidianji == 0 ? "0.00" : (innerbencicost / innerbencidianji).ToString("f2")).Append("</td>").Append("<td>").Append(innerbencidianji).Append("</td>").Append("<td></td><td></td><td></td></tr>");

                    // Change in average click price, current minus previous. Example: current 100
                    // over 50 clicks (2.00) against previous 90 over 30 clicks (3.00) gives -1.00.
                    // If only the previous week had clicks the result is minus its price; if only
                    // the current week did, it is the current price; with no clicks in either it
                    // stays 0.
                    string chaerzhi = "0";
                    if (innerbencidianji == 0)
                    {
                        if (outerbencidianji != 0)
                        {
                            chaerzhi = "-" + (outerbencicost / outerbencidianji).ToString("f2");
                        }
                    }
                    else
                    {
                        if (outerbencidianji == 0)
                        {
                            chaerzhi = (innerbencicost / innerbencidianji).ToString("f2");
                        }
                        else
                        {
                            chaerzhi = (innerbencicost / innerbencidianji - outerbencicost / outerbencidianji).ToString("f2");
                        }
                    }
                    // The change row subtracts the previous week from the current week for total
                    // cost, daily average, click price and clicks.
                    sb.Append("<tr><td>变化情况：</td>")
                        .Append("<td>").Append(innerbencicost - outerbencicost).Append("</td>")
                        .Append("<td>").Append((innerbencicost / daycount - outerbencicost / daycount1).ToString("f2")).Append("</td>")
                        .Append("<td>").Append(chaerzhi).Append("</td>")
                        .Append("<td>").Append(innerbencidianji - outerbencidianji).Append("</td>")
                        .Append("<td></td><td></td><td></td></tr>");
                    sb.Append("<tr><td colspan=8></td></tr>");
                    sb.Append("<tr><td>日期</td><td>点击量</td><td>消费</td><td>点击均价</td><td></td><td></td><td></td><td></td>");
                    // pingjunlist repeats the account name once per plotted day and pingjunlist1
                    // holds the matching click prices, both colon-separated, so the two lists
                    // always have the same number of entries.
                    String pingjunlist = "";
                    String pingjunlist1 = "";
                    // Chart ceiling: starts at 10 and is raised to the largest daily click price,
                    // converted with Convert.ToInt32, which rounds to the nearest integer rather
                    // than truncating.
                    int Max = 10;
               // index counts output slots in the second chart loop and index1 in the daily-table
               // loop; each advances once per emitted row even when i is held back to revisit a
               // data row.
               int index=0;
                    int index1 = 0;
                    for (int i = 0; i < ds.Tables[1].Rows.Count; i++, index1++)
                    {
                        if (double.Parse(ds.Tables[1].Rows[i]["pingjun"].ToString()) > Max)
                        {
                            Max = Convert.ToInt32(double.Parse(ds.Tables[1].Rows[i]["pingjun"].ToString()));
                        }
                        DateTime date = DateTime.Parse(ds.Tables[1].Rows[i]["dt"].ToString());
                        string pingjun = ds.Tables[1].Rows[i]["pingjun"].ToString();
                        string clks = ds.Tables[1].Rows[i]["clks"].ToString();
                        string cost = ds.Tables[1].Rows[i]["cost"].ToString();
                        // Fills days the data skips. The expected day for slot index1 is
                        // T-7+index1 at 23:59:59; if the data row is dated later, a zero row for
                        // the expected day is emitted and i-- re-examines the same row at the next
                        // slot. Example: rows for T-7 and T-5 give T-7 (data), T-6 (zeros), T-5
                        // (data). Days after the last data row are not added.
                        if (enddatetime1.AddDays(index1 + 1)<date )
                        {
                            date=enddatetime1.AddDays(index1 + 1);
                            pingjun="0.00";
                            clks = "0";
                            cost = "0";
                            i--;
                        }

                        sb.Append("<tr><td>").Append(date.ToShortDateString()).Append("</td><td>").Append(clks).Append("</td><td>").Append(cost).Append("</td><td>").Append(double.Parse(pingjun).ToString("f2")).Append("</td><td></td><td></td><td></td><td></td>");
                        pingjunlist += accountname + ":";
                        pingjunlist1 += double.Parse(pingjun).ToString("f2") + ":";
                    }
                    // Trim(':') drops the trailing separator each loop pass leaves behind.
                    pingjunlist1 = pingjunlist1.Trim(':');
                    pingjunlist = pingjunlist.Trim(':');
                    // strHTML is a tag-formatted chart description holding title, series names and
                    // values, ceiling and the T-7..T-1 day range; it is written into hidden input
                    // hiddentHtmls next to the container divflsh1.
                    string strHTML = "<gdi><title>点击单价趋势图</title><name>" + accountname + "</name><max>" + Max + ":0</max><user><name>" + pingjunlist + "</name><value>" + pingjunlist1 + "</value></user><color></color><days>"+enddatetime1.AddDays(1).ToString("yyyy-MM-dd")+":" + enddatetime.AddDays(-1).ToString("yyyy-MM-dd") + "</days>  <memo>" + DateTime.Now.ToString("yyyy-MM-dd") + "</memo></gdi>";
                    sb.Append("<tr><td colspan=8></td></tr>");
                    // Totals row repeats the current week's clicks and cost with the average
                    // price, 0.00 when there were no clicks.
                    sb.Append("<tr><td>总计及均价:</td><td>").Append(innerbencidianji).Append("</td><td>").Append(innerbencicost).Append("</td><td>").Append(double.Parse(innerbencidianji == 0 ? "0" : (innerbencicost / innerbencidianji).ToString()).ToString("f2")).Append("</td><td></td><td></td><td></td><td></td>");
                    sb.Append("<tr><td colspan=8 style=\"text-align:left; \">二、本周点击单价趋势图 <input type='hidden' id='hiddentHtmls' name='outs' value='" + strHTML + "' /></td></tr>");
                    sb.Append("<tr style='height:500px' rowspan=22><td colspan=8 ><div id='divflsh1'></div></td></tr>");
                    // This second query receives T, T-8 23:59:59 and T-15 00:00; the first call
                    // shifted the later two by a day. Its table 0 supplies daily cost and clicks
                    // for the consumption and click trend chart.
                    DataSet ds1 = DB.Common.DBUserInfo.GetAcountDatePlay(enddatetime.ToString("yyyy-MM-dd HH:mm:ss"), enddatetime1.ToString("yyyy-MM-dd HH:mm:ss"), startdatetime.ToString("yyyy-MM-dd HH:mm:ss"), accountid);
                    // The ceiling is reset and this time raised by both cost and click values, so
                    // one ceiling covers both series of the second chart.
                    Max = 10;
                    String xfString = "";
                    String xfInt = "";
                    String djString = "";
                    String djInt = "";
                    // With no rows the four series strings stay empty and the ceiling stays at 10.
                    if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds1.Tables[0].Rows.Count; i++, index++)
                        {
                            if (double.Parse(ds1.Tables[0].Rows[i]["cost"].ToString()) > Max)
                            {
                                Max = Convert.ToInt32(double.Parse(ds1.Tables[0].Rows[i]["cost"].ToString()));
                            }
                            if (double.Parse(ds1.Tables[0].Rows[i]["clks"].ToString()) > Max)
                            {
                                Max = Convert.ToInt32(double.Parse(ds1.Tables[0].Rows[i]["clks"].ToString()));
                            }
                            DateTime date = DateTime.Parse(ds1.Tables[0].Rows[i]["dt"].ToString());
                            string clks = ds1.Tables[0].Rows[i]["clks"].ToString();
                            string cost = ds1.Tables[0].Rows[i]["cost"].ToString();
                            // Same gap rule as the daily table, using slot index: a row dated
                            // after T-7+index at 23:59:59 produces a zero point and is revisited.
                            // No date is kept here because this chart's series carry only values.
                            if (enddatetime1.AddDays(index + 1) < date)
                            {                               
                                clks = "0";
                                cost = "0";
                                i--;
                            }
                            // xfString and djString repeat their series label per point while
                            // xfInt and djInt hold the values, giving equally long colon lists.
                            xfString += "消费:";
                            xfInt = xfInt + cost + ":";
                            djString += "点击:";
                            djInt = djInt + clks + ":";
                        }
                        xfString = xfString.Trim(':');
                        xfInt = xfInt.Trim(':');
                        djString = djString.Trim(':');
                        djInt = djInt.Trim(':');
                    }
                    // strHTML1 describes the two-series trend chart and is written into hidden
                    // input hiddentHtmls1 next to the container divflsh2.
                    string strHTML1 = "<gdi>  <title>消费点击趋势</title>  <name>消费:点击</name>  <max>" + Max + ":0</max>  <user>"+
                        "    <name>"+xfString+"</name><value>"+xfInt+"</value>  </user>"+
                           "  <user>    <name>" + djString + "</name> <value>" + djInt + "</value>  </user>  <color></color>  <days>" + enddatetime1.AddDays(1).ToString("yyyy-MM-dd") + ":" + enddatetime.AddDays(-1).ToString("yyyy-MM-dd") + "</days>  <memo>消费点击趋势</memo></gdi>";
                    // Twenty-four rows hidden with display:none follow here, and another
                    // twenty-four after the second chart; they hold only non-breaking spaces and
                    // are not shown.
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr><td colspan=8 style=\"text-align:left; \">三、消费点击趋势<input type='hidden' id='hiddentHtmls1' name='outs1' value='" + strHTML1 + "' /></td></tr>");
                    sb.Append("<tr style='height:500px' rowspan=22 ><td colspan=8 ><div id='divflsh2'></div></td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr style='display:none'><td colspan=8 style=\"text-align:left; \">&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                    sb.Append("<tr><td colspan=8></td></tr>");
                    sb.Append("<tr> <td colspan=\"8\" style=\"text-align:left; \"><span ><b>四、本周效果评估</b> </span></td></tr>");
                    sb.Append("<tr><td>核心关键词</td><td>本周平均单价(元)</td><td>上周平均单价(元)</td><td>本周消费额(元)</td><td>消费占比(%)</td><td>点击量(次)</td><td>展示量(次)</td><td>点击占比(%)</td></tr>");
                    // Keyword rows from table 2: this-week and last-week prices (bzdj, szdj) to
                    // two decimals, then cost and clicks with their share of the current week's
                    // totals. When the current week's cost or clicks is zero, the double division
                    // gives NaN or infinity rather than an exception.
                    for (int i = 0; i < ds.Tables[2].Rows.Count; i++)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td>").Append(ds.Tables[2].Rows[i]["keyname"]).Append("</td>");
                        sb.Append("<td>").Append(double.Parse(ds.Tables[2].Rows[i]["bzdj"].ToString()).ToString("f2")).Append("</td>");
                        sb.Append("<td>").Append(double.Parse(ds.Tables[2].Rows[i]["szdj"].ToString()).ToString("f2")).Append("</td>");
                        sb.Append("<td>").Append(ds.Tables[2].Rows[i]["cost"]).Append("</td>");
                        sb.Append("<td>").Append((double.Parse(ds.Tables[2].Rows[i]["cost"].ToString()) / innerbencicost * 100).ToString("f2")).Append("%</td>");
                        sb.Append("<td>").Append(ds.Tables[2].Rows[i]["clicks"]).Append("</td>");
                        sb.Append("<td>").Append(ds.Tables[2].Rows[i]["imps"]).Append("</td>");
                        sb.Append("<td>").Append((double.Parse(ds.Tables[2].Rows[i]["clicks"].ToString()) / innerbencidianji * 100).ToString("f2")).Append("%</td>");
                        sb.Append("</tr>");
                    }
                    sb.Append("</table>");
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString());
                return "";
            }


        }

        /// <summary>
        /// 取得消费曲线和吸引度
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetClickCost(string accountid)
        {
            // The dates below are derived from the weekday of the current date.
            StringBuilder sb = new StringBuilder();
            DateTime enddatetime = DateTime.Now.Date;
            DateTime enddatetime1 = DateTime.Now.Date;
            DateTime startdatetime = DateTime.Now.Date; ;
            int daydate = 1;

            // enddatetime1 always lands on a Sunday at 23:59:59: on Monday (DayOfWeek 1) the
            // Sunday eight days back, and on Sunday the one seven days back.
            if ((int)DateTime.Now.DayOfWeek==daydate)
            {
                enddatetime1 = DateTime.Parse(DateTime.Now.Date.AddDays(-8).ToString("yyyy-MM-dd") + " 23:59:59");

            }
            else
            {
                daydate = 0;
                if ((int)DateTime.Now.DayOfWeek == daydate)
                {
                    enddatetime1 = DateTime.Parse(DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd") + " 23:59:59");
                }
                else
                {
                    // On any other day the most recent Sunday: for Wednesday, DayOfWeek 3, this is
                    // T-3.
                    enddatetime1 = DateTime.Parse(DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek).ToString("yyyy-MM-dd") + " 23:59:59");
                }
            }
            // startdatetime is the midnight seven days before that Sunday, itself a Sunday.
            startdatetime = enddatetime1.AddDays(-7).Date;

            return sb.ToString();
        }

        /// <summary>
        /// Returns the week of the month containing dt, counting Monday-to-Sunday weeks with a
        /// partial first week as week 1. i is the day number of the month's first Sunday (8 minus
        /// the weekday of the 1st); days up to i are week 1 and each further started block of seven
        /// adds one. Example: a month starting on Wednesday (j=3) gives i=5, so the 5th is week 1,
        /// the 6th week 2 and the 13th week 3. Days before i make (dt.Day - i) negative, and the
        /// truncating / and % then keep them in week 1.
        /// </summary>
        public int GetWeekOfNow(DateTime dt)
        {
            int weeknum = 0;
            DateTime d = new DateTime(dt.Year, dt.Month, 1);

            int j = (int)d.DayOfWeek;
            if (j != 0)
            {
                weeknum++;
                int i = 8 - j;
                weeknum += (dt.Day - i) / 7;

                if ((dt.Day - i) % 7 > 0)
                {
                    weeknum++;
                }
            }
            else if (j == 0 && DateTime.Compare(d.Date, dt.Date) != 0)
            {

                // The 1st is a Sunday here but dt is a later day, so i is 8 and the 2nd through
                // the 8th form week 1.
                weeknum++;

                int i = 8 - j;
                weeknum += (dt.Day - i) / 7;

                if ((dt.Day - i) % 7 > 0)
                {
                    weeknum++;
                }
            }
            else
            {
                // dt is a Sunday falling on the 1st, which belongs to the previous month's last
                // week, so the method recurses on that month's last day; for January that is
                // December 31 of the year before.
                if (dt.Month == 1)
                {
                    DateTime dttime = new DateTime(dt.AddYears(-1).Year, 12, 31);
                    weeknum = GetWeekOfNow(dttime);
                }
                else
                {
                    // January is handled above, so the previous month is always in the same year
                    // here.
                    DateTime dttime = new DateTime(dt.Year, dt.AddMonths(-1).Month, DateTime.DaysInMonth(dt.Year, dt.AddMonths(-1).Month));
                    weeknum = GetWeekOfNow(dttime);
                }
            }

            return weeknum;
        }

        /// <summary>
        /// 导出周报
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="accountname"></param>
        [AjaxPro.AjaxMethod]
        public void daochu(string accountid, string accountname)
        {
            // Fills the Excel template mod.xls for one account and saves it under the Excel folder
            // as a file named from the account name plus a fixed report suffix. Exceptions are
            // logged and rethrown, which lets zhoubaoList record the account as failed.
            try
            {
                DateTime enddatetime1;
                DateTime enddatetime;
                DateTime startdatetime;
                // enddatetime1 is T-1 at 23:59:59, enddatetime is T-7 at midnight and
                // startdatetime is T-14. The sheet thus labels the previous week T-14..T-8 and the
                // current week T-7..T-1, the same weeks as GetAccountDetial.
                enddatetime1 = DateTime.Now.Date.AddDays(-1);
                enddatetime1 = DateTime.Parse(enddatetime1.ToString("yyyy-MM-dd") + " 23:59:59");
                enddatetime = DateTime.Now.Date.AddDays(-7);
                enddatetime = DateTime.Parse(enddatetime.ToString("yyyy-MM-dd") + " 00:00:00");
                startdatetime = enddatetime.AddDays(-7).Date;
                Aspose.Excel.Excel wbXls = new Aspose.Excel.Excel();
                
                string pathTemplate = DB.Common.ConnectionStr.GetPath() + "\\mod.xls";
                wbXls.Open(pathTemplate);
                //Sheet1第一张表
                Worksheet wsSheet = wbXls.Worksheets["Sheet1"];
                wsSheet.Name = accountname;
                //Sheet1第一张表的单元格
                Aspose.Excel.Cells cellSheet = wsSheet.Cells;
                string strDate =startdatetime.ToString("yyyy-MM-dd")+"至"+enddatetime.AddDays(-1).ToString("yyyy-MM-dd");
                string strDate1 = enddatetime.ToString("yyyy-MM-dd") + "至" + enddatetime1.ToString("yyyy-MM-dd");
                cellSheet["A3"].PutValue(accountname + "(" + strDate1 + ")");
                cellSheet["A4"].PutValue("生成报告日期:" + DateTime.Now.ToString("yyyy-MM-dd"));
                cellSheet["B9"].PutValue(strDate);
                cellSheet["B10"].PutValue(strDate1);
                // The query receives T-1 23:59:59, T-7 00:00 and T-14 00:00. Tables 0 to 4 are all
                // read below, so a null result or one with fewer tables throws and the export
                // fails.
                DataSet ds = DB.Common.DBUserInfo.GetAcountCostPlay(enddatetime1.ToString("yyyy-MM-dd HH:mm:ss"), enddatetime.ToString("yyyy-MM-dd HH:mm:ss"), startdatetime.ToString("yyyy-MM-dd HH:mm:ss"), accountid);
                // Template row 9 holds the previous week (dt1=2) and row 10 the current week
                // (dt1=1); the totals are written as text.
                cellSheet["C9"].PutValue(ds.Tables[0].Select("dt1=2")[0]["sumcost"].ToString());
                cellSheet["F9"].PutValue(ds.Tables[0].Select("dt1=2")[0]["sumclks"].ToString());
                cellSheet["C10"].PutValue(ds.Tables[0].Select("dt1=1")[0]["sumcost"].ToString());
                cellSheet["F10"].PutValue(ds.Tables[0].Select("dt1=1")[0]["sumclks"].ToString());
                int index1 = 0;
                // Writes one sheet row per day from row 14, slot index1 standing for day
                // T-7+index1 at midnight. A data row dated after the expected day yields a zero
                // row for that day and is revisited through i--.
                for (int i = 0; i < ds.Tables[1].Rows.Count; i++, index1++)
                {
                    DateTime date = DateTime.Parse(ds.Tables[1].Rows[i]["dt"].ToString());
                    string pingjun = ds.Tables[1].Rows[i]["pingjun"].ToString();
                    string clks = ds.Tables[1].Rows[i]["clks"].ToString();
                    string cost = ds.Tables[1].Rows[i]["cost"].ToString();
                    string imps = ds.Tables[1].Rows[i]["imps"].ToString();
                    // Click rate is clicks over impressions, and 0 when either is below 1.
                    double dianjilv = 0;
                    if (double.Parse(clks) < 1 || double.Parse(imps) < 1)
                    {
                        dianjilv = 0.00;
                    }
                    else
                    {
                        dianjilv = double.Parse(clks) / double.Parse(imps);
                    }

                    if (enddatetime.AddDays(index1)<date )
                    {
                        date = enddatetime.AddDays(index1);
                        pingjun = "0.0";
                        clks = "0";
                        cost = "0";
                        imps = "0";
                        dianjilv = 0.00;
                        i--;
                    }
                    // On the last data row the loop keeps going until the slot reaches T-1: i--
                    // repeats the last index while the expected day is before T-1, and any slot
                    // not matching that row's date is written as zeros. Example: with the last row
                    // on T-3 at slot T-3, the loop writes T-3 from data, then T-2 and T-1 as zero
                    // rows, then stops.
                    if (i == ds.Tables[1].Rows.Count - 1)
                    {
                        if (enddatetime.AddDays(index1) < enddatetime1.Date)
                        {
                            i--;
                        }
                        if (date != enddatetime.AddDays(index1))
                        {
                            date = enddatetime.AddDays(index1);
                            pingjun = "0.0";
                            clks = "0";
                            cost = "0";
                            imps = "0";
                            dianjilv = 0.00;
                        }
                    }
                    // Columns B to G: date, clicks (parsed with int.Parse, so clks must be an
                    // integer string), cost, average price, impressions, and click rate as a
                    // percentage string.
                    cellSheet["B" + (14 + index1)].PutValue(date.ToShortDateString());
                    cellSheet["C" + (14 + index1)].PutValue(int.Parse(clks));
                    cellSheet["D" + (14 + index1)].PutValue(double.Parse(cost));
                    cellSheet["E" + (14 + index1)].PutValue(double.Parse(pingjun));
                    cellSheet["G" + (14 + index1)].PutValue((dianjilv * 100).ToString("f2") + "%");
                    cellSheet["F" + (14 + index1)].PutValue(imps);

                }
                // Keyword rows start at sheet row 80, with pingjunpaiming formatted to two
                // decimals in column J.
                for (int i = 0; i < ds.Tables[2].Rows.Count; i++)
                {
                    cellSheet["B" + (80 + i)].PutValue(ds.Tables[2].Rows[i]["keyname"]);
                    cellSheet["C" + (80 + i)].PutValue(double.Parse(ds.Tables[2].Rows[i]["bzdj"].ToString()).ToString("f2"));
                    cellSheet["D" + (80 + i)].PutValue(double.Parse(ds.Tables[2].Rows[i]["szdj"].ToString()).ToString("f2"));
                    cellSheet["E" + (80 + i)].PutValue(ds.Tables[2].Rows[i]["cost"].ToString());
                    cellSheet["G" + (80 + i)].PutValue(ds.Tables[2].Rows[i]["clicks"].ToString());
                    cellSheet["H" + (80 + i)].PutValue(ds.Tables[2].Rows[i]["imps"].ToString());
                    cellSheet["J" + (80 + i)].PutValue(double.Parse(ds.Tables[2].Rows[i]["pingjunpaiming"].ToString()).ToString("f2"));
                }
                Worksheet wsSheet2 = wbXls.Worksheets["Sheet2"];
                wsSheet2.Name = "Sheet2";
                Aspose.Excel.Cells cellSheet2 = wsSheet2.Cells;

                // Sheet2 gets per-plan costs from table 3 in columns A and B and per-area costs
                // from table 4 in columns D and E, both from row 2. Parsing, formatting to f2 and
                // parsing again stores each cost as a number rounded to two decimals.
                for (int i = 0; i < ds.Tables[3].Rows.Count; i++)
                {
                    cellSheet2["A" + (2 + i)].PutValue(ds.Tables[3].Rows[i]["planname"].ToString());
                    cellSheet2["B" + (2 + i)].PutValue(double.Parse(double.Parse(ds.Tables[3].Rows[i]["sumplancost"].ToString()).ToString("f2")));
                }
                for (int i = 0; i < ds.Tables[4].Rows.Count; i++)
                {
                    cellSheet2["E" + (2 + i)].PutValue(double.Parse(double.Parse(ds.Tables[4].Rows[i]["areacost"].ToString()).ToString("f2")));
                    cellSheet2["D" + (2 + i)].PutValue(ds.Tables[4].Rows[i]["areaname"].ToString());
                }

                // A blank worksheet is appended before saving; GetExcelFilePath resolves the
                // target path and rejects names that leave the Excel folder.
                wbXls.Worksheets.Add();
                wbXls.Save(GetExcelFilePath(DB.Common.ConnectionStr.GetPath() + "\\Excel\\", accountname + " 百度搜索引擎营销周报.xls"));
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString());
                throw;
            }

           
        }



        /// <summary>
        /// Resolves folder plus fileName to an absolute path and throws ArgumentException unless it
        /// stays under folder, compared case-insensitively. A fileName of ..\x.xls resolves above
        /// the folder and is rejected. The base always ends in exactly one separator, so a sibling
        /// folder whose name merely starts with the same text cannot pass the prefix check.
        /// </summary>
        private static string GetExcelFilePath(string folder, string fileName)
        {
            string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(baseDir + fileName);
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("导出文件名无效：" + fileName);
            }
            return fullPath;
        }

        /// <summary>
        /// Starts zhoubaoList on a new thread and returns an empty string at once, so the client
        /// learns progress only by polling GetState. Each call starts another thread, and
        /// overlapping runs write the same static progress fields.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string daochuList()
        {
            try
            {
                System.Threading.Thread aaa = new Thread(zhoubaoList);
                aaa.Start();
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// Runs the bulk export over the same searchid 132 account list as GetAcountListS,
        /// resetting the progress fields first. DaoChuState is updated after each account with the
        /// count done and the failed account names, which are joined with no separator. A failing
        /// account is logged and skipped. State becomes "1" only when the loop completes; if
        /// fetching the list fails, State keeps its earlier value.
        /// </summary>
        public void zhoubaoList()
        {
            try
            {
                List<DB.Common.JJB201005Account> listDao = DB.Common.DBUserInfo.GetMyAccountList().FindAll(a => a.searchid == 132);
                DaoChuState = "请稍后";
                State = "0";
                string daochuerror = "";
                for (int i = 0; i < listDao.Count; i++)
                {
                    try
                    {
                        daochu(listDao[i].accountid.ToString(), listDao[i].username);
                    }
                    catch (Exception ex)
                    {
                        DB.Common.LogInfo.WLlog("账户：" + listDao[i].username + "导出有误");
                        daochuerror += listDao[i].username;
                        DB.Common.LogInfo.WLlog(ex.ToString());
                    }
                    DaoChuState = "共" + listDao.Count + "个百度账户，已完成" + (i + 1).ToString() + "个." + (daochuerror != "" ? "以下账户导出错误，请联系管理员，并把数据库做好备份。" + daochuerror : "") + "";
                }
                State = "1";
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString());
            }
        }


        /// <summary>
        /// Returns the current progress text, prefixed with →_→ once State is "1" so the caller can
        /// tell a finished run from one in progress. Before any run it returns "0", the initial
        /// value of DaoChuState.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string GetState()
        {
            try
            {
                if (State == "1")
                {
                    return "→_→" + DaoChuState;
                }
                else
                {
                    return DaoChuState;
                }
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString());
                return "读取状态异常";
            }
        }

    }
}
