/*
 * Serves AjaxPro calls for a user control that saves and loads per-account renewal settings
 * through DBkeyword. It also sets the local machine clock to the time reported by a remote web
 * server. The settings methods pass strings straight to the database layer, and turn the first
 * result row into a JSON-style object string. The time methods read the HTTP Date header of a HEAD
 * response. setSystemWindowsTime applies that time with SetSystemDateTime.SetLocalTime and records
 * it through DBkeyword.setSysTime, while GetAiBabaTimeQT only reports the time and the offset.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using DB.BU;
using DB.Common;
using System.Net;


namespace Web3._0.Function
{
    /// <summary>
    /// 续费设置控件
    /// </summary>
    public class SetSysChongFB : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration emits the client proxies, so script on the hosting page can call the
            // AjaxMethod members.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SetSysChongFB));
        }

        /// <summary>
        /// 设置账户续费等
        /// </summary>
        /// <param name="losttype"></param>
        /// <param name="lost"></param>
        /// <param name="staggertype"></param>
        /// <param name="stagger"></param>
        /// <param name="delaytype"></param>
        /// <param name="bootstartuptype"></param>
        /// <param name="softstartuptype"></param>
        /// <param name="accountID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethodAttribute()]
        public Boolean SetSystemCFB(string startTime, string endTime, string losttype, string lost, string staggertype, string stagger, string delaytype, string bootstartuptype, string softstartuptype, string accountID)
        {
            try
            {
                // All arguments are passed on as unchanged strings. Any exception is logged by its
                // message and reported as false.
                return DBkeyword.setSysCFB(startTime, endTime, losttype, lost, staggertype, stagger, delaytype, bootstartuptype, softstartuptype, accountID);
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 获取帐户续费等信息
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethodAttribute()]
        public string GetSysSetCFB(string accountid)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                DataSet dt = DBkeyword.getSysCFB(accountid);
                if (dt != null)
                {
                    if (dt.Tables != null)
                    {
                        if (dt.Tables[0].Rows != null)
                        {
                            // Only the first row is used. Each column becomes a "name":"value"
                            // pair with the name lowercased and every value quoted, so columns
                            // StartTime and Lost give {"starttime":"...","lost":"..."}. Looking
                            // the value up by the lowercased name works because DataRow lookup by
                            // column name falls back to a case-insensitive match.
                            if (dt.Tables[0].Rows.Count > 0)
                            {
                                sb.Append("{");
                                for (int i = 0; i < dt.Tables[0].Columns.Count; i++)
                                {
                                    sb.Append("\"" + dt.Tables[0].Columns[i].ColumnName.ToLower() + "\"");
                                    sb.Append(":");
                                    sb.Append("\"" + dt.Tables[0].Rows[0][dt.Tables[0].Columns[i].ColumnName.ToLower()].ToString() + "\"");
                                    sb.Append(i == dt.Tables[0].Columns.Count - 1 ? "" : ",");
                                }
                                sb.Append("}");
                                return sb.ToString();
                            }
                        }
                    }
                }
                // No rows returns an empty string. A DataSet without tables throws on Tables[0]
                // and also ends with an empty string, in the catch.
                return "";
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 同步互联网时间
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethodAttribute()]
        public string setSystemWindowsTime()
        {
            try
            {
                // The remote time arrives as a string in the current culture's default format and
                // is parsed back here.
                System.DateTime time = System.DateTime.Parse(GetAiBabaTime());
                // ts is local time minus remote time, taken before the clock is changed.
                TimeSpan ts = System.DateTime.Now - time;
                // Only the year through the second are set; fractions of a second from the remote
                // time are not carried over.
                SetSystemDateTime.SetLocalTime(new SystemTime
                {
                    vYear = (ushort)time.Year,
                    vMonth = (ushort)time.Month,
                    vDay = (ushort)time.Day,
                    vDayOfWeek = (ushort)time.DayOfWeek,
                    vHour = (ushort)time.Hour,
                    vMinute = (ushort)time.Minute,
                    vSecond = (ushort)time.Second
                }
                );
                DBkeyword.setSysTime();
                // The message reports the absolute offset rounded to whole seconds. Local 12:00:05
                // against remote 12:00:00 gives 5.
                return "设置成功,调整时差" + Math.Abs(int.Parse(ts.TotalSeconds.ToString("0"))).ToString() + "秒";
            }
            catch (Exception ex)
            {

                LogInfo.WLlog(ex.Message);
                // Any failure, whether the request, the parsing or setting the clock, is logged
                // and reported with this fixed message.
                return "设置有误";
            }
        }

        /// <summary>
        /// 获取alibaba时间
        /// </summary>
        /// <returns></returns>
        public string GetAiBabaTime()
        {
            HttpWebRequest request = WebRequest.Create("http://china.alibaba.com/") as HttpWebRequest;
            // HEAD fetches only the headers. The Date header, an HTTP date in GMT, is converted to
            // local time by DateTime.Parse. Exceptions are not caught here and reach the caller.
            request.Method = "HEAD";
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                return DateTime.Parse(response.Headers["Date"]).ToString();
            }
        }

        /// <summary>
        /// 获取alibaba时间
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethodAttribute()]
        public string GetAiBabaTimeQT()
        {
            HttpWebRequest request = WebRequest.Create("http://china.alibaba.com/") as HttpWebRequest;
            request.Method = "HEAD";
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                DateTime DtTime = DateTime.Parse(response.Headers["Date"]);
                // Returns the remote time as HH:mm:ss, then $$$, then the absolute difference from
                // local time in whole seconds, for example "12:00:00$$$5". Errors are not caught
                // here.
                return DtTime.ToString("HH:mm:ss") + "$$$" + Math.Abs(int.Parse((DtTime - System.DateTime.Now).TotalSeconds.ToString("0"))).ToString();
            }
        }
    }
}
