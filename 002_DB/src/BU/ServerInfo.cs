/*
 * Logs a client in through remote web-service proxies and rebuilds local database tables from the
 * encrypted reply, with smaller helpers for password change, phone verification, per-account
 * settings and clearing per-period report tables. Getxy1 parses the decrypted reply as an
 * XmlDocument by child position. GetxyLarge maps its reply onto the nested XmlSerializer classes
 * at the end of the file. Both then run, for each section, a private del* helper followed by an
 * add* helper that issues its statements through GetDataMySQL.EXECtrance, and both finish by
 * inserting a login record. The only state shared between calls is the local database (notably the
 * single checkmobile row of t_p1) and the process-wide ServicePointManager flag each service call
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using DataDB;
using DB.Common;
using LogInfo = DB.Common.LogInfo;
using System.IO;
using System.Configuration;
using System.Xml.Serialization;
using System.Management;

namespace DB.BU
{
    /// <summary>
    /// Holds only static members; every call creates its own service proxy or database statements,
    /// so the class keeps nothing in memory between calls.
    /// </summary>
    public class ServerInfo
    {
        /// <summary>
        /// 连接服务器，获取用户搜索账户信息并缓存到本地
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static bool Getxy1(string s1, string s2,string ver,out string reason,out string userid)
        {

            // Both are out parameters and must be assigned on every return path; reason keeps this
            // generic login-failure text unless a later branch replaces it, so callers see it on
            // the empty-reply, no-account and database-failure returns.
            reason = "执行登录失败！";
            userid = "";
            string s = "";
            try
            {
                // Turns off the Expect: 100-continue handshake for every later HTTP request in the
                // process, so request bodies are sent at once instead of after waiting for a 100
                // response.
                System.Net.ServicePointManager.Expect100Continue = false;
                alrenoService._do Wsdlkeyxy = new alrenoService._do();
                // The plain concatenation of s1 and s2 is encrypted on its own and passed as a
                // second argument beside the encrypted payload.
                string xm = DESencrypt.Encrypt_DES(s1 + s2);
                // Payload before encryption: s1 inside u, s2 inside p and ver inside v, all under
                // a root i, inserted as raw text.
                string content = "<i><u>" + s1 + "</u><p>" + s2 + "</p><v>"+ver+"</v></i>";
                content = DESencrypt.Encrypt_DES(content);
                // An empty or null reply is turned into a plain false just below, with reason left
                // at its default.
                s = Wsdlkeyxy.xsy1(content, xm);
            }
            catch (System.Net.WebException ex)
            {
                // A WebException from the proxy gets the network-failure message; any other
                // exception keeps the generic one. Both are logged.
                reason = "网络连接失败！请检查您的网络状况！";
                LogInfo.WLlog(ex.ToString());
                return false;
            }
            catch (System.Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return false;
            }
            if (string.IsNullOrEmpty(s))
            {
             
                return false;
            }
            try
            {

                // Every & is rewritten to &amp; because LoadXml rejects a bare ampersand; an
                // entity the reply already escaped is doubled too, e.g. &lt; becomes &amp;lt; and
                // is read back as the literal text &lt;.
                s = DESencrypt.Decrypt_DES(s).Replace("&","&amp;");
              

                // A reply containing this service address is treated as a failed decode: it is
                // logged inside its own try so a logging failure cannot change the outcome, and
                // the reason asks the caller to retry.
                if (s.Contains("http://www.service.example/jtest/service/do.asmx"))
                {
                    reason = "数据解析错误，请重试";
                    try
                    {
                        LogInfo.WLlog(s);
                    }
                    catch
                    {
                    }
                    return false;
                }
                XmlDocument xd = new XmlDocument();
                // With the resolver cleared, LoadXml does not fetch external DTDs or entities
                // referenced by the reply.
                xd.XmlResolver = null;
                xd.LoadXml(s);
                // The reply is read by position, not by name: under the root, child 0 holds status
                // (attribute 0) and message (attribute 1), child 1 user name and id, 2 accounts, 3
                // products, 4 user permissions, 5 prices, 6 mobile check, 7 and 8 two type values,
                // 9 the trial flag. Any status other than "1" returns false with the reply's
                // message as reason.
                string rstatue = xd.ChildNodes[0].ChildNodes[0].Attributes[0].Value;
                if (rstatue != "1")
                {
                    reason = xd.ChildNodes[0].ChildNodes[0].Attributes[1].Value;
                    return false;
                }

                XmlNode accountXml = xd.ChildNodes[0].ChildNodes[2];
                int accountCount = accountXml.ChildNodes.Count;
                // With no account nodes the method returns false before any table is touched; this
                // also means delAccountList and addAccountList below never receive an empty list.
                if (accountCount == 0)
                    return false;
                string UserName = xd.ChildNodes[0].ChildNodes[1].Attributes[0].Value;
                userid = xd.ChildNodes[0].ChildNodes[1].Attributes[1].Value;
                List<string> accountList = new List<string>(accountCount);
                List<accountBaseInfo> accounttagInfoList = new List<accountBaseInfo>(accountCount);
                // This list carries only name and engine, the two fields delAccountList matches
                // on; the full records go to addAccountList.
                List<accountBaseInfo> paccounttagInfoList = new List<accountBaseInfo>();
                foreach (XmlNode subNode in accountXml.ChildNodes)
                {
                    string uname = subNode.Attributes["u"].Value.ToString();
                    string searcheng = subNode.Attributes["s"].Value;
                    // The suffix _semlicf is removed, e.g. "shop_semlicf" becomes "shop", so local
                    // rows are keyed by the bare name.
                    string uname1 = uname.Replace("_semlicf", "");
                    accountList.Add(uname1);

                    paccounttagInfoList.Add(new accountBaseInfo { username = uname1, se = searcheng });
                    // A blank d attribute gives a start date of now and a blank et becomes
                    // 2000-01-01 00:00:00. Attributes u, s, m, r, d and et must all exist, since a
                    // missing one is null and .Value throws into the outer catch.
                    accounttagInfoList.Add(new accountBaseInfo
                    { username = uname1, se = searcheng, m = subNode.Attributes["m"].Value, sdate = (subNode.Attributes["d"].Value == "" ? DateTime.Now : Convert.ToDateTime(subNode.Attributes["d"].Value)), url = subNode.Attributes["r"].Value ,edate = Convert.ToDateTime(subNode.Attributes["et"].Value==""?"2000-01-01 00:00:00":subNode.Attributes["et"].Value) });
                }
                // Accounts absent from the reply are removed first with their dependent rows, then
                // only reply accounts not yet stored are inserted. Each helper is a separate
                // EXECtrance call, so a false return here comes after earlier calls have already
                // run.
                bool result = delAccountList(paccounttagInfoList);
                if (!result)
                    return false;
                result = addAccountList(accounttagInfoList);
                if (!result)
                    return false;

                /*****缓存产品信息****/

                XmlNode productXml = xd.ChildNodes[0].ChildNodes[3];
                // Products are replaced as a whole: delProduct clears t_product_function and
                // addProduct inserts one row per node. id, price and type must parse as numbers,
                // and a blank search counts as 0; a parse failure reaches the outer catch after
                // the account tables were already rewritten.
                int productCount = productXml.ChildNodes.Count;
                List<string> productList = new List<string>(productCount);
                List<productBaseinfo> productinfoList = new List<productBaseinfo>(productCount);
                foreach (XmlNode subNode in productXml.ChildNodes)
                {
                    productList.Add(subNode.Attributes["id"].Value.ToString());
                    productinfoList.Add(new productBaseinfo { pid = Convert.ToInt32(subNode.Attributes["id"].Value.ToString()), name = subNode.Attributes["name"].Value.ToString(), des = subNode.Attributes["des"].Value.ToString(),  url = subNode.Attributes["url"].Value.ToString(), price = Convert.ToDouble(subNode.Attributes["price"].Value.ToString()), type = Convert.ToInt32(subNode.Attributes["type"].Value.ToString()),search = Convert.ToInt32(subNode.Attributes["search"].Value.ToString()==""?"0":subNode.Attributes["search"].Value.ToString()), searchList = subNode.Attributes["searchlist"].Value });

                }
                string[] productarray = productList.ToArray();
                result = delProduct(productarray);
                if (!result)
                    return false;
                result = addProduct(productarray, productinfoList);
                if (!result)
                    return false;

                /*****缓存用户权限信息****/

                XmlNode upproductXml = xd.ChildNodes[0].ChildNodes[4];
                int upproductCount = upproductXml.ChildNodes.Count;
                // Groups product ids by user id; nodes (uid 5, tpid 1) and (uid 5, tpid 3) give
                // {"5": ["1", "3"]}. The same dictionary goes to delUserProduct and
                // addUserProduct.
                Dictionary<string, List<string>> upproductIdDict = new Dictionary<string, List<string>>(upproductCount);
                List<userproductBaseinfo> upproductinfoList = new List<userproductBaseinfo>(upproductCount);
                foreach (XmlNode subNode in upproductXml.ChildNodes)
                {
                    string userid1 = subNode.Attributes["uid"].Value.ToString();
                    string pid = subNode.Attributes["tpid"].Value.ToString();
                    if (upproductIdDict.ContainsKey(userid1))
                        upproductIdDict[userid1].Add(pid);
                    else
                    {
                        List<string> templist = new List<string>();
                        templist.Add(pid);
                        upproductIdDict.Add(userid1, templist);
                    }

                    int vType = 0;
                    double vCost = 0;
                    double vMoney = 0;
                    // Each date starts as now and is replaced only when its attribute holds text;
                    // type, cost and money start at 0.
                    DateTime VStartdate = DateTime.Now;
                    DateTime VEnddate = DateTime.Now;
                    DateTime VRdate = DateTime.Now;
                    // Parse errors and missing sdate, edate or rdate attributes (a null attribute
                    // makes .Value throw) are swallowed here, so values parsed before the failure
                    // are kept, the rest stay at their defaults, and the row is still added.
                    try
                    {
                        if (subNode.Attributes["sdate"].Value != null && subNode.Attributes["sdate"].Value != "")
                            VStartdate = Convert.ToDateTime(subNode.Attributes["sdate"].Value);
                        if (subNode.Attributes["edate"].Value != null && subNode.Attributes["edate"].Value != "")
                            VEnddate = Convert.ToDateTime(subNode.Attributes["edate"].Value);
                        if (subNode.Attributes["rdate"].Value != null && subNode.Attributes["rdate"].Value != "")
                            VRdate = Convert.ToDateTime(subNode.Attributes["rdate"].Value);
                        // cost and money are read only when a type attribute exists; blank text
                        // counts as 0 for all three.
                        if (subNode.Attributes["type"] != null)
                        {
                            vType = int.Parse(subNode.Attributes["type"].Value==""?"0": subNode.Attributes["type"].Value);
                            vCost = double.Parse(subNode.Attributes["cost"].Value==""?"0": subNode.Attributes["cost"].Value);
                            vMoney = double.Parse(subNode.Attributes["money"].Value==""?"0": subNode.Attributes["money"].Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                    // tpid, uid and state are converted outside the inner try, so a bad value
                    // there ends the whole login through the outer catch.
                    upproductinfoList.Add(new userproductBaseinfo { pid = Convert.ToInt32(subNode.Attributes["tpid"].Value.ToString()), userid = Convert.ToInt32(subNode.Attributes["uid"].Value.ToString()), startdate = VStartdate, enddate = VEnddate, state = Convert.ToInt32(subNode.Attributes["state"].Value.ToString()), rdate = VRdate, cost = vCost, type = vType, money = vMoney });
                }
                result = delUserProduct(upproductIdDict);
                if (!result)
                    return false;
                result = addUserProduct(upproductIdDict, upproductinfoList);
                if (!result)
                    return false;

                /*****价格列表****/

                XmlNode priceitemsXml = xd.ChildNodes[0].ChildNodes[5];
                // Each price attribute must be present; blank text becomes 0 and other text must
                // parse as int. All nodes are parsed before t_s_prices is cleared and refilled.
                List<priceitemInfo> priceList = new List<priceitemInfo>();
                foreach (XmlNode subNode in priceitemsXml.ChildNodes)
                {
                    priceitemInfo priceitem_temp = new priceitemInfo();

                    priceitem_temp.functionid = subNode.Attributes["functionid"].Value == ""? 0 : int.Parse(subNode.Attributes["functionid"].Value);
                    priceitem_temp.money = subNode.Attributes["money"].Value == ""? 0:int.Parse(subNode.Attributes["money"].Value);
                    priceitem_temp.months = subNode.Attributes["months"].Value == "" ? 0 : int.Parse(subNode.Attributes["months"].Value);
                    priceitem_temp.quota = subNode.Attributes["quota"].Value == "" ? 0 : int.Parse(subNode.Attributes["quota"].Value);
                    priceList.Add(priceitem_temp);
                }

                result = delPrices();//清空t_s_prices
                if (!result)
                    return false;

                result = addPrices(priceList);    //插入新数据
                if (!result)
                    return false;



                /*****验证手机****/

                XmlNode mobileCheckXml = xd.ChildNodes[0].ChildNodes[6];
                // XmlNodeList returns null for an index past its end, so a reply with only six
                // children skips the mobile step instead of throwing.
                if (mobileCheckXml != null)
                {
                    string mobile = mobileCheckXml.Attributes["phone"].Value;
                    string isChecked = mobileCheckXml.Attributes["chkedtype"].Value;
                    // At most one checkmobile row is kept: the count decides between updating that
                    // row and inserting it. Both paths reset m4 to 1, and the row count returned
                    // by the write is not checked.
                    string sql = " select count(*) from t_p1 where m1 = 'checkmobile' ";
                    DataSet ds = GetDataMySQL.GetDataSet(sql);
                    int count = 0;
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        // A count that does not parse as int is treated as 0, which leads to an
                        // insert.
                        if (!int.TryParse(ds.Tables[0].Rows[0][0].ToString(), out count))
                        {
                            count = 0;
                        }
                    }
                    List<ParamInfo> mobileParams = new List<ParamInfo>();
                    mobileParams.Add(new ParamInfo { myname = "@mobile", mytype = DbType.String, value = mobile });
                    mobileParams.Add(new ParamInfo { myname = "@checked", mytype = DbType.String, value = isChecked });
                    if (count > 0)
                    {
                        sql = " update t_p1 set m3 = @mobile,m2=@checked,m4=1 where m1 = 'checkmobile' ";
                    }
                    else
                    {
                        sql = "insert into t_p1(m1,m2,m3,m4) values('checkmobile',@checked,@mobile,1)";
                    }

                    GetDataMySQL.ExecNoQ(sql, mobileParams);
                }
                
                //对搜索引擎类型区分开来 为了区别出是创业版  正式 还是试用
                #region 搜索引擎类
                try
                {
                    // The ini file is deleted and two values from children 7 and 8 are written
                    // through IniOperator on every login; a missing node or attribute is logged
                    // and does not fail the login.
                    LogInfo.DeleteFile("semtype.ini");
                    XmlNode semtypeXml = xd.ChildNodes[0].ChildNodes[7];
                    string semType = semtypeXml.Attributes["type"].Value;
                    XmlNode wdtypeXml = xd.ChildNodes[0].ChildNodes[8];
                    string wdType = wdtypeXml.Attributes["type"].Value;
                    IniOperator.IniWriteValue("semtype", "value", semType);
                    IniOperator.IniWriteValue("wdtype", "value", wdType);
                }
                catch (System.Exception ex)
                {
                    ex.ToString();
                    LogInfo.WLlog(ex.ToString());
                }

                #endregion

                //判断用户是否是否过期 1----过期
                #region 判断用户
                XmlNode istryXml = xd.ChildNodes[0].ChildNodes[9];
                string istryoverdue = istryXml.Attributes["type"].Value;
                string strup = "update t_p1 set m2=@type where m1='istryoverdue'";
                List<ParamInfo> pup = new List<ParamInfo>();
                pup.Add(new ParamInfo { myname = "@type", mytype = DbType.String, value = istryoverdue });
                int upcount = GetDataMySQL.ExecNoQ(strup, pup);
                if (upcount <= 0)
                {
                    //由于网络原因
                    LogInfo.WLlog("试用未注解");
                    return false;
                }
                #endregion

                /*****登陆日志记录****/
                string sqlls = "insert into t_login(state,st,kkeyeusername) values(@state,@st,@kname)";
                // After all sync steps, the result is whether this login record was inserted, with
                // state 1, the current time and the user name taken from child 1.
                List<ParamInfo> plls = new List<ParamInfo>();
                plls.Add(new ParamInfo { myname = "@state", mytype = DbType.Int16, value = 1 });
                plls.Add(new ParamInfo { myname = "@st", mytype = DbType.DateTime, value = DateTime.Now });
                plls.Add(new ParamInfo { myname = "@kname", mytype = DbType.String, value = UserName });
                return GetDataMySQL.ExecNoQ(sqlls, plls) > 0;



            }
            catch (System.Exception ex)
            {
                // Any exception in parsing or in the database steps lands here; reason keeps
                // whatever value it had when the exception was thrown.
                LogInfo.WLlog(ex.ToString());
                return false;
            }
        }
        #region 缓存信息类型1
        //账户类
        struct accountBaseInfo
        {
            /// <summary>
            /// Carries one search account from either login path into the account helpers. Getxy1
            /// fills username, se, m, url, sdate and edate; GetxyLarge fills param1 to param4
            /// instead of edate, which then stays at the default DateTime. se holds the engine id
            /// as text.
            /// </summary>
            public string username { set; get; }
            public string se { set; get; }
            public string m { set; get; }
            public string url { set; get; }
            public DateTime sdate { set; get; }
            /// <summary>
            /// param1 to param4 are written to the database only by addAccountBig.
            /// </summary>
            public string param1 { set; get; }
            public string param2 { set; get; }
            public string param3 { set; get; }
            public string param4 { set; get; }
            public DateTime edate { set; get; }
        }
        //产品类
        struct productBaseinfo
        {
            /// <summary>
            /// One row for t_product_function; the large-client path leaves search at 0 and
            /// searchList null.
            /// </summary>
            public int pid { set; get; }
            public string name { set; get; }
            public string des { set; get; }
            public string url { set; get; }
            public double price { set; get; }
            public int type { set; get; }
            public int search { set; get; }
            public string searchList { set; get; }
        }
        //用户产品类
        struct userproductBaseinfo
        {
            /// <summary>
            /// One user-to-product permission row for t_userpriv; the large-client path leaves
            /// type, cost and money at 0.
            /// </summary>
            public int pid { set; get; }
            public int userid { set; get; }
            public DateTime startdate { set; get; }
            public DateTime enddate { set; get; }
            public int state { set; get; }
            public DateTime rdate { set; get; }
            public int type { set; get; }
            public double cost { set; get; }
            public double money { set; get; }
        }
        //价格列表
        struct priceitemInfo
        {
            /// <summary>
            /// One row of t_s_prices; all four values are ints and are bound as Int16 in addPrices.
            /// </summary>
            public int functionid { set; get; }
            public int money { set; get; }
            public int quota { set; get; }
            public int months { set; get; }
        }
        #endregion

        /// <summary>
        /// 智能客服  状态－1正常   －2试用过    -3错误
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static bool Getxy3(string s1, string s2, string s3, out string reason)
        {
            // Same request pattern as Getxy1, but s3 goes into a pn element and the call is xsy3.
            // Unlike Getxy1, reason is set from the reply's second status attribute before the
            // status is checked, so a success also carries the server's message.
            reason = "执行失败！";
            string s = "";
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                alrenoService._do Wsdlkeyxy = new alrenoService._do();
                string xm = DESencrypt.Encrypt_DES(s1 + s2);
                string content = "<i><u>" + s1 + "</u><p>" + s2 + "</p><pn>" + s3 + "</pn></i>";
                content = DESencrypt.Encrypt_DES(content);
                s = Wsdlkeyxy.xsy3(content, xm);
            }
            catch (System.Net.WebException ex)
            {
                reason = "网络连接失败！请检查您的网络状况！";
                LogInfo.WLlog(ex.ToString());
                return false;
            }
            catch (System.Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return false;
            }
            if (string.IsNullOrEmpty(s))
            {

                return false;
            }
 
            try
            {

                // No &-escaping is done here, so a reply with a bare ampersand fails LoadXml and
                // returns false through the catch.
                s = DESencrypt.Decrypt_DES(s);

                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.LoadXml(s);
                string rstatue = xd.ChildNodes[0].ChildNodes[0].Attributes[0].Value;
                reason = xd.ChildNodes[0].ChildNodes[0].Attributes[1].Value;
                if (rstatue != "1")
                {
                    return false;

                }

                return true;

            }
            catch (System.Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 客服信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetCustomerService(string userid)
        {
            // The service reply is returned unchanged, without decryption. A WebException yields
            // {"state":"-4"} and any other exception {"state":"-5"}, so callers can tell the two
            // failures apart by the state value.
            string s = "{\"state\":\"-3\"}";
 
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                alrenoService._do Wsdlkeyxy = new alrenoService._do();
                s = Wsdlkeyxy.CustomerService(userid);
                return s;
            }
            catch (System.Net.WebException ex)
            {
                s = "{\"state\":\"-4\"}";
                LogInfo.WLlog(s + ex.ToString());
                return s;
 
            }
            catch (System.Exception ex)
            {
                s = "{\"state\":\"-5\"}";
                LogInfo.WLlog(s + ex.ToString());
                return s;
            }
        }

        /// <summary>
        /// 获取自然流量数据
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="dt"></param>
        /// <returns>存储数据统计的实体类</returns>
        public static AcountDataDetail Getxsy5(string s1, string dt)
        {
            // Both arguments are encrypted separately, the reply is decrypted and mapped onto
            // AcountDataDetail by XmlSerializer. If the decrypted text is empty,
            // ToSerialize.Deserialize returns null and that null is returned.
            AcountDataDetail responseObj = new AcountDataDetail();
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                alrenoService._do Wsdlkeyxy = new alrenoService._do();
                s1 = DESencrypt.Encrypt_DES(s1);
                dt = DESencrypt.Encrypt_DES(dt);
                string s = Wsdlkeyxy.xsy5(s1, dt);
                s = DESencrypt.Decrypt_DES(s);
                responseObj = (AcountDataDetail)ToSerialize.Deserialize(typeof(AcountDataDetail), s);
                return responseObj;
            }
            catch (System.Net.WebException ex)
            {
                // On failure the object created before the try is returned with a result code: -1
                // for network errors, -2 for anything else.
                responseObj.result.resultMsg = "网络连接失败！请检查您的网络状况！";
                responseObj.result.resultValue = "-1";
                LogInfo.WLlog(ex.ToString());
                return responseObj;
            }
            catch (System.Exception ex)
            {
                responseObj.result.resultMsg = "获取异常！";
                responseObj.result.resultValue = "-2";
                LogInfo.WLlog(ex.ToString());
                return responseObj;
            }
        }

        #region 本地token

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal or a DataTable.Select filter,
        /// e.g. O'Brien becomes O''Brien; null passes through as null.
        /// </summary>
        static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Clears every row of t_userpriv in one EXECtrance batch, whatever the dictionary holds;
        /// addUserProduct must follow to refill the table.
        /// </summary>
        static bool delUserProduct(Dictionary<string, List<string>> tDict)
        {
            string whereStr = "";
            string cmdText1 = "delete from t_userpriv";
            List<string> cmdTextList = new List<string>();
            cmdTextList.Add(cmdText1);
            return GetDataMySQL.EXECtrance(cmdTextList.ToArray());
        }

        static bool addUserProduct(Dictionary<string, List<string>> tDict, List<userproductBaseinfo> userductinfoList)
        {
            //插入用户权限
            string productInsertSql = "insert into t_userpriv(tpid,userid,startdate,enddate,state,rdate,type,cost,money) values(@tpid,@userid,@startdate,@enddate,@state,@rdate,@type,@cost,@money)";
            // The DbType map and each row dictionary must use the same nine keys, matching the
            // placeholders in the insert text; EXECtrance gets the statement, the type map and one
            // value dictionary per permission row.
            Dictionary<string, System.Data.DbType> poarams = new Dictionary<string, System.Data.DbType>(9);
            poarams.Add("@tpid", DbType.Int16);
            poarams.Add("@userid", DbType.Int16);
            poarams.Add("@startdate", DbType.DateTime);
            poarams.Add("@enddate", DbType.DateTime);
            poarams.Add("@state", DbType.Int16);
            poarams.Add("@rdate", DbType.DateTime);
            poarams.Add("@type", DbType.Int16);
            poarams.Add("@cost", DbType.Double);
            poarams.Add("@money", DbType.Double);
            List<Dictionary<string, object>> paramsArr = new List<Dictionary<string, object>>();
            foreach (userproductBaseinfo subUpInfo in userductinfoList)
            {
                Dictionary<string, object> param = new Dictionary<string, object>(9);
                param.Add("@tpid", subUpInfo.pid);
                param.Add("@userid", subUpInfo.userid);
                param.Add("@startdate", subUpInfo.startdate);
                param.Add("@enddate", subUpInfo.enddate);
                param.Add("@state", subUpInfo.state);
                param.Add("@rdate", subUpInfo.rdate);
                param.Add("@type", subUpInfo.type);
                param.Add("@cost", subUpInfo.cost);
                param.Add("@money", subUpInfo.money);
                paramsArr.Add(param);
            }
            return GetDataMySQL.EXECtrance(productInsertSql, poarams, paramsArr);
        }

        /// <summary>
        /// Empties t_product_function completely, regardless of the ids passed in.
        /// </summary>
        static bool delProduct(string[] pList)
        {
            string whereStr = "";
            string cmdText1 = "delete from t_product_function ";


            List<string> cmdTextList = new List<string>();
            cmdTextList.Add(cmdText1);

            return GetDataMySQL.EXECtrance(cmdTextList.ToArray());
        }

        /// <summary>
        /// Inserts one t_product_function row per productBaseinfo, with des going to the
        /// description column; the rows come only from productinfoList.
        /// </summary>
        static bool addProduct(string[] pList, List<productBaseinfo> productinfoList)
        {
          
            //插入产品
            string productInsertSql = "insert into t_product_function(pid,name,description,price,type,url,search,searchlist) values(@pid,@name,@description,@price,@type,@url,@search,@searchlist)";
            Dictionary<string, System.Data.DbType> params1 = new Dictionary<string, System.Data.DbType>(7);
            params1.Add("@pid", DbType.Int16);
            params1.Add("@name", DbType.String);
            params1.Add("@description", DbType.String);
            params1.Add("@url", DbType.String);
            params1.Add("@price", DbType.Double);
            params1.Add("@type", DbType.Int16);
            params1.Add("@search", DbType.Int16);
            params1.Add("@searchlist", DbType.String);
            List<Dictionary<string, object>> params1List = new List<Dictionary<string, object>>();
            List<string> alpIDList = new List<string>(productinfoList.Count);
            foreach (productBaseinfo subAlinfo in productinfoList)
            {
                Dictionary<string, object> param1 = new Dictionary<string, object>(7);
                param1.Add("@pid", subAlinfo.pid);
                param1.Add("@name", subAlinfo.name);
                param1.Add("@description", subAlinfo.des);
                param1.Add("@url", subAlinfo.url);
                param1.Add("@price", subAlinfo.price);
                param1.Add("@type", subAlinfo.type);
                param1.Add("@search", subAlinfo.search);
                param1.Add("@searchlist", subAlinfo.searchList);
                params1List.Add(param1);

            }

            return GetDataMySQL.EXECtrance(productInsertSql, params1, params1List);
            
        }

        /// <summary>
        /// Finds every local account whose username is null or not in mList, then deletes those
        /// accounts and their rows in seven dependent tables. With mList {"a","b"} the filter is
        /// where username is null or username not in('a','b'); a null or empty mList adds no
        /// filter, so every account is selected.
        /// </summary>
        static bool delAccount(string[] mList)
        {
            string whereStr = "";
            if (mList != null && mList.Length > 0)
            {

                whereStr = " where username is null or username not in('" + string.Join("','", mList.Select(x => EscapeSqlText(x))) + "')";
            }
            //查询所有需要删除的账户
            string selectSql = "select id from t_account" + whereStr;
            DataSet myds = GetDataMySQL.GetDataSet(selectSql);
            int count = myds.Tables[0].Rows.Count;
            // No matching accounts means nothing to delete, which counts as success.
            if (count == 0)
                return true;
            int[] tint = new int[count];
            for (int i = 0; i < count; i++)
            {
                tint[i] = Convert.ToInt32(myds.Tables[0].Rows[i][0]);
            }

            // The ids are read as ints and joined into a literal list, e.g. ids 3 and 7 give
            // in(3,7), which each delete below reuses.
            whereStr = "  in(" + String.Join(",", IntArrayToStringArray.ConvertTo(tint)) + ")";
            //数据库语句集合
            string cmdText1 = "delete from t_tf_usertag where accountid " + whereStr;
            string cmdText2 = "delete from t_tf_role where accountid " + whereStr;
            string cmdText3 = "delete from t_keyword where accountid " + whereStr;
            string cmdText4 = "delete from t_group where accountid " + whereStr;
            string cmdText5 = "delete from t_campaign where accountid " + whereStr;
            string cmdText6 = "delete from t_account where id " + whereStr;
            string cmdText7 = "delete from t_account_cost_daily where accountid " + whereStr;
            string cmdText8 = "delete from t_campaign_cost_daily where accountid " + whereStr;
            List<string> cmdTextList = new List<string>();
            cmdTextList.Add(cmdText1);
            cmdTextList.Add(cmdText2);
            cmdTextList.Add(cmdText3);
            cmdTextList.Add(cmdText4);
            cmdTextList.Add(cmdText5);
            cmdTextList.Add(cmdText6);
            cmdTextList.Add(cmdText7);
            cmdTextList.Add(cmdText8);
            // All eight deletes go to EXECtrance together as one batch.
            return GetDataMySQL.EXECtrance(cmdTextList.ToArray());
        }

        //账户删除
        static bool delAccountList(List<accountBaseInfo> accountinfoList)
        {
            // Keeps accounts whose (username, searchengineid) pair is in the list and deletes all
            // others with their dependent rows. For a/1 and b/2 the text is where (username=='a'
            // and searchengineid==1) or (username=='b' and searchengineid==2)), the final )
            // closing the subquery opened in preAidsSql.
            string whereStr = "";
            if (accountinfoList != null && accountinfoList.Count > 0)
            {
                whereStr = " where ";
                for (int i = 0; i < accountinfoList.Count; i++)
                {
                    whereStr = whereStr + "(username=='" + EscapeSqlText(accountinfoList[i].username) + "' and searchengineid==" + accountinfoList[i].se + ")" + (i == accountinfoList.Count - 1 ? ")" : " or ");
                }
            }
            //查询需要保留的账户
            string preAidsSql = "select id from t_account where id not in (select id from t_account" + whereStr;
            DataSet myds = GetDataMySQL.GetDataSet(preAidsSql);
            int count = myds.Tables[0].Rows.Count;
            if (count == 0)
                return true;
            int[] tint = new int[count];
            for (int i = 0; i < count; i++)
            {
                tint[i] = Convert.ToInt32(myds.Tables[0].Rows[i][0]);
            }

            whereStr = "  in(" + String.Join(",", IntArrayToStringArray.ConvertTo(tint)) + ")";
            string cmdText1 = "delete from t_tf_usertag where accountid " + whereStr;
            string cmdText2 = "delete from t_tf_role where accountid " + whereStr;
            string cmdText3 = "delete from t_keyword where accountid " + whereStr;
            string cmdText4 = "delete from t_group where accountid " + whereStr;
            string cmdText5 = "delete from t_campaign where accountid " + whereStr;
            string cmdText6 = "delete from t_account where id " + whereStr;
            string cmdText7 = "delete from t_account_cost_daily where accountid " + whereStr;
            string cmdText8 = "delete from t_campaign_cost_daily where accountid " + whereStr;
            //中国站不保留其余数据
            string cmdText9 = "delete from t_al_config where accountid " + whereStr;
            string cmdText10 = "delete from t_al_class where offerid in(select realid from t_al_pdinfo where accountid " + whereStr + ");";
            string cmdText11 = "delete from t_al_pdinfo where accountid " + whereStr;
            List<string> cmdTextList = new List<string>();
            cmdTextList.Add(cmdText1);
            cmdTextList.Add(cmdText2);
            cmdTextList.Add(cmdText3);
            cmdTextList.Add(cmdText4);
            cmdTextList.Add(cmdText5);
            cmdTextList.Add(cmdText6);
            cmdTextList.Add(cmdText7);
            cmdTextList.Add(cmdText8);
            cmdTextList.Add(cmdText9);
            cmdTextList.Add(cmdText10);
            cmdTextList.Add(cmdText11);


            return GetDataMySQL.EXECtrance(cmdTextList.ToArray());
        }


        /// <summary>
        /// Looks up which names in mList already exist; when that count equals the list length it
        /// returns true without inserting. Otherwise each record whose stripped name has no match
        /// in the fetched rows is inserted with reqflag 0 and no end time.
        /// </summary>
        static bool addAccount(string[] mList, List<accountBaseInfo> accountinfoList)
        {
            //查询所有已存在账户
            string selectSql = "select username from t_account where username in('" + string.Join("','", mList.Select(x => EscapeSqlText(x))) + "')";
            DataSet myds = GetDataMySQL.GetDataSet(selectSql);
            int existCount = myds.Tables[0].Rows.Count;
            if (existCount == accountinfoList.Count)
                return true;
            //插入账户
            string accountInsertSql = "insert into t_account(username,searchengineid,param5,url,starttime,reqflag) values(@uname,@se,@param5,@url,@starttime,@reqflag)";
            Dictionary<string, System.Data.DbType> params2 = new Dictionary<string, System.Data.DbType>(6);
            params2.Add("@uname", DbType.String);
            params2.Add("@se", DbType.Int16);
            params2.Add("@param5", DbType.String);
            params2.Add("@url", DbType.String);
            params2.Add("@starttime", DbType.DateTime);
            params2.Add("@reqflag", DbType.Int16);
            List<Dictionary<string, object>> params2List = new List<Dictionary<string, object>>();
            List<string> uList = new List<string>(accountinfoList.Count - existCount);
            foreach (accountBaseInfo subUinfo in accountinfoList)
            {
                string du = subUinfo.username.Replace("_semlicf", "");
                // DataTable.Select takes a filter expression, not SQL, but quotes in it are
                // escaped the same way, by doubling.
                if (myds.Tables[0].Select("username='" + EscapeSqlText(du) + "'").Length == 0)
                {
                    Dictionary<string, object> param2 = new Dictionary<string, object>(6);
                    param2.Add("@uname", du);
                    param2.Add("@se", subUinfo.se);
                    param2.Add("@param5", subUinfo.m);
                    param2.Add("@url", subUinfo.url);
                    param2.Add("@starttime", subUinfo.sdate);
                    param2.Add("@reqflag", 0);

                    params2List.Add(param2);
                }

            }
            return GetDataMySQL.EXECtrance(accountInsertSql, params2, params2List);
        }

        //账户添加
        static bool addAccountList(List<accountBaseInfo> accountinfoList)
        {

            // Builds the same pair filter as delAccountList to fetch accounts that already exist;
            // when their count equals the list length every account is taken as present and
            // nothing is inserted.
            string whereStr = "";
            if (accountinfoList != null && accountinfoList.Count > 0)
            {
                whereStr = " where ";
                for (int i = 0; i < accountinfoList.Count; i++)
                {
                    whereStr = whereStr + "(username=='" + EscapeSqlText(accountinfoList[i].username) + "' and searchengineid==" + accountinfoList[i].se + ")" + (i == accountinfoList.Count - 1 ? ")" : " or ");
                }
            }
            //查询所有已存在账户
            string selectSql = "select username,searchengineid from t_account where id in(select id from t_account " + whereStr;
            DataSet myds = GetDataMySQL.GetDataSet(selectSql);
            int existCount = myds.Tables[0].Rows.Count;
            if (existCount == accountinfoList.Count)
                return true;

            //插入账户
            string accountInsertSql = "insert into t_account(username,searchengineid,param5,url,starttime,reqflag,endtime) values(@uname,@se,@param5,@url,@starttime,@reqflag,@endtime)";
            Dictionary<string, System.Data.DbType> params2 = new Dictionary<string, System.Data.DbType>(7);
            params2.Add("@uname", DbType.String);
            params2.Add("@se", DbType.Int16);
            params2.Add("@param5", DbType.String);
            params2.Add("@url", DbType.String);
            params2.Add("@starttime", DbType.DateTime);
            params2.Add("@reqflag", DbType.Int16);
            params2.Add("@endtime", DbType.DateTime);
            List<Dictionary<string, object>> params2List = new List<Dictionary<string, object>>();
            List<string> uList = new List<string>(accountinfoList.Count - existCount);
            foreach (accountBaseInfo subUinfo in accountinfoList)
            {
                // Names from Getxy1 are already stripped, so this Replace leaves them unchanged
                // and the lookup key equals the inserted name. A record is inserted only when no
                // fetched row matches both name and engine id, with reqflag 0 and endtime from
                // edate.
                string du = subUinfo.username.Replace("_semlicf", "");
                //数据库上是否已经存在
                if (myds.Tables[0].Select("username='" + EscapeSqlText(du) + "' and searchengineid='" + EscapeSqlText(subUinfo.se) + "'").Length == 0)
                {
                    Dictionary<string, object> param2 = new Dictionary<string, object>(7);
                    param2.Add("@uname", du);
                    param2.Add("@se", subUinfo.se);
                    param2.Add("@param5", subUinfo.m);
                    param2.Add("@url", subUinfo.url);
                    param2.Add("@starttime", subUinfo.sdate);
                    param2.Add("@reqflag", 0);
                    param2.Add("@endtime", subUinfo.edate);
                    params2List.Add(param2);
                }

            }
            return GetDataMySQL.EXECtrance(accountInsertSql, params2, params2List);
        }


        //账户添加
        static bool addAccountBig(string[] mList, List<accountBaseInfo> accountinfoList)
        {
            //查询所有已存在账户
            string selectSql = "select username,param2 from t_account where username in('" + string.Join("','", mList.Select(x => EscapeSqlText(x))) + "')";
            // Matches existing accounts by username and param2 rather than engine id, and has no
            // early return: every record without such a match is inserted with param1 to param5,
            // url and start time.
            DataSet myds = GetDataMySQL.GetDataSet(selectSql);

            //插入账户
            string accountInsertSql = "insert into t_account(username,searchengineid,param1,param2,param3,param4,param5,url,starttime,reqflag) values(@uname,@se,@param1,@param2,@param3,@param4,@param5,@url,@starttime,@reqflag)";
            Dictionary<string, System.Data.DbType> params2 = new Dictionary<string, System.Data.DbType>(6);
            params2.Add("@uname", DbType.String);
            params2.Add("@se", DbType.Int16);
            params2.Add("@param1", DbType.String);
            params2.Add("@param2", DbType.String);
            params2.Add("@param3", DbType.String);
            params2.Add("@param4", DbType.String);
            params2.Add("@param5", DbType.String);
            params2.Add("@url", DbType.String);
            params2.Add("@starttime", DbType.DateTime);
            params2.Add("@reqflag", DbType.Int16);
            List<Dictionary<string, object>> params2List = new List<Dictionary<string, object>>();
            foreach (accountBaseInfo subUinfo in accountinfoList)
            {
                string du = subUinfo.username.Replace("_semlicf", "");
                if (myds.Tables[0].Select("username='" + EscapeSqlText(du) + "' and param2='" + EscapeSqlText(subUinfo.param2) + "' ").Length == 0)
                {
                    Dictionary<string, object> param2 = new Dictionary<string, object>(6);
                    param2.Add("@uname", du);
                    param2.Add("@se", subUinfo.se);
                    param2.Add("@param1", subUinfo.param1);
                    param2.Add("@param2", subUinfo.param2);
                    param2.Add("@param3", subUinfo.param3);
                    param2.Add("@param4", subUinfo.param4);
                    param2.Add("@param5", subUinfo.m);
                    param2.Add("@url", subUinfo.url);
                    param2.Add("@starttime", subUinfo.sdate);
                    param2.Add("@reqflag", 0);

                    params2List.Add(param2);
                }

            }
            return GetDataMySQL.EXECtrance(accountInsertSql, params2, params2List);
        }

        /// <summary>
        /// 清空价格表
        /// </summary>
        /// <returns></returns>
        static bool delPrices()
        {
            // Empties t_s_prices so addPrices can write the complete new list; Getxy1 calls it
            // only after every price node has parsed.
            string cmdText1 = "delete from t_s_prices";

            List<string> cmdTextList = new List<string>();
            cmdTextList.Add(cmdText1);

            return GetDataMySQL.EXECtrance(cmdTextList.ToArray());
        }

        /// <summary>
        /// 插入新价格数据
        /// </summary>
        /// <returns></returns>
        static bool addPrices(List<priceitemInfo> priceList)
        {
            //插入语句
            string productInsertSql = "insert into t_s_prices(functionid,money,quota,months) values(@functionid,@money,@quota,@months)";
            // All four columns are bound as Int16; each priceitemInfo becomes one parameter set
            // for the single insert statement.
            Dictionary<string, System.Data.DbType> params1 = new Dictionary<string, System.Data.DbType>(4);
            params1.Add("@functionid", DbType.Int16);
            params1.Add("@money", DbType.Int16);
            params1.Add("@quota", DbType.Int16);
            params1.Add("@months", DbType.Int16);
            List<Dictionary<string, object>> params1List = new List<Dictionary<string, object>>();

            foreach (priceitemInfo subAlinfo in priceList)
            {
            Dictionary<string, object> param1 = new Dictionary<string, object>(4);
            param1.Add("@functionid", subAlinfo.functionid);
            param1.Add("@money", subAlinfo.money);
            param1.Add("@quota", subAlinfo.quota);
            param1.Add("@months", subAlinfo.months);

            params1List.Add(param1);

            }

            return GetDataMySQL.EXECtrance(productInsertSql, params1, params1List);

        }
        #endregion


        #region UTIL.Utility

        /// <summary>
        /// Stores three values on one t_account row: the id is concatenated as an int and the three
        /// strings go as parameters. Returns true when at least one row was updated, so an unknown
        /// id gives false.
        /// </summary>
        public static bool setGaAccount(string gaName ,string gaPassword,string gaNetworkProperties,int accountId)
        {
            int result = 0;
            string sql = "update t_account set gausername=@gausername,gapassword=@gapassword,gawebproperty=@gawebproperty where id=" + accountId;
            List<ParamInfo> gaParams = new List<ParamInfo>();
            gaParams.Add(new ParamInfo { myname = "@gausername", mytype = DbType.String, value = gaName });
            gaParams.Add(new ParamInfo { myname = "@gapassword", mytype = DbType.String, value = gaPassword });
            gaParams.Add(new ParamInfo { myname = "@gawebproperty", mytype = DbType.String, value = gaNetworkProperties });
            result = GetDataMySQL.ExecNoQ(sql, gaParams);
            return result > 0 ? true : false;
        }


        /// <summary>
        /// Deletes rows from 22 tables by period id, then the matching t_ga_period rows. periodId
        /// is placed as is between the parentheses, so it must already be valid list content such
        /// as 4 or 4,9. Only the last delete's row count decides the result.
        /// </summary>
        public static bool setAccountEmptyTable(int uId)
        {
            string periodId = BU.ga.DBGAdata.getAccountPeriodID(uId);

            int result = 0;
            int count = 0;
            string[] tablesNames = new string[22];
            tablesNames[0] = "t_ga_content_exit";
            tablesNames[1] = "t_ga_content_landing";
            tablesNames[2] = "t_ga_content_page";
            tablesNames[3] = "t_ga_content_title";
            tablesNames[4] = "t_ga_map";
            tablesNames[5] = "t_ga_map_region";
            tablesNames[6] = "t_ga_dayline";
            tablesNames[7] = "t_ga_visitlength";
            tablesNames[8] = "t_ga_goal_summary";
            tablesNames[9] = "t_ga_newvisitor";
            tablesNames[10] = "t_ga_language";
            tablesNames[11] = "t_ga_source_keyword ";
            tablesNames[12] = "t_ga_goal_dayline";
            tablesNames[13] = "t_ga_goal";
            tablesNames[14] = "t_ga_source";
            tablesNames[15] = "t_ga_source_adgroup";
            tablesNames[16] = "t_ga_source_campaign";
            tablesNames[17] = "t_ga_source_idea";
            tablesNames[18] = "t_ga_summary";
            tablesNames[19] = "t_ga_loyalty";
            tablesNames[20] = "t_ga_recency";
            tablesNames[21] = "t_ga_visitdepth";

            for (int i = 0; i < tablesNames.Length; i++)
            {
                string sql = "Delete From " + tablesNames[i] + " Where periodid in (" + periodId + ")";
                result = GetDataMySQL.ExecNoQ(sql);
               

            }

            string sql1 = "Delete From t_ga_period Where id in (" + periodId + ")";
            result = GetDataMySQL.ExecNoQ(sql1);

            return result > 0 ? true : false;
        }

        /// <summary>
        /// Returns the account's two columns only when the first row has both values non-empty; no
        /// row, an empty string or a database NULL (Convert.ToString gives "" for DBNull) yields
        /// null.
        /// </summary>
        public static System.Data.DataTable checkIsSetGaAccount(int accountId)
        {
            string sql="select gausername,gawebproperty from t_account where id="+accountId;
            System.Data.DataTable dt=GetDataMySQL.GetDataSet(sql).Tables[0];
            if(dt!=null&&dt.Rows.Count>0)
            {
                if(!string.IsNullOrEmpty(Convert.ToString(dt.Rows[0][0]))&&!string.IsNullOrEmpty(Convert.ToString(dt.Rows[0][1])))
                {
                    return dt;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        #endregion



        #region getxy 大客户登陆
        /// <summary>
        /// 大客户连接服务器，获取用户搜索账户信息并缓存到本地
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static bool GetxyLarge(string s1, string s2, out string reason,out string userid,out string bigLogin,string ver)
        {
            // Large-client login: version check, login through the large-client service, refresh
            // of local accounts, products and permissions, reports to the services, then the login
            // record. bigLogin is filled only after the reply parses, so earlier failures leave it
            // empty.
            reason = "执行登录失败！";
            userid = "";
            string s = "";
            bigLogin = "";


            // Created before the try because its URL is set from configuration below and it is
            // used again later for GetLocaldownDis.
            DB.alrenoServiceLarage.down Wsdlkeyxy = new DB.alrenoServiceLarage.down();
            try
            {
                // Only a reply other than "ok" blocks the login, with that reply as reason; if the
                // version call itself throws, the error is logged and the login carries on.
                try
                {
                    alrenoService._do WsdlwebXY = new alrenoService._do();
                    string verStatus = WsdlwebXY.GetVer(ver);
                    if (verStatus != "ok")
                    {
                        reason = verStatus;
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    LogInfo.WLlog(ex.ToString());
                }
                #region 大客户登陆三客户接口实现
                try
                {
                    // The endpoint is taken from the LargeWebServices app setting rather than the
                    // proxy's built-in address.
                    Wsdlkeyxy.Url = ConfigurationManager.AppSettings["LargeWebServices"];
                    System.Net.ServicePointManager.Expect100Continue = false;
                    string xm = DESencrypt.Encrypt_DES(s1 + s2);
                    // This payload holds only s1 and s2, with no version element.
                    string content = "<i><u>" + s1 + "</u><p>" + s2 + "</p></i>";
                    content = DESencrypt.Encrypt_DES(content);
                    s = Wsdlkeyxy.Login(content);
                }
                catch (System.Net.WebException ex)
                {
                    reason = "网络连接失败！请检查您的网络状况！";
                    LogInfo.WLlog(ex.ToString());
                    return false;
                }
                catch (System.Exception ex)
                {
                    LogInfo.WLlog(ex.ToString());
                    return false;
                }
                if (string.IsNullOrEmpty(s))
                {
                    return false;
                }
                // After decrypting and escaping &, the reply is mapped by XmlSerializer onto
                // LoginLargeServiecsList (root i with re, k, c, plist and uplist).
                s = DESencrypt.Decrypt_DES(s).Replace("&", "&amp;");
                LoginLargeServiecsList responseObj = new LoginLargeServiecsList();
                responseObj = (LoginLargeServiecsList)ToSerialize.Deserialize(typeof(LoginLargeServiecsList), s);
                // Only -1 and -2 end the login here; any other value besides "1" falls through and
                // processing continues as for success.
                if (responseObj.result.resultValue != "1")
                {
                    if (responseObj.result.resultValue == "-1")//用户密码错误
                    {
                        reason = "用户密码错误";
                        return false;
                    }
                    if (responseObj.result.resultValue == "-2")//获取用户账户失败
                    {
                        reason = "获取用户配置信息失败";
                        return false;
                    }
                }
                #region 读取用户的手机验证信息
                try
                {
                    alrenoService._do WsdlwebPhone = new alrenoService._do();
                    // The lookup is keyed by the encrypted userKuid; a reply of "0" leaves t_p1
                    // untouched. Otherwise the decrypted text is split on commas, field 0 being
                    // the check type and field 1 the mobile; fewer than two fields throws, is
                    // logged below, and the login continues.
                    string mcs = WsdlwebPhone.GetCheckPhone(DESencrypt.Encrypt_DES(responseObj.alrenoUser.userKuid));
                    if (mcs != "0")//成功
                    {
                        mcs = DESencrypt.Decrypt_DES(mcs);
                        string[] mcList=mcs.Split(',');
                        //每三次强制手机验证 btype 1:强制验证  0：非强制验证
                        string mobile = mcList[1];
                        string btypes=mcList[0];
                        // Same upsert of the single checkmobile row as in Getxy1, with m4 reset to
                        // 1.
                        string sql = " select count(*) from t_p1 where m1 = 'checkmobile' ";
                        DataSet ds = GetDataMySQL.GetDataSet(sql);
                        int count = 0;
                        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            if (!int.TryParse(ds.Tables[0].Rows[0][0].ToString(), out count))
                            {
                                count = 0;
                            }
                        }
                        List<ParamInfo> mobileParams = new List<ParamInfo>();
                        mobileParams.Add(new ParamInfo { myname = "@mobile", mytype = DbType.String, value = mobile });
                        mobileParams.Add(new ParamInfo { myname = "@checked", mytype = DbType.String, value = btypes });
                        if (count > 0)
                        {
                            sql = " update t_p1 set m3 = @mobile,m2=@checked,m4=1 where m1 = 'checkmobile' ";
                        }
                        else
                        {
                            sql = "insert into t_p1(m1,m2,m3,m4) values('checkmobile',@checked,@mobile,1)";
                        }

                        GetDataMySQL.ExecNoQ(sql, mobileParams);
                    }
                }
                catch (System.Exception ex)
                {
                    LogInfo.WLlog(ex.ToString());
                }
                #endregion
                // Four single-quoted values joined by commas: userKuid, userKuser, userKpw and
                // userName, e.g. 'k1','u1','p1','n1'.
                bigLogin = "'" + responseObj.alrenoUser.userKuid + "','" + responseObj.alrenoUser.userKuser + "','" + responseObj.alrenoUser.userKpw + "','" + responseObj.alrenoUser.userName + "'";
                if (responseObj.SearchUserList != null)
                {
                    if (responseObj.SearchUserList.Count > 0)
                    {
                        int count = responseObj.SearchUserList.Count;
                        string uname = responseObj.alrenoUser.userName;
                        userid = responseObj.alrenoUser.userID;
                        List<string> accountList = new List<string>(count);
                        List<accountBaseInfo> accounttagInfoList = new List<accountBaseInfo>(count);

                        foreach (LoginLargeSearchUser item in responseObj.SearchUserList)
                        {
                            string uname1 = item.userName;
                            accountList.Add(uname1);
                            // Each account's s attribute is stored as the engine id, param1 takes
                            // the param5 value and the start date is now.
                            accounttagInfoList.Add(new accountBaseInfo
                            {
                                se = item.userID,
                                username = uname1,
                                m = item.param5,
                                sdate = DateTime.Now,
                                url = item.url,
                                param1 = item.param5,
                                param2 = item.param2,
                                param3 = item.param3,
                                param4 = item.param4
                            });
                        }

                        string[] accountArry = accountList.ToArray();
                        // delAccount removes every local account whose name is not in the reply,
                        // whatever its engine, before addAccountBig inserts the missing ones.
                        bool result = delAccount(accountArry);
                        if (!result)
                            return false;
                        result = addAccountBig(accountArry, accounttagInfoList);
                        if (!result)
                            return false;
                    }
                    else
                    {
                        reason = "没有相关搜索账户！";
                        return false;
                    }
                }
                else
                {
                    reason = "没有相关搜索账户！";
                    return false;
                }
                #region 产品功能列表

                // For accounts, products and permissions alike, a null or empty list sets reason
                // and returns false, leaving the sections already processed in their new state.
                if (responseObj.SearchPermissionsList != null)
                {
                    if (responseObj.SearchPermissionsList.Count > 0)
                    {
                        int pcount = responseObj.SearchPermissionsList.Count;
                        List<string> productList = new List<string>(pcount);
                        List<productBaseinfo> productinfoList = new List<productBaseinfo>(pcount);
                        foreach (loginLargePermissions item in responseObj.SearchPermissionsList)
                        {
                            productList.Add(item.pID);
                            // Large-client products carry only id and name; description and url
                            // are empty and price, type and search are 0.
                            productinfoList.Add(new productBaseinfo { pid = Convert.ToInt32(item.pID), name = item.pName, des ="",  url = "", price = 0, type = 0 });

                        }
                        string[] productarray = productList.ToArray();
                        bool result = delProduct(productarray);
                        if (!result)
                            return false;
                        result = addProduct(productarray, productinfoList);
                        if (!result)
                            return false;
                    }
                    else
                    {
                        reason = "没有相关权限！";
                        return false;
                    }

                }
                else
                {
                    reason = "没有相关权限！";
                    return false;
                }
                #endregion
                #region 用户产品功能关联
                if (responseObj.SearchUserPermissionsList != null)
                {
                    if (responseObj.SearchUserPermissionsList.Count > 0)
                    {
                        int pcount = responseObj.SearchUserPermissionsList.Count;
                        Dictionary<string, List<string>> accountPermissionsDict = new Dictionary<string, List<string>>(pcount);
                        List<userproductBaseinfo> upproductinfoList = new List<userproductBaseinfo>(pcount);
                        foreach (loginLargeUserPermissions item in responseObj.SearchUserPermissionsList)
                        {
                            string userid1 = item.uID;
                            string pid = item.pID;
                            if (accountPermissionsDict.ContainsKey(userid1))
                                accountPermissionsDict[userid1].Add(pid);
                            else
                            {
                                List<string> templist = new List<string>();
                                templist.Add(pid);
                                accountPermissionsDict.Add(userid1, templist);
                            }

                            DateTime VStartdate = DateTime.Now;
                            DateTime VEnddate = DateTime.Now;
                            DateTime VRdate = DateTime.Now;

                            // Permission rows get now for all three dates and state 0; pID and uID
                            // must parse as int or the outer catch ends the login.
                            upproductinfoList.Add(new userproductBaseinfo { pid = int.Parse(item.pID), userid = int.Parse(item.uID), startdate = VStartdate, enddate = VEnddate, state = 0, rdate = VRdate });

                        }
                        bool result = delUserProduct(accountPermissionsDict);
                        if (!result)
                            return false;
                        result = addUserProduct(accountPermissionsDict, upproductinfoList);
                        if (!result)
                            return false;
                    }
                    else
                    {
                        reason = "没有相关权限！";
                        return false;
                    }
                }
                else
                {
                    reason = "没有相关权限！";
                    return false;
                }
                #endregion
                /**************上传硬盘信息以及下载链接****************/
                #region 上传硬盘信息
                string diskModel = " ";
                try
                {
                    // Queries WMI for disk drives; with several disks the loop keeps the Model of
                    // the last one. A runtime without this query throws NotImplementedException
                    // and the initial single space is kept; other WMI errors reach the outer
                    // catch.
                    ManagementClass diskClass = new ManagementClass("Win32_DiskDrive");
                    ManagementObjectCollection disks = diskClass.GetInstances();
                    foreach (ManagementObject manobj in disks)
                    {
                        diskModel = (string)manobj.Properties["Model"].Value;
                    }
                }
                catch (NotImplementedException)
                {
                    // no disk query here (Mono): the model stays " "
                }
                // The value sent is the model, or a single space, followed by the current local
                // date-time string.
                diskModel += DateTime.Now.ToString();
                // SearchUserList is known to be non-empty here, and the first account's userID
                // must parse as long. A reply whose first colon-separated field is off in any
                // letter case ends the login with false and the default reason.
                string downlogin = Wsdlkeyxy.GetLocaldownDis(responseObj.alrenoUser.userName, long.Parse(responseObj.SearchUserList[0].userID), diskModel, false, false);
                string[] downlogins = downlogin.Split(':');
                if (downlogins[0].ToLower() == "off")
                {
                    return false;
                }
                //上传登陆账户及域名
                try
                {


                    string userWebList = "";
                    // Upload format: userKuid;serviceUrl;,name1,name2,;,url1,url2, with each list
                    // starting and ending in a comma, encrypted before sending. Failures are only
                    // logged.
                    userWebList = responseObj.alrenoUser.userKuid + ";" + ConfigurationManager.AppSettings["LargeWebServices"] + ";";
                    string strLoginUser = ",";
                    string strLoginUrl = ",";
                    for (int i = 0; i < responseObj.SearchUserList.Count; i++)
                    {
                        strLoginUser = strLoginUser + responseObj.SearchUserList[i].userName + ",";
                        strLoginUrl = strLoginUrl + responseObj.SearchUserList[i].url + ",";
                    }

                    userWebList = userWebList + strLoginUser + ";" + strLoginUrl;
                    alrenoService._do Wsdlkeyxy2 = new alrenoService._do();
                    Wsdlkeyxy2.UploadBigUrl(DESencrypt.Encrypt_DES(userWebList));

                }
                catch (System.Exception ex)
                {
                    LogInfo.WLlog(ex.ToString());
                }
                #endregion

                /*****登陆日志记录****/
                string sqlls = "insert into t_login(state,st,kkeyeusername) values(@state,@st,@kname)";
                // As in Getxy1, success is whether the login record insert affected a row, here
                // using the large-client user name.
                List<ParamInfo> plls = new List<ParamInfo>();
                plls.Add(new ParamInfo { myname = "@state", mytype = DbType.Int16, value = 1 });
                plls.Add(new ParamInfo { myname = "@st", mytype = DbType.DateTime, value = DateTime.Now });
                plls.Add(new ParamInfo { myname = "@kname", mytype = DbType.String, value = responseObj.alrenoUser.userName });
                return GetDataMySQL.ExecNoQ(sqlls, plls) > 0;

                #endregion

            }

            catch (System.Exception ex)
            {
                // Anything thrown in the main try, including the disk-report call and the database
                // helpers, ends here with a generic exception reason.
                LogInfo.WLlog(ex.ToString());
                reason = "登陆过程中异常！";
                return false;
            }
        }


        /// <summary>
        /// 修改大客户密码
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="oldPwd">旧密码</param>
        /// <param name="newPwd">新密码</param>
        public static bool LargeUpdatePwd(string userName, string oldPwd, string newPwd, out string reason)
        {
            // All three values are encrypted separately before the call; only the exact reply Ok
            // counts as success, and any other reply text becomes the reason.
            try
            {
                DB.alrenoServiceLarage.down Wsdlkeyxy = new DB.alrenoServiceLarage.down();
               Wsdlkeyxy.Url = ConfigurationManager.AppSettings["LargeWebServices"];
                 System.Net.ServicePointManager.Expect100Continue = false;
                 oldPwd = DESencrypt.Encrypt_DES(oldPwd);
                 userName = DESencrypt.Encrypt_DES(userName);
                 newPwd=DESencrypt.Encrypt_DES(newPwd);

                 string Updatestate = Wsdlkeyxy.UpdatePwd(userName, oldPwd, newPwd);
                 reason = Updatestate == "Ok" ? "修改成功" : Updatestate;
                 return Updatestate == "Ok"; 

            }
            catch (System.Net.WebException ex)
            {
                reason = "网络连接失败！请检查您的网络状况！";
                LogInfo.WLlog(ex.ToString());
                return false;
            }
            catch (System.Exception ex)
            {

                LogInfo.WLlog(ex.ToString());
                reason = "修改异常";
                return false;
            }
 
        }
        #region 
        /// <summary>
        /// 本地下载路径更新地址
        /// </summary>
        /// <param name="struser">用户名</param>
        /// <param name="imid">用户ID</param>
        /// <param name="strloginID">用户登陆机器序列标示</param>
        /// <param name="blocaldown">是否是三客户端登陆： true 是——三统一 false——搜索引擎</param>
        /// <param name="bskdown">下载版本标志</param>
        /// <returns>下载域名更新路径状态 以:分开</returns>
        public static string TestGetLocaldownDis(string struser, long imid, string strloginID, bool blocaldown, bool bskdown)
        {
            // Passes the arguments straight to GetLocaldownDis and returns its colon-separated
            // reply; there is no try, so service errors reach the caller.
            DB.alrenoServiceLarage.down Wsdlkeyxy = new DB.alrenoServiceLarage.down();
            Wsdlkeyxy.Url = ConfigurationManager.AppSettings["LargeWebServices"];
            string s = "";
            s = Wsdlkeyxy.GetLocaldownDis(struser, imid, strloginID, blocaldown, bskdown);
            return s;
        }
        #endregion
        #endregion

        #region 手机验证
        /// <summary>
        /// 获取用户密钥
        /// </summary>
        /// <returns>密钥和用户名</returns>
        public static string GetUserMobileCheck()
        {
            // Returns m2, m3 and m4 of the checkmobile row joined by $$, e.g. 1$$mobile$$2, or an
            // empty string when there is no such row; the login paths store the check type in m2
            // and the mobile in m3.
            string sql = string.Format("select * from t_p1 where m1='checkmobile' ");
            DataSet myds = GetDataMySQL.GetDataSet(sql);
            if(myds.Tables.Count > 0 && myds.Tables[0].Rows.Count > 0)
            {
                string kkeyeuser = myds.Tables[0].Rows[0]["m2"].ToString();
                string mobile = myds.Tables[0].Rows[0]["m3"].ToString();
                string times = myds.Tables[0].Rows[0]["m4"].ToString();
                return kkeyeuser + "$$" + mobile + "$$" + times;
            }
            return "";
        }

        /// <summary>
        /// 提交客户手机号码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static bool UpdateUserMobile(string phone)
        {
            // Sets m2 to 1 and m3 to the phone; it only updates, so it returns false until a login
            // has created the checkmobile row.
            string sql = " update t_p1 set m2=1,m3=@phone where m1='checkmobile' ";
            List<ParamInfo> phoneParams = new List<ParamInfo>();
            phoneParams.Add(new ParamInfo { myname = "@phone", mytype = DbType.String, value = phone });
            return GetDataMySQL.ExecNoQ(sql, phoneParams)>0;
        }

        /// <summary>
        /// 增加一次验证次数
        /// </summary>
        /// <returns></returns>
        public static bool UpdateCheckedMobileTimes()
        {
            // Adds one to m4 of the checkmobile row, the counter the login paths reset to 1.
            string sql = string.Format(" update t_p1 set m4=m4+1 where m1='checkmobile' ");
            return GetDataMySQL.ExecNoQ(sql) > 0;
        }

        /// <summary>
        /// 请求验证码信息
        /// </summary>
        /// <returns></returns>
        public static string SendMessage(string userid, string mobile, string code)
        {
            // The JSON is built by concatenation with userid and mobile unquoted, so both must be
            // plain numbers for valid JSON, while code is quoted. The request is encrypted and the
            // reply decrypted before being returned.
            string msgJson="{\"userid\":"+userid+",\"mobile\":"+mobile+",\"code\":\""+code+"\"}";
            msgJson=DESencrypt.Encrypt_DES(msgJson);
            alrenoService._do Wsdlkeyxy = new alrenoService._do();
            return DESencrypt.Decrypt_DES(Wsdlkeyxy.GetMsg(msgJson));
        }

        /// <summary>
        /// 绑定用户手机
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public static bool BingUserMobile(string userid, string mobile)
        {
            // Same encrypted JSON shape without a code; a service reply of "1" means true,
            // anything else false.
            string msgJson = "{\"userid\":" + userid + ",\"mobile\":" + mobile + "}";
            msgJson = DESencrypt.Encrypt_DES(msgJson);
            alrenoService._do Wsdlkeyxy = new alrenoService._do();
            string result = Wsdlkeyxy.BingUserMobile(msgJson);
            return result=="1";
        }

        #endregion

        #region XML对象类
        /// <summary>
        /// 大客户 获取用户信息
        /// </summary>
        [Serializable]
        [XmlRoot("i")]
        public class LoginLargeServiecsList
        {
            /// <summary>
            /// XmlSerializer creates the object through its parameterless constructor, so these
            /// initializers leave non-null, empty values for any element missing from the reply.
            /// </summary>
            [XmlElement("re")]
            public LoginLargeResult result = new LoginLargeResult();

            [XmlElement("k")]
            public LoginLargeUser alrenoUser = new LoginLargeUser();
            [XmlArray("c"), XmlArrayItem("a", typeof(LoginLargeSearchUser))]
            public List<LoginLargeSearchUser> SearchUserList = new List<LoginLargeSearchUser>();

            [XmlArray("plist"), XmlArrayItem("item", typeof(loginLargePermissions))]
            public List<loginLargePermissions> SearchPermissionsList = new List<loginLargePermissions>();
            [XmlArray("uplist"), XmlArrayItem("item", typeof(loginLargeUserPermissions))]
            public List<loginLargeUserPermissions> SearchUserPermissionsList = new List<loginLargeUserPermissions>();
        }

        /// <summary>
        /// Holds the status from the s attribute of re; GetxyLarge treats "1" as success and "-1",
        /// "-2" as specific failures.
        /// </summary>
        [XmlRoot("re")]
        public class LoginLargeResult
        {
            [XmlAttribute("s")]
            public string resultValue = string.Empty;

        }

        /// <summary>
        /// The k element's attributes; userKuid keys the phone lookup and the upload, and userName
        /// names the login record and the disk report.
        /// </summary>
        [XmlRoot("k")]
        public class LoginLargeUser
        {
            [XmlAttribute("u")]
            public string userName = string.Empty;
            [XmlAttribute("uid")]
            public string userID = string.Empty;
            [XmlAttribute("kuid")]
            public string userKuid = string.Empty;
            [XmlAttribute("kuser")]
            public string userKuser = string.Empty;
            [XmlAttribute("kpw")]
            public string userKpw = string.Empty;
        }
        /// <summary>
        /// One search account from c/a; the s attribute is read into userID, which GetxyLarge uses
        /// as the engine id and, for the first entry, as the long id for GetLocaldownDis.
        /// </summary>
        [XmlRoot("a")]
        public class LoginLargeSearchUser
        {
            [XmlAttribute("u")]
            public string userName = string.Empty;
            [XmlAttribute("s")]
            public string userID = string.Empty;
            [XmlAttribute("param1")]
            public string param1 = string.Empty;
            [XmlAttribute("param2")]
            public string param2 = string.Empty;
            [XmlAttribute("param3")]
            public string param3 = string.Empty;
            [XmlAttribute("param4")]
            public string param4 = string.Empty;
            [XmlAttribute("param5")]
            public string param5 = string.Empty;
            [XmlAttribute("r")]
            public string url = string.Empty;
        }

        /// <summary>
        /// One plist item: a product id and name, the only product fields the large-client path
        /// supplies.
        /// </summary>
        [XmlRoot("item")]
        public class loginLargePermissions
        {
            [XmlAttribute("id")]
            public string pID = string.Empty;
            [XmlAttribute("name")]
            public string pName = string.Empty;
        }
        /// <summary>
        /// One uplist item: the user id and product id pair written to t_userpriv.
        /// </summary>
        [XmlRoot("item")]
        public class loginLargeUserPermissions
        {
            [XmlAttribute("uid")]
            public string uID = string.Empty;
            [XmlAttribute("tpid")]
            public string pID = string.Empty;
        }

        /// <summary>
        /// XML 序列化与反序列化
        /// </summary>
        public class ToSerialize
        {
            /// <summary>
            /// Null or empty text gives null instead of an exception; otherwise a new XmlSerializer
            /// for the given type reads the whole string, and malformed XML throws to the caller.
            /// </summary>
            public static object Deserialize(Type types, string str)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                using (StringReader reader = new StringReader(str))
                {
                    XmlSerializer serializer = new XmlSerializer(types);
                    return serializer.Deserialize(reader);
                }
            }

            /// <summary>
            /// Uses the runtime type of t, so a derived object is written with its own members; a
            /// null t throws at GetType.
            /// </summary>
            public static string Serialize<T>(T t)
            {
                using (StringWriter writer = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(t.GetType());
                    serializer.Serialize(writer, t);
                    return writer.ToString();
                }
            }
        }
        #endregion
    }
}
