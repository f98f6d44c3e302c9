/*
 * Builds chart markup for per-account report metrics over a date range, served to client script
 * through AjaxPro. Page_Load sends users with fewer than two accounts to another page, takes the
 * account id from the master page and registers the class so the client can call its [AjaxMethod]
 * members. GetAccountCost turns one row per account into pie or column chart XML. GetZheXianTu
 * pads each account's daily rows through GetNewTable so every day of the range has a point, then
 * fills a template from DbAccount.GetLineSwf. Chart results end with a status suffix: "|1" or
 * "$$1" when there is data, and "|0" or "$$0" after a message when the query returns no rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using DB.Common;
using DB.BU.Report;
using AjaxPro;

namespace Web3._0.report
{
    public class _default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form2;
        protected dt dt1;
        protected nav reportNav1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Looks up the account list for the query-string id; fewer than two entries redirects
            // to bolin.aspx with the same id.
            var li = DBUserInfo.GetMyDataAccountList(Request.QueryString["id"].ToString());

            if (li.Count < 2)
            {
                if (Request.QueryString["id"] != null)
                {
                    Response.Redirect("bolin.aspx?id=" + Request.QueryString["id"]);
                }
            }
            // Casting to JJBM requires the page to run under that master type; any other master
            // throws here.
            var master = (JJBM)Master;
            var uid = master.userid;
            int account_id = master.accountId;
            
            // Registration lets client script call the [AjaxMethod] members of this page by name.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(_default));
            reportNav1.UserId = account_id;
            
        }
        /// <summary>
        /// 获取账户总消费及图表
        /// </summary>
        /// <param name="tp">消费：0，点击：1，平均每次点击费用：2，展示量：3</param>
        /// <param name="gditype">图表类型0：饼状图，1：柱状图</param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetAccountCost(int tp, int gditype, string sdate, string edate)
        {
            // sb collects pie XML (gditype 0) and xml collects column XML (gditype 1); the loop
            // appends set elements to both, but only the one matching gditype is returned.
            StringBuilder sb = new StringBuilder();
            // max holds the largest value of the chosen metric and becomes the column chart's
            // yAxisMaxValue.
            double max = 0;
            string rs = string.Empty;

            DataSet ds = new DataSet();
            StringBuilder xml = new StringBuilder();
            ds = DbAccount.GetActCost(sdate, edate);
            // With no rows, the result is a message plus "|0", which the caller can use to tell
            // there is nothing to draw.
            if (ds.Tables[0].Rows.Count == 0)
            {
                sb.Append("暂无数据!|0");
                rs = sb.ToString();
                return rs;
            }
            if (gditype == 0)
            {
                // "$$$$$" in the caption is replaced after the loop by the metric name chosen by
                // tp.
                sb.Append("<chart palette='4' caption='帐户$$$$$对比分析' baseFontSize='12' formatNumber='1' showlabels='1' showPlotBorder='0' showShadow='0' formatNumberScale='2' showPercentageValues='0' showZeroPies='1' bgColor='ffffff' showBorder='0' pieRadius='70'  Decimals='2'>");
            }
            if (gditype == 1)
            {
                // "##" in the caption and "$$" in yAxisMaxValue are placeholders filled after the
                // loop.
                xml.Append("<graph caption='帐户##' xAxisName='' yAxisName='' AlternateHGridColor='009900' baseFontSize='12' showColumnShadow='0' formatNumberScale='0' anchorBorderColor='009900' animation='0' chartTopMargin='2' showCanvasBase='0' canvasBorderThickness='1' divLineAlpha='30'  formatNumber='1' divLineDecimalPrecision='2' limitsDecimalPrecision='2' decimalPrecision='2'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBorderColor='cccccc' yAxisMaxValue='$$'>");
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string accountName = dr["username"].ToString().Trim();
                // A non-empty param2 takes the place of username as the label.
                if (!string.IsNullOrEmpty(dr["param2"].ToString())) accountName = dr["param2"].ToString();
                if (tp == 0)
                {
                    if (double.Parse(dr["sm"].ToString()) > max) max = double.Parse(dr["sm"].ToString());
                    sb.Append("<set label='" + accountName + "' value='" + dr["sm"].ToString().Trim() + "' />");
                    xml.Append("<set name='" + accountName + "' value='" + dr["sm"].ToString().Trim() + "' color='0d53cf' />");
                }
                if (tp == 1)
                {
                    if (double.Parse(dr["clk"].ToString()) > max) max = double.Parse(dr["clk"].ToString());
                    sb.Append("<set label='" + accountName + "' value='" + dr["clk"].ToString().Trim() + "' />");
                    xml.Append("<set name='" + accountName + "' value='" + dr["clk"].ToString().Trim() + "' color='0d53cf' />");
                }
                if (tp == 2)
                {
                    // For tp 2 the pie uses cpc as stored, while the column chart divides it by
                    // the inclusive day count.
                    double cpcTmp = double.Parse(dr["cpc"].ToString().Trim());
                    double cpcPer = 0;
                    // max is taken from the undivided cpc value, not from the per-day figure
                    // written to the column XML.
                    if (double.Parse(dr["cpc"].ToString()) > max) max = double.Parse(dr["cpc"].ToString());
                    sb.Append("<set label='" + accountName + "' value='" + cpcTmp + "' />");
                    if (gditype == 1)
                    {
                        DateTime dt1 = Convert.ToDateTime(sdate);
                        DateTime dt2 = Convert.ToDateTime(edate);
                        TimeSpan lTime = dt2 - dt1;
                        // Days is one less than the inclusive count, hence the +1: a span of 9
                        // days gives 10, so a cpc of 50 becomes 5.
                        cpcPer = cpcTmp / (lTime.Days + 1);
                    }
                    xml.Append("<set name='" + accountName + "' value='" + cpcPer + "' color='0d53cf' />");
                }
                if (tp == 3)
                {
                    if (double.Parse(dr["dis"].ToString()) > max) max = double.Parse(dr["dis"].ToString());
                    sb.Append("<set label='" + accountName + "' value='" + dr["dis"].ToString().Trim() + "' />");
                    xml.Append("<set name='" + accountName + "' value='" + dr["dis"].ToString().Trim() + "' color='0d53cf'/>");
                }
            }
            if (gditype == 0)
            {
                // "|1" tells the caller the chart has data.
                sb.Append("</chart>|1");
                rs = sb.ToString();
                if (tp == 0) { rs = rs.Replace("$$$$$", "花费"); }
                if (tp == 1) { rs = rs.Replace("$$$$$", "点击量"); }
                if (tp == 2) { rs = rs.Replace("$$$$$", "平均每次点击费用"); }
                if (tp == 3) { rs = rs.Replace("$$$$$", "展示量"); }
            }

            if (gditype == 1)
            {
                // The axis ceiling is 1.5 times the largest value, so a max of 200 gives
                // yAxisMaxValue 300.
                max = max * 1.5;
                xml.Append("</graph>");
                // "$$" is replaced before the "##" caption replacement; the "|1" suffix is added
                // after the replace, so the suffix is not touched by it.
                rs = xml.ToString().Replace("$$", max.ToString());
                rs += "|1";
                if (tp == 0) { rs = rs.Replace("##", "花费"); }
                if (tp == 1) { rs = rs.Replace("##", "点击量"); }
                if (tp == 2) { rs = rs.Replace("##", "平均每次点击费用"); }
                if (tp == 3) { rs = rs.Replace("##", "展示量"); }
            }
            return rs;
        }
        [AjaxMethod]
        public string GetZheXianTu(int tp, string sdate, string edate)
        {
            StringBuilder sb = new StringBuilder();
            string rs = string.Empty;
            DataTable dts = new DataTable();
            DataTable dt = new DataTable();
            // Querying with account id 0 gives the account list used for the empty check, the
            // names and the per-account ids; each account's daily series is fetched again inside
            // the loop.
            dt = DbAccount.GetActZheXian(0, sdate, edate).Tables[0];
            if (dt.Rows.Count == 0)
            {
                // The empty-result suffix here is "$$0", not the "|0" used by GetAccountCost.
                sb.Append("暂无数据!$$0");
                return sb.ToString();
            }
            // rs is a template holding the placeholders t$, nm$, m$, u$, d$ and memo$, which are
            // filled at the end.
            rs = DbAccount.GetLineSwf();

            string items = string.Empty;
            string names = string.Empty;
            string namesArray = string.Empty;
            string unitname = string.Empty;
            double maxtmp = 0;
            foreach (DataRow dr in dt.Rows)
            {
                items += "<user>";
                string item = string.Empty;
                string name = string.Empty;
                string nameArray = string.Empty;
                namesArray = dr["username"].ToString().Trim();
                if (!string.IsNullOrEmpty(dr["param2"].ToString()))
                {
                    // names gathers one colon-terminated display name per account for the nm$
                    // placeholder.
                    names += dr["param2"].ToString() + ":";
                }
                else
                {
                    names += dr["username"].ToString() + ":";
                }
                // GetNewTable adds zero rows for the days missing from the "dt" column and sorts
                // by date, giving each series one point per day.
                dts = GetNewTable(DbAccount.GetActZheXian(int.Parse(dr["accountid"].ToString()), sdate, edate).Tables[0], sdate, edate, "dt");
                foreach (DataRow drs in dts.Rows)
                {
                    // Padding rows have an empty username and param2, so each contributes an empty
                    // label between colons.
                    if (!string.IsNullOrEmpty(drs["param2"].ToString())) name = name + drs["param2"].ToString().Trim() + ":"; else name = name + drs["username"].ToString().Trim() + ":";
                    if (tp == 0)
                    {
                        // maxtmp is shared by all accounts, so m$ gets one ceiling for the whole
                        // chart.
                        if (double.Parse(drs["sm"].ToString().Trim()) > maxtmp) maxtmp = double.Parse(drs["sm"].ToString().Trim());
                        item = item + drs["sm"].ToString().Trim() + ":";
                        unitname = "花费";
                    }
                    if (tp == 1)
                    {
                        if (double.Parse(drs["clk"].ToString().Trim()) > maxtmp) maxtmp = double.Parse(drs["clk"].ToString().Trim());
                        item = item + drs["clk"].ToString().Trim() + ":";
                        unitname = "点击量";
                    }
                    if (tp == 2)
                    {
                        if (double.Parse(drs["cpc"].ToString().Trim()) > maxtmp) maxtmp = double.Parse(drs["cpc"].ToString().Trim());
                        unitname = "平均每次点击费用";
                        item = item + drs["cpc"].ToString().Trim() + ":";
                    }
                    if (tp == 3)
                    {
                        if (double.Parse(drs["dis"].ToString().Trim()) > maxtmp) maxtmp = double.Parse(drs["dis"].ToString().Trim());
                        unitname = "展示量";
                        item = item + drs["dis"].ToString().Trim() + ":";
                    }
                }
                // Removes the trailing colon so labels and values are colon-joined, for example
                // "10:0:5".
                name = name.Substring(0, name.Length - 1);
                item = item.Substring(0, item.Length - 1);
                // Each account becomes a user element holding its name list and value list.
                nameArray += "<name>" + name + "</name><value>" + item + "</value>";
                items = items + nameArray + "</user>";
            }
            maxtmp = maxtmp * 1.5;
            names = names.Substring(0, names.Length - 1);
            // nm$ must be replaced before m$, because "m$" is also part of "nm$"; m$ gets
            // "ceiling:0" and d$ gets "start:end".
            rs = rs.Replace("t$", unitname).Replace("nm$", names).Replace("m$", maxtmp + ":" + "0").Replace("u$", items).Replace("d$", sdate + ":" + edate).Replace("memo$", unitname);
            return rs + "$$1";
        }
        [AjaxMethod]
        public string GetFlashHtml(string id, int wd, int ht, string swf, string data)
        {
            // Each string argument is HTML-encoded before it goes into the attributes; width and
            // height are ints. data reaches the embedded object as the mydata FlashVars entry.
            string objHtml = "<object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' id='" + HttpUtility.HtmlEncode(id) + "'  width='" + wd + "' height='" + ht + "' codebase='http://fpdownload.macromedia.com/get/flashplayer/current/swflash.cab'><param name='movie' value='" + HttpUtility.HtmlEncode(swf) + "' /><param name='quality' value='high' /><param name='allowScriptAccess' value='always' /><param name='bgcolor' value='#ffffff' /><param name='FlashVars' value=\"mydata=" + HttpUtility.HtmlEncode(data) + "\"/><param name='wmode' value='Opaque'></object>";
            return objHtml;
        }
        /// <summary>
        ///  获取两个时间相差的天数
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public int getSubtime(string beginDate, string endDate)
        {
            // Both dates become tick spans, so the difference counts whole days.
            TimeSpan start = new TimeSpan(Convert.ToDateTime(beginDate).Ticks);
            TimeSpan end = new TimeSpan(Convert.ToDateTime(endDate).Ticks);
            //天数.            
            TimeSpan subtraction = end.Subtract(start).Duration();
            // The +1 counts both end days, so equal dates give 1.
            int days = subtraction.Days + 1;
            return days;
        }
        /// <summary>
        /// 时间日期填充功能
        /// </summary>
        /// <param name="mydt"></param>
        /// <param name="txtstarttime"></param>
        /// <param name="txtendtime"></param>
        /// <returns></returns>
        private DataTable GetNewTable(DataTable mydt, string txtstarttime, string txtendtime, string DataColumnName)
        {
            try
            {
                DateTime dt_star = Convert.ToDateTime(txtstarttime);
                DateTime dt_end = Convert.ToDateTime(txtendtime);
                int days = getSubtime(txtstarttime, txtendtime);//两个日期相差的天数
                // dt_num is fixed before padding, so the inner scan checks only the rows that came
                // from the query.
                int dt_num = mydt.Rows.Count;
                // Padding and sorting happen only when rows are fewer than days; otherwise the
                // table is returned as it was, unsorted.
                if (mydt.Rows.Count < days)
                {
                    for (int i = 0; i < days; i++)
                    {
                        bool exits = false;//判断数据集是否有数据行是指定的日期行
                        string daytime = dt_star.AddDays(i).ToString("yyyy-MM-dd");
                        for (int j = 0; j < dt_num; j++)
                        {
                            // Dates are compared as yyyy-MM-dd strings, so the time of day is
                            // ignored.
                            string olddata = Convert.ToDateTime(mydt.Rows[j][DataColumnName].ToString()).ToString("yyyy-MM-dd");
                            if (olddata == daytime)
                            {
                                exits = true;
                                break;
                            }
                        }
                        if (!exits)
                        {
                            DataRow dr = mydt.NewRow();
                            for (int s = 0; s < mydt.Columns.Count; s++)
                            {
                                // Every column except the date column is set to "0".
                                if (mydt.Columns[s].ColumnName != DataColumnName)
                                    dr[mydt.Columns[s].ColumnName] = "0";
                            }
							// username and param2 are overwritten with empty strings, so the
							// padding rows have no display names.
							dr["username"] = "";
                            dr["param2"] = "";
                            dr[DataColumnName] = daytime;
                            mydt.Rows.Add(dr);
                        }
                        // Stops once the row count reaches the number of days.
                        if (mydt.Rows.Count == days)
                        {
                            break;
                        }
                    }
                    DataView myDataView = mydt.DefaultView;
                    myDataView.Sort = DataColumnName;
                    // ToTable returns a new table in the view's date order.
                    return myDataView.ToTable();
                }

                return mydt;

            }
            catch
            {
                // Any failure, such as an unparseable date or a missing column, returns the input
                // table, which may already hold padding rows.
                return mydt;
            }
        }     
    }
 
}
