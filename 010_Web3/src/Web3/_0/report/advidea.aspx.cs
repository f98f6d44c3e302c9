/*
 * Serves an ad-creative report page whose script calls two AjaxPro methods and reads their
 * replies. GetIdeaData fetches daily totals for an account and pads missing days through
 * GetNewTable and getSubtime. It then builds chart XML for one chosen metric. GetKeyData builds a
 * sortable, paged HTML table of per-creative totals. Both replies end in "$$" plus a number: the
 * chart sends 0 for no data and 1 otherwise, and the table sends the count from
 * DbAccount.GetCount.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.BU.Report;

namespace Web3._0.report
{
    /// <summary>
    /// 与广告创意相关的页面
    /// </summary>
    public partial class advidea : System.Web.UI.Page
    {
        /// <summary>
        /// 页面加载时，执行动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // This registration gives the page's script client proxies for the
            // [AjaxPro.AjaxMethod] members below.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(advidea), this.Page);

            //验证
            Web3._0.JJBM basePage = (Web3._0.JJBM)this.Master;
            // The master page must be a Web3._0.JJBM; any other master makes this cast throw.
            long userId = basePage.userid;
            int aId = basePage.accountId;
            // The navigation control receives the account id, not the user id, in its UserId
            // property.
            reportNav1.UserId = aId;
        }

        /// <summary>
        /// 查询按创意删区域的核心指标
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="tp"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetIdeaData(int aid, int tp, string sdate, string edate)
        {
            string result = string.Empty;
            DataSet ds = new DataSet();
            DataTable mydt = new DataTable();
            StringBuilder str = new StringBuilder();

            //查询数据
            ds = DbAccount.GetIdeaData(aid, sdate, edate);

            // An account with no rows in the range gets a text message and the 0 flag instead of
            // chart XML.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return "暂无数据!$$0";
            }
            else
            {
                // Missing days are filled with zero rows so the chart shows one entry per day of
                // the range.
                mydt = GetNewTable(ds.Tables[0], sdate, edate, "dt");
                //遍历拼数据
                double max = 0;
                // yAxisMaxValue holds a "$$" placeholder that is filled only after every row is
                // read, once the largest value is known.
                str.Append("<graph caption='广告创意效果汇总分析' xAxisName='' yAxisName='' AlternateHGridColor='009900' baseFontSize='12' showColumnShadow='0' formatNumberScale='0' anchorBorderColor='009900' animation='0' chartTopMargin='2' showCanvasBase='0' canvasBorderThickness='1' divLineAlpha='30'  formatNumber='1' divLineDecimalPrecision='2' limitsDecimalPrecision='2' decimalPrecision='2'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBorderColor='cccccc' yAxisMaxValue='$$'>");

                // tp selects the plotted column: 0 cost, 1 clicks, 2 cpc, 3 imps; any other value
                // leaves the graph with no set elements. Each set is labelled with the day of the
                // month plus 日, and max tracks the largest value of the chosen column.
                foreach (DataRow dr in mydt.Rows)
                {
                    //消费
                    if (tp == 0)
                    {
                        if (double.Parse(dr["cost"].ToString()) > max) max = double.Parse(dr["cost"].ToString());
                        str.Append(string.Format("<set name='{0}' value='{1}' color='0d53cf' />", DateTime.Parse(dr["dt"].ToString().Trim()).Day + "日", dr["cost"].ToString().Trim()));
                    }
                    //点击
                    if (tp == 1)
                    {
                        if (double.Parse(dr["clicks"].ToString()) > max) max = double.Parse(dr["clicks"].ToString());
                        str.Append(string.Format("<set name='{0}' value='{1}' color='0d53cf' />", DateTime.Parse(dr["dt"].ToString().Trim()).Day + "日", dr["clicks"].ToString().Trim()));
                    }
                    //点击单价
                    if (tp == 2)
                    {
                        if (double.Parse(dr["cpc"].ToString()) > max) max = double.Parse(dr["cpc"].ToString());
                        str.Append(string.Format("<set name='{0}' value='{1}' color='0d53cf' />", DateTime.Parse(dr["dt"].ToString().Trim()).Day + "日", dr["cpc"].ToString().Trim()));
                    }
                    //展现
                    if (tp == 3)
                    {
                        if (double.Parse(dr["imps"].ToString()) > max) max = double.Parse(dr["imps"].ToString());
                        str.Append(string.Format("<set name='{0}' value='{1}' color='0d53cf'  />", DateTime.Parse(dr["dt"].ToString().Trim()).Day + "日", dr["imps"].ToString().Trim()));
                    }
                }
                str.Append("</graph>");

                //计算Max值
                if (max == 0)
                    max = 50;
                else
                    max = max * 1.2;
                // The axis top is 1.2 times the largest value, or 50 when all values are zero; a
                // peak of 40 gives 48. Every "$$" in the XML is replaced here, so the "$$1" suffix
                // must be appended only afterwards.
                result = str.ToString().Replace("$$", max.ToString());
                return result + "$$1";
            }
        }

        /// <summary>
        /// 创意核心指标数据
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <param name="sortName"></param>
        /// <param name="sortType"></param>
        /// <param name="cloSpan"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetKeyData(int aid, int pageIndex, int pageSize, string sdate, string edate, string sortName, int sortType, int cloSpan)
        {
            // updown is written into every header link's GetDataNew call: "1" by default, "0" when
            // the current sort is sortType 1.
            string updown = "1";
            string orderby = string.Empty;
            // sortType -1 means no ordering; sortName is used only when it is made purely of word
            // characters, because it is pasted into the ORDER BY text.
            if (sortType != -1)
            {
                if (!string.IsNullOrEmpty(sortName) && Regex.IsMatch(sortName, "^\\w+$"))
                {
                    orderby = sortName;
                    orderby += " asc ";
                }
                // Only sortType 1 turns the ascending order into descending; other non-negative
                // values keep asc.
                if (sortType == 1)
                {
                    updown = "0";
                    if (!string.IsNullOrEmpty(orderby)) orderby = orderby.Replace("asc", "desc");
                }
            }
            StringBuilder sb = new StringBuilder();
            DataSet ds = new DataSet();
            string strWhere, strShow;
            int pages;
            sb.Append(@"<table width=""100%"" border=""0"" cellspacing=""0"" cellpadding=""0"" class=""new-tbl-b1"">");
            // A header shows an up or down arrow only when it is the current sort column and
            // sortType is not negative.
            sb.Append("<tr><th width=\"*\">创意</th><th width=\"10%\"><a href=\"javascript:GetDataNew(" + pageIndex + ",'cpc'," + updown + ");\"  style='text-decoration:none;'>平均点击价格 <i class='icon-arrow-ud " + ((sortType >= 0 && sortName == "cpc") ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            sb.Append("<th width=\"10%\"><a href=\"javascript:GetDataNew(" + pageIndex + ",'cost'," + updown + ");\"  style='text-decoration:none;'>消费<i class='icon-arrow-ud " + ((sortType >= 0 && sortName == "cost") ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            sb.Append("<th width=\"8%\"><a href=\"javascript:GetDataNew(" + pageIndex + ",'pos'," + updown + ");\"  style='text-decoration:none;'>点击率<i class='icon-arrow-ud " + ((sortType >= 0 && sortName == "pos") ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            sb.Append("<th width=\"10%\"><a href=\"javascript:GetDataNew(" + pageIndex + ",'imps'," + updown + ");\"  style='text-decoration:none;'>展现量<i class='icon-arrow-ud " + ((sortType >= 0 && sortName == "imps") ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th>");
            sb.Append("<th width=\"10%\"><a href=\"javascript:GetDataNew(" + pageIndex + ",'clicks'," + updown + ");\"  style='text-decoration:none;'> 点击量<i class='icon-arrow-ud " + ((sortType >= 0 && sortName == "clicks") ? (sortType == 1 ? "down" : "up") : "") + "'></i></a></th> </tr>");
            //查询统计内容

            ds = new DataSet();
            // Single quotes are doubled because the dates are concatenated into the SQL filter as
            // string literals.
            string safeStart = (sdate ?? string.Empty).Replace("'", "''");
            string safeEnd = (edate ?? string.Empty).Replace("'", "''");
            // dt is converted to local time and cut to yyyy-MM-dd, then compared as text with both
            // bounds inclusive. The inputs must use the same format for the comparison to hold.
            strWhere = " accountid=" + aid + " and strftime('%Y-%m-%d',dt,'localtime') >='" + safeStart + "' and strftime('%Y-%m-%d',dt,'localtime')<='" + safeEnd + "'";
            // Totals are grouped per keyid; cpc is cost per click and pos is clicks per
            // impression, with the 1.0 factor keeping the divisions from being integer divisions.
            strShow = "keyid,keyname,sum(cost) as cost,sum(clicks) as clicks,sum(imps) as imps,sum(cost)*1.0/sum(clicks) as cpc,ctr,sum(clicks)*1.0/sum(imps) as pos";
            // The count uses the same filter and grouping key, and it is sent back after the "$$"
            // separator.
            pages = DbAccount.GetCount(strWhere, "t_cost_idea", "keyid");
            ds = DbAccount.GetPageData(strWhere, strShow, "t_cost_idea", "keyid", pageIndex, pageSize, orderby);
            //遍历拼内容
            if (ds.Tables[0].Rows.Count == 0)
            {
                return "暂无数据$$0";
            }
            else
            {
                double cpc = 0;
                double pos = 0;
                string name;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A ratio that SQL returns as null, as when summed clicks or impressions are
                    // zero, arrives here as an empty string and is shown as 0.
                    if (string.IsNullOrEmpty(dr["pos"].ToString().Trim())) pos = 0; else pos = double.Parse(dr["pos"].ToString().Trim());
                    if (string.IsNullOrEmpty(dr["cpc"].ToString().Trim())) cpc = 0; else cpc = double.Parse(dr["cpc"].ToString().Trim());
                    if (cloSpan == 0)
                    {
                        // pos is shown as a percentage with two decimals, so 0.0345 becomes 3.45%;
                        // cpc and cost get the ￥ sign and N2 formatting.
                        sb.Append("<tr><td style='text-align:left;'>" + dr["keyname"].ToString().Trim()+ "</td><td>￥" +string.Format("{0:N2}",cpc) + "</td><td>￥" + string.Format("{0:N2}", double.Parse(dr["cost"].ToString().Trim())) + "</td><td>" + string.Format("{0:N2}",pos*100) + "%</td><td>" + dr["imps"].ToString().Trim() + "</td><td>" + dr["clicks"].ToString().Trim() + "</td> </tr>");
                    }
                    else
                    {
                        // With a nonzero cloSpan the creative name has its <br> tags removed;
                        // otherwise it is written as stored.
                        name = dr["keyname"].ToString().Trim();
                        name = name.Replace("<br>", "").Replace("<br>", "").Replace("<br>", "").Replace("<br>", "");
                        sb.Append("<tr><td style='text-align:left;'>" + name + "</td><td>￥" + string.Format("{0:N2}", cpc) + "</td><td>￥" + string.Format("{0:N2}", double.Parse(dr["cost"].ToString().Trim())) + "</td><td>" + string.Format("{0:N2}", pos * 100) + "%</td><td>" + dr["imps"].ToString().Trim() + "</td><td>" + dr["clicks"].ToString().Trim() + "</td> </tr>");
                    }
                }
                return sb.ToString() + "$$" + pages;
            }
        }

        /// <summary>
        /// Counts the days in a range inclusively and ignores their order, because Duration() drops
        /// the sign: dates six days apart give 7 either way. Days discards any remainder below a
        /// whole day.
        /// </summary>
        public int getSubtime(string beginDate, string endDate)
        {
            TimeSpan bed = new TimeSpan(Convert.ToDateTime(beginDate).Ticks);
            TimeSpan ed = new TimeSpan(Convert.ToDateTime(endDate).Ticks);
            TimeSpan ts = ed.Subtract(bed).Duration();
            int datediff = ts.Days + 1;
            return datediff;
        }

        /// <summary>
        /// Returns a table with one row per day from txtstarttime to txtendtime, adding a
        /// zero-filled row for each missing day. If a date fails to parse or any step throws, the
        /// input table is returned as it stands.
        /// </summary>
        private DataTable GetNewTable(DataTable mydt, string txtstarttime, string txtendtime, string DataColumnName)
        {
            try
            {
                DateTime starttime = Convert.ToDateTime(txtstarttime);
                DateTime endtime = Convert.ToDateTime(txtendtime);
                int datediff = getSubtime(txtstarttime, txtendtime);
                // counts is read before any padding, so the inner loop scans only the original
                // rows, not the ones added below.
                int counts = mydt.Rows.Count;
                // A table that already has at least as many rows as the range has days is returned
                // unpadded and unsorted.
                if (mydt.Rows.Count < datediff)//表中查出来的天数小于搜索时间天数
                {
                    for (int i = 0; i < datediff; i++)
                    {
                        bool fg = false;
                        string dt = starttime.AddDays(i).ToString("yyyy-MM-dd");
                        // Rows are matched by their yyyy-MM-dd text, so the time of day never
                        // prevents a match.
                        for (int j = 0; j < counts; j++)
                        {
                            //表中的truetime只有北京时间的年月日部分，时分都为0，所以只需要根据年月日来判断是否有这一天的数据
                            string tt = Convert.ToDateTime(mydt.Rows[j][DataColumnName].ToString()).ToString("yyyy-MM-dd");
                            if (tt == dt)//说明这一天表中有数据
                            {
                                fg = true;
                                break;
                            }
                        }
                        if (!fg)//这一天表中没有数据，则自己组织一个表中没有的行 ，即没有的时间和参数
                        {
                            DataRow dr = mydt.NewRow();
                            for (int a = 0; a < mydt.Columns.Count; a++)
                            {
                                // Every column except the date column gets "0", so a padded day
                                // appears as a zero value.
                                if (mydt.Columns[a].ColumnName != DataColumnName) dr[mydt.Columns[a].ColumnName] = "0";
                            }
                            // The table must have a keyname column; without one this throws, and
                            // the catch returns the table unpadded.
                            dr["keyname"] = "";
                            dr[DataColumnName] = dt;
                            mydt.Rows.Add(dr);//新组织的行放到表里
                        }
                        // Stops as soon as the row count equals the number of days, so no more
                        // rows are added than the range holds.
                        if (mydt.Rows.Count == datediff)//如果数据够了，因为搜索时间范围内可能每天都存在数据，所以判断很重要，不要盲目新加DataRow
                        {
                            break;
                        }
                    }
                    //根据参数时间进行DataTable排序，因为原来的Table没有按时间正序排序.
                    DataView myDataView = mydt.DefaultView;
                    // Padded days were appended after the original rows, so sorting on the date
                    // column restores calendar order.
                    myDataView.Sort = DataColumnName;
                    return myDataView.ToTable();
                }
                else
                {
                    return mydt;
                }
            }
            catch (Exception)
            {
                // On failure the caller still gets its table back, possibly with fewer rows than
                // the range has days.
                return mydt;
            }
        }
    }
}
