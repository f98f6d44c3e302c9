namespace Web3._0.track
{
    using System;
    using System.Data;
    using System.Text;
    using DB.BU.ga;

    public class Visitor_Loyalty : System.Web.UI.Page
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

        protected string strId;

        protected string m_strXML;

        protected string m_strTable;

        protected string m_strTitle1;

        protected string m_strTitle2;

        protected string m_strTitle3;

        protected string m_strPostfix;

        protected string m_strToday;

        protected int m_iVisits;

        public int _accountId = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null)
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }

            DateTime dtStart = (DateTime)Session["Track_Start"];
            DateTime dtEnd = (DateTime)Session["Track_End"];
            int iGAID = (int)Session["Track_ID"];

            DataSet ds = DBGAdata.GetSummary(iGAID, dtStart, dtEnd);
            DataRow dr;

            if (ds.Tables[0].Rows.Count > 0)
            {
                dr = ds.Tables[0].Rows[0];

                int iSessions = Convert.ToInt32(dr[0]);
                m_iVisits = iSessions;
                int iPageviews = Convert.ToInt32(dr[1]);
                long iDuration = Convert.ToInt64(dr[2]);
                int iBounces = Convert.ToInt32(dr[3]);
                int iTotalSessions = Convert.ToInt32(dr[4]);
                int iNewSessions = Convert.ToInt32(dr[5]);
                int iIDs = Convert.ToInt32(dr[6]);

                m_strVisitors = DBGAdata.FormatInt(iIDs);
                m_strVisits = DBGAdata.FormatInt(iSessions);
                m_strPageviews = DBGAdata.FormatInt(iPageviews);
                m_strTime = iSessions == 0 ? "00:00:00" : DBGAdata.FormatHMS((int)(iDuration / iSessions));
                m_strBounceRate = iTotalSessions == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iBounces / iTotalSessions);
                m_strNewRate = iSessions == 0 ? "0.00%" : DBGAdata.FormatPercent((float)iNewSessions / iSessions);
                m_strAvgPV = iSessions == 0 ? "0.00" : DBGAdata.FormatFloat((float)iPageviews / iSessions);
            }

            strId = Request.QueryString["tid"];

            if (string.IsNullOrEmpty(strId)) strId = "1";

            switch (strId)
            {
                case "1":            //访问者忠诚度
                    m_strTitle1 = "访问者忠诚度";
                    m_strTitle2 = "来自此访问者的访问次数<br>（包括当次访问）";
                    m_strTitle3 = "访问者访问了 <br>N 次的访问的次数";
                    m_strPostfix = " 次";
                    ds = DBGAdata.GetLoyalty(iGAID, dtStart, dtEnd);
                    break;
                case "2":           //访问者最近的访问时间
                    m_strTitle1 = "访问者最近访问时间";
                    m_strTitle2 = "上次跟踪到访问的时间";
                    m_strTitle3 = "按时段划分的总访问次数";
                    m_strPostfix = " 天前";
                    m_strToday = " 当天";
                    ds = DBGAdata.GetRecency(iGAID, dtStart, dtEnd);
                    break;
                case "3":               //访问时长
                    m_strTitle1 = "访问时长";
                    m_strTitle2 = "访问持续时间";
                    m_strTitle3 = "这一时段的访问次数";
                    m_strPostfix = "秒";
                    ds = DBGAdata.GetVisitLength(iGAID, dtStart, dtEnd);
                    break;
                case "4":               //访问深度
                    m_strTitle1 = "访问深度";
                    m_strTitle2 = "访问综合浏览量";
                    m_strTitle3 = "达到此浏览量的访问的次数";
                    m_strPostfix = " 次网页浏览";
                    ds = DBGAdata.GetVisitDepth(iGAID, dtStart, dtEnd);
                    break;
                default:
                    return;
            }

            Title = m_strTitle1;

            int iCount = ds.Tables[0].Rows.Count;

            if (iCount <= 0) return;

            StringBuilder sb = new StringBuilder();

            foreach (DataRow dr2 in ds.Tables[0].Rows)
            {
                string str = dr2[0].ToString();
                int iValue = Convert.ToInt32(dr2[1].ToString());
                sb.AppendFormat("<tr class='bgff'><td>{0}{1}</td><td class='alignR'>{2}</td><td><img src='../images/bgc.gif' width='{3}' height='16' /> {4}</td></tr>"
                    , str == "0" ? "" : str, str == "0" ? m_strToday : m_strPostfix, iValue
                    , iValue * 350 / m_iVisits, DBGAdata.FormatPercent((float)iValue / m_iVisits));
            }

            m_strTable = sb.ToString();
        }
    }
}
