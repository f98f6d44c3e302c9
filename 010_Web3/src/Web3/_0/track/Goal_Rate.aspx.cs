using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;
using DB.Common;
using DB.BU.ga;
using DB.BU;

namespace Web3._0.track
{
    public class Goal_Rate : System.Web.UI.Page
    {
        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        protected string m_strTableHead, m_strTable, m_strXML, m_strXML2;
        protected string m_strTitle, m_strVisits, m_strGoalA;
        protected string m_strGoalOptions, m_strGoalId, m_strGoalDisplay;
        protected int[] m_iGoals;
        protected int m_iGoalSummary, m_iGoalID, m_iVisits;
        protected string[] m_strGoals;
        protected List<AnalyticsGoalInfo> m_Goals;
        protected int m_iCurIndex, m_iGoalsNumber;
        public int _accountId = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null)
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }
            DateTime startDate = ((DateTime)Session["Track_Start"]);
            DateTime endDate = ((DateTime)Session["Track_End"]);
            int pid = (int)Session["Track_ID"];

            m_strGoalId = Request.QueryString["gid"];
            if (string.IsNullOrEmpty(m_strGoalId)) m_strGoalId = ""; else m_iGoalID = Convert.ToInt32(m_strGoalId);

            Title = "转化率";

            //Goal
            m_iGoalsNumber = 10;
            int[] GoalNArray = new int[m_iGoalsNumber];
            m_strGoals = new string[m_iGoalsNumber];
            for (int i = 0; i < m_iGoalsNumber; i++)
            {
                GoalNArray[i] = 0;
                m_strGoals[i] = "0";
            }

            int GoalA = 0;
            DataSet dsGoalSummary = DBGAdata.GetGoalSummary(pid, startDate, endDate);
            if (dsGoalSummary.Tables.Count > 0 && dsGoalSummary.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsGoalSummary.Tables[0].Rows[0];
                m_iVisits = Convert.ToInt32(dr[0]);
                for (int i = 0; i < m_iGoalsNumber; i++)
                {
                    GoalNArray[i] = dr[i + 1].GetType() == typeof(DBNull) ? 0 : Convert.ToInt32(dr[i + 1]);
                }
                GoalA = Convert.ToInt32(dr[m_iGoalsNumber + 1]);

                m_strVisits = DBGAdata.FormatInt(m_iVisits);
                m_strGoalA = DBGAdata.FormatInt(GoalA);
                for (int i = 0; i < m_iGoalsNumber; i++)
                {
                    m_strGoals[i] = DBGAdata.FormatInt(GoalNArray[i]);
                }
            }
            m_Goals = DBGAdata.GetGAGoals(pid, startDate, endDate);

            if (m_strGoalId.Equals(""))
            {
                m_strGoalOptions = "<option value='' selected>所有目标</option>";
                m_iGoalSummary = GoalA;
                m_strGoalDisplay = m_iVisits == 0 ? "0.00%" : DBGAdata.FormatPercent((float)m_iGoalSummary / (float)m_iVisits) + " 总目标转化率";     //传入值 总目标转化率
                m_iCurIndex = m_iGoalsNumber + 2;
            }
            else m_strGoalOptions = "<option value=''>所有目标</option>";

            foreach (AnalyticsGoalInfo goal in m_Goals)
            {
                if (goal.Id == m_strGoalId)
                {
                    m_strGoalOptions += "<option value='" + HttpUtility.HtmlAttributeEncode(goal.Id) + "' selected>目标" + HttpUtility.HtmlEncode(goal.Id) + ": " + HttpUtility.HtmlEncode(goal.Name) + "</option>";
                    m_iGoalSummary = GoalNArray[m_iGoalID - 1];
                    m_strGoalDisplay = m_iVisits == 0 ? "0.00%" : DBGAdata.FormatPercent((float)m_iGoalSummary / (float)m_iVisits) + " :  \"" + HttpUtility.HtmlEncode(goal.Name) + "\"";
                    m_iCurIndex = m_iGoalID + 1;

                }
                else m_strGoalOptions += "<option value='" + HttpUtility.HtmlAttributeEncode(goal.Id) + "'>目标" + HttpUtility.HtmlEncode(goal.Id) + ": " + HttpUtility.HtmlEncode(goal.Name) + "</option>";
            }

            m_strXML = "<graph />";
            if (m_iGoalSummary == 0)
                return;
            
            DataSet dsGoalDayLine = DBGAdata.GetGoalDayLine(pid, startDate, endDate);

            if (dsGoalDayLine.Tables[0].Rows.Count == 0)
                return;
            
            StringBuilder strXML = new StringBuilder();
            StringBuilder strTable = new StringBuilder();

            double maxValue = 0;
            strXML.Append("<graph baseFontSize='12' caption='' subcaption='' xAxisName='' yAxisMaxValue='$$' yAxisName='' decimalPrecision='0' formatNumberScale='0' numberPrefix='' showNames='1' showValues='0' showAlternateHGridColor='1' AlternateHGridColor='ff5904' divLineColor='ff5904' divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc' canvasBorderThickness='1' limitsDecimalPrecision='2'  decimalPrecision='2' divLineDecimalPrecision='2' ");
            TimeSpan timeSpan = endDate.Subtract(startDate);
            if (timeSpan.Days < 40)
            {
                strXML.Append(" rotateNames='0'>");
            }
            else
            {
                strXML.Append(" rotateNames='1'>");
            }
            int t = 0;
            strXML.AppendFormat("<set name='' value='' hoverText='' />");
            foreach (DataRow dr in dsGoalDayLine.Tables[0].Rows)
            {
                string strTime = FormatDate(dr[0].ToString());
                int goaln = int.Parse(dr[m_iCurIndex].ToString());
                int visits = int.Parse(dr[1].ToString());
                float goal = visits == 0 ? 0 : (float)goaln / (float)visits;
                string strGoal = visits == 0 ? "0.00%" : DBGAdata.FormatPercent(goal);

                int limit = visits == 0 ? 5 : (goaln * 600 / visits);

                strXML.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}'", strTime, (goal * 100).ToString("F"), strTime);
                strTable.AppendFormat("<tr class='bgff'><td class='alignC' width=120px>{0}</td><td><img src='../images/bgc.gif' width='{1}' height='16' /> {2} </td></tr>", strTime, limit, strGoal);

                t++;
                if (t != 1 && t != dsGoalDayLine.Tables[0].Rows.Count)
                {
                    strXML.Append(" showName='0'");
                }
                strXML.Append(" />");
                if (double.Parse((goal * 100).ToString("F")) > maxValue)
                {
                    maxValue = double.Parse((goal * 100).ToString("F"));
                }
            }
            strXML.AppendFormat("<set name='' value='' hoverText='' />");
            strXML.Append("</graph>");
            m_strXML = strXML.ToString().Replace("$$", maxValue.ToString());
            m_strTable = strTable.ToString();
        }

        protected string FormatDate(string s)
        {
            string ret = "";
            if (s.Length == 8)
                ret = s.Substring(0, 4) + "/" + s.Substring(4, 2) + "/" + s.Substring(6, 2);

            return ret;
        }
    }
}
