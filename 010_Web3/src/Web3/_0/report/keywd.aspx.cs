/*
 * Serves a keyword report page whose client calls AjaxPro methods to fetch chart data and table
 * HTML. GetQuShi loads per-day figures for an account over a date range and, optionally, over a
 * comparison range. It pads missing days with zero rows through GetNewTable and getSubtime, then
 * fills placeholders in a chart template. GetKeyData builds a sortable, paged HTML table of
 * per-keyword totals, and GetFlashHtml wraps chart data in an object tag. Each reply ends with
 * "$$" and a status or count, which the client splits off.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DB.Common;
using DB.BU.Report;
using System.Data;
using System.Text;
namespace Web3._0.report
{
    public class keywd : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form12;
        protected dt dt1;
        protected nav reportNav1;
        protected othdate othdate1;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without this registration the client-side proxies for the methods marked AjaxMethod
            // are not generated.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(keywd));
            JJBM master = (JJBM)Master;
            long uid = master.userid;
            int accid = master.accountId;
            reportNav1.UserId = accid; //导航

        }
        /// <summary>
        /// 某个账户下关键词消费和点击走势
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="v"></param>
        /// <param name="aid"></param>
        /// <param name="planid"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="odst"></param>
        /// <param name="oedt"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetQuShi(int tp, int v, int aid, string planid, string sdate, string edate, string odst, string oedt)
        {
            // The account is found among the current user's accounts; its trimmed username
            // prefixes every tooltip entry below.
            var model = DBUserInfo.GetMyAccountList().Find(a => a.accountid == aid);
            string username = model.username.Trim();
            // The template holds placeholders such as if1$, cpm1$, ot$, days$, dt$ and left$,
            // which are all replaced at the end.
            string tmp = DbAccount.GetSwfTemp();
            DataSet dataset = new DataSet();
            DataTable table = new DataTable();
            dataset = DbAccount.GetPlanCnt(aid, 0, sdate, edate);
            DataSet datasetOld = new DataSet();
            // A comparison series is loaded only when both comparison dates are non-empty;
            // otherwise datasetOld keeps no tables.
            if (odst != "" && oedt != "")
            {
                datasetOld = DbAccount.GetPlanCnt(aid, 0, odst, oedt);
                // The no-data reply is sent only when both periods are empty; an empty comparison
                // period alone still draws the current series.
                if (datasetOld.Tables[0].Rows.Count == 0 && dataset.Tables[0].Rows.Count == 0)
                {
                    tmp = "暂无数据$$0";
                    return tmp;
                }
                table = GetNewTable(datasetOld.Tables[0],odst,oedt, "dt");
            }
            // An empty current period ends the call even when comparison data exists.
            if (dataset.Tables[0].Rows.Count == 0)
            {
                tmp = "暂无数据$$0";
                return tmp;
            }
            #region 当前日期数据
            double max = 0;
            double max2 = 0;
            string if1 = string.Empty;
            string if2 = string.Empty;
            string ctrOld = string.Empty;
            string costOld = string.Empty;
            int otfg = 0;
            // Padding makes one row per calendar day, sorted by date, so the chart gets a point
            // for every day of the range.
            DataTable tb = GetNewTable(dataset.Tables[0], sdate, edate, "dt");
            double cpc = 0;
           
            foreach (DataRow dr in tb.Rows)
            {
                string dt =DateTime.Parse(dr["dt"].ToString().Trim()).ToString("yyyy-MM-dd");
                // v picks the metric: 0 cost, 1 clicks, 2 cpc, 3 impressions. ctrOld collects the
                // bare values and if1 collects "username  label,value" entries, both joined with
                // colons, while max tracks the largest value.
                switch (v)
                {
                    case 0:
                        
                        if (max < double.Parse(dr["cost"].ToString()))
                        {
                            max = double.Parse(dr["cost"].ToString());
                        }

                        ctrOld += dr["cost"].ToString().Trim() + ":";
                        if1 += username + "  花费," + dr["cost"].ToString() + ":";

                        break;
                    case 1:
                        
                        if (max < double.Parse(dr["clks"].ToString()))
                        {
                            max = double.Parse(dr["clks"].ToString());
                        }
                        ctrOld += dr["clks"].ToString().Trim() + ":";
                        if1 += username + "  点击量," + dr["clks"].ToString() + ":";
                        
                        break;
                    case 2:
                        
                        // An empty cpc cell counts as 0 instead of making double.Parse throw.
                        if (!string.IsNullOrEmpty(dr["cpc"].ToString().Trim()))
                        {
                            cpc = double.Parse(dr["cpc"].ToString().Trim());
                        }
                        else
                        {
                            cpc = 0;
                        }
                        if (max < cpc)
                        {
                            max = cpc;
                        }
                        ctrOld = ctrOld + cpc + ":";
                        if1 += username + "  cpc," + cpc + ":";
                        break;
                    case 3:
                        
                        if (max < double.Parse(dr["imps"].ToString()))
                        {
                            max = double.Parse(dr["imps"].ToString());
                        }
                        ctrOld += dr["imps"].ToString().Trim() + ":";
                        if1 += username + "  展示量," + dr["imps"].ToString() + ":";
                        break;
                }
                 
            }
            // Drops the trailing colon; this is safe because tb has at least one row here.
            ctrOld = ctrOld.Substring(0, ctrOld.Length - 1);
            if1 = if1.Substring(0, if1.Length - 1);
            #endregion
            #region comparedate旧时间段数据
            try
            {
                // When no comparison range was given, datasetOld has no tables, so Tables[0]
                // throws and the empty catch leaves costOld, if2 and max2 empty or zero.
                if (datasetOld.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        string dt = DateTime.Parse(dr["dt"].ToString().Trim()).ToString("yyyy-MM-dd");
                        switch (v)
                        {
                            case 0:
                                //消费
                                if (max2 < double.Parse(dr["cost"].ToString()))
                                {
                                    max2 = double.Parse(dr["cost"].ToString());
                                }

                                costOld += dr["cost"].ToString().Trim() + ":";
                                if2 += username + "  花费," + dr["cost"].ToString() + ":";
                                break;
                            case 1:
                                //点击量
                                if (max2 < double.Parse(dr["clks"].ToString()))
                                {
                                    max2 = double.Parse(dr["clks"].ToString());
                                }
                                costOld += dr["clks"].ToString().Trim() + ":";
                                if2 += username + "  点击量," + dr["clks"].ToString() + ":";
                                break;
                            case 2:
                                //cpc
                                
                                if (!string.IsNullOrEmpty(dr["cpc"].ToString().Trim()))
                                {
                                    cpc = double.Parse(dr["cpc"].ToString().Trim());
                                }
                                else
                                {
                                    cpc = 0;
                                }
                                if (max2 < cpc)
                                {
                                    max2 = cpc;
                                }
                                costOld = costOld + cpc + ":";
                                if2 = if2 + username + "  cpc," + cpc + ":";
                                break;
                            case 3:
                                //展示量
                                if (max2 < double.Parse(dr["imps"].ToString()))
                                {
                                    max2 = double.Parse(dr["imps"].ToString());
                                }
                                costOld += dr["imps"].ToString().Trim() + ":";
                                if2 += username + "  展示量," + dr["imps"].ToString() + ":";
                                break;
                        }

                    }
                    costOld = costOld.Substring(0, costOld.Length - 1);
                    if2 = if2.Substring(0, if2.Length - 1);
                }
            }
            catch (Exception)
            { }
            #endregion
            // otfg is 0 for a single range and 1 when comparing. day2 becomes "start:end" for tp
            // 0, or "start-end:oldstart-oldend" otherwise, with each yyyy-MM-dd written as
            // yyyy/MM/dd.
            string day2 = string.Empty;
            //otfg表示选择时间对比跨度之间的天数(相同)有无时间对比，用于前台小的三角图标move位置
            if (tp == 0)
            {
                otfg = 0;
                day2 = sdate.Replace("-", "/").Replace("-", "/") + ":" + edate.Replace("-", "/").Replace("-", "/");
            }

            else
            {
                otfg = 1;

                day2 = sdate.Replace("-", "/").Replace("-", "/") + "-" + edate.Replace("-", "/").Replace("-", "/") + ":" + odst.Replace("-", "/").Replace("-", "/") + "-" + oedt.Replace("-", "/").Replace("-", "/");

            }
            // The axis top is 20% above the higher of the two series maxima; for example, maxima
            // of 50 and 30 give 60, and left$ becomes "60:0".
            double top = Math.Max(max, max2);
            top *= 1.2;
            string datadays= sdate + ":" + edate;
            tmp = tmp.Replace("if1$", if1).Replace("if2$", if2)
                     .Replace("cpm1$",ctrOld).Replace("cpm2$",costOld)
                     .Replace("ot$",otfg.ToString()).Replace("days$",datadays)
                     .Replace("dt$", day2).Replace("left$", top+":0");

            // The "$$1" suffix tells the client the template holds data; no-data replies end in
            // "$$0".
            return tmp + "$$1";
        }

        /// <summary>
        /// 补全时间段内缺失日期的数据行并按日期排序
        /// </summary>
        /// <param name="mydt">数据来源table</param>
        /// <param name="txtstarttime">开始时间</param>
        /// <param name="txtendtime">结束时间</param>
        /// <param name="DataColumnName">时间列名称</param>
        /// <returns></returns>
        private DataTable GetNewTable(DataTable mydt, string txtstarttime, string txtendtime, string DataColumnName) {

            // Rows are added to mydt itself, so the caller's table is modified as well as
            // returned.
            try
            {
                DateTime starttime = Convert.ToDateTime(txtstarttime);
                DateTime endtime = Convert.ToDateTime(txtendtime);
                // i is the inclusive number of days in the range; for example, the 1st to the 7th
                // of a month gives 7.
                int i = getSubtime(txtstarttime, txtendtime);
                // count is taken before any rows are added, so the inner search only looks at the
                // original rows.
                int count = mydt.Rows.Count;
                // Padding runs only when there are fewer rows than days; otherwise the table is
                // returned as it is, without sorting.
                if (mydt.Rows.Count < i)
                {
                  
                    for (int j = 0; j < i; j++)
                    {

                        bool isHaveRow = false;

                        String strDate = starttime.AddDays(j).ToString("yyyy-MM-dd");

                        // This is a linear scan comparing each row's date normalised to
                        // yyyy-MM-dd; for example, with rows for days 1 and 3 of a 7-day range,
                        // days 2 and 4 to 7 get new rows.
                        for (int k = 0; k < count; k++)
                        {
                            string strDt = Convert.ToDateTime(mydt.Rows[k][DataColumnName].ToString()).ToString("yyyy-MM-dd");
                            if (strDt == strDate)
                            {
                                isHaveRow = true; break;
                            }
                        }
                        if (!isHaveRow)
                        {
                            // A new row gets the string "0" in every column except the date
                            // column, which receives the missing day.
                            DataRow row = mydt.NewRow();

                            for (int k = 0; k < mydt.Columns.Count; k++)
                            {
                                if (mydt.Columns[k].ColumnName != DataColumnName)
                                    row[mydt.Columns[k].ColumnName] = "0";
                            }
                            row[DataColumnName] = strDate;
                            mydt.Rows.Add(row);
                        }
                        // The loop stops early once the row count reaches the day count, since
                        // every day must then be present.
                        if (mydt.Rows.Count == i)
                        {
                            break;
                        }
                    }

                    // Sorting through the default view and ToTable returns a new table ordered by
                    // the date column.
                    DataView myDataView = mydt.DefaultView;
                    myDataView.Sort = DataColumnName;
                    return myDataView.ToTable();
                }
                return mydt;
            }
            catch (Exception)
            {
                // Any parse or conversion error returns mydt as it stands, which may include rows
                // already added.
                return mydt;
            }
        }
        /// <summary>
        /// 获得flashhtml字符串
        /// </summary>
        /// <param name="id"></param>
        /// <param name="wd"></param>
        /// <param name="ht"></param>
        /// <param name="swf"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetFlashHtml(string id, int wd, int ht, string swf, string data)
        {
            // The chart data reaches the player as the FlashVars value mydata; id, size and movie
            // path are placed directly into the markup.
            string str = "<object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' id='" + id + "'  width='" + wd + "' height='" + ht + "' codebase='http://fpdownload.macromedia.com/get/flashplayer/current/swflash.cab'><param name='movie' value='" + swf + "' /><param name='quality' value='high' /><param name='allowScriptAccess' value='always' /><param name='bgcolor' value='#ffffff' /><param name='FlashVars' value=\"mydata=" + data + "\"/><param name='wmode' value='Opaque'></object>";
            return str;
        }
        /// <summary>
        ///  关键词消费统计
        /// </summary>
        /// <param name="aid">账号id</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="sdate">开始日期</param>
        /// <param name="edate">结束日期</param>
        /// <param name="sortName">数据库排序列名</param>
        /// <param name="SortType">排序方式：-1 不排序 1 desc 其他 asc</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetKeyData(int aid, int pageIndex, int pageSize, string sdate, string edate,string sortName,int SortType)
        {
            // sort is the direction the header links send back on the next click: "1" by default
            // and "0" when the current order is descending, so clicking toggles the order.
            string sort = "1";
            string orderby = string.Empty;
            string[] sortColumns = { "dt", "keyid", "keyname", "cost", "clicks", "imps", "cpc", "ctr", "pos" };
            // SortType -1 leaves orderby empty, so the page query gets no ordering.
            if (SortType != -1)
            {
                // Only a name from sortColumns reaches the ORDER BY text; none of these names
                // contains "asc", so the later Replace changes only the direction word.
                if (!String.IsNullOrEmpty(sortName) && sortColumns.Contains(sortName))
                {
                    orderby = sortName;
                    orderby += " asc ";
                }
              
                    // SortType 1 means descending; any other non-negative value keeps ascending.
                    if (SortType == 1)
                    {
                        sort = "0";
                        if (!String.IsNullOrEmpty(orderby))
                            orderby = orderby.Replace("asc", "desc");
                    }


            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"new-tbl-b1\">");
            // The arrow icon gets "down" or "up" only on the column matching sortName when sorting
            // is on; the other headers get a bare icon class.
            sb.Append("<tr><th width=\"15%\"><a style='text-decoration:none;' href=\"javascript:GetDataNew(" + pageIndex + ",'keyname'," + sort + ");\">关键词<i class='icon-arrow-ud " + (SortType < 0 ||sortName!= "keyname"? "" : ((SortType == 1 ? "down" : "up"))) + "'></i></a></th>");
            sb.Append("<th width=\"9%\"><a style='text-decoration:none;' href=\"javascript:GetDataNew(" + pageIndex + ",'cpc'," + sort + ");\">平均点击价格<i class='icon-arrow-ud " + (SortType < 0 || sortName != "cpc" ? "" : ((SortType == 1 ? "down" : "up"))) + "'></i></a> </th>");
            sb.Append("<th width=\"7%\"><a style='text-decoration:none;' href=\"javascript:GetDataNew(" + pageIndex + ",'cost'," + sort + ");\">消费<i class='icon-arrow-ud " + (SortType < 0 || sortName != "cost" ? "" : ((SortType == 1 ? "down" : "up"))) + "'></i></a></th>");
            sb.Append("<th width=\"8%\"><a style='text-decoration:none;' href=\"javascript:GetDataNew(" + pageIndex + ",'pos'," + sort + ");\">点击率<i class='icon-arrow-ud " + (SortType < 0 || sortName != "pos" ? "" : ((SortType == 1 ? "down" : "up"))) + "'></i></a></th>");
            sb.Append("<th width=\"7%\"><a style='text-decoration:none;' href=\"javascript:GetDataNew(" + pageIndex + ",'imps'," + sort + ");\">展现量<i class='icon-arrow-ud " + (SortType < 0 || sortName != "imps" ? "" : ((SortType == 1 ? "down" : "up"))) + "'></i></a></th>");
             sb.Append("<th width=\"7%\"><a style='text-decoration:none;' href=\"javascript:GetDataNew(" + pageIndex + ",'clicks'," + sort + ");\">点击量<i class='icon-arrow-ud " + (SortType < 0 || sortName != "clicks" ? "" : ((SortType == 1 ? "down" : "up"))) + "'></i></a></th> ");
            sb.Append("</tr>");
            #region
            DataSet dt = new DataSet();
            DateTime parsedDate;
            // Each date filter is added only when it parses as a date; for example, an unparsable
            // edate leaves the range open at the end.
            string where = " accountid=" + aid;
            if (!string.IsNullOrEmpty(sdate) && DateTime.TryParse(sdate, out parsedDate))
                where = where + " and dt >= '" + sdate + "' ";
            if (!string.IsNullOrEmpty(edate) && DateTime.TryParse(edate, out parsedDate))
                where = where + " and dt <= '" + edate + "' ";
            // Multiplying by 1.0 forces decimal division for cpc (cost per click) and pos (clicks
            // per impression), which the 点击率 column shows as a percentage.
            string columns = "dt,keyid,keyname ,sum(cost) as cost,sum(clicks) as clicks,sum(imps) as imps,sum(cost)*1.0/sum(clicks) as cpc,sum(ctr) as ctr,sum(clicks)*1.0/sum(imps) as pos ";

            //获得记录条数
            int count = DbAccount.GetCount(where, "t_cost_keyword", "keyid");

            // Rows are paged by keyid, and orderby is passed empty when no sort was chosen.
            dt = DbAccount.GetPageData(where, columns, "t_cost_keyword b ", "keyid", pageIndex, pageSize, orderby);
            if (dt.Tables[0].Rows.Count == 0)
            {
                return "暂无数据$$0";
            }
            double cpc = 0;
            double a = 0;
            foreach (DataRow dr in dt.Tables[0].Rows)
            {

                // Empty cpc or pos values become 0, so a keyword with no clicks or impressions
                // still renders.
                if (!string.IsNullOrEmpty(dr["cpc"].ToString().Trim()))
                {
                    cpc = double.Parse(dr["cpc"].ToString().Trim());
                }
                else
                {
                    cpc = 0;
                }
                if (!string.IsNullOrEmpty(dr["pos"].ToString().Trim()))
                {
                    a = double.Parse(dr["pos"].ToString().Trim());
                }
                else
                {
                    a = 0;

                }
                // A failure while rendering one row is caught, so later rows are still rendered.
                try
                {
                    sb.Append("<tr><td>" + HttpUtility.HtmlEncode(dr["keyname"].ToString().Trim()) + "</td><td>");
                    sb.Append(string.Format("{0:N2}", cpc) + "</td><td>￥");
                    sb.Append(string.Format("{0:N2}", double.Parse(dr["cost"].ToString().Trim())) + "</td><td>");
                    // pos is a fraction; for example, 0.0345 is shown as "3.45%".
                    sb.Append(string.Format("{0:N2}", (a * 100)) + "%</td><td>");
                    if (string.IsNullOrEmpty(dr["imps"].ToString()))
                        sb.Append("0</td><td>");
                    else
                        sb.Append(dr["imps"].ToString().Trim() + "</td><td>");
                    sb.Append(dr["clicks"].ToString().Trim() + "</td> </tr>");
                }
                catch (Exception)
                {
                }

            }
            #endregion
            // The total from GetCount follows the "$$" so the client can build its pager.
            return sb.ToString() + "$$" + count;
        }
        /// <summary>
        /// 导出表格
        /// </summary>
        /// <param name="tablelist"></param>
        [AjaxPro.AjaxMethod]
        public void OutExcel(string tablelist)
        {
            try
            {
                // The current tick count is passed as the second argument, and any exception is
                // ignored, so the client gets no result either way.
                DB.BU.Report.Function.GetExcelStr(tablelist, DateTime.Now.Ticks.ToString());
            }
            catch (Exception)
            {

            }

        }


        public int getSubtime(string beginDate, string endDate)
        {

            // Both dates are converted to spans of ticks so they can be subtracted.
            TimeSpan startTime = new TimeSpan(Convert.ToDateTime(beginDate).Ticks);
            TimeSpan endTime = new TimeSpan(Convert.ToDateTime(endDate).Ticks);
            // Duration makes the difference non-negative, so swapping the start and end dates
            // gives the same count.
            TimeSpan retTime = endTime.Subtract(startTime).Duration();
             // Whole days plus one gives an inclusive count; the same day twice gives 1, and a
             // partial day is dropped by Days.
             int s = retTime.Days+1;
            return s;
        }



        }

}
