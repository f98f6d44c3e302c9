using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

using DB.BU;
using DB.BU.ga;

namespace Web3._0.track
{
    public class Content_Type : System.Web.UI.Page
    {
        protected TrackTop TrackTop1;
        protected TrackLeft TrackLeft1;
        public int _accountId = 0;
        protected string m_strTitle;
        protected string m_strTid;

        protected string m_strXML;
        protected string m_strTable;
        protected string m_strTableHead;

        private DateTime m_dtStart, m_dtEnd;
        private int m_iAccount;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Request["id"] != null && Request["id"] != "")
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }
            m_dtStart = (DateTime)(Session["Track_Start"]);
            m_dtEnd = (DateTime)(Session["Track_End"]);
            m_iAccount = (Int32)(Session["Track_ID"]);

            m_strTid = Request.QueryString["tid"];
            if (string.IsNullOrEmpty(m_strTid)) m_strTid = "1";

            switch (m_strTid)
            {
                case "1": 
                    m_strTitle = "热门内容";
                    break;
                case "2":
                    m_strTitle = "按标题排列的内容";
                    break;
                case "3":
                    m_strTitle = "最常见目标网页";
                    break;
                default:
                    m_strTitle = "最常见退出页";
                    break;
            }

            this.Title = m_strTitle;

            DataSet ds = DBGAdata.GetDayLine_Pageviews(m_iAccount, m_dtStart, m_dtEnd);

            StringBuilder str = new StringBuilder();

            str.Append("<graph baseFontSize='12' caption='' subcaption=''" +
                    " xAxisName='' yAxisMinValue='15000' yAxisName='' decimalPrecision='0'" +
                    " formatNumberScale='0' numberPrefix=''" +
                    " showNames='1' showValues='0' showAlternateHGridColor='1'" +
                    " AlternateHGridColor='ff5904' divLineColor='ff5904'" +
                    " divLineAlpha='20' alternateHGridAlpha='5' canvasBorderColor='cccccc'" +
                    " canvasBorderThickness='1' limitsDecimalPrecision='1' divLineDecimalPrecision='1' ");

            TimeSpan span = m_dtEnd.Subtract(m_dtStart);

            if (span.Days < 40)
                str.Append(" rotateNames='0'>");
            else
                str.Append(" rotateNames='1'>");

            int i = 0;
            str.AppendFormat("<set name=' ' value='' hoverText='' showName='0' />");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string s = FormatDate(dr[0].ToString());
                str.AppendFormat("<set name='{0}' value='{1}' hoverText='{2}'",
                        s, dr[1].ToString(), s);
                i++;
                if (i != 1 && i != ds.Tables[0].Rows.Count) str.Append(" showName='0'");
                str.Append(" />");
            }
            str.AppendFormat("<set name=' ' value='' hoverText='' showName='0' />");
            str.Append("</graph>");

            m_strXML = str.ToString();

            // 统合所有表格
            switch (m_strTid)
            {
                case "1": Type1(); break;
                case "2": Type2(); break;
                case "3": Type3(); break;
                default: Type4(); break;
            }
        }

        protected void Type1()
        {
            m_strTableHead = "<th>网页</th><th class='tit'>综合浏览量 &darr;</th><th class='tit'>平均页面停留时间</th>" +
                             "<th class='tit'>退出百分比</th>";

            int i = 0;
            StringBuilder builder = new StringBuilder();
            DataSet ds = DBGAdata.GetContentPage(m_iAccount, m_dtStart, m_dtEnd);            
            if(ds.Tables.Count > 0)
            {
                string c;
                int pageviews, ups, num, exits;
                long duration;

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    c = dr[0].ToString();
                    pageviews = Convert.ToInt32(dr[1]);
                    ups = Convert.ToInt32(dr[2]);
                    duration = Convert.ToInt64(dr[3]);
                    exits = Convert.ToInt32(dr[4]);
                    num = Convert.ToInt32(dr[5]);

                    string pv = DBGAdata.FormatInt(ups);
                    string sc = (ups - num == 0) ? "00:00:00" : DBGAdata.FormatHMS((int)(duration / (ups - num)));
                    string tc = (pageviews == 0) ? "0.00%" : DBGAdata.FormatPercent((float)num / (float)ups);
                    i++;
                    builder.AppendFormat("<tr" + (i % 2 > 0 ? "" : " class='bgf8'") +
                                         "><td>{0}.</td><td>{1}</td><td class='alignR'>{2}</td><td class='alignC'>{3}</td><td>{4}</td></tr>",
                                         i, HttpUtility.HtmlEncode(c), pv, sc, tc);
                }
            }
            m_strTable = builder.ToString();
        }

        protected void Type2()
        {
            m_strTableHead = "<th>标题</th><th class='tit'>综合浏览量 &darr;</th><th class='tit'>平均页面停留时间</th>" +
                             "<th class='tit'>退出百分比</th>";

            int i = 0;
            StringBuilder builder = new StringBuilder();
            DataSet ds = DBGAdata.GetContentTitle(m_iAccount, m_dtStart, m_dtEnd);
            if(ds.Tables.Count > 0)
            {
                string c;
                int pageviews, ups, num, exits;
                long duration;
                

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    c = dr[0].ToString();
                    pageviews = Convert.ToInt32(dr[1]);
                    ups = Convert.ToInt32(dr[2]);
                    duration = Convert.ToInt64(dr[3]);
                    exits = Convert.ToInt32(dr[4]);
                    num = Convert.ToInt32(dr[5]);

                    string pv = DBGAdata.FormatInt(ups);
                    string sc = (ups - num == 0) ? "00:00:00" : DBGAdata.FormatHMS((int)(duration / (ups - num)));
                    string tc = (pageviews == 0) ? "0.00%" : DBGAdata.FormatPercent((float)num / (float)ups);

                    i++;
                    builder.AppendFormat("<tr" + (i % 2 > 0 ? "" : " class='bgf8'") +
                                         "><td>{0}.</td><td>{1}</td><td class='alignR'>{2}</td><td class='alignC'>{3}</td><td>{4}</td></tr>",
                                         i, c, pv, sc, tc);
                }
            }
            m_strTable = builder.ToString();
        }

        protected void Type3()
        {
            m_strTableHead = "<th>网页</th><th class='tit'>进入 &darr;</th><th class='tit'>跳出</th>" +
                         "<th class='tit'>跳出率</th>";

            int i = 0;
            StringBuilder builder = new StringBuilder();
            DataSet ds = DBGAdata.GetContentLanding(m_iAccount, m_dtStart, m_dtEnd);
            if(ds.Tables.Count > 0)
            {
                string c;
                int bounces, ups;
                string pv, bc;

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    c = dr[0].ToString();
                    bounces = Convert.ToInt32(dr[1]);
                    ups = Convert.ToInt32(dr[2]);

                    pv = DBGAdata.FormatInt(ups);
                    bc = DBGAdata.FormatInt(bounces);
                    string tc = (ups == 0) ? "0.00%" : DBGAdata.FormatPercent((float)bounces / (float)ups);

                    i++;
                    builder.AppendFormat("<tr" + (i % 2 > 0 ? "" : " class='bgf8'") +
                                        "><td>{0}.</td><td>{1}</td><td class='alignR'>{2}</td><td class='alignC'>{3}</td><td>{4}</td></tr>",
                                        i, HttpUtility.HtmlEncode(c), pv, bc, tc);
                }
            }
            m_strTable = builder.ToString();

        }

        protected void Type4()
        {
            m_strTableHead = "<th>网页</th><th class='tit'>综合浏览量</th><th class='tit'>退出次数 &darr;</th>" +
                             "<th class='tit'>退出百分比</th>";

            int i = 0;
            StringBuilder builder = new StringBuilder();
            DataSet ds = DBGAdata.GetContentExit(m_iAccount, m_dtStart, m_dtEnd);

            if(ds.Tables.Count > 0)
            {
                string c;
                int pageviews, num;
                string pv, bc;

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    c = dr[0].ToString();
                    pageviews = Convert.ToInt32(dr[1]);
                    num = Convert.ToInt32(dr[2]);

                    pv = DBGAdata.FormatInt(pageviews);
                    bc = DBGAdata.FormatInt(num);
                    string tc = (pageviews == 0) ? "0.00%" : DBGAdata.FormatPercent((float)num / (float)pageviews);

                    i++;
                    builder.AppendFormat("<tr" + (i % 2 > 0 ? "" : " class='bgf8'") +
                                        "><td>{0}.</td><td>{1}</td><td class='alignR'>{2}</td><td class='alignC'>{3}</td><td>{4}</td></tr>",
                                        i, c, pv, bc, tc);
                }
            }
            m_strTable = builder.ToString();

        }

        protected string FormatDate(string s)
        {
            string ss = "";
            if (s.Length == 8)
                ss = s.Substring(0, 4) + "/" + s.Substring(4, 2) + "/" + s.Substring(6, 2);

            return ss;
        }
    }
}
