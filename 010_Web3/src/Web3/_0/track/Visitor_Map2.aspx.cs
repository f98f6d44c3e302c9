using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Text;

namespace Web3._0.track
{
    public partial class Visitor_Map2 : System.Web.UI.Page
    {
        protected string m_strVisitors;
        protected string m_strVisits;
        protected string m_strPageviews;
        protected string m_strTime;
        protected string m_strBounceRate;
        protected string m_strNewRate;
        protected string m_strAvgPV;

        protected string m_strXML;

        protected string m_strTable;

        protected string m_strCountry;
        protected int m_iRowCount;
        protected int m_iVisits;
        protected Dictionary<string, string> m_Hash3166;

        public int _accountId = 0;

        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null)
            {
                // _accountId is static, so the value is shared by every request in the
                // application.
                _accountId = Convert.ToInt32(Request["id"]);
            }
            // These casts throw when the session has expired or the keys were never set.
            DateTime dtSD = (DateTime)Session["Track_Start"];
            DateTime dtED = (DateTime)Session["Track_End"];
            int iTrackID = (int)Session["Track_ID"];

            // A request without "c" throws here before any query runs.
            m_strCountry = Request.QueryString["c"].ToString();
            DataSet ds = DB.BU.ga.DBGAdata.GetMap_Region(iTrackID, m_strCountry, dtSD, dtED);
            m_iRowCount = ds.Tables[0].Rows.Count;

            // With no rows, m_strXML and m_strTable stay null, so the page must cope with an empty
            // map and table.
            if (m_iRowCount <= 0) return;

            StringBuilder m_sbXML = new StringBuilder();
            StringBuilder m_sbTable = new StringBuilder();
            m_sbXML.Append("flashdata=<data>");

            int iFrom = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strCountry = dr[0].ToString();

                int iVisits = Convert.ToInt32(dr[1]);
                int iPageviews = Convert.ToInt32(dr[2]);
                long iTime = Convert.ToInt64(dr[3]);
                int iBounces = Convert.ToInt32(dr[4]);
                int iNewVisits = Convert.ToInt32(dr[5]);
                int iNews = Convert.ToInt32(dr[6]);

                string strVisitors = DB.BU.ga.DBGAdata.FormatInt(iVisits);
                string strPageviews = DB.BU.ga.DBGAdata.FormatInt(iPageviews);

                // Column 3 is the total time for the region; dividing by visits gives seconds per
                // visit, e.g. 3600 over 12 visits is 300, passed to FormatHMS.
                string strTime = iVisits == 0 ? "00:00:00"
                    : DB.BU.ga.DBGAdata.FormatHMS((int)(iTime / iVisits));

                // The bounce rate divides by column 5, not by visits, so a row whose column 5 is
                // zero shows "0.00%" even when it has bounces.
                string strBounceRate = iNewVisits == 0 ? "0.00%"
                    : DB.BU.ga.DBGAdata.FormatPercent((float)iBounces / (float)iNewVisits);

                string strNewRate = iVisits == 0 ? "0.00%"
                    : DB.BU.ga.DBGAdata.FormatPercent((float)iNews / (float)iVisits);

                string strAvgPV = iVisits == 0 ? "0.00"
                    : DB.BU.ga.DBGAdata.FormatFloat((float)iPageviews / (float)iVisits);

                // Region names go into the attribute and cell as they are, without escaping, and
                // the map shades each region by its raw visit count.
                m_sbXML.AppendFormat("<province name='{0}' value='{1}'/>", strCountry, iVisits);

                // iFrom counts from 1 and is both the row number and the stripe key: even rows get
                // class 'bgf8'.
                iFrom++;
                m_sbTable.AppendFormat("<tr"
                    + (iFrom % 2 > 0 ? "" : " class='bgf8'") + ">"
                    + "<td>{0}.</td>"
                    + "<td>{1}</td>"
                    + "<td class='alignR'>{2}</td>"
                    + "<td class='alignC'>{3}</td>"
                    + "<td>{4}</td>"
                    + "<td>{5}</td>"
                    + "<td>{6}</td>"
                    + "</tr>", iFrom, strCountry, strVisitors, strAvgPV,
                    strTime, strNewRate, strBounceRate);
            }
            m_sbXML.Append("</data>");
            m_strXML = m_sbXML.ToString();
            m_strTable = m_sbTable.ToString();
        }
    }
}
