/*
 * Connects callers to a remote user web service and to MySQL click, IP-list and landing-URL data.
 * Most methods build a fresh UserWebService proxy at the appSettings key pmcWebServices, forward
 * their arguments and turn any exception into a logged fallback string. The database methods check
 * that the account id is an integer, query through GetDataMySQL and return HTML rows or
 * '$'-separated status strings. The IP-list and URL-check views poll a t_p1 state row (kind m1,
 * account m2, state m4, time m6, error m3) and request a refresh by setting m4 to 1.
 * getcheckUrldata rebuilds t_click_checkurl, UpdateCheckUrlStatus edits one of its rows, and
 * getcheckUrlStatus renders them.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Threading;
using System.Configuration;
using DB.Lib;
using DB.Common;
using DB.pmcWebService;
namespace DB.BU
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so calls share nothing in memory.
    /// Shared state lives only in the remote service and in the tables t_p1, t_click_ip_blacklist,
    /// t_idea and t_click_checkurl.
    /// </summary>
    public class pmcSystem
    {
        /// <summary>
        /// 判断参数是否为数字
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool IsNumber(string value)
        {
            long number;
            // long.TryParse with the default integer style accepts an optional sign and
            // surrounding whitespace. So "-7" and " 12 " pass, while "", null, "1.5" and values
            // beyond the long range fail.
            return long.TryParse(value, out number);
        }

        /// <summary>
        /// 校验数字参数,非数字时抛出异常
        /// </summary>
        /// <param name="value"></param>
        private static void CheckNumber(string value)
        {
            // Every caller runs this inside its own try block. The ArgumentException therefore
            // ends in that caller's catch and becomes its usual error reply.
            if (!IsNumber(value))
            {
                throw new ArgumentException("参数必须为数字");
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static string LogInClick(string userName, string pwd)
         {
             try
             {

                 // A new proxy is built on every call, and its Url is read from the appSettings
                 // key pmcWebServices. Each remote wrapper below repeats this pattern, so the
                 // endpoint is changed through that key alone.
                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 return s.LogInClick(userName, pwd);


             }
             catch (Exception ex)
             {

                 // Only the exception message is logged. The caller gets an empty string, which
                 // looks the same as an empty reply from the service.
                 LogInfo.WLlog(ex.Message);
                 return "";
             }

         }

        /// <summary>
         /// 添加IP白名单
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="strtoken"></param>
         /// <param name="strpost"></param>
         /// <returns></returns>
         public static string AddIPToWhiteList(string userid, string strtoken, string strpost)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // Forwards to the service's AddIPToBlackList operation, with the entry data
                 // passed through unchanged in strpost.
                 return s.AddIPToBlackList(userid, strtoken, strpost);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "";
             }

         }

        /// <summary>
         /// 删除IP白名单
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="strtoken"></param>
         /// <param name="strpost"></param>
         /// <returns></returns>
         public static string DelIPFromWhiteList(string userid, string strtoken, string strpost)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // Forwards to DelIPFromBlackList, with the same argument order as the add call.
                 return s.DelIPFromBlackList(userid, strtoken, strpost);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "";
             }

         }

        /// <summary>
         /// 获得账户的关联信息
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="strtoken"></param>
         /// <returns></returns>
         public static string GetBindAccount(string userid, string strtoken)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // Sends only userid and token, with no post data.
                 return s.GetBindAccount(userid, strtoken);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "";
             }

         }

        /// <summary>
         /// 获得点击明细信息(当天数据)
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="strtoken"></param>
         /// <param name="strpost"></param>
         /// <returns></returns>
         public static string GetClickDetailInfo(string userid, string strtoken, string strpost)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // Same-day detail. NewGetClickDetailInfo and CustomGetClickDetailInfo take the
                 // same three arguments but call different service operations.
                 return s.GetClickDetailInfo(userid, strtoken, strpost);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "";
             }

         }

        /// <summary>
         /// 跳转代码
         /// </summary>
         /// <param name="userid"></param>
         /// <returns></returns>
         public static string GetTackCode(string userid)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // GetTackCode takes only the user id, with no token.
                 return s.GetTackCode(userid);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 // This wrapper and the several after it fall back to the JSON text
                 // {"state":"-100"} instead of an empty string. A caller that parses the reply as
                 // JSON therefore still gets an object.
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 返回用户点击基本信息(余额,日子预算，月度预算)
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <returns></returns>
         public static string GetUserClickInfo(string userid, string token)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // The service reply is returned as-is, without parsing.
                 return s.GetUserClickInfo(userid, token);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 返回用户余额变动记录
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <returns></returns>
         public static string GetUserMoneyRecord(string userid, string token)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 return s.GetUserMoneyRecord(userid, token);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 获得IP名单
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <param name="types"></param>
         /// <returns></returns>
         public static string GetWhilteList(string userid, string token,string types)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // Forwards to GetBlackList and passes types through unchanged.
                 return s.GetBlackList(userid, token,types);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 获取子角色编号
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <returns></returns>
         public static string GetZJRole(string userid, string token)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 return s.GetZJRole(userid, token);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 设置关联子账号
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <param name="strpost"></param>
         /// <returns></returns>
         public static string SetBindAccount(string userid, string token, string strpost)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // SetBindAccount and SetZJRole send strpost unchanged. On failure they return the
                 // state -100 JSON.
                 return s.SetBindAccount(userid, token, strpost);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 设置子角色信息
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <param name="strpost"></param>
         /// <returns></returns>
         public static string SetZJRole(string userid, string token, string strpost)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 return s.SetZJRole(userid, token, strpost);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
         /// 设置( 暂停/开启)
         /// </summary>
         /// <param name="userid"></param>
         /// <param name="token"></param>
         /// <param name="strpost"></param>
         /// <returns></returns>
         public static string SetUserState(string userid, string token,int strpost)
         {
             try
             {

                 DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                 s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                 // Unlike the other setters, strpost is an int here. It is forwarded directly to
                 // SetUserState.
                 return s.SetUserState(userid, token, strpost);


             }
             catch (Exception ex)
             {

                 LogInfo.WLlog(ex.Message);
                 return "{\"state\":\"-100\"}";
             }

         }

        /// <summary>
        /// 获得自定义时间段点击明细, 单次条件不能超过一个月
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="strtoken"></param>
        /// <param name="strpost"></param>
        /// <returns></returns>
        public static string CustomGetClickDetailInfo(string userid, string strtoken, string strpost)
        {
            try
            {
                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                // No range check is made on strpost; it is forwarded unchanged.
                return s.CustomGetClickDetailInfo(userid, strtoken, strpost);
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                // Empty string on failure, like the other click-detail wrappers.
                return "";
            }

        }
        /// <summary>
        /// 异步查询自定义时间段
        /// </summary>
        /// <returns></returns>
        public static string CustomGetOutClickDetailInfo(string userid, string strtoken, string strpost)
        {
            try
            {

                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                // Timeout is set to 1000000000 here and in GetOutClickDetailInfo,
                // GetDetailsStatistical, DetailsReport, SetAdvancedState and GetAdvancedCode. The
                // other wrappers keep the proxy's default timeout.
                s.Timeout = 1000000000;
                return s.CustomGetOutClickDetailInfo(userid, strtoken, strpost);

            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "";
            }
        }
        /// <summary>
        /// 返回数据的条数(超过后返回提示信息)
        /// </summary>
        /// <returns></returns>
        public static string GetLevelCount(string userid, string strtoken)
        {
            try
            {

                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                // The service reply is returned as-is; an empty string is returned on failure.
                return s.GetLevelCount(userid, strtoken);

            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 获得点击明细信息(前天数据)
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="strtoken"></param>
        /// <param name="strpost"></param>
        /// <returns></returns>
        public static string NewGetClickDetailInfo(string userid, string strtoken, string strpost)
        {
            try
            {

                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                return s.NewGetClickDetailInfo(userid, strtoken, strpost);


            }
            catch (Exception ex)
            {

                LogInfo.WLlog(ex.Message);
                return "";
            }

        }

        /// <summary>
        /// 异步查询
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="strtoken"></param>
        /// <param name="strpost"></param>
        /// <returns></returns>
        public static string GetOutClickDetailInfo(string userid, string strtoken, string strpost)
        {
            try
            {

                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                // Uses the same raised timeout as CustomGetOutClickDetailInfo. The call is
                // synchronous and blocks the current thread until the service answers.
                s.Timeout = 1000000000;
                return s.GetOutClickDetailInfo(userid, strtoken, strpost);


            }
            catch (Exception ex)
            {

                LogInfo.WLlog(ex.Message);
                return "";
            }

        }

        /// <summary>
        /// 获取百度外网ip
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="aname"></param>
        /// <returns></returns>
        public static string getBaiDuOutIP(string accountid, string aname)
        {
            // The reply has the form "message$code$html", where code 1 means a refresh is pending,
            // 0 means finished and 2 means error. The t_p1 row with m1='ipblacklist' and
            // m2=accountid holds the state in m4, its time in m6 and an error text in m3. This
            // method only reads that row or requests a refresh by writing m4=1.
            try
            {
                // accountid is placed directly into the SQL text below, so it must be an integer.
                // A non-numeric value throws here, and the catch then returns "异常$$".
                CheckNumber(accountid);
                string sql = "select * from t_p1 where m1='ipblacklist' and m2=" + accountid + "";
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Reads all stored IPs for the account, newest id first. The HTML is built
                    // before the state check so that every branch can append it.
                    DataSet ds1 = GetDataMySQL.GetDataSet("select ip from t_click_ip_blacklist where accountid=" + accountid + " order by id desc");
                    StringBuilder sb = new StringBuilder("");
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] dr = ds1.Tables[0].Select("ip not like '%[*].[*]'");
                        if (dr != null)
                        {
                            if (dr.Length > 0)
                            {
                                for (int i = 0; i < dr.Length; i++)
                                {
                                    sb.Append("<tr>");
                                    sb.Append("<td width=10>");
                                    // Row numbers restart at 1 in each list.
                                    sb.Append(i + 1);
                                    sb.Append("</td>");
                                    sb.Append("<td width=200>");
                                    sb.Append(HttpUtility.HtmlEncode(aname));
                                    sb.Append("</td>");
                                    sb.Append("<td>");
                                    sb.Append(HttpUtility.HtmlEncode(dr[i][0].ToString()));
                                    sb.Append("</td>");
                                    // The IP is JavaScript-string encoded and then HTML encoded,
                                    // because it sits inside a quoted JS argument within an HTML
                                    // attribute.
                                    sb.Append("<td><span style='cursor: pointer;' onclick=\"RemovebaiduIP('" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(dr[i][0].ToString())) + "')\" >移除</span></td>");
                                    sb.Append("</tr>");
                                }
                            }
                        }
                        // The '@' separates single-IP rows from wildcard rows. It is written only
                        // when the account has stored IPs, so an empty html part has no '@'.
                        sb.Append("@");
                        DataRow[] dr1 = ds1.Tables[0].Select("ip like '%[*].[*]'");
                        if (dr1 != null)
                        {
                            if (dr1.Length > 0)
                            {
                                for (int i = 0; i < dr1.Length; i++)
                                {
                                    sb.Append("<tr>");
                                    sb.Append("<td width=10>");
                                    sb.Append(i + 1);
                                    sb.Append("</td>");
                                    sb.Append("<td width=200>");
                                    sb.Append(HttpUtility.HtmlEncode(aname));
                                    sb.Append("</td>");
                                    sb.Append("<td>");
                                    sb.Append(HttpUtility.HtmlEncode(dr1[i][0].ToString()));
                                    sb.Append("</td>");
                                    // Here the click handler is on the cell itself and calls
                                    // RemovebaiduIP1, whereas the first list uses a span calling
                                    // RemovebaiduIP.
                                    sb.Append("<td style='cursor: pointer;' onclick=\"RemovebaiduIP1('" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(dr1[i][0].ToString())) + "')\" >移除</td>");
                                    sb.Append("</tr>");
                                }
                            }
                        }

                    }
                    // m4 = 1 means a refresh is already requested. The current list is returned
                    // with code 1 and nothing is written.
                    if (ds.Tables[0].Rows[0]["m4"].ToString() == "1")
                    {
                        return "正在同步更新，稍后...$1$" + sb.ToString() + "";
                    }
                    else if (ds.Tables[0].Rows[0]["m4"].ToString() == "0")
                    {
                        #region
                        // m4 = 0: the result counts as fresh for 5 minutes after m6. For example,
                        // with m6 at 10:00, a call at 10:04 returns the list and a call at 10:06
                        // requests a new refresh.
                        if (DateTime.Parse(ds.Tables[0].Rows[0]["m6"].ToString()).AddMinutes(5) > DateTime.Now)
                        {
                            if (ds1.Tables[0].Rows.Count > 0)
                            {
                                return "同步完成$0$" + sb.ToString() + "";
                            }
                            else
                            {
                                return "下载同步完成,暂无数据$0$";
                            }
                        }
                        else
                        {
                            // Setting m4 back to 1 is the refresh request. If no row is changed,
                            // the reply carries code 2.
                            string sql1 = "update t_p1  set m4=1 where id=" + ds.Tables[0].Rows[0]["id"];
                            if (GetDataMySQL.ExecNoQ(sql1) > 0)
                            {
                                return "请稍后，正在更新...$1$" + sb.ToString() + "";
                            }
                            else
                            {
                                return "数据读取异常..$2$" + sb.ToString() + "";
                            }

                        }
                        #endregion
                    }
                    else if (ds.Tables[0].Rows[0]["m4"].ToString() == "2")
                    {
                        #region
                        // m4 = 2: the error text in m3 is shown for 3 minutes after m6. After that
                        // a refresh is requested in the same way as for state 0.
                        if (DateTime.Parse(ds.Tables[0].Rows[0]["m6"].ToString()).AddMinutes(3) > DateTime.Now)
                        {
                            return ds.Tables[0].Rows[0]["m3"].ToString() + "$2$" + sb.ToString() + "";
                        }
                        else
                        {
                            string sql1 = "update t_p1  set m4=1 where id=" + ds.Tables[0].Rows[0]["id"];
                            if (GetDataMySQL.ExecNoQ(sql1) > 0)
                            {
                                return "请稍后，正在更新...$1" + "$" + sb.ToString() + "";
                            }
                            else
                            {
                                return "数据读取异常..$2" + "$" + sb.ToString() + "";
                            }

                        }
                        #endregion
                    }
                }
                else
                {
                    // First call for an account: a state row is created already at 1 with m6 =
                    // now, so the next call sees a pending refresh.
                    string sql1 = "insert into t_p1 (m1,m2,m4,m6)values('ipblacklist','" + accountid + "','1','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
                    if (GetDataMySQL.ExecNoQ(sql1) > 0)
                    {
                        return "请稍后，正在更新...$1$";
                    }
                    else
                    {
                        return "数据读取异常..$2$";
                    }
                }

            }
            catch (Exception err)
            {
                LogInfo.WLlog(err.Message);
            }
            // Reached after an exception or when m4 holds a value other than 0, 1 or 2. Both the
            // message and the code parts are empty.
            return "异常$$";
        }

        /// <summary>
        /// 获取外网ip统计
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static string GetBaiDuOutCount(string accountid)
        {
            try
            {
                CheckNumber(accountid);
                // Uses the same "*.*" test as getBaiDuOutIP to split the counts.
                DataSet ds = GetDataMySQL.GetDataSet("select ip from t_click_ip_blacklist where accountid=" + accountid);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow[] dr = ds.Tables[0].Select("ip not like '%[*].[*]'");
                    // Returns "single$wildcard". For example, with 5 rows of which 3 do not end in
                    // "*.*", dr.Length is 3 and the reply is "3$2".
                    return dr.Length.ToString() + "$" + (ds.Tables[0].Rows.Count - dr.Length).ToString() + "";
                }

            }
            catch (Exception err)
            {
                LogInfo.WLlog(err.ToString());
            }
            // Also the reply for an account with no IPs or a failed lookup, so callers cannot tell
            // these cases apart.
            return "0$0";
        }

        /// <summary>
        /// 获取检测url
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static string getcheckUrl(string accountid)
        {
            try
            {
                CheckNumber(accountid);
                // Same state machine as getBaiDuOutIP, but under m1='ideallist'. Both state 0 and
                // state 2 use a one-day freshness window instead of 5 and 3 minutes.
                string sql = "select * from t_p1 where m1='ideallist' and m2=" + accountid + "";
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Reads the distinct landing URLs of the account's t_idea rows; each becomes
                    // one editable row.
                    DataSet ds1 = GetDataMySQL.GetDataSet("select distinct url  from t_idea where accountid ="+accountid+"");
                    StringBuilder sb = new StringBuilder("");
                    if (ds1.Tables[0].Rows.Count > 0)
                    {

                        for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                        {
                            sb.Append("<tr>");
                            sb.Append("<td>");
                            // Index i ties input CodeText{i} to result span chkResult{i}, and both
                            // names are passed to CheckCodeUrl. Keep the two ids in step if the
                            // markup changes.
                            sb.Append("<input name='CodeText" + i + "' type='text' class='pre-input20  mltrt5 input-txt-smal2' value='" + HttpUtility.HtmlEncode(ds1.Tables[0].Rows[i][0].ToString()) + "' /></span><span style='cursor: hand' class='btn-operat-small'><span onclick='CheckCodeUrl(\"CodeText" + i + "\",\"chkResult" + i + "\")'>检 测</span></span></span>");
                            sb.Append("</td>");
                            sb.Append("<td>");
                            sb.Append("<span id='chkResult" + i + "' style='color: #FF0000'>&nbsp;&nbsp;</span>");
                            sb.Append("</td>");
                            sb.Append("</tr>");
                        }

                    }
                    if (ds.Tables[0].Rows[0]["m4"].ToString() == "1")
                    {
                        return "正在同步更新，稍后...$1$" + sb.ToString() + "";
                    }
                    else if (ds.Tables[0].Rows[0]["m4"].ToString() == "0")
                    {
                        #region
                        // For example, with m6 at yesterday 09:00, a call at today 08:00 is within
                        // a day and returns the list, while a call at 10:00 requests a refresh.
                        if (DateTime.Parse(ds.Tables[0].Rows[0]["m6"].ToString()).AddDays(1) > DateTime.Now)
                        {
                            if (ds1.Tables[0].Rows.Count > 0)
                            {
                                return "同步完成$0$" + sb.ToString() + "";
                            }
                            else
                            {
                                return "下载同步完成,暂无数据$0$";
                            }
                        }
                        else
                        {
                            string sql1 = "update t_p1  set m4=1 where id=" + ds.Tables[0].Rows[0]["id"];
                            if (GetDataMySQL.ExecNoQ(sql1) > 0)
                            {
                                return "请稍后，正在更新...$1$" + sb.ToString() + "";
                            }
                            else
                            {
                                return "数据读取异常..$2$" + sb.ToString() + "";
                            }

                        }
                        #endregion
                    }
                    else if (ds.Tables[0].Rows[0]["m4"].ToString() == "2")
                    {
                        #region
                        if (DateTime.Parse(ds.Tables[0].Rows[0]["m6"].ToString()).AddDays(1) > DateTime.Now)
                        {
                            return ds.Tables[0].Rows[0]["m3"].ToString() + "$2$" + sb.ToString() + "";
                        }
                        else
                        {
                            string sql1 = "update t_p1  set m4=1 where id=" + ds.Tables[0].Rows[0]["id"];
                            if (GetDataMySQL.ExecNoQ(sql1) > 0)
                            {
                                return "请稍后，正在更新...$1" + "$" + sb.ToString() + "";
                            }
                            else
                            {
                                return "数据读取异常..$2" + "$" + sb.ToString() + "";
                            }

                        }
                        #endregion
                    }
                }
                else
                {

                    // Unlike the IP-list insert, the new row's m6 is set one day back, so a
                    // one-day test against that time has already expired.
                    string  sql1 = "insert into t_p1 (m1,m2,m4,m6)values('ideallist','" + accountid + "','1','" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "')";
                    if (GetDataMySQL.ExecNoQ(sql1) > 0)
                    {
                        return "请稍后，正在更新...$1$";
                    }
                    else
                    {
                        return "数据读取异常..$2$";
                    }
                }

            }
            catch (Exception err)
            {
                LogInfo.WLlog(err.Message);
            }
            // Reached after an exception or for an m4 value other than 0, 1 or 2.
            return "异常$$";
        }

        /// <summary>
        /// 国际站后台用的方法
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string getcheckUrlGJ(string accountid,string code)
        {
            try
            {
                CheckNumber(accountid);
                string sql = "select * from t_p1 where m1='ideallist' and m2=" + accountid + "";
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
               
                    // Only reads the state: it never inserts a row or requests a refresh, which
                    // SetCheckUrlGJ does. A missing row ends at the final "异常$-1$0$0$0".
                    if (ds.Tables[0].Rows[0]["m4"].ToString() == "1")
                    {
                        return "正在同步更新，稍后...$1";
                    }
                    else if (ds.Tables[0].Rows[0]["m4"].ToString() == "0")
                    {
                        // URLs are read only in state 0, and no HTML is built; the reply carries
                        // counts only.
                        DataSet ds1 = GetDataMySQL.GetDataSet("select distinct url  from t_idea where accountid =" + accountid + "");
                        StringBuilder sb = new StringBuilder("");
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            int c = 0;
                            for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                            {
                                if (ds1.Tables[0].Rows[i][0].ToString().Contains("&" + code) || ds1.Tables[0].Rows[i][0].ToString().Contains("?" + code))
                                {
                                    c++;
                                }
                            }
                            // The reply is "同步完成$0$total$matched$unmatched". With 4 URLs and 1
                            // match, that is "同步完成$0$4$1$3".
                            sb.Append(ds1.Tables[0].Rows.Count+"$"+c+"$"+ (ds1.Tables[0].Rows.Count - c).ToString() + "");
                            return "同步完成$0$" + sb.ToString() + "";
                        }
                        else
                        {
                            // Padded with zeros to the same five-field shape as the success reply.
                            return "下载同步完成,暂无数据$0$0$0$0";
                        }
                       
                    }
                    else if (ds.Tables[0].Rows[0]["m4"].ToString() == "2")
                    {
                        // The error text is followed directly by 同步有误 and code 2, with no count
                        // fields.
                        return ds.Tables[0].Rows[0]["m3"].ToString() + "同步有误$2";
                    }
                }
                

            }
            catch (Exception err)
            {
                LogInfo.WLlog(err.Message);
            }
            // An exception, a missing state row or an unknown m4 all end here, with code -1 and
            // zero counts.
            return "异常$-1$0$0$0";
        }


        /// <summary>
        /// 设置检测状态(国际站后台使用)
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static string SetCheckUrlGJ(string accountid)
        {
            try
            {
                CheckNumber(accountid);
                string sql = "select * from t_p1 where m1='ideallist' and m2=" + accountid + "";
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                 
                    // Requests a refresh for an existing row, whatever its current state.
                    string sql1 = "update t_p1  set m4=1 where id=" + ds.Tables[0].Rows[0]["id"];
                    return GetDataMySQL.ExecNoQ(sql1) > 0 ? "0" : "-1";
                  
                }
                else
                {
                    // Same row shape as getcheckUrl's first-call insert, including m6 set one day
                    // back.
                    string sql1 = "insert into t_p1 (m1,m2,m4,m6)values('ideallist','" + accountid + "','1','" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "')";
                    return GetDataMySQL.ExecNoQ(sql1) > 0 ? "0":"-1";
                }

            }
            catch (Exception err)
            {
                LogInfo.WLlog(err.Message);
                // Reply codes: 0 when a row was changed, -1 when none was, and -2 on any
                // exception, including a non-numeric accountid.
                return "-2";
            }
        }

        /// <summary>
        /// 获取检测链接地址
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static string getcheckUrlStatus(string accountid)
        {
            // Declared outside the try so that the catch can append an error row to whatever was
            // already built.
            StringBuilder sb = new StringBuilder("");
            try
            {
                CheckNumber(accountid);
                string sql = "select * from t_click_checkurl where accountid="+accountid+"";
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    sb.Append("<tr>");
                    sb.Append("<td height=30 style='font-weight:bold;border-bottom:1px #d6d6d6 solid;' align='center'>已检测到的着陆页面</td>");
                    sb.Append("<td style='font-weight:bold;border-bottom:1px #d6d6d6 solid;' align='center'>检测状态</td>");
                    sb.Append("</tr>");
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        sb.Append("<tr>");
                        // The full URL stays in the title attribute, while the cell shows the text
                        // shortened by SubStrBeautiful.cutStr with 80 and "...".
                        sb.Append("<td title='"+HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["url"].ToString())+"'>").Append(HttpUtility.HtmlEncode(SubStrBeautiful.cutStr(ds.Tables[0].Rows[i]["url"].ToString(), 80, "..."))).Append("</td>");
                        // The numeric status is cast to CheckUrlStatus and appended, so the enum
                        // name is shown; for example, 1 shows as 成功. A number outside the enum
                        // prints as the number itself, and a non-integer status throws into the
                        // catch.
                        sb.Append("<td>").Append((CheckUrlStatus)int.Parse(ds.Tables[0].Rows[i]["status"].ToString())).Append("</td>");
                        sb.Append("</tr>");
                    }
                    return sb.ToString();
                }
                else
                {
                    sb.Append("<tr>");
                    sb.Append("<td height=30 style='font-weight:bold;border-bottom:1px #d6d6d6 solid;' align='center'>已检测到的着陆页面</td>");
                    sb.Append("<td style='font-weight:bold;border-bottom:1px #d6d6d6 solid;' align='center'>检测状态</td>");
                    sb.Append("</tr>");
                    // With no rows, the header is still written, followed by a single row spanning
                    // both columns.
                    sb.Append("<tr><td colspan=2 align='center' height='30'>未检测到URL<br></td></tr>");
                    return sb.ToString();
                }
            }catch(Exception err)
            {
                // Rows appended before the failure stay in front of this error row.
                sb.Append("<tr><td colspan=2>获取检测URL异常</td></tr>");
                LogInfo.WLlog(err.Message);
            }
            return sb.ToString();
        }


        /// <summary>
        /// 获取检测Url
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet getcheckUrldata(string accountid)
        {
            // Returned on failure. It has no tables, so callers must check Tables.Count before
            // reading Tables[0].
            DataSet dsss = new DataSet();
            try
            {
                CheckNumber(accountid);
                DataSet ds1 = GetDataMySQL.GetDataSet("select distinct url from t_idea where accountid =" + accountid + "");
                StringBuilder sb = new StringBuilder("");
                string str = "";
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        // Each distinct URL is escaped for a MySQL string literal, with
                        // backslashes and quotes doubled, and stored with status 0.
                        str += "insert into t_click_checkurl(accountid,url,status)values(" + accountid + ",'" + ds1.Tables[0].Rows[i][0].ToString().Replace("\\", "\\\\").Replace("'", "''") + "',0);";
                    }
                }
                // The delete and all inserts go in one command text, so the account's list is
                // replaced by the current t_idea URLs. With no URLs, the list is simply emptied.
                GetDataMySQL.ExecNoQ("delete from t_click_checkurl where accountid=" + accountid + ";" + str);
                // Right after a successful rebuild every row has status 0, so this returns all of
                // them with their new ids.
                string sql = "select * from t_click_checkurl where status!=1  and accountid=" + accountid;
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                return ds;
            }
            catch (Exception err)
            {
                LogInfo.WLlog(err.Message);
            }
            return dsss;
        }


        /// <summary>
        /// 修改检测状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static int UpdateCheckUrlStatus(string id, string status)
        {
            // Returns 0, the same as "no row changed", when either argument is not an integer.
            // Otherwise it returns the affected-row count from ExecNoQ.
            if (!IsNumber(id) || !IsNumber(status))
            {
                return 0;
            }
            // status is not limited to CheckUrlStatus values; any integer that passes the check is
            // stored.
            string sql = "update t_click_checkurl set status=" + status + "  where id=" + id + "";
            return GetDataMySQL.ExecNoQ(sql);
        }

        /// <summary>
        /// 获取关建词价格
        /// </summary>
        /// <param name="keystr"></param>
        /// <returns></returns>
        public static double GetKeyWordPrice(string keystr)
        {

            // keystr must not be null, because Replace is called on it first. The escaping lets it
            // sit inside a quoted MySQL literal.
            keystr = keystr.Replace("\\", "\\\\").Replace("'", "''");
            // Grouping by aname yields one row for a keyword that exists and no row otherwise.
            string sql = "select  max(price) as price  from  t_keyword where aname='" + keystr + "' group by aname";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            if(ds!=null)
            {
                if(ds.Tables!=null)
                {
                    if(ds.Tables.Count>0)
                    {
                        if(ds.Tables[0].Rows!=null)
                        {
                            if(ds.Tables[0].Rows.Count>0)
                            {
                                // Returns the highest price among rows with exactly this keyword.
                                return double.Parse(ds.Tables[0].Rows[0][0].ToString());
                            }
                        }
                    }
                }
            }
            // Fallback when no table or no row comes back.
            return 0.99;
        }
        /// <summary>
        /// 日报、时报数据
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="strToken"></param>
        /// <param name="strPost"></param>
        /// <returns></returns>
        public static string GetDetailsStatistical(string userID, string strToken, string strPost)
        {
            try
            {

                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                s.Timeout = 1000000000;
                // Forwards to DetailsStatistical. Failures here and in DetailsReport,
                // SetAdvancedState and GetAdvancedCode return state -1 rather than -100.
                return s.DetailsStatistical(userID, strToken, strPost);


            }
            catch (Exception ex)
            {

                LogInfo.WLlog(ex.Message);
                return "{\"state\":\"-1\"}";
            }

        }
        /// <summary>
        /// Forwards to DetailsReport, with the same raised timeout and the same -1 failure reply as
        /// GetDetailsStatistical.
        /// </summary>
        public static string DetailsReport(string userID, string strToken, string strPost)
        {
            try
            {

                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                s.Timeout = 1000000000;
                return s.DetailsReport(userID, strToken, strPost);


            }
            catch (Exception ex)
            {

                LogInfo.WLlog(ex.Message);
                return "{\"state\":\"-1\"}";
            }


        }

        /// <summary>
        /// 设置博览会状态
        /// </summary>
        public static string SetAdvancedState(string userid, string strtoken,string strpost)
        {
            try
            {
                DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                s.Timeout = 1000000000;
                // strpost is forwarded unchanged to SetAdvancedState.
                return s.SetAdvancedState(userid, strtoken,strpost);
            }
            catch (Exception ex)
            {
                // Logs the full exception text, including the stack trace, whereas most wrappers
                // above log only the message.
                LogInfo.WLlog(ex.ToString());
                return "{\"state\":\"-1\"}";
            }
        }

        /// <summary>
        /// 获取博览会编码
        /// </summary>
        public static string GetAdvancedCode(string struserid)
        {
            try
            {
                // The id is passed through DESencrypt.Encrypt_DES first, so the service receives
                // the result of that call rather than the raw id.
                struserid=  DESencrypt.Encrypt_DES(struserid);
             DB.pmcWebService.UserWebService s = new DB.pmcWebService.UserWebService();
                s.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
                s.Timeout = 1000000000;
               return s.GetAdvancedCode(struserid);

            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return "{\"state\":\"-1\"}";
            }
        }
        /// <summary>
        /// 获取code统计
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetUrlCodeCount(string accountid,string code)
        {
            try
            {
                // Same counting as getcheckUrlGJ's state-0 branch, but with no t_p1 state check,
                // so t_idea is always read directly.
                CheckNumber(accountid);
                DataSet ds1 = GetDataMySQL.GetDataSet("select distinct url from t_idea where accountid =" + accountid + "");
                StringBuilder sb = new StringBuilder("");
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    int c = 0;
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        if (ds1.Tables[0].Rows[i][0].ToString().Contains("&" + code) || ds1.Tables[0].Rows[i][0].ToString().Contains("?" + code))
                        {
                            c++;
                        }
                    }
                    sb.Append(ds1.Tables[0].Rows.Count + "$" + c + "$" + (ds1.Tables[0].Rows.Count - c).ToString() + "");
                    return "同步完成$0$" + sb.ToString() + "";
                }
                else
                {
                    return "下载同步完成,暂无数据$0$0$0$0";
                }
            }
             catch(Exception err)
            {
                LogInfo.WLlog(err.ToString());
                // Errors, including a non-numeric accountid, give the same reply as an account
                // with no URLs.
                return "下载同步完成,暂无数据$0$0$0$0";
            }
        }

    }
    /// <summary>
    /// 账户操作结果
    /// </summary>
    public enum PauseEnum
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        yes,
        /// <summary>
        /// 操作失败
        /// </summary>
        not
    }
    /// <summary>
    /// 账户开启
    /// </summary>
    public enum StartEnum
    {
        /// <summary>
        /// 关闭
        /// </summary>
        not,
        /// <summary>
        /// 开启
        /// </summary>
        yes
    }
    /// <summary>
    /// 搜索引擎
    /// </summary>
    enum SearchEngine
    {
        /// <summary>
        /// 百度
        /// </summary>
        BaiDu = 132, 
        /// <summary>
        /// 搜狗
        /// </summary>
        SoGou= 1901,
        /// <summary>
        /// 搜搜
        /// </summary>
        SoSo= 1681
    }
}
