/*
 * Static helpers shared by the web pages: they read the logged-in user from ServerStart.UserCatch,
 * build HTML option lists for the role-goal and position drop-downs, pick a landing page from a
 * privilege list, and read counts and flags through the DB.BU layer. Several results are cached
 * per user in the ASP.NET session, or process-wide in Application state, so later calls skip the
 * database or registry read. The GetGoalNameBy* methods instead query on every call and overwrite
 * the session copy. Members that use HttpContext.Current need a live request.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using DB.Lib;
using DB.BU;
using DB.Common;
using System.Data;


namespace Web3._0.Code
{
    public class share
    {
        //获取用户id
        public static int GetUserID()
        {
            // Returns -1 when no user is cached, so callers can treat a negative id as a timed-out
            // session; otherwise the cached Userid goes through Convert.ToInt32.
            if (CheckSession())
            {
                return Convert.ToInt32(ServerStart.UserCatch.Instance.GetUser().Userid);
            }
            else
                return -1;
        }

        //获取用户名
        public static string GetUserName()
        {
            // With no cached user the fixed timeout text is returned instead of null; otherwise
            // GetUser is called a second time to read the name.
            if (ServerStart.UserCatch.Instance.GetUser() == null)
            {
                return "超时退出";
            }
            return ServerStart.UserCatch.Instance.GetUser().Username;
        }
        /// <summary>
        /// 检查session是否失效
        /// </summary>
        /// <returns></returns>
        public static bool CheckSession()
        {
            // A session counts as valid here only when UserCatch currently holds a user object;
            // GetUserID relies on this check.
            if (ServerStart.UserCatch.Instance.GetUser() == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Reads the "Ver" entry through RegistData once per session and caches it under
        /// "exeversion"; later calls return the session copy without calling RegistData, and an
        /// empty cached value comes back as an empty string.
        /// </summary>
        public static string GetEXEversion()
        {
            string ret = "";
            if (HttpContext.Current.Session["exeversion"] == null)
            {
                RegistData regist = new RegistData();
                ret = regist.GetRegistData("Ver");
                HttpContext.Current.Session["exeversion"] = ret;
            }
            ret = HttpContext.Current.Session["exeversion"].ToString();
            if (String.IsNullOrEmpty(ret))
            {
                return "";
            }
            return ret;
        }
        /// <summary>
        /// 根据id取得名称
        /// </summary>
        /// <param name="rolegoalId"></param>
        /// <returns></returns>
        public static string GetGoalNameByid(long rolegoalId)
        {
            // The CPC_TYPE id gets a fixed label before any query is made.
            if (rolegoalId == SEMRuleType.CPC_TYPE)
                return "降低平均CPC";
            DataSet ds = new DataSet();
            // Case 1 of GetRolegoalName is queried on every call, and the result replaces
            // Session["rolegoalname"], so that entry holds the DataSet from whichever
            // GetGoalNameBy* variant ran last.
            ds = DB.BU.DBkeyword.GetRolegoalName(1);
            HttpContext.Current.Session["rolegoalname"] = ds;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Ids are compared as strings, so a row id of 7 matches rolegoalId 7; an id with
                // no matching row yields an empty string rather than an error.
                if (row["id"].ToString() == rolegoalId.ToString())
                    return row["aname"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 根据id取得名称
        /// </summary>
        /// <param name="rolegoalId"></param>
        /// <returns></returns>
        public static string GetGoalNameByidOut(long rolegoalId)
        {
            if (rolegoalId == SEMRuleType.CPC_TYPE)
                return "降低平均CPC";
            DataSet ds = new DataSet();
            // Same lookup as GetGoalNameByid, but against case 4 of GetRolegoalName.
            ds = DB.BU.DBkeyword.GetRolegoalName(4);
            HttpContext.Current.Session["rolegoalname"] = ds;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["id"].ToString() == rolegoalId.ToString())
                    return row["aname"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 根据id取得名称
        /// </summary>
        /// <param name="rolegoalId"></param>
        /// <returns></returns>
        public static string GetGoalNameByidGetList(long rolegoalId)
        {
            if (rolegoalId == SEMRuleType.CPC_TYPE)
                return "降低平均CPC";
            DataSet ds = new DataSet();
            // Same lookup again, against case 0 of GetRolegoalName.
            ds = DB.BU.DBkeyword.GetRolegoalName(0);
            HttpContext.Current.Session["rolegoalname"] = ds;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["id"].ToString() == rolegoalId.ToString())
                    return row["aname"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 根据条件获取名称
        /// iCase :0 报表预估状态用的     4：报表优化状态用的     1：方案优化执行状态用的      
        /// </summary>
        /// <returns></returns>
        public static string GetRolegoalList(int iCase, int ifilter)
        {
            // Passing -1 as seaType means the engine-2012 filter in the three-argument overload
            // does not apply.
            return GetRolegoalList(iCase, ifilter, -1);
        }
        /// <summary>
        /// 获取出价方式
        /// </summary>
        /// <param name="iCase"></param>
        /// <param name="ifilter"></param>
        /// <param name="seaType"></param>
        /// <returns></returns>
        public static string GetRolegoalList(int iCase, int ifilter, int seaType)
        {
            DataSet ds = new DataSet();
            ds = DB.BU.DBkeyword.GetRolegoalName(iCase);
            StringBuilder sb = new StringBuilder();
            // ifilter 1 prepends an "all" option with value -1; any other value gives only the
            // table rows.
            if (ifilter == 1)
                sb.Append("<option value='-1'>全部</option>");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // The CPC_TYPE row is left out of the list entirely.
                if (row["id"].ToString() == SEMRuleType.CPC_TYPE.ToString())
                    continue;
                // For search engine 2012, rows whose trimmed name contains the given text are
                // dropped as well.
                if (seaType == 2012)
                {
                    if (Convert.ToString(row["aname"]).Trim().Contains("首页最低展现价格"))
                        continue;
                }
                // Each remaining row becomes one option whose value is the row id and whose text
                // is the name, appended as they come from the DataSet.
                sb.Append("<option value='").Append(row["id"]).Append("'>").Append(row["aname"]).Append("</option>");
            }

            return sb.ToString();
        }

        /// <summary>
        /// 出价方式  0左侧   3右侧   100跟随  101压制  -1全部
        /// </summary>
        public static string GetDesPosType(int ifilter)
        {
            // ifilter 1 gives -1 plus values 0, 3, 100 and 101; ifilter 2 gives -1 with 0 and 3;
            // any other value gives just 0 and 3.
            string ret = "";
            if (ifilter == 1)
                ret = "<option value='-1'>全部</option><option value='0'>左侧</option><option value='3'>右侧</option><option value='100'>跟随</option><option value='101'>压制</option>";
            else  if (ifilter == 2)
                ret = "<option value='-1'>全部</option><option value='0'>左侧</option><option value='3'>右侧</option>";
            else
                ret = "<option value='0'>左侧</option><option value='3'>右侧</option>";
            // The markup is rebuilt and stored in Session["DesPosType"] on every call, replacing
            // the list from any earlier ifilter.
            HttpContext.Current.Session["DesPosType"] = ret;
            return ret;
        }

        public static string GetDesFollowType()
        {
            // Unlike GetDesPosType, this returns the session copy once it is set, so the two fixed
            // options are built at most once per session.
            if (HttpContext.Current.Session["DesFollowType"] != null)
                return HttpContext.Current.Session["DesFollowType"].ToString();
            string ret = "<option value='4'>跟随</option><option value='5'>压制</option>";
            HttpContext.Current.Session["DesFollowType"] = ret;
            return ret;
        }

        //获取调整成功的次数
        public static void GetTodayPriceHistory(string username,int searchEngineID,out int succCnt,out int failCnt)
        {
            string key;
            DateTime tmp = DateTime.Now;
            tmp = tmp.AddDays(-1);
            // The key is day-of-month, engine id and user name joined as text; for example the
            // 5th, engine 1901 and user abc give "51901abc".
            key = tmp.Day.ToString() + searchEngineID + username;
            // Yesterday's entry for this user and engine is set to null before today's is read;
            // only the previous day is cleared.
            if (HttpContext.Current.Application[key] != null)
            {
                HttpContext.Current.Application[key] = null;
            }
            tmp = DateTime.Now;
            key = tmp.Day.ToString() + searchEngineID + username;

            // On a cache hit only the success count is returned and failCnt is reported as 0. On a
            // miss the database supplies both counts, but only succCnt is cached, so the real
            // failure count comes back only from the call that fills the cache.
            if (HttpContext.Current.Application[key] != null)
            {
                succCnt = Convert.ToInt32(HttpContext.Current.Application[key]);
                failCnt = 0;
            }
            else
            {
                DB.BU.DBkeyword.GetTodayPriceHistory(username, searchEngineID, out succCnt, out failCnt);
                HttpContext.Current.Application[key] = succCnt;
            }
        }

        /// <summary>
        /// 获取默认地址
        /// </summary>
        /// <param name="searchEngineID"></param>
        /// <param name="privOn"></param>
        /// <returns></returns>
        public static string GetDefaultUrl( int searchEngineID, string privOn)
        {
            string userDefltURL;
            // Account/Default.aspx is the result for an empty privilege list or when no rule
            // matches.
            userDefltURL = "Account/Default.aspx";
            if (privOn != "")
            {
                // Wrapping the list in commas lets Contains match whole entries: "1,14" becomes
                // ",1,14,", which matches ",1," and ",14," but not ",4,".
                privOn = "," + privOn + ",";
                // For engine 132, the first privilege found in the order 1, 4, 5, 3, 6 decides the
                // page, whatever order privOn lists them in.
                if (searchEngineID == 132)
                {
                    if (privOn.Contains(",1,"))
                        userDefltURL = "Control/impprompt.aspx";
                    else if (privOn.Contains(",4,"))
                        userDefltURL = "track/Visitor_Summary.aspx";
                    else if (privOn.Contains(",5,"))
                        userDefltURL = "report/bolin.aspx";
                    else if (privOn.Contains(",3,"))
                        userDefltURL = "ComptAnalysis/Differencekeyword.aspx";
                    else if (privOn.Contains(",6,"))
                        userDefltURL = "preventmaliciousclicks/pmcSystem.aspx";
                }
                else
                {
                    // For other engines, a privilege counts only together with its engine id;
                    // privilege 1 on an engine not listed here leaves the default.
                    if (privOn.Contains(",1,") && searchEngineID == 1901)
                        userDefltURL = "Control/impprompt.aspx";
                    else if (privOn.Contains(",1,") && searchEngineID == 2012)
                        userDefltURL = "Control/imppromptTaoBao.aspx";
                    else if (privOn.Contains(",13,") && searchEngineID == 2013)
                        userDefltURL = "Control/imppromptwangxb.aspx";
                    else if (privOn.Contains(",1,") && searchEngineID == 2014)
                        userDefltURL = "Control/impprompt360.aspx";
                }
            }
            return userDefltURL;
        }

        #region  手机第一步验证 0相当于1.0 1:验证原手机号 2：输入新的手机号

        public static string GetCheckMobileStep()
        {
            // The stored value is split on "$$" and only its first segment matters: "1$$..." gives
            // step "2", and anything else, including an empty or null value, gives "1".
            string result = DB.BU.ServerInfo.GetUserMobileCheck();
            if (String.IsNullOrEmpty(result))
            {
                return "1";
            }
            string[] strArr = result.Split(new string[] { "$$"},StringSplitOptions.None);
            if (strArr == null || strArr.Length == 0)
            {
                return "1";
            }

            return strArr[0].Equals("1") ? "2" : "1";
        }

        #endregion
    }
}
