/*
 * Works out which account and date range the tracking pages report on, keeps them in session, and
 * starts a download of analytics data when that range is still waiting. It also offers AjaxPro
 * methods that register analytics credentials, check whether they exist, read them back and poll
 * the download state. Page_Init runs InitParam, which fills m_dtStart, m_dtEnd and m_iAcc and the
 * session keys Track_Start, Track_End and Track_ID that host pages read later in the same request.
 * Page_Load then compares the requested account with session CheckID and redirects when it
 * differs. The Ajax methods take the account from CheckID through CurrentAccountId, not from the
 * query string.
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
using DB.BU;
using DB.BU.ga;
using DB.Lib;

namespace Web3._0.track
{
    /// <summary>
    /// TrackTop 的摘要说明。
    /// </summary>
    public class TrackTop : System.Web.UI.UserControl
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// m_iAcc stays 0 when no account is known, and InitParam then returns before any status
        /// lookup. m_iWait ends as 1 for any status except END_ERROR or END_NO.
        /// </summary>
        protected int m_iAcc = 0;
        protected int m_iWait = 0;
        protected String bgid = "";
        protected String tid = "1";
        protected String qsOrzcd = "";
        public static int _accountId = 0;

        protected string m_strOptions;
        protected DateTime m_dtStart, m_dtEnd;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            try
            {

                // Registering the type lets client script on the page call the methods marked
                // AjaxMethod below.
                AjaxPro.Utility.RegisterTypeForAjax(typeof(Web3._0.track.TrackTop));

                // The account starts as the session CheckID (0 if absent), and a non-empty id
                // query value overrides it.
                int accountId = CurrentAccountId();
                if (Request["id"] != null && Request["id"] != "")
                {
                    accountId = Convert.ToInt32(Request["id"]);
                }
                if (Request["bgid"] != null && Request["bgid"] != "")
                {
                    bgid = Convert.ToString(Request["bgid"]);
                }
                if (Request["tid"] != null && Request["tid"] != "") tid = Convert.ToString(Request["tid"]);
                if (Request["qs"] != null && Request["qs"] != "") qsOrzcd = Convert.ToString(Request["qs"]);
                // zcd is read after qs, so when both are present zcd wins.
                if (Request["zcd"] != null && Request["zcd"] != "") qsOrzcd = Convert.ToString(Request["zcd"]);
                // A first visit, or a switch to another account, stores the new id and sends the
                // browser to the visitor summary. Response.End stops the rest of the page.
                // Example: CheckID is 5 and the request has id=7, so CheckID becomes 7 and the
                // browser goes to Visitor_Summary.aspx?id=7&bgid=id1.
                if (Session["CheckID"] == null)
                {
                    Session["CheckID"] = accountId;
                    Response.Write("<script>location.href='Visitor_Summary.aspx?id=" + accountId + "&bgid=id1'</script>");
                    Response.End();
                }
                else
                {
                    if (int.Parse(Session["CheckID"].ToString()) != accountId)
                    {
                        Session["CheckID"] = accountId;
                        Response.Write("<script>location.href='Visitor_Summary.aspx?id=" + accountId + "&bgid=id1'</script>");
                        Response.End();
                    }
                }
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Returns 0 when there is no HTTP context, no session or no CheckID key. Otherwise it
        /// returns CheckID converted to int.
        /// </summary>
        private static int CurrentAccountId()
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx == null || ctx.Session == null || ctx.Session["CheckID"] == null) return 0;
            return Convert.ToInt32(ctx.Session["CheckID"]);
        }

        /// <summary>
        /// This runs at Init, which ASP.NET calls before the host page's Load. Host pages such as
        /// Content_Type therefore find the Track_* session keys already set when they cast them.
        /// </summary>
        protected void Page_Init(object sender, System.EventArgs e)
        {
            // 在此处放置初始化页面的用户代码
            try
            {
                InitParam();
            }
            catch (Exception ee)
            {
                throw;
            }
        }

        //初始化参数
        public  void InitParam()
        {
            string start = Request.QueryString["startTime"];
            string end = Request.QueryString["endTime"];
            string accoount = Request.QueryString["id"];

            if (!string.IsNullOrEmpty(accoount))
            {
                // A given id also overwrites Track_ID, so later reads of Track_ID in this request
                // return the same account.
                if (accoount != null && accoount.Length > 0) m_iAcc = Convert.ToInt32(accoount);
                Session["Track_ID"] = m_iAcc;
            }


            //设置session
            if (!string.IsNullOrEmpty(start))
            {
                // The range is normalised as follows: swap reversed bounds, cap the span, then
                // clamp both bounds to now. If parsing throws, the session keeps its previous
                // range, which is read below.
                try
                {
                    m_dtStart = Convert.ToDateTime(start);
                    m_dtEnd = Convert.ToDateTime(end);

                    if (m_dtStart > m_dtEnd)
                    {
                        DateTime d = m_dtStart;
                        m_dtStart = m_dtEnd;
                        m_dtEnd = d;
                    }
                    // Example: a 120-day span is cut so that the end falls three calendar months
                    // after the start, about 90 days.
                    if (m_dtEnd.Subtract(m_dtStart).TotalDays > 92) m_dtEnd = m_dtStart.AddMonths(3);

                    DateTime now = DateTime.Now;

                    if (m_dtStart > now) m_dtStart = now;
                    if (m_dtEnd > now) m_dtEnd = now;

                    Session["Track_Start"] = m_dtStart;
                    Session["Track_End"] = m_dtEnd;
                }
                catch (Exception)
                {
                }
            }

            // Session values are reread even right after a fresh parse, so the session is the
            // single source. With no range in session, the default runs from seven days ago to
            // yesterday.
            if (Session["Track_Start"] != null)
            {
                m_dtStart = (DateTime)Session["Track_Start"];
                m_dtEnd = (DateTime)Session["Track_End"];
                m_iAcc = (int)Session["Track_ID"];
            }
            else
            {
                m_dtEnd = DateTime.Now.AddDays(-1);
                m_dtStart = DateTime.Now.AddDays(-7);

                Session["Track_Start"] = m_dtStart;
                Session["Track_End"] = m_dtEnd;
                Session["Track_ID"] = m_iAcc;
            }

            // Without an account, no status is fetched and m_iWait stays 0.
            if (m_iAcc == 0) return;

            //根据帐户的id得到状态对象
            SEMEffStatus status = DBGAdata.GetStatus(m_iAcc, m_dtStart, m_dtEnd);

            // The period is marked PROCESSING before the download begins. Status is then read
            // again to obtain gapNum, and the download with the account's stored token credentials
            // runs only when gapNum is above zero.
            if (status == SEMEffStatus.WAITING)
            {
                SEMEffAccountObj account = DB.BU.DBuser.GetAccountEffObjByid(m_iAcc);
                DBGAdata.InsertPeriod(m_iAcc, m_dtStart, m_dtEnd, SEMEffStatus.PROCESSING);

                int gapNum;
                SEMEffStatus _status = DBGAdata.GetStatus(m_iAcc, m_dtStart, m_dtEnd, out gapNum);

                if (gapNum > 0)
                {
                    GAInfo _gaInfo = new GAInfo(
                        account.token.gausername,
                        account.token.gapassword,
                        account.token.gaProperty,
                        gapNum, m_iAcc);

                    _gaInfo.DownloadGAData(m_dtStart, m_dtEnd);
                }

            }
            // status is the value read before any download. WAITING therefore also gives m_iWait
            // 1, while END_NO leaves the initial 0.
            if (status == SEMEffStatus.END_ERROR) 
            { 
                m_iWait = 0; 
            }
            else if (status != SEMEffStatus.END_NO) m_iWait = 1;
        }

        //设置帐户
        /// <summary>
        /// 设置Ga帐户对GA下载数据
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string setAccountNumber(string gaName, string gaPassword, string gaNetworkProperties, string kst, string jst)
        {
            // kst and jst are passed on as the start and end date strings. Credentials are stored
            // only after setAccountEmptyTable returns "yes". Its "no1" or "no2" code is returned
            // unchanged, and a failed store gives "no".
            int accountId = CurrentAccountId();
            gaName = gaName.Trim();
            gaNetworkProperties = gaNetworkProperties.Trim();
            gaPassword = gaPassword.Trim();
            string result;
            string emapetyTableResult = setAccountEmptyTable(gaName, gaPassword, gaNetworkProperties, accountId, kst, jst);
            if (emapetyTableResult.Equals("yes"))
            {
                if (ServerInfo.setGaAccount(gaName, gaPassword, gaNetworkProperties, accountId))
                {
                    result = "yes";
                }
                else
                {
                    result = "no";
                }

            }
            else
            {
                result = emapetyTableResult;
            }
            return result;
        }

        /// <summary>
        /// A GAInfo is built from the supplied credentials and the gapNum for the range.
        /// ServerInfo.setAccountEmptyTable runs only when ga.Init() returns true. The results are
        /// "no2" when Init fails, "yes" when the table call succeeds, and "no1" otherwise.
        /// </summary>
        public string setAccountEmptyTable(string gaName, string gaPassword, string gaNetworkProperties, int uId, String st, String et)
        {
            int gapNum;
            DateTime st1 = Convert.ToDateTime(st);
            DateTime et1 = Convert.ToDateTime(et);
            SEMEffStatus _status = DBGAdata.GetStatus(uId, st1, et1, out gapNum);
            GAInfo ga = new GAInfo(gaName, gaPassword, gaNetworkProperties, gapNum, uId);

            if (ga.Init())
            {
                if (ServerInfo.setAccountEmptyTable(uId))
                {
                    return "yes";
                }
                else
                {
                    return "no1";
                }
            }
            else return "no2";
        }

        /// <summary>
        /// 检查账户是否添加过ga账户
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public Boolean checkIsSetGa()
        {
            // Returns true only for a non-zero account whose lookup returns at least one row.
            int accountId = CurrentAccountId();
            if (accountId != 0)
            {
                DataTable dt = ServerInfo.checkIsSetGaAccount(accountId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return true;
                }
                else return false;
            }
            else return false;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string getGAccount()
        {
            // An empty string is returned when there is no account. Otherwise the result is the
            // first row's first two columns plus "yes", joined by "$$", or "null$$null$$no" when
            // no row exists.
            string result = "";
            int accountId = CurrentAccountId();
            if (accountId != 0)
            {
                DataTable dt = ServerInfo.checkIsSetGaAccount(accountId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    result = Convert.ToString(dt.Rows[0][0]) + "$$" + Convert.ToString(dt.Rows[0]
                     [1]) + "$$yes";
                }
                else result = "null$$null$$no";
            }
            return result;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string getState(string startTime, string endTime)
        {
            // Status maps to a code: END_ERROR is 3, PROCESSING 2, END_NO 1, WAITING 0, and any
            // other status stays -1. The parsed dates are also written into m_dtStart and m_dtEnd.
            int r = -1;
            m_dtStart = Convert.ToDateTime(startTime);
            m_dtEnd = Convert.ToDateTime(endTime);
            SEMEffStatus status = DBGAdata.GetStatus(CurrentAccountId(), m_dtStart, m_dtEnd);
            if (status == SEMEffStatus.END_ERROR) r = 3;
            else if (status == SEMEffStatus.PROCESSING) r = 2;
            else if (status == SEMEffStatus.END_NO) r = 1;
            else if (status == SEMEffStatus.WAITING) r = 0;

            return r.ToString();
        }
    }
}
