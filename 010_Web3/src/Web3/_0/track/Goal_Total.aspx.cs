using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.BU.ga;
using System.Text;
using System.Collections.Generic;

namespace Web3._0.track
{
    public partial class Goal_Total : System.Web.UI.Page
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
            m_strGoalId = Request.QueryString["gid"];
            if (String.IsNullOrEmpty(m_strGoalId))
                m_strGoalId = "";
            else
                m_iGoalID = Convert.ToInt32(m_strGoalId);
            this.Title = "总转化次数";
            m_iGoalsNumber = 10;
            int[] ints = new int[m_iGoalsNumber];
            m_strGoals = new string[m_iGoalsNumber];
            int i = 0;
            for (; i < m_iGoalsNumber; ++i)
            {
                ints[i] = 0;
                m_strGoals[i] = "0";
            }
            int iGoalA = 0;
            DataSet ds = DBGAdata.GetGoalSummary(iWidID, start, end);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow r = ds.Tables[0].Rows[0];
                int visits = Convert.ToInt32(r[0]);
                for (i = 0; i < m_iGoalsNumber; ++i)
                {
                    ints[i] = r[i + 1].GetType() == typeof(DBNull) ? 0 : Convert.ToInt32(r[i + 1]);
                }
                iGoalA = Convert.ToInt32(r[m_iGoalsNumber + 1]);

                m_strVisits = DBGAdata.FormatInt(visits);
                m_strGoalA = DBGAdata.FormatInt(iGoalA);
                for (int j = 0; j < m_iGoalsNumber; ++j)
                {
                    m_strGoals[j] = DBGAdata.FormatInt(ints[j]);
                }
            }
            m_Goals = DBGAdata.GetGAGoals(iWidID, start, end);
            if ("" == m_strGoalId)
            {
                m_strGoalOptions = "<option value='' selected>所有目标</option>";
                m_strGoalDisplay = "目标达到数:" + m_strGoalA + "次";
                m_iCurIndex = m_iGoalsNumber + 2;
                m_iGoalSummary = iGoalA;
            }
            else
                m_strGoalOptions = "<option value=''>所有目标</option>";
            foreach (AnalyticsGoalInfo info in m_Goals)
            {
                if (info.Id == m_strGoalId)
                {
                    m_strGoalOptions = m_strGoalOptions + "<option value='" + HttpUtility.HtmlEncode(info.Id) + "' selected>"
                        + "目标" + HttpUtility.HtmlEncode(info.Id) + ": " + HttpUtility.HtmlEncode(info.Name) + "</option>";
                    m_strGoalDisplay = "\"" + HttpUtility.HtmlEncode(info.Name) + "\":" + m_strGoals[m_iGoalID - 1] + "次";
                    m_iCurIndex = m_iGoalID + 1;
                    m_iGoalSummary = ints[m_iGoalID - 1];
                }
                else
                {
                    m_strGoalOptions = m_strGoalOptions + "<option value='" + HttpUtility.HtmlEncode(info.Id) + "'>" +
                        "目标" + HttpUtility.HtmlEncode(info.Id) + ": " + HttpUtility.HtmlEncode(info.Name) + "</option>";
                }
            }
            m_strXML = "<graph />";
            if (m_iGoalSummary == 0)
                return;
            DataSet goalDayLine = DBGAdata.GetGoalDayLine(iWidID, start, end);
            if (goalDayLine.Tables[0].Rows.Count == 0)
                return;
            
            StringBuilder sb = new StringBuilder();
            StringBuilder idTab = new StringBuilder();
            double dMax = 0;
            sb.Append("<graph baseFontSize='12' caption='' subcaption='' xAxisName='' yAxisMaxValue='$$' yAxisName='' decimalPrecision='0' formatNumberScale='0' numberPrefix='' showNames='1' showValues='0' showAlternateHGridColor='1' AlternateHGridColor='ff5904' divLineColor='ff5904' divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc' canvasBorderThickness='1' limitsDecimalPrecision='2'  decimalPrecision='2' divLineDecimalPrecision='2' ");
            TimeSpan ts = end.Subtract(start);
            if (ts.Days < 40)
            {
                sb.Append(" rotateNames='0'>");
            }
            else
            {
                sb.Append(" rotateNames='1'>");
            }

            int nCount = 0;
            sb.AppendFormat("<set name='' value='' hoverText='' />");
            foreach (DataRow r in goalDayLine.Tables[0].Rows)
            {
                string itemName = FormatDate(r[0].ToString());
                int iVisits = int.Parse(r[m_iCurIndex].ToString());
                int iMin = m_iGoalSummary == 0 ? 0 : iVisits*400/m_iGoalSummary;
                sb.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}'", itemName, r[m_iCurIndex].ToString(), itemName);
                nCount++;
                if (nCount != 1 && nCount != goalDayLine.Tables[0].Rows.Count)
                {
                    sb.Append(" showName='0'");
                }
                sb.Append(" />");
                if (Double.Parse(Convert.ToString(r[m_iCurIndex])) > dMax)
                {
                    dMax = Double.Parse(Convert.ToString(r[m_iCurIndex]));
                }
                if (iVisits == 0)
                    continue;
                idTab.AppendFormat("<tr class='bgff'><td class='alignC' width=120px>{0}</td><td><img src='../images/bgc.gif' width='{1}' height='16' /> {2} </td></tr>", itemName, iMin, iVisits);
            }
            sb.AppendFormat("<set name='' value='' hoverText='' />");
            sb.Append("</graph>");
            
            m_strXML = sb.ToString().Replace("$$", dMax.ToString());
            m_strTable = idTab.ToString();
        }

        protected string FormatDate(string s)
        { 
            string sDate= "";
            if(s.Length==8)
                sDate = s.Substring(0, 4) + "/" + s.Substring(4, 2) + "/" + s.Substring(6, 2);
            return sDate;
        }
        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        protected string m_strTableHead;
        protected string m_strTable;
        protected string m_strXML;
        protected string m_strXML2;
        protected string m_strTitle;
        protected string m_strVisits;
        protected string m_strGoalA;
        protected string m_strGoalOptions;
        protected string m_strGoalId;
        protected string m_strGoalDisplay;
        protected int[] m_iGoals;
        protected int m_iGoalSummary;
        protected int m_iGoalID;
        protected string[] m_strGoals;
        protected List<AnalyticsGoalInfo> m_Goals;
        protected int m_iCurIndex;
        protected int m_iGoalsNumber;
    }
}
