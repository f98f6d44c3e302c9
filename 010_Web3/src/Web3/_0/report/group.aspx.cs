/*
 * Code-behind for an ASP.NET report page on one group's daily and keyword figures, whose public
 * methods are exposed to client script through AjaxPro. GetQuShi fills a chart template from
 * DbAccount.GetSwfTemp with one metric over a date range, plus an optional comparison range.
 * GetNewTable, which relies on getSubtime, first pads each range with zero rows for missing days.
 * GetKeyWd returns one page of per-keyword totals as an HTML table with sortable headers, followed
 * by a total count. GetFlashHtml builds a Flash embed tag, and OutExcel passes table text to the
 * report library's Excel helper.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.BU.Report;
using System.Text;

namespace Web3._0.report
{
    /// <summary>
    /// Its public AjaxPro methods only read their arguments and DbAccount, so the page state set in
    /// Page_Load is not needed to answer them.
    /// </summary>
    public class group : Page
    {
        protected HtmlForm groupfrom;
        protected dt dt1;
        /// <summary>
        /// Navigation control that receives the master page's account id on every load.
        /// </summary>
        protected nav reportNav1;
        protected othdate othdate1;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Registers this class with AjaxPro so that the methods marked [AjaxPro.AjaxMethod]
            // can be called from the page's script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(group));

            
            // The cast throws if the page is hosted by a master page of another type.
            JJBM jjbm = (JJBM)this.Master;
            long userid = jjbm.userid;
            int uid = jjbm.accountId;          
            reportNav1.UserId =uid ;    

        }

        /// <summary>
        /// Returns the chart template with its placeholders filled, then "$$$$1"; tp picks the
        /// date-label layout, v picks the metric, and odst/oedt give an optional comparison range.
        /// With no data it returns "暂无数据$$暂无数据$$0" instead, so splitting either answer on "$$"
        /// gives three parts, and the last part is 1 or 0.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string GetQuShi(int tp, int v, int aid, long planid, long groupid, string sdate, string edate, string odst, string oedt)
        {
            //返回图形字段
            string returnFlashStr = DbAccount.GetSwfTemp();
            string tempstr = string.Empty;
            string tempstr2 = string.Empty;
            DataSet dslist = new DataSet();
            DataTable dts = new DataTable();

            dslist = DbAccount.GetGroupDataList(aid, planid, groupid, sdate, edate);

            DataSet dslist2 = new DataSet();
            // The comparison range is only queried when both of its ends are non-empty.
            if (odst != "" && oedt != "")
            {
                dslist2 = DbAccount.GetGroupDataList(aid, planid, groupid, odst, oedt);


                // This early return needs both ranges to be empty; if only the comparison range is
                // empty, the primary check below decides.
                if (dslist2.Tables[0].Rows.Count == 0 && dslist.Tables[0].Rows.Count == 0)
                {
                    returnFlashStr = "暂无数据$$暂无数据$$0";
                    return returnFlashStr;
                }
                else
                {
                    // GetNewTable adds its padding rows to dslist2.Tables[0] itself, so the row
                    // count checked later includes them, and an empty comparison range normally
                    // still gives an all-zero series.
                    dts = GetNewTable(dslist2.Tables[0], odst, oedt, "dt");
                }
            }

            if (dslist.Tables[0].Rows.Count == 0)
            {
                returnFlashStr = "暂无数据$$暂无数据$$0";
                return returnFlashStr;
            }
            else
            {
                double maxNum = 0;
                double maxNum2 = 0;
                string cpm1 = string.Empty;
                string cpm2 = string.Empty;
                // Padding makes each day of the range a point, so the series has one value per day
                // with missing days at 0.
                DataTable dt = GetNewTable(dslist.Tables[0], sdate, edate, "dt");
                double tempnum = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    // v selects the metric: 0 cost, 1 clicks, 2 cpc, 3 impressions. cpm1 collects
                    // the values joined by ':', and tempstr collects "keyname  label,value" pairs
                    // for the chart labels; padded days have an empty keyname.
                    switch (v)
                    {
                        case 0:
                            if (maxNum < double.Parse(dr["cost"].ToString()))
                            {
                                maxNum = double.Parse(dr["cost"].ToString());
                            }
                            cpm1 = cpm1 + dr["cost"].ToString().Trim() + ":";
                            tempstr = tempstr + dr["keyname"].ToString().Trim() + "  花费," + dr["cost"].ToString() + ":";
                            break;
                        case 1:
                            if (maxNum < double.Parse(dr["clks"].ToString()))
                            {
                                maxNum = double.Parse(dr["clks"].ToString());
                            }
                            cpm1 = cpm1 + dr["clks"].ToString().Trim() + ":";
                            tempstr = tempstr + dr["keyname"].ToString().Trim() + "  点击量," + dr["clks"].ToString() + ":";
                            break;
                        case 2:
                            if (string.IsNullOrEmpty(dr["cpc"].ToString().Trim()))
                                tempnum = 0;
                            else
                                tempnum = double.Parse(dr["cpc"].ToString().Trim());
                            if (maxNum < tempnum)
                            {
                                maxNum = tempnum;
                            }
                            // Formatting with N2 and then parsing again rounds to two places, for
                            // example 0.456 becomes 0.46. maxNum was taken before this, so it
                            // keeps the unrounded value.
                            tempnum = double.Parse(string.Format("{0:N2}", tempnum));
                            cpm1 = cpm1 + tempnum + ":";
                            tempstr = tempstr + dr["keyname"].ToString().Trim() + "  cpc," + tempnum + ":";
                            break;
                        case 3:
                            if (maxNum < double.Parse(dr["imps"].ToString()))
                            {
                                maxNum = double.Parse(dr["imps"].ToString());
                            }
                            cpm1 = cpm1 + dr["imps"].ToString().Trim() + ":";
                            tempstr = tempstr + dr["keyname"].ToString().Trim() + "  展示量," + dr["imps"].ToString() + ":";
                            break;
                    }
                }
                // Strips the final ':' separator; dt has at least the rows checked above, so cpm1
                // is not empty for the four known metrics.
                cpm1 = cpm1.Substring(0, cpm1.Length - 1);
                tempstr = tempstr.Substring(0, tempstr.Length - 1);

                // Any exception while building the comparison series is caught and ignored, so the
                // chart is still returned with whatever cpm2 and tempstr2 held.
                try
                {
                    if (odst != "" && oedt != "")
                    {
                        if (dslist2.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dts.Rows)
                            {
                                switch (v)
                                {

                                    case 0:
                                        if (maxNum2 < double.Parse(dr["cost"].ToString()))
                                        {
                                            maxNum2 = double.Parse(dr["cost"].ToString());
                                        }
                                        cpm2 = cpm2 + dr["cost"].ToString().Trim() + ":";
                                        tempstr2 = tempstr2 + dr["keyname"].ToString().Trim() + "  花费," + dr["cost"].ToString() + ":";
                                        break;
                                    case 1:
                                        if (maxNum2 < double.Parse(dr["clks"].ToString()))
                                        {
                                            maxNum2 = double.Parse(dr["clks"].ToString());
                                        }
                                        cpm2 = cpm2 + dr["clks"].ToString().Trim() + ":";
                                        tempstr2 = tempstr2 + dr["keyname"].ToString().Trim() + "  点击量," + dr["clks"].ToString() + ":";
                                        break;
                                    case 2:
                                        if (string.IsNullOrEmpty(dr["cpc"].ToString().Trim()))
                                            tempnum = 0;
                                        else
                                            tempnum = double.Parse(dr["cpc"].ToString().Trim());
                                        if (maxNum2 < tempnum)
                                        {
                                            maxNum2 = tempnum;
                                        }
                                        tempnum = double.Parse(string.Format("{0:N2}", tempnum));
                                        cpm2 = cpm2 + tempnum + ":";
                                        tempstr2 = tempstr2 + dr["keyname"].ToString().Trim() + "  cpc," + tempnum + ":";
                                        break;
                                    case 3:
                                        if (maxNum2 < double.Parse(dr["imps"].ToString()))
                                        {
                                            maxNum2 = double.Parse(dr["imps"].ToString());
                                        }
                                        cpm2 = cpm2 + dr["imps"].ToString().Trim() + ":";
                                        tempstr2 = tempstr2 + dr["keyname"].ToString().Trim() + "  展示量," + dr["imps"].ToString() + ":";
                                        break;
                                }
                            }
                            cpm2 = cpm2.Substring(0, cpm2.Length - 1);
                            tempstr2 = tempstr2.Substring(0, tempstr2.Length - 1);

                        }
                    }
                }
                catch (Exception ex)
                {
                }
                string xdt = string.Empty;
                int ot = 0;
                // tp 0 gives ot 0 and the label "start:end". Any other value gives ot 1 and
                // "start-end:ostart-oend", with '-' in each date turned into '/'.
                if (tp == 0)
                {
                    ot = 0;
                    xdt = sdate.Replace("-", "/").Replace("-", "/") + ":" + edate.Replace("-", "/").Replace("-", "/");
                }
                else
                {
                    ot = 1;
                    xdt = sdate.Replace("-", "/").Replace("-", "/") + "-" + edate.Replace("-", "/").Replace("-", "/") + ":" + odst.Replace("-", "/").Replace("-", "/") + "-" + oedt.Replace("-", "/").Replace("-", "/");
                }
                // The axis top is 2.5 times the larger maximum of both series; for example, a
                // maximum of 40 gives 100. When both maxima are 0 the top falls back to 100.
                double maxnumber = Math.Max(maxNum, maxNum2);
                maxnumber = maxnumber * 2.5;
                if (maxnumber == 0) maxnumber = 100;

                string days = sdate + ":" + edate;
                // Each placeholder in the template is replaced by plain text substitution; left$
                // becomes "top:0".
                returnFlashStr = returnFlashStr.Replace("if1$", tempstr).Replace("if2$", tempstr2).Replace("cpm1$", cpm1).Replace("cpm2$", cpm2).Replace("ot$", ot.ToString()).Replace("days$", days).Replace("dt$", xdt).Replace("left$", maxnumber + ":0");
                return returnFlashStr + "$$$$1";
            }
        }
        /// <summary>
        /// Returns the HTML table, then "$$", then the total row count for the same filter; when
        /// the page has no rows it returns "暂无数据$$0". sortType -1 means unsorted, 1 descending, any
        /// other value ascending.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string GetKeyWd(int aid,int gid,int pageIndex, int pageSize, string sdate, string edate, string sortName, int sortType)
        {
            string strOrder = "1";
            string orderfield = string.Empty;
            if(!(sortType==-1))
            {
            // Only these six column names are ever placed in the ORDER BY text; any other sortName
            // leaves orderfield empty.
            if (!string.IsNullOrEmpty(sortName) && Array.IndexOf(new string[] { "keyname", "cpc", "cost", "pos", "imps", "clks" }, sortName) >= 0)
            {
                orderfield = sortName;
                orderfield += " asc ";
            }
            // strOrder is the sortType that the header links send next: "0" after a descending
            // sort, otherwise "1", so clicking a header again flips the direction.
            if (sortType == 1)
            {
                strOrder = "0";
                if (!string.IsNullOrEmpty(orderfield)) orderfield = orderfield.Replace("asc", "desc");
            }
            }
            //返回字符

            StringBuilder returntable = new StringBuilder();
            returntable.Append("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"new-tbl-b1\">");

            // Each header calls GetDataNew with the current page, its column and strOrder. The
            // arrow class is "down" for the active column when sortType is 1 and "up" for any
            // other non-negative value.
            returntable.Append("<tr><th width=\"9%\"><a href=\"javascript:GetDataNew("+pageIndex+",'keyname',"+strOrder+");\"  style='text-decoration:none;'>关键词<i class='icon-arrow-ud "
               +(sortType>=0 && sortName=="keyname" ? (sortType==1?"down":"up"):"") +"'></i></a></th><th width=\"13%\"><a href=\"javascript:GetDataNew("+pageIndex+",'cpc',"+strOrder+");\"  style='text-decoration:none;'>平均点击价格 <i class='icon-arrow-ud "
               + (sortType >= 0 && sortName == "cpc" ? (sortType == 1 ? "down" : "up") : "") + "'></i></a> </th>");	             
			
            returntable.Append("<th width=\"7%\"><a href=\"javascript:GetDataNew("+pageIndex+",'cost',"+strOrder+");\"  style='text-decoration:none;'>消费<i class='icon-arrow-ud "
               + (sortType >= 0 && sortName == "cost" ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th><th width=\"8%\"><a href=\"javascript:GetDataNew("+pageIndex+",'pos',"+strOrder+");\"  style='text-decoration:none;'>点击率<i class='icon-arrow-ud "
               + (sortType >= 0 && sortName == "pos" ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th><th width=\"7%\"><a href=\"javascript:GetDataNew("+pageIndex+",'imps',"+strOrder+");\"  style='text-decoration:none;'>展现量<i class='icon-arrow-ud "
               + (sortType >= 0 && sortName == "imps" ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th><th width=\"7%\"><a href=\"javascript:GetDataNew("+pageIndex+",'clks',"+strOrder+");\"  style='text-decoration:none;'> 点击量<i class='icon-arrow-ud "
               + (sortType >= 0 && sortName == "clks" ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th> </tr>");
			
                

            DataSet ds = new DataSet();
            // gid and aid are integers and both dates go through ToSqlDate, so the filter text
            // only holds numbers and yyyy-MM-dd strings or empty strings. strftime compares each
            // row's dt as a local calendar day.
            string tablename = " unitrealid=" + gid + " and accountid="+aid+" and strftime('%Y-%m-%d',dt,'localtime') >='" + ToSqlDate(sdate) + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + ToSqlDate(edate) + "'";

            // "*1.0" forces floating-point division in SQLite. When the divisor sum is 0, SQLite
            // gives NULL, which reaches the loop below as empty text and is shown as 0. pos is
            // clicks over impressions and is shown as the click rate.
            string tablecolumns = "keyid,keyname,sum(cost) as cost,sum(clicks) as clks,sum(imps) as imps,sum(cost)*1.0/sum(clicks) as cpc,sum(ctr) as ctr,sum(clicks)*1.0/sum(imps) as pos";
            ds = DbAccount.GetPageData(tablename, tablecolumns, "t_cost_keyword", "keyid", pageIndex, pageSize, orderfield);

            if(ds.Tables[0].Rows.Count==0)
            {
                return "暂无数据$$0";
            }
            try
            {

                DataTable dt = ds.Tables[0];
                double Cpc = 0;
                double Pos = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    // Empty pos and cpc values count as 0 instead of failing double.Parse.
                    if (string.IsNullOrEmpty(dr["pos"].ToString().Trim())) Pos = 0;
                    else Pos = double.Parse(dr["pos"].ToString().Trim());
                    if (string.IsNullOrEmpty(dr["cpc"].ToString().Trim())) Cpc = 0;
                    else Cpc = double.Parse(dr["cpc"].ToString().Trim());

                    // Only keyname is HTML-encoded. pos is shown as a percentage, for example
                    // 0.0123 becomes "1.23%", and cost and cpc get a currency sign and two
                    // decimals.
                    returntable.Append("<tr><td>" + HttpUtility.HtmlEncode(dr["keyname"].ToString().Trim()) + "</td><td>￥" + string.Format("{0:N2}", Cpc) + "</td><td>￥" + string.Format("{0:N2}", double.Parse(dr["cost"].ToString().Trim())) + "</td><td>" + string.Format("{0:N2}", (Pos * 100)) + "%</td><td>" + dr["imps"].ToString().Trim() + "</td><td>" + dr["clks"].ToString().Trim() + "</td> </tr>");
                }


            }
            catch (Exception ex)
            {
            }
            returntable.Append("</table>");
            // GetCount uses the same filter text as the page query, so the count covers all pages
            // and not only this one.
            return returntable.ToString()+"$$"+DbAccount.GetCount(tablename, "t_cost_keyword", "keyid");
        }
        /// <summary>
        /// Builds the markup by concatenation: id, width and height go into the object tag, and swf
        /// and data go into the movie and FlashVars ("mydata=") parameters without encoding.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string GetFlashHtml(string id, int wd, int ht, string swf, string data)
        {
            string returnstr = "<object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' id='" + id + "'  width='" + wd + "' height='" + ht + "' codebase='http://fpdownload.macromedia.com/get/flashplayer/current/swflash.cab'>" + "<param name='movie' value='" + swf + "' /><param name='quality' value='high' /><param name='bgcolor' value='#ffffff' /><param name='FlashVars' value=\"mydata=" + data + "\"/>" + "<param name='wmode' value='Opaque'>" + "</object>";
            return returnstr;
        }
        /// <summary>
        /// Returns nothing to the caller; any exception from the Excel helper is caught and
        /// discarded.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public void OutExcel(string tablelist)
        {
            try
            {
                // The current tick count is passed as the second argument, so the value differs
                // from one call to the next.
                DB.BU.Report.Function.GetExcelStr(tablelist, DateTime.Now.Ticks.ToString());
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Counts days inclusively, whichever date comes first: days 1 and 3 of a month differ by 2
        /// days, so the result is 3. Throws if either string cannot be converted to a date.
        /// </summary>
        public int getSubtime(string beginDate, string endDate)
        {
            TimeSpan begin = new TimeSpan(Convert.ToDateTime(beginDate).Ticks);
            TimeSpan end = new TimeSpan(Convert.ToDateTime(endDate).Ticks);
            TimeSpan span = end.Subtract(begin).Duration();
            return span.Days + 1;
        }

        /// <summary>
        /// Pads mydt with one zero row for each day of the range that has no row, then returns a
        /// copy sorted by the date column. The new rows are added to mydt itself, so the caller's
        /// table changes too.
        /// </summary>
        private DataTable GetNewTable(DataTable mydt, string txtstarttime, string txtendtime, string DataColumnName)
        {
            try
            {
                DateTime startDate = Convert.ToDateTime(txtstarttime);
                int days = getSubtime(txtstarttime, txtendtime);
                int rowCount = mydt.Rows.Count;
                // When the table already has at least as many rows as days, it is returned
                // unchanged and unsorted.
                if (mydt.Rows.Count < days)
                {
                    for (int d = 0; d < days; d++)
                    {
                        bool found = false;
                        string day = startDate.AddDays(d).ToString("yyyy-MM-dd");
                        // Only the original rowCount rows are searched, so padding rows added
                        // earlier in this loop are not compared again.
                        for (int r = 0; r < rowCount; r++)
                        {
                            string rowDay = Convert.ToDateTime(mydt.Rows[r][DataColumnName].ToString()).ToString("yyyy-MM-dd");
                            if (rowDay == day)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            DataRow newRow = mydt.NewRow();
                            for (int c = 0; c < mydt.Columns.Count; c++)
                            {
                                // Every column except the date gets "0", which the typed columns
                                // convert on assignment.
                                if (mydt.Columns[c].ColumnName != DataColumnName) newRow[mydt.Columns[c].ColumnName] = "0";
                            }
                            // Throws if there is no keyname column; the catch below then returns
                            // the table with whatever padding was already added.
                            newRow["keyname"] = "";
                            newRow[DataColumnName] = day;
                            mydt.Rows.Add(newRow);
                        }
                        // Stops once there is one row per day. For example, a 3-day range with
                        // rows for days 1 and 3 gets one row for day 2 and stops.
                        if (mydt.Rows.Count == days)
                        {
                            break;
                        }
                    }
                    // Sorting through the default view places the padding rows in date order;
                    // ToTable returns a new sorted table.
                    DataView view = mydt.DefaultView;
                    view.Sort = DataColumnName;
                    return view.ToTable();
                }
                return mydt;
            }
            catch (Exception)
            {
                // On any failure the table is returned as it stands, possibly partly padded and
                // unsorted.
                return mydt;
            }
        }

        /// <summary>
        /// Normalises a date string to yyyy-MM-dd for the SQL filter; text that cannot be parsed
        /// becomes an empty string.
        /// </summary>
        private static string ToSqlDate(string value)
        {
            DateTime date;
            return DateTime.TryParse(value, out date) ? date.ToString("yyyy-MM-dd") : string.Empty;
        }
    }
}
