/*
 * Builds the visitor summary report for one tracking id over a date range held in session.
 * Page_Load sets the headline figures to zero defaults and overwrites them from the first summary
 * row when one exists. It then fills four chart XML strings and a top-pages table, all held in
 * protected fields for the markup. The three day-line builders share one layout: a graph element
 * whose label rotation depends on the range length, an empty set at each end, and one set per
 * daily row labelled through FormatDate.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using DB.Lib;
using DB.Common;
using DB.BU;
using System.Text;
using DB.BU.ga;

namespace Web3._0.track
{
    public class Visitor_Summary : System.Web.UI.Page
    {
        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        protected string m_strVisitors;
        protected string m_strVisits;
        protected string m_strPageviews;
        protected string m_strTime;
        protected string m_strBounceRate;
        protected string m_strNewRate;
        protected string m_strAvgPV;
        protected string m_strXML;
        protected string m_strXMLVisitor;
        protected string m_strXMLSource;
        protected string m_strTableContent;
        protected string m_strXMLGoal;

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The session must hold Track_Start, Track_End and Track_ID with exactly these
                // types; a missing key yields null, and unboxing it throws.
                DateTime m_dtStart = (DateTime)Session["Track_Start"];
                DateTime m_dtEnd = (DateTime)Session["Track_End"];
                int m_iTrackID = (int)Session["Track_ID"]; 

                // The defaults come first so the page shows zeros when the summary query returns
                // no rows.
                m_strVisitors = "0";
                m_strVisits = "0";
                m_strPageviews = "0";
                m_strTime = "00:00:00";
                m_strBounceRate = "0.00%";
                m_strNewRate = "0.00%";
                m_strAvgPV = "0.00"; 

                DataSet ds = DBGAdata.GetSummary(m_iTrackID, m_dtStart, m_dtEnd);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];

                    // The summary row is read by position: visits, page views, a time sum,
                    // bounces, the visit count used for the bounce rate, new visits and distinct
                    // visitors.
                    int iVisits = Convert.ToInt32(dr[0]);
                    int iPageviews = Convert.ToInt32(dr[1]);
                    long iTimes = Convert.ToInt64(dr[2]);
                    int iBounce = Convert.ToInt32(dr[3]);
                    int iVisit = Convert.ToInt32(dr[4]);
                    int iNew = Convert.ToInt32(dr[5]);
                    int iPerson = Convert.ToInt32(dr[6]);

                    m_strVisitors = DBGAdata.FormatInt(iPerson);
                    m_strVisits = DBGAdata.FormatInt(iVisits);
                    m_strPageviews = DBGAdata.FormatInt(iPageviews);
                    // Each ratio checks its own divisor for zero. Average time is the time sum
                    // over visits, truncated: 3600 over 12 gives 300 for FormatHMS. Average page
                    // views of 30 over 12 gives 2.5, and the bounce rate divides by column 4, so 3
                    // over 12 gives 0.25 for FormatPercent.
                    m_strTime = iVisits == 0 ? "00:00:00" : DBGAdata.FormatHMS((int)(iTimes / iVisits));
                    m_strBounceRate = iVisit == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iBounce / (float)iVisit);
                    m_strNewRate = iVisits == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iNew / (float)iVisits);
                    m_strAvgPV = iVisits == 0 ? "0.00" : DBGAdata.FormatFloat((float)iPageviews / (float)iVisits);
                }

                // Each builder runs its own query for the same id and range, and an exception in
                // any of them ends the load through the rethrow below.
                m_strXML = GetSource(m_iTrackID, m_dtStart, m_dtEnd);
                m_strXMLVisitor = GetStringVistor(m_iTrackID, m_dtStart, m_dtEnd);
                m_strXMLSource = GetStringSource(m_iTrackID, m_dtStart, m_dtEnd);
                m_strTableContent = GetStringContent(m_iTrackID, m_dtStart, m_dtEnd);
                m_strXMLGoal = GetStringGoal(m_iTrackID, m_dtStart, m_dtEnd);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds chart XML of visits per day with two-decimal settings; no rows gives an empty
        /// string rather than an empty graph.
        /// </summary>
        protected string GetSource(int iAccount, DateTime dtStart, DateTime dtEnd)
        {
            DataSet ds = DBGAdata.GetDayLine_visits(iAccount, dtStart, dtEnd);
            if (ds.Tables[0].Rows.Count == 0)
                return "";

            StringBuilder sb = new StringBuilder();
            sb.Append("<graph baseFontSize='12' caption='' subcaption='' xAxisName='' yAxisMinValue='15000' yAxisName='' decimalPrecision='2' formatNumberScale='0' numberPrefix='' showNames='1' showValues='0' showAlternateHGridColor='1' AlternateHGridColor='ff5904' divLineColor='ff5904' divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc' canvasBorderThickness='1'  limitsDecimalPrecision='1' divLineDecimalPrecision='1' ");

            TimeSpan ts = dtEnd.Subtract(dtStart);
            // Ranges under 40 days keep the axis names horizontal and longer ones rotate them.
            // TimeSpan.Days counts whole days only, so 39 days and 23 hours still counts as 39.
            if (ts.Days < 40)
                sb.Append(" rotateNames='0'>");
            else
                sb.Append(" rotateNames='1'>");

            int count = 0;

            // An empty set is written before and after the real points, so the chart gets a blank
            // category at each end.
            sb.AppendFormat("<set name='' value='' hoverText='' />");
            string date;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                date = FormatDate(dr[0].ToString());
                // Column 0 must be an eight-character yyyyMMdd string. FormatDate turns it into
                // yyyy/MM/dd, the name takes Substring(5) as MM/dd, and the hover text keeps the
                // full form. Any other length gives an empty string, and Substring(5) then throws.
                sb.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}'", date.Substring(5), dr[1].ToString(), date);
                count++;
                // Only the first and last rows keep their names, and every row between them gets
                // showName='0'. A single row is both first and last, so it keeps its name.
                if (count != 1 && count != ds.Tables[0].Rows.Count)
                    sb.Append(" showName='0'");

                sb.Append(" />");
            }
          
            sb.AppendFormat("<set name='' value='' hoverText='' />");
            sb.Append("</graph>");

            return sb.ToString();
        }

        /// <summary>
        /// Same layout as GetSource, but fed by GetDayLine_visitors and set to zero decimals; no
        /// rows also returns an empty string.
        /// </summary>
        protected string GetStringVistor(int iAccount, DateTime dtStart, DateTime dtEnd)
        {
            string m_strLabels = "";
            DataSet ds = DBGAdata.GetDayLine_visitors(iAccount, dtStart, dtEnd);
            if (ds.Tables[0].Rows.Count == 0)
                return m_strLabels;

            StringBuilder sb = new StringBuilder();
            sb.Append("<graph baseFontSize='12' caption='' subcaption='' xAxisName='' yAxisMinValue='15000' yAxisName='' decimalPrecision='0' formatNumberScale='0' numberPrefix='' showNames='1' showValues='0' showAlternateHGridColor='1' AlternateHGridColor='ff5904' divLineColor='ff5904' divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc' canvasBorderThickness='1' limitsDecimalPrecision='1' divLineDecimalPrecision='1' ");
            TimeSpan ts = dtEnd.Subtract(dtStart);
            if (ts.Days < 40)
                sb.Append(" rotateNames='0'>");
            else
                sb.Append(" rotateNames='1'>");

            int count = 0;
            sb.AppendFormat("<set name='' value='' hoverText='' />");
            string date;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                date = FormatDate(dr[0].ToString());
                sb.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}'", date.Substring(5), dr[1].ToString(), date);
                count++;
                if (count != 1 && count != ds.Tables[0].Rows.Count)
                    sb.Append(" showName='0'");

                sb.Append(" />");
            }

            sb.AppendFormat("<set name='' value='' hoverText='' />");
            sb.Append("</graph>");

            return sb.ToString();
        }

        /// <summary>
        /// Builds a chart of visits per source. Unlike the day-line builders, it always returns a
        /// chart element, which is empty when there are no rows.
        /// </summary>
        protected string GetStringSource(int iAccount, DateTime dtStart, DateTime dtEnd)
        {
            DataSet ds = DBGAdata.GetSource_Summary(iAccount, dtStart, dtEnd);
            int iRows = ds.Tables[0].Rows.Count;
            StringBuilder sb = new StringBuilder();
            StringBuilder labelSb = new StringBuilder();
            sb.Append("<chart caption='' subcaption='' baseFontSize='12' bgColor='ffffff' showBorder='0' showPercentInToolTip='1' xAxisName='' yAxisMinValue='15000' yAxisName='' decimalPrecision='2' formatNumberScale='2' numberPrefix='' showNames='1' showValues='1' canvasBorderColor='cccccc' canvasBorderThickness='1'>");
            int i = 0;
            string[] colors = new string[6] { "#0e90ce", "#00d412", "#b0de09", "#f8ff01", "#fcd202", "#ff6600" };
            if (iRows > 0)
            {
                string label, strVisits;
                int iVisits;
                string formatValue;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    label = dr[0].ToString();
                    strVisits = dr[1].ToString();
                    // Rows with an empty visit value are skipped. Any other value must parse as an
                    // Int32, and the set gets column 0 as its label and that integer as its value.
                    if (string.IsNullOrEmpty(strVisits))
                        continue;

                    iVisits = Convert.ToInt32(strVisits);
                    formatValue = DBGAdata.FormatInt(iVisits);
                    sb.AppendFormat("<set label='{0}' value='{1}' ", label, iVisits);
                    i++;
                    sb.Append(" />");
                }
            }
            sb.Append("</chart>");
            return sb.ToString();
        }


        /// <summary>
        /// Returns a fixed header row followed by HTML rows for at most ten pages from
        /// GetContentPage; with no rows, only the header comes back.
        /// </summary>
        protected string GetStringContent(int iAccount, DateTime dtStart, DateTime dtEnd)
        {
            string m_strContent = @"<tr>
                            <th width='10%'>
                                序号
                            </th>
                            <th width='35%'>
                                网 页
                            </th>
                            <th width='27%'>
                                浏览量↓
                            </th>
                            <th width='15%'>
                                停留时间
                            </th>
                            <th width='13%'>
                                退出率
                            </th>
                        </tr>";

            int i = 0;
            StringBuilder sb = new StringBuilder();
            DataSet ds = DBGAdata.GetContentPage(iAccount, dtStart, dtEnd);
            string strPageUrl, showPV, strExitRate, StayTime;
            int iPV, Visits;
            long iSumTime;
            int iBounce, iExit;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Columns are read by position: URL, visits, page views, time sum, bounces and
                // exits. The URL is HTML-encoded before it goes into its cell.
                strPageUrl = HttpUtility.HtmlEncode(dr[0].ToString());
                Visits = Convert.ToInt32(dr[1]);
                iPV = Convert.ToInt32(dr[2]);
                iSumTime = Convert.ToInt64(dr[3]);
                iBounce = Convert.ToInt32(dr[4]);
                iExit = Convert.ToInt32(dr[5]);
                showPV = DBGAdata.FormatInt(iPV);
                // Stay time divides the time sum by page views minus exits, so 600 over 10 minus 2
                // gives 75 for FormatHMS. The exit rate is exits over page views, so 2 over 10
                // gives 0.2.
                StayTime = (iPV - iExit) == 0 ? "00:00:00" : DBGAdata.FormatHMS((int)(iSumTime / (iPV - iExit)));
                strExitRate = Visits == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iExit / (float)iPV);
                i++;
                sb.AppendFormat(@"<tr><td>
                                {0}
                            </td>
                            <td>
                                {1}
                            </td>
                            <td>
                                {2}
                            </td>
                            <td>
                                {3}
                            </td>
                            <td>
                                {4}
                            </td>
                            </tr>", i, strPageUrl, showPV, StayTime, strExitRate);

                // The counter also numbers the rows from 1, and the loop stops after the tenth
                // row, so the query's row order decides which pages appear.
                if (i >= 10) break;
            }

            return m_strContent + sb.ToString();
        }

        /// <summary>
        /// Builds a day-line chart of goal values from GetGoalDayLine, taking each point from
        /// column 12 of its row. Its rotation, padding and label thinning match GetSource, and no
        /// rows gives an empty string.
        /// </summary>
        protected string GetStringGoal(int iAccount, DateTime dtStart, DateTime dtEnd)
        {
            DataSet ds = DBGAdata.GetGoalDayLine(iAccount, dtStart, dtEnd);
            if (ds.Tables[0].Rows.Count == 0)
                return "";

            StringBuilder sb = new StringBuilder();
            StringBuilder proSb = new StringBuilder();
            sb.Append("<graph baseFontSize='12' caption='' subcaption='' xAxisName='' yAxisMinValue='15000' yAxisName='' decimalPrecision='0' formatNumberScale='0' numberPrefix='' showNames='1' showValues='0' showAlternateHGridColor='1' AlternateHGridColor='ff5904' divLineColor='ff5904' divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc' canvasBorderThickness='1'  limitsDecimalPrecision='1' divLineDecimalPrecision='1'");

            TimeSpan ts = dtEnd.Subtract(dtStart);

            if (ts.Days < 40)
            {
                sb.Append(" rotateNames='0'>");
            }
            else
            {
                sb.Append(" rotateNames='1'>");
            }

            int count = 0;
            sb.AppendFormat("<set name='' value='' hoverText='' />");
            string date;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                date = FormatDate(dr[0].ToString());
                sb.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}'", date.Substring(5), System.Convert.ToString(dr[12].ToString()), date);
                count++;

                if (count != 1 && count != ds.Tables[0].Rows.Count)
                {
                    sb.Append(" showName='0'");
                }

                sb.Append(" />");
            }

            sb.AppendFormat("<set name='' value='' hoverText='' />");

            sb.Append("</graph>");

            return sb.ToString();
        }

        /// <summary>
        /// Inserts slashes into an eight-character yyyyMMdd string at offsets 4 and 6 to give
        /// yyyy/MM/dd. Any other length returns an empty string, and the characters themselves are
        /// never checked.
        /// </summary>
        protected string FormatDate(string s)
        {
            string strDate = "";
            if (s.Length == 8)
                strDate = s.Substring(0, 4) + "/" + s.Substring(4, 2) + "/" + s.Substring(6, 2);

            return strDate;
        }
    }
}
