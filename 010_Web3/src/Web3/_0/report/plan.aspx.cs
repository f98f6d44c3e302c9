/*
 * Serves a report page whose AjaxPro methods build chart data, an HTML table of plan or group
 * statistics, a device-type summary, a Flash embed tag and an Excel export. Page_Load registers
 * the class with AjaxPro and gives the master page's account id to the navigation control. The
 * [AjaxMethod] members are then called from client script and return strings. GetQuShi and
 * getTableContect end theirs with "$$" and then a status flag or a row total. GetQuShi reads
 * per-day rows from DbAccount and pads missing days through GetNewTable. It then fills
 * placeholders in a template from DbAccount.GetSwfTemp. getTableContect checks the requested sort
 * column with IsColumnName before passing it on.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.Common;
using DB.BU.Report;
using AjaxPro;
using System.Data.SqlClient;

namespace Web3._0.report
{
    public class plan : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm formadfd;
        /// <summary>
        /// User control that also serves date-range Ajax calls; GetQuShi declares a local DataTable
        /// also named dt1, which hides this field inside that method.
        /// </summary>
        protected dt dt1;
        protected nav reportNav1;
        protected othdate othdate1;

        int _pid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Emits the AjaxPro client proxy for this class so page script can call its
            // [AjaxMethod] members.
            Utility.RegisterTypeForAjax(typeof(plan));

            // The cast assumes the page runs under the JJBM master page and throws
            // InvalidCastException otherwise; the master's accountId becomes the navigation
            // control's UserId.
            Web3._0.JJBM jjbm = (Web3._0.JJBM)Master;
            long userId = jjbm.userid;
            int act = jjbm.accountId;
            reportNav1.UserId = act;
        }

        /// <summary>
        /// 获取趋势图
        /// </summary>
        /// <param name="sdate"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetQuShi(int tp, int v, int aid, long planid, string sdate, string edate, string odst, string oedt)
        {

            // Builds chart data for one metric chosen by v (0 cost, 1 clicks, 2 cpc, 3
            // impressions) over sdate..edate, plus a comparison range when odst and oedt are both
            // non-empty. aid must match an account in GetMyAccountList, because a missing match
            // leaves objLoginInfo null and the Trim below throws; that account's username labels
            // the points when planid is 0.
            var objLoginInfo = DB.Common.DBUserInfo.GetMyAccountList().Find(accInfo => accInfo.accountid == aid);

            string name = string.Empty;
            name = objLoginInfo.username.Trim();
            string swfs = DbAccount.GetSwfTemp();
            string ltles = string.Empty;
            string ltles2 = string.Empty;

            double maxLen = 0;
            double maxLen2 = 0;
            DataSet ds = new DataSet();
            DataTable dt1 = new DataTable();
            // Main range rows; the comparison DataSet stays empty, with no tables, unless both
            // comparison dates are given.
            ds = DbAccount.GetPlanCnt(aid, planid, sdate, edate);
            DataSet ds1 = new DataSet();
            // An empty comparison range returns the no-data result before the main range is
            // checked, so the chart is suppressed even if sdate..edate has rows.
            if (odst != "" && oedt != "")
            {
                ds1 = DbAccount.GetPlanCnt(aid, planid, odst, oedt);
                // The comparison rows are padded to one row per day before the emptiness check,
                // which still looks at the unpadded ds1 table.
                dt1 =GetNewTable(ds1.Tables[0],odst,oedt,"dt",planid);
                if (ds1.Tables[0].Rows.Count == 0)
                {
                    // The "$$0" suffix marks a result with nothing to draw; a successful result
                    // ends in "$$1".
                    swfs = "暂无数据$$0";
                    return swfs;
                }
            }
            if (ds.Tables[0].Rows.Count == 0)
            {
                swfs = "暂无数据$$0";
                return swfs;
            }

            string cpm1 = string.Empty;
            string cpm2 = string.Empty;


            Int32 times = 0;
            // One row per day of the main range, zero-filled and sorted by date when days were
            // missing.
            DataTable dtnew2 = GetNewTable(ds.Tables[0], sdate, edate, "dt", planid);

            double curmx = 0;       
            // Each day adds its value to cpm1 and a "label  metric,value" entry to ltles, both
            // separated by ':', while maxLen tracks the largest value for the axis. For example,
            // costs 12 and 30 on two days give cpm1 "12:30:" before trimming.
            foreach (DataRow dr in dtnew2.Rows)
            {

                switch (v)
                {
                    case 0://花费
                        if (maxLen < (double.Parse(dr["cost"].ToString())))
                        {
                            maxLen = double.Parse(dr["cost"].ToString());
                        }

                        cpm1 = cpm1 + dr["cost"].ToString().Trim() + ":";
                        // Padded days carry an empty planname, so their label starts with the
                        // spaces, e.g. "  花费,0".
                        if (planid != 0)
                        {
                            ltles = ltles + dr["planname"].ToString().Trim() + "  花费," + dr["cost"].ToString() + ":";
                        }
                        else
                        {
                            ltles = ltles + name + "  花费," + dr["cost"].ToString() + ":";
                        }

                        break;
                    case 1: //点击量
                        if (maxLen < (double.Parse(dr["clks"].ToString())))
                        {
                            maxLen = double.Parse(dr["clks"].ToString());
                        }

                        cpm1 = cpm1 + dr["clks"].ToString().Trim() + ":";
                        if (planid != 0)
                        {
                            ltles = ltles + dr["planname"].ToString().Trim() + "  点击量," + dr["clks"].ToString() + ":";
                        }
                        else
                        {
                            ltles = ltles + name + "  点击量," + dr["clks"].ToString() + ":";
                        }
                        break;
                    case 2:
                        // An empty cpc counts as 0; maxLen uses the unrounded value, while the
                        // strings use the two-decimal value.
                        if (string.IsNullOrEmpty(dr["cpc"].ToString()))
                        {
                            curmx = 0;
                        }
                        else
                        {
                            curmx = double.Parse(dr["cpc"].ToString());
                        }

                        if(maxLen<curmx)
                        {
                            maxLen = curmx;
                        }

                        // Rounds through N2 formatting: 0.456 becomes "0.46" and parses back to
                        // 0.46, and 1234.567 formats as "1,234.57", which double.Parse reads with
                        // the group separator.
                        curmx = double.Parse(string.Format("{0:N2}", curmx));



                        cpm1 = cpm1 + curmx + ":";
                        if (planid != 0)
                        {
                            ltles = ltles + dr["planname"].ToString().Trim() + "  cpc," + curmx + ":";
                        }
                        else
                        {
                            ltles = ltles + name + "  cpc," + curmx + ":";
                        }
                        break;
                    case 3://展现量
                        if (maxLen < (double.Parse(dr["imps"].ToString())))
                        {
                            maxLen = double.Parse(dr["imps"].ToString());
                        }

                        cpm1 = cpm1 + dr["imps"].ToString().Trim() + ":";
                        if (planid != 0)
                        {
                            ltles = ltles + dr["planname"].ToString().Trim() + "  展示量," + dr["imps"].ToString() + ":";
                        }
                        else
                        {
                            ltles = ltles + name + "  展示量," + dr["imps"].ToString() + ":";
                        }
                        break;
                }
            }

            // Drops the trailing ':' left by the loop.
            cpm1 = cpm1.Substring(0, cpm1.Length - 1);

            ltles = ltles.Substring(0, ltles.Length - 1);
            // When no comparison range was requested, ds1 has no tables, so Tables[0] throws and
            // the empty catch leaves cpm2, ltles2 and maxLen2 empty or zero. Otherwise the
            // comparison series is built exactly like the main one, but from the padded dt1.
            try
            {
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dt1.Rows)
                    {

                        switch (v)
                        {
                            case 0://花费
                                if (maxLen2 < (double.Parse(dr["cost"].ToString())))
                                {
                                    maxLen2 = double.Parse(dr["cost"].ToString());
                                }

                                cpm2 = cpm2 + dr["cost"].ToString().Trim() + ":";
                                if (planid != 0)
                                {
                                    ltles2 = ltles2 + dr["planname"].ToString().Trim() + "  花费," + dr["cost"].ToString() + ":";
                                }
                                else
                                {
                                    ltles2 = ltles2 + name + "  花费," + dr["cost"].ToString() + ":";
                                }

                                break;
                            case 1: //点击量
                                if (maxLen2 < (double.Parse(dr["clks"].ToString())))
                                {
                                    maxLen2 = double.Parse(dr["clks"].ToString());
                                }

                                cpm2 = cpm2 + dr["clks"].ToString().Trim() + ":";
                                if (planid != 0)
                                {
                                    ltles2 = ltles2 + dr["planname"].ToString().Trim() + "  点击量," + dr["clks"].ToString() + ":";
                                }
                                else
                                {
                                    ltles2 = ltles2 + name + "  点击量," + dr["clks"].ToString() + ":";
                                }
                                break;
                            case 2:
                                if (string.IsNullOrEmpty(dr["cpc"].ToString()))
                                {
                                    curmx = 0;
                                }
                                else
                                {
                                    curmx = double.Parse(dr["cpc"].ToString());
                                }

                                if (maxLen2 < curmx)
                                {
                                    maxLen2 = curmx;
                                }

                                curmx = double.Parse(string.Format("{0:N2}", curmx));



                                cpm2 = cpm2 + curmx + ":";
                                if (planid != 0)
                                {
                                    ltles2 = ltles2 + dr["planname"].ToString().Trim() + "  cpc," + curmx + ":";
                                }
                                else
                                {
                                    ltles2 = ltles2 + name + "  cpc," + curmx + ":";
                                }
                                break;
                            case 3://展现量
                                if (maxLen2 < (double.Parse(dr["imps"].ToString())))
                                {
                                    maxLen2 = double.Parse(dr["imps"].ToString());
                                }

                                cpm2 = cpm2 + dr["imps"].ToString().Trim() + ":";
                                if (planid != 0)
                                {
                                    ltles2 = ltles2 + dr["planname"].ToString().Trim() + "  展示量," + dr["imps"].ToString() + ":";
                                }
                                else
                                {
                                    ltles2 = ltles2 + name + "  展示量," + dr["imps"].ToString() + ":";
                                }
                                break;
                        }
                    }

                    cpm2 = cpm2.Substring(0, cpm2.Length - 1);

                    ltles2 = ltles2.Substring(0, ltles2.Length - 1);
                }
            }
            catch (Exception)
            {

            }
            // tp chooses the date caption. 0 gives "start:end" with '/' separators and ot$ set to
            // 0; any other value joins both ranges as "start-end:ostart-oend" with ot$ set to 1.
            string days = string.Empty;
            if (tp == 0)
            {
                times = 0;
                days = sdate.Replace("-", "/").Replace("-", "/") + ":" + edate.Replace("-", "/").Replace("-", "/");
            }
            else
            {
                times = 1;
                days = sdate.Replace("-", "/").Replace("-", "/") + "-" + edate.Replace("-", "/").Replace("-", "/") + ":" + odst.Replace("-", "/").Replace("-", "/") + "-" + oedt.Replace("-", "/").Replace("-", "/");
            }
            // The axis top is 1.4 times the larger maximum of the two series; maxima of 100 and 80
            // give "140:0" for left$.
            double maxl = Math.Max(maxLen, maxLen2);
            maxl = maxl * 1.4;

            // days$ receives the raw main range, while dt$ receives the formatted caption built
            // above.
            string range = sdate + ":" + edate;

            // Each Replace works on the result of the previous one, so text inserted early, such
            // as a plan name, is also searched by the later replacements.
            swfs = swfs.Replace("if1$", ltles).Replace("if2$", ltles2).Replace("cpm1$", cpm1).Replace("cpm2$", cpm2).Replace("ot$", times.ToString()).Replace("days$", range).Replace("dt$", days).Replace("left$", maxl + ":0");

            return swfs + "$$1";

        }

        /// <summary>
        /// Returns the inclusive number of days between the two dates in either order, because
        /// Duration makes the span positive: dates three days apart give 4. Time-of-day parts stay
        /// in the ticks, and Days drops the partial day.
        /// </summary>
        public int getSubtime(string beginDate, string endDate)
        {
            TimeSpan s = new TimeSpan(System.Convert.ToDateTime(beginDate).Ticks);
            TimeSpan uS = new TimeSpan(System.Convert.ToDateTime(endDate).Ticks);
            TimeSpan span = uS.Subtract(s).Duration();
            int day = span.Days + 1;
            return day;
        }

        /// <summary>
        /// 根据查询时间返回新的表格
        /// </summary>
        /// <param name="txtstarttime"></param>
        /// <param name="txtendtime"></param>
        private DataTable GetNewTable(DataTable mydt, string txtstarttime, string txtendtime, string DataColumnName, long planid)
        {

            // Fills date gaps. When mydt has fewer rows than the inclusive day count, each missing
            // day gets a new row with every other column set to "0", and planname set to "" when
            // planid is non-zero. The table is then returned sorted by the date column through a
            // DataView copy. New rows are added to mydt itself, and any exception returns mydt as
            // it stands, possibly already extended.
            try
            {

                DateTime s = System.Convert.ToDateTime(txtstarttime);
                DateTime uS = System.Convert.ToDateTime(txtendtime);
                int day = getSubtime(txtstarttime, txtendtime);
                int state1 = mydt.Rows.Count;
                // A table with as many rows as days, or more, is returned unchanged and unsorted.
                if (mydt.Rows.Count < day)
                {
                    // Example: a five-day range with rows only for days 1 and 4 adds days 2, 3 and
                    // 5, leaving five rows.
                    for (int i = 0; i < day; i++)
                    {
                        bool isFind = false;
                        string d1 = s.AddDays(i).ToString("yyyy-MM-dd");

                        // Only the original state1 rows are searched; each added row is for a
                        // distinct d1, so later days never match it.
                        for (int j = 0; j < state1; j++)
                        {
                            string d2 = System.Convert.ToDateTime(mydt.Rows[j][DataColumnName].ToString()).ToString("yyyy-MM-dd");
                            if (d2 == d1)
                            {
                                isFind = true;
                                break;
                            }

                        }
                        if (!isFind)
                        {
                            DataRow row = mydt.NewRow();


                            for (int k = 0; k < mydt.Columns.Count; k++)
                            {
                                if (mydt.Columns[k].ColumnName != DataColumnName)
                                    row[mydt.Columns[k].ColumnName] = "0";
                            }

                            if (planid != 0)
                            {
                                row["planname"] = "";
                            }

                            row[DataColumnName] = d1;
                            mydt.Rows.Add(row);
                        }
                        // Stops as soon as every day has a row.
                        if (mydt.Rows.Count == day)
                        {
                            break;
                        }
                    }


                    // Sorting by the date column moves the appended days into place; ToTable
                    // returns a new table in that order.
                    DataView dv = mydt.DefaultView;
                    dv.Sort = DataColumnName;

                    return dv.ToTable();
                }
                else
                {
                    return mydt;

                }
            }
            catch (Exception)
            {
                return mydt;
            }

        }

        /// <summary>
        /// 获得表格内容
        /// </summary>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="index"></param>
        /// <param name="pageCount"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string getTableContect(int aid, int planid, string sdate, string edate, int index, int pageCount, string sortName, int SortType, string machinetype)
        {
            // SortType -1 means unsorted; otherwise a valid sortName is ordered ascending, or
            // descending when SortType is 1. sortType is the value the header links send on the
            // next click: SortType 0 or -1 makes them send 1, and SortType 1 makes them send 0.
            string sortType = "1";
            string strOrder = string.Empty;
            if (SortType != -1)
            {
                // IsColumnName limits strOrder to identifier-shaped names before it goes to
                // GetPlanCntByPlanOrGroup; a rejected name leaves strOrder empty.
                if (!string.IsNullOrEmpty(sortName) && IsColumnName(sortName))
                {
                    strOrder = sortName;
                    strOrder += " asc ";

                }
                if (SortType == 1)
                {
                    sortType = "0";
                    if (!string.IsNullOrEmpty(strOrder))
                        strOrder = strOrder.Replace("asc", "desc");
                }
            }

            int totalCount = 0;
            DataSet ds = new DataSet();
            // index, pageCount and machinetype are passed through, and totalCount receives the
            // count appended to the result.
            ds = DbAccount.GetPlanCntByPlanOrGroup(aid, planid, sdate, edate, index, pageCount, strOrder, out totalCount, machinetype);

            StringBuilder strTable = new StringBuilder();
            strTable.Append("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"new-tbl-b1\">");
            // With planid 0 the first column lists planname and is not sortable; otherwise it
            // lists keyname with a sortable header.
            if (planid == 0)
            {
                strTable.Append("<tr><th width=\"9%\">广告系列</th>");
            }
            else
            {
                // The arrow class marks only the active sort column: "down" for SortType 1, "up"
                // for SortType 0.
                strTable.Append("<tr><th width=\"9%\"><a style='text-decoration:none;' href=\"javascript:getTableContect(" + index + ",'keyname'," + sortType + ");\">广告组<i class='icon-arrow-ud " + (SortType >= 0 && sortName == "keyname" ? (SortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            }

            strTable.Append("<th width=\"13%\"><a style='text-decoration:none;' href=\"javascript:getTableContect(" + index + ",'cpc'," + sortType + ");\">平均点击价格<i class='icon-arrow-ud " + (SortType >= 0 && sortName == "cpc" ? (SortType == 1 ? "down" : "up") : "") + "'></i></a> </th>");
            strTable.Append("<th width=\"7%\"><a style='text-decoration:none;' href=\"javascript:getTableContect(" + index + ",'cost'," + sortType + ");\">消费<i class='icon-arrow-ud " + (SortType >= 0 && sortName == "cost" ? (SortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            strTable.Append("<th width=\"8%\"><a style='text-decoration:none;' href=\"javascript:getTableContect(" + index + ",'pos'," + sortType + ");\">点击率<i class='icon-arrow-ud " + (SortType >= 0 && sortName == "pos" ? (SortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            strTable.Append("<th width=\"7%\"><a style='text-decoration:none;' href=\"javascript:getTableContect(" + index + ",'imps'," + sortType + ");\">展现量<i class='icon-arrow-ud " + (SortType >= 0 && sortName == "imps" ? (SortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            strTable.Append("<th width=\"7%\"><a style='text-decoration:none;' href=\"javascript:getTableContect(" + index + ",'clks'," + sortType + ");\">点击量<i class='icon-arrow-ud " + (SortType >= 0 && sortName == "clks" ? (SortType == 1 ? "down" : "up") : "") + "'></i></a></th> ");
            strTable.Append("</tr>");

            double cpc = 0;
            double pos = 0;
            // An empty pos or cpc is shown as 0; pos is shown as a percentage, e.g. 0.0345 as
            // "3.45%".
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (string.IsNullOrEmpty(dr["pos"].ToString().Trim()))

                    pos = 0;
                else pos = double.Parse(dr["pos"].ToString().Trim());

                if (string.IsNullOrEmpty(dr["cpc"].ToString().Trim()))
                    cpc = 0;
                else cpc = double.Parse(dr["cpc"].ToString().Trim());


                if (planid != 0)
                {
                    strTable.Append("<tr>" +
                    "<td>" + HttpUtility.HtmlEncode(dr["keyname"].ToString().Trim()) + "</td>" +
                    "<td>￥" + string.Format("{0:N2}", cpc) + "</td>" +
                    "<td>￥" + dr["cost"].ToString().Trim() + "</td>" +
                    "<td>" + string.Format("{0:N2}", (pos * 100)) + "%</td>" +
                    "<td>" + dr["imps"].ToString().Trim() + "</td>" +
                    "<td>" + dr["clks"].ToString().Trim() + "</td>" +
                    "</td> </tr>");
                }
                else
                {
                    // Names are HTML-encoded; the numeric columns are written as returned.
                    strTable.Append("<tr><td>" + HttpUtility.HtmlEncode(dr["planname"].ToString().Trim()) +
                    "</td><td>￥" + string.Format("{0:N2}", cpc) +
                    "</td><td>￥" + dr["cost"].ToString().Trim() +
                    "</td><td>" + string.Format("{0:N2}", (pos * 100)) + "%" +
                    "</td><td>" + dr["imps"].ToString().Trim() +
                    "</td><td>" + dr["clks"].ToString().Trim() + "</td></tr>");
                }
            }

            // The total count follows the markup after "$$".
            return strTable.ToString() + "$$" + totalCount;
        }

        /// <summary>
        /// Accepts a name whose first character is '_' or an ASCII letter and whose other
        /// characters are '_', ASCII letters or digits. "cost" and "_x1" pass; "1cost", "cost desc"
        /// and empty text fail.
        /// </summary>
        private static bool IsColumnName(string name)
        {
            if (string.IsNullOrEmpty(name) || !(name[0] == '_' || (name[0] < 128 && char.IsLetter(name[0]))))
                return false;
            foreach (char ch in name)
            {
                if (!(ch == '_' || (ch < 128 && char.IsLetterOrDigit(ch))))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获取Flash对象HTML
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public string GetFlashHtml(string id,int wd, int ht,string swf,string data)
        {
            // Builds an object tag with the given id, size and movie URL, and passes data to the
            // movie as FlashVars mydata=...; the arguments are inserted as given.
            string str = "<object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' id='" + id + "'  width='" + wd + "' height='" + ht + "' codebase='http://fpdownload.macromedia.com/get/flashplayer/current/swflash.cab'><param name='movie' value='" + swf + "' /><param name='quality' value='high' /><param name='bgcolor' value='#ffffff' /><param name='FlashVars' value=\"mydata=" + data + "\"/><param name='wmode' value='Opaque'></object>";
            
            return str;
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="tablelist"></param>
        [AjaxMethod]
        public void OutExcel(string tablelist)
        {
            // Hands the table markup and the current tick count, as text, to GetExcelStr; any
            // exception is discarded, and the call returns nothing either way.
            try
            {
                DB.BU.Report.Function.GetExcelStr(tablelist, DateTime.Now.Ticks.ToString());
            }
            catch (Exception)
            {

            }
        }

        #region AjaxMethod
        /// <summary>
        /// 查询计算机或移动设备数据
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string TJMachinetype(string accountid, string planid, string sdate, string edate)
        {
            // Returns an HTML summary table by device type, or an empty string in several cases.
            // These are: planid is not "0", accountid is empty, the query returns null, it has
            // fewer than two rows, or an exception occurs, which is logged.
            string result = "";

            try
            {
                if (planid == "0")
                {
                    if (!string.IsNullOrEmpty(accountid))
                    {
                        DataSet ds = DbAccount.GetTJMachinetype(accountid, sdate, edate);
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 1)
                            {
                                // The single '$' in this template is replaced later by the rows
                                // built below.
                                result = "<table width=100% cellPadding=0 cellSpacing=0 border=0 class='new-tbl-b1'><tr><th>合计统计  </th><th>平均点击价格</th><th>消费</th><th>点击率</th><th>展现量</th><th>点击量</th></tr>$</table>";
                                StringBuilder hlstrTable = new StringBuilder();
                                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                                {
                                    string mtype = ds.Tables[0].Rows[i]["machinetype"].ToString();
                                    // Codes 0, 1, 2 and 6 map to all devices, computer, mobile
                                    // device and total; any other code gets the anomaly label.
                                    mtype = mtype == "0" ? "所有设备" : mtype == "1" ? "计算机" : mtype == "2" ? "移动设备" : mtype == "6" ? "合计" : "异常";
                                    hlstrTable.Append("<tr>");
                                    hlstrTable.Append("<td>");
                                    hlstrTable.Append(mtype);
                                    hlstrTable.Append("</td>");
                                    hlstrTable.Append("<td>");
                                    // Values from pj, cost1, djl, imps1 and clks1 are appended as
                                    // stored, in the order of the header columns.
                                    hlstrTable.Append(ds.Tables[0].Rows[i]["pj"]);
                                    hlstrTable.Append("</td>");
                                    hlstrTable.Append("<td>");
                                    hlstrTable.Append(ds.Tables[0].Rows[i]["cost1"]);
                                    hlstrTable.Append("</td>");
                                    hlstrTable.Append("<td>");
                                    hlstrTable.Append(ds.Tables[0].Rows[i]["djl"]);
                                    hlstrTable.Append("</td>");
                                    hlstrTable.Append("<td>");
                                    hlstrTable.Append(ds.Tables[0].Rows[i]["imps1"]);
                                    hlstrTable.Append("</td>");
                                    hlstrTable.Append("<td>");
                                    hlstrTable.Append(ds.Tables[0].Rows[i]["clks1"]);
                                    hlstrTable.Append("</td>");
                                    hlstrTable.Append("</tr>");
                                }
                                result = result.Replace("$", hlstrTable.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.Message);
                result = "";
            }

            return result;
        }


        #endregion


    }
}
