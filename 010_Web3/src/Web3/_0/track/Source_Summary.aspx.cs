using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using DB.BU.ga;
using DB.Lib;

namespace Web3._0.track
{
    public partial class Source_Summary : System.Web.UI.Page
    {
        public int _accountId = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null)
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }
            DateTime start = (DateTime)Session["Track_Start"];
            DateTime end = (DateTime)Session["Track_End"];
            int iWidID = (int)Session["Track_ID"];
            // 获得流量来源概要
            // 预定义
            const int s_iVisits = 0;
            const int s_iPageviews = 1;
            const int s_iTimeElapsed = 2;
            const int s_iBounces = 3;
            const int s_iVisitsDirect = 4;
            const int s_iVisitorType = 5;
            const int s_iVisitors = 6;

            // 获得概述数据
            DataSet ds = DBGAdata.GetSummary(iWidID, start, end);
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow r = ds.Tables[0].Rows[0];
                int visits = Convert.ToInt32(r[s_iVisits]);
                m_iVisits = visits;
                int pageviews = Convert.ToInt32(r[s_iPageviews]);
                long timeelapsed = Convert.ToInt64(r[s_iTimeElapsed]);
                int bounces = Convert.ToInt32(r[s_iBounces]);
                int visitsdirect = Convert.ToInt32(r[s_iVisitsDirect]);
                int newvisits = Convert.ToInt32(r[s_iVisitorType]);
                int visids = Convert.ToInt32(r[s_iVisitors]);
                m_strVisitors = DBGAdata.FormatInt(visids);
                m_strVisits = DBGAdata.FormatInt(visits);
                m_strPageviews = DBGAdata.FormatInt(pageviews);
                m_strTime = visits == 0 ? "00:00:00" : DBGAdata.FormatHMS((int)(timeelapsed / (long)visits));
                m_strBounceRate = visitsdirect == 0 ? "0.00%" : DBGAdata.FormatPercent((float)bounces / visitsdirect);
                m_strNewRate = visits == 0 ? "0.00%" : DBGAdata.FormatPercent((float)newvisits / visits);
                m_strAvgPV = visits == 0 ? "0.00" : DBGAdata.FormatFloat((float)pageviews / visits);
            }
            DataSet source =  DBGAdata.GetSource_Summary(iWidID, start, end);
            
            m_iRowCount = source.Tables[0].Rows.Count;
            if (m_iRowCount > 0)
            {
                StringBuilder pcXml = new StringBuilder();
                StringBuilder pcTable = new StringBuilder();
                pcXml.Append("<graph caption='' subcaption='' baseFontSize='12' bgColor='ffffff' showBorder='0' showPercentInToolTip='1' xAxisName='' yAxisMinValue='15000' yAxisName='' decimalPrecision='2' formatNumberScale='2' numberPrefix='' showNames='1' showValues='1' canvasBorderColor='cccccc' canvasBorderThickness='1'>");
                int index = 0;
                string[] arrayPcColor ={"#0e90ce", "#00d412", "#b0de09",  "#f8ff01", "#fcd202", "#ff6600"};
                string itemName;
                string sFormatValue;
                foreach (DataRow r in source.Tables[0].Rows)
                {
                    itemName = r[0].ToString();
                    string value = r[1].ToString();
                    if (String.IsNullOrEmpty(value))
                    {
                        continue;
                    }
                    int iVisits = Convert.ToInt32(value);
                    sFormatValue = DBGAdata.FormatInt(iVisits);
                    string sFormatPercent = DBGAdata.FormatPercent((float)iVisits / m_iVisits);
                    pcXml.AppendFormat("<set name='{0}' value='{1}' ", System.Security.SecurityElement.Escape(itemName), sFormatValue.Replace(",", ""));
                    index++;
                    pcXml.Append(" />");
                    pcTable.AppendFormat("<tr><td><h3><img src='../images/pic2.gif' /> {0} {1}</h3></td>", sFormatPercent, HttpUtility.HtmlEncode(itemName));

                }
                pcXml.Append("</graph>");
                m_strXML = pcXml.ToString();
                m_strTable = pcTable.ToString();
            }
        }

        
        // 被引用页表头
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
        protected string m_strTable;
        protected int m_iRowCount;
        protected int m_iVisits;
    }
}
