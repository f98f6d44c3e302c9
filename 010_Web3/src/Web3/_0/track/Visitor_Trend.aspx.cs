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
    public class Visitor_Trend : System.Web.UI.Page
    {
        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        public int _accountId = 0;
        protected string m_strVisitors;
        protected string m_strVisits;
        protected string m_strPageviews;
        protected string m_strTime;
        protected string m_strBounceRate;
        protected string m_strNewRate;
        protected string m_strAvgPV;
        protected string strId, m_strXML, m_strTable;
        protected string m_strTitle1, m_strTitle2;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null)
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }
            if (Session["Track_Start"] == null || Session["Track_End"] == null || Session["Track_ID"] == null)
                return;
            DateTime dtBegin = (DateTime)Session["Track_Start"];
            DateTime dtEnd = (DateTime)Session["Track_End"];
            int uWebsiteID = (int)Session["Track_ID"];

            //取得摘要数据
            DataSet ds = DBGAdata.GetSummary(uWebsiteID, dtBegin, dtEnd);
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                int visits = Convert.ToInt32(dr[0]);
                int pageviews = Convert.ToInt32(dr[1]);
                long totaltime = Convert.ToInt64(dr[2]);
                int bounceCnt = Convert.ToInt32(dr[3]);
                int pagesCnt = Convert.ToInt32(dr[4]);
                int newCnt = Convert.ToInt32(dr[5]);
                int newVisitors = Convert.ToInt32(dr[6]);

                m_strVisitors = DBGAdata.FormatInt(newVisitors);
                m_strVisits = DBGAdata.FormatInt(visits);
                m_strPageviews = DBGAdata.FormatInt(pageviews);
                //设置总摘要指标
                m_strTime = (visits == 0) ? ("00:00:00") : (DBGAdata.FormatHMS((int)(totaltime / visits)));
                m_strBounceRate = (pagesCnt == 0) ? ("0.00%") : (DBGAdata.FormatPercent((float)bounceCnt / pagesCnt));
                m_strNewRate = (visits == 0) ? ("0.00%") : (DBGAdata.FormatPercent((float)newCnt / visits));
                m_strAvgPV = (visits == 0) ? ("0.00") : (DBGAdata.FormatFloat((float)pageviews / visits));

            }

            strId = Request.QueryString["tid"];
            if (string.IsNullOrEmpty(strId)) strId = "1";
            DataSet ds2;
            switch (strId)
            {
                case "1":
                    m_strTitle1 = "访问次数";
                    m_strTitle2 = m_strVisits + " 次访问";
                    ds2 = DBGAdata.GetDayLine_visits(uWebsiteID, dtBegin, dtEnd);
                    break;
                case "2":
                    m_strTitle1 = "唯一身份访问者人数";
                    m_strTitle2 = ((!string.IsNullOrEmpty(m_strVisitors)) ? m_strVisitors : "0") + " 个绝对唯一身份访问者";
                    ds2 = DBGAdata.GetDayLine_visitors(uWebsiteID, dtBegin, dtEnd);
                    break;
                case "3":
                    m_strTitle1 = "浏览量";
                    m_strTitle2 = m_strPageviews + " 综合浏览量";
                    ds2 = DBGAdata.GetDayLine_Pageviews(uWebsiteID, dtBegin, dtEnd);
                    break;
                case "4":
                    m_strTitle1 = "每次访问浏览页数";
                    m_strTitle2 = m_strAvgPV + " 每次访问浏览页数";
                    ds2 = DBGAdata.GetDayLine_AvgPV(uWebsiteID, dtBegin, dtEnd);
                    break;
                case "5":
                    m_strTitle1 = "平均访问持续时间&nbsp;(s)";
                    m_strTitle2 = m_strTime + " 平均访问持续时间 ";
                    ds2 = DBGAdata.GetDayLine_Time(uWebsiteID, dtBegin, dtEnd);
                    break;
                case "6":
                    m_strTitle1 = "跳出率(%)";
                    m_strTitle2 = m_strBounceRate + " 跳出率";
                    ds2 = DBGAdata.GetDayLine_Bouncerate(uWebsiteID, dtBegin, dtEnd);
                    break;
                default:
                    return;
            }

            Title = m_strTitle1;

            int count = ds2.Tables[0].Rows.Count;
            if (count > 0)
            {
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                float fmax = 0;
                float xx;
                foreach (DataRow dr in ds2.Tables[0].Rows)
                {
                    xx = 0;
                    if (strId.Equals("4") || strId.Equals("5") || strId.Equals("6"))
                    {
                        double davg = System.Convert.ToDouble(dr[1]) / System.Convert.ToDouble(dr[2]);
                        if (double.IsNaN(davg))
                        {
                            davg = 0;
                        }
                        if (!string.IsNullOrEmpty(davg.ToString())) xx = Convert.ToSingle(davg);
                    }

                    else
                    {
                        if (dr[1].ToString() != "")
                            xx = Convert.ToSingle(dr[1]);
                    }

                    if (xx > fmax)
                        fmax = xx;
                }
                sb1.Append("<graph caption='' subcaption='' xAxisName=''");
                if (fmax < 5)
                    sb1.Append(" divLineDecimalPrecision='1' limitsDecimalPrecision='1' decimalPrecision='2' ");
                else
                    sb1.Append(" decimalPrecision='0' ");

                sb1.Append(" yAxisMinValue='15000' yAxisName='' formatNumberScale='0' numberPrefix='' showNames='1' showValues='0' showAlternateHGridColor='1' AlternateHGridColor='ff5904' divLineColor='ff5904' divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc' canvasBorderThickness='1' ");
                //如果查询天数小于40天，横坐标就不旋转
                TimeSpan ts = dtEnd.Subtract(dtBegin);
                if (ts.Days < 40)
                    sb1.Append(" rotateNames='0'>");
                else
                    sb1.Append(" rotateNames='1'>");

                int n1 = 0;
                sb1.AppendFormat("<set name='' value='' hoverText='' />");
                foreach (DataRow dr in ds2.Tables[0].Rows)
                {
                    int nh = 100;
                    string xvalue = dr[0].ToString();
                    string yvalue;
                    string yvalue2;

                    //取得每个柱形的高度
                    if (strId == "5")
                    {
                        int avg = 0;
                        double davg = System.Convert.ToDouble(dr[1]) / System.Convert.ToDouble(dr[2]);
                        if (!double.IsNaN(davg))
                        {
                            if (davg.ToString() != "" && !string.IsNullOrEmpty(Convert.ToString(davg)))
                                avg = Convert.ToInt32(davg); //平均访问持续时间
                        }

                        yvalue = avg.ToString();
                        yvalue2 = DBGAdata.FormatHMS(avg);
                        nh = (int)(400 * (avg / fmax));
                    }
                    else if (strId == "4" || strId == "6")
                    {
                        xx = 0;
                        double davg = System.Convert.ToDouble(dr[1]) / System.Convert.ToDouble(dr[2]);
                        if (double.IsNaN(davg))
                            davg = 0;
                        if (davg.ToString() != "")
                        {
                            xx = Convert.ToSingle(davg);
                        }


                        if (strId.Equals("6"))
                        {
                            xx = xx * 100;
                        }

                        yvalue = xx.ToString("F");
                        yvalue2 = yvalue;
                        if (strId == "6")
                        {
                            yvalue2 += "%";
                            nh = (int)(400 * (xx / fmax)) / 100;
                        }
                        else
                        {
                            nh = (int)(400 * (xx / fmax));
                        }
                    }
                    else
                    {
                        int davg = Convert.ToInt32(dr[1]);
                        xx = davg;
                        yvalue = davg.ToString();

                        yvalue2 = yvalue;
                        nh = (int)(400 * (xx / fmax));
                    }


                    sb1.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}' ", FormatDateTwo(xvalue), yvalue, FormatDateTwo(xvalue));

                    n1 = n1 + 1;
                    if (n1 == 1)
                    {
                        sb1.Append(" showName='1'");
                    }
                    else if (n1 == ds2.Tables[0].Rows.Count)
                    {
                        sb1.Append(" showName='1'");
                    }
                    else
                    {
                        sb1.Append(" showName='0'");
                    }
                    sb1.Append(" />");


                    sb2.AppendFormat("<tr class='bgff'><td class='alignR'>{0}</td><td><img src='../images/bgc.gif' width='{1}' height='16' /> {2} </td></tr>",
                         FormatDate(xvalue), nh, yvalue2);
                    
                }
                sb1.AppendFormat("<set name='' value='' hoverText='' />");
                sb1.Append("</graph>");

                this.m_strXML = sb1.ToString();
                this.m_strTable = sb2.ToString();
            }

        }

        #region 日期格式化处理
        protected string FormatDate(string s)
        {
            string p = "";
            if (s.Length == 8)
                p = s.Substring(0, 4) + "年" + s.Substring(4, 2) + "月" + s.Substring(6, 2) + "日";
            return p;
        }
        protected string FormatDateTwo(string s)
        {
            string p = "";
            if (s.Length == 8) p = s.Substring(0, 4) + "/" + s.Substring(4, 2) + "/" + s.Substring(6, 2);
            return p;
        }
        #endregion
    }
}
