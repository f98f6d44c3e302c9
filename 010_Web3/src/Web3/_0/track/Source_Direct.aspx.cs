using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataDB;
using DB.BU.ga;
using DB.Common;
using ServerStart;

namespace Web3._0.track
{
    public class Source_Direct : System.Web.UI.Page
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
        protected int m_iRowCount;
        protected int m_iVisits;
        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        public int _accountId = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null)
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }
            DateTime dtStart = (DateTime)Session["Track_Start"];
            DateTime dtEnd = (DateTime)Session["Track_End"];
            int iWebId = (int)Session["Track_ID"];

            DataSet ds;
            ds = DBGAdata.GetSource_Direct(iWebId, dtStart, dtEnd);
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                int iVisits = Convert.ToInt32(dr[0]);
                m_iVisits = iVisits;
                int iPageviews = Convert.ToInt32(dr[1]);
                long lTimeOnSite = Convert.ToInt64(dr[2]);
                int iBounds = Convert.ToInt32(dr[3]);
                int iNonBounce = Convert.ToInt32(dr[4]);
                int iNewVisitor = Convert.ToInt32(dr[5]);

                m_strVisits = DBGAdata.FormatInt(iVisits);
                m_strPageviews = DBGAdata.FormatInt(iPageviews);
                m_strTime = iVisits == 0 ? "00:00:00" : DBGAdata.FormatHMS((int)(lTimeOnSite / iVisits));
                m_strBounceRate = iNonBounce == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iBounds / (float)iNonBounce);
                m_strNewRate = iVisits == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iNewVisitor / (float)iVisits);
                m_strAvgPV = iVisits == 0 ? "0.00" : DBGAdata.FormatFloat((float)iPageviews / (float)iVisits);

            }
            else
            {
                m_strVisits = "0";
                m_strTime = "00:00:00";
                m_strBounceRate = "0.00%";
                m_strNewRate = "0.00%";
                m_strAvgPV = "0.00";
            }
        }
    }
}
