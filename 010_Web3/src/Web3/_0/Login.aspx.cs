/*
 * Handles sign-in for the web application. On the first request it can prefill the form from
 * stored auto-login data, or submit it at once. On submit it checks the input, an optional captcha
 * and the credentials through ServerInfo.Getxy1. A successful login fetches a token from pmcSystem
 * and saves login preferences and cookies. GetLogin then reports the trading accounts to a remote
 * page, builds the menu privileges into the shared HtUserMod field mod, registers it with
 * ServerStart.UserCatch and redirects. Failed logins are counted in the session, and the captcha
 * is switched on from the third failure; LoginPmc is the shape the token reply is read into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
//WebService
using System.Web.Services;
using System.Web.Services.Protocols;
//AJAx
using AjaxPro;
// 数据库要用到的头文件
using System.Data;
using System.Data.SqlClient;
//WebForm要用到的头文件
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DB;
using DB.Common;
using DB.BU;
using ZalvoVex;
using System.Net;
using System.Collections.Specialized;

using Newtonsoft.Json;
using System.IO;
namespace Web3._0
{
    /// <summary>
    /// 用于反序列化PMC获取的Json数据
    /// </summary>
    public class LoginPmc
    {
        /// <summary>
        /// Starts as an empty string, so a reply without a state, or a LoginPmc that is never
        /// filled, compares unequal to "0" instead of being null.
        /// </summary>
        private string _state = string.Empty;
        /// <summary>
        /// 0成功
        /// 1失败
        /// </summary>
        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        private string _toKen = string.Empty;
        /// <summary>
        /// Json.NET matches property names case-insensitively by default when reading, so a JSON
        /// key spelled "token" still binds to ToKen.
        /// </summary>
        public string ToKen
        {
            get { return _toKen; }
            set { _toKen = value; }
        }
    }
    public class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Server controls declared in the markup; the login handler toggles the captcha row
        /// tr_code, the error area error_info and the submit button image.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div_login_height;
        protected System.Web.UI.HtmlControls.HtmlInputText txtUserName;
        protected System.Web.UI.HtmlControls.HtmlInputPassword txtPass;
        protected System.Web.UI.HtmlControls.HtmlGenericControl tr_code;
        protected System.Web.UI.HtmlControls.HtmlInputText txtCode;
        protected System.Web.UI.HtmlControls.HtmlGenericControl error_info;
        protected System.Web.UI.HtmlControls.HtmlGenericControl td_info;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox saveUpwd;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox autoLogin;
        protected System.Web.UI.WebControls.ImageButton BtnImg_dbtnOk;
        protected System.Web.UI.HtmlControls.HtmlGenericControl login_process;

        /// <summary>
        /// A new record is made for each request to this page. btnOk_Click and GetLogin fill it
        /// step by step, and then it is handed to UserCatch as the logged-in user's entry.
        /// </summary>
        public ServerStart.HtUserMod mod = new ServerStart.HtUserMod();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Marks the response as not cacheable, so every visit runs this handler again rather
            // than reusing an earlier page.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);

            // Writes whatever Session["current-date"] holds straight into the response ahead of
            // the page; when the key is absent nothing is written.
            Response.Write(Session["current-date"]);

            if (!IsPostBack)
            {
                try
                {
                    // Only on the first GET: stored auto-login settings come from the first row of
                    // the first table, and a null or empty result leaves the form blank.
                    DataSet ds1 = DBuser.GetAutoLoginInfo();
                    if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                    {

                        DataRow dr = ds1.Tables[0].Rows[0];

                        // Column m2 holds name and password joined by "[&&&&]". For example
                        // "user1[&&&&]pw1" splits into "user1" and "pw1", while a value without
                        // the separator gives one part and nothing is filled.
                        string[] strKey = dr["m2"].ToString().Split(new string[] { "[&&&&]" }, StringSplitOptions.None);
                        if (strKey.Length > 1)
                        {
                            string thename = strKey[0];
                            string thepwd = strKey[1];
                            txtUserName.Value = thename;
                            // m3 equal to "1" ticks both boxes, fills the password and runs the
                            // login handler at once, which on success ends in a redirect.
                            if (dr["m3"].ToString() == "1")
                            {
                                saveUpwd.Checked = true;
                                autoLogin.Checked = true;
                                txtPass.Value = thepwd;
                                txtPass.Attributes["pwd"] = thepwd;
                                // The handler reads neither sender nor e, so nulls are enough; it
                                // works on the control values set just above.
                                btnOk_Click(null, null);
                            }
                            else
                            {
                                autoLogin.Checked = false;
                                // Without m3, an m4 of "1" still restores the saved password but
                                // waits for the user to submit.
                                if (dr["m4"].ToString() == "1")
                                {
                                    saveUpwd.Checked = true;
                                    txtPass.Value = thepwd;
                                    txtPass.Attributes["pwd"] = thepwd;
                                }
                                else
                                {
                                    saveUpwd.Checked = false;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {


                    // Any failure while reading the stored data is logged and the plain form is
                    // shown.
                    LogInfo.WLlog(ex.ToString()+"检测数据库异常");
                }
            }

            // Runs on every request, postbacks included, and also after the login handler starts a
            // redirect, because those redirects do not end the response.
            Session["adhost"] = string.Empty;
        }

        //登录按钮点击事件
        protected void btnOk_Click(object sender, EventArgs e)
        {
            // Both inputs are trimmed and passed through Check_SQLINJECTION first; the emptiness
            // tests below apply to the returned values, user name before password.
            string userName = DB.Common.SafeCode.Check_SQLINJECTION(txtUserName.Value.Trim());
            string pwd = DB.Common.SafeCode.Check_SQLINJECTION(txtPass.Value.Trim());

            if (string.IsNullOrEmpty(userName))
            {
                // Each rejection swaps the submit button image and returns before any credential
                // check.
                this.BtnImg_dbtnOk.ImageUrl = "images/_r17_c5.jpg";
                this.Page.ClientScript.RegisterStartupScript(typeof(Login), "", "<script>alert('用户名不能为空！')</script>");
                return;
            }
            if (string.IsNullOrEmpty(pwd))
            {
                this.BtnImg_dbtnOk.ImageUrl = "images/_r17_c5.jpg";
                this.Page.ClientScript.RegisterStartupScript(typeof(Login), "", "<script>alert('密码不能为空！')</script>");
                return;
            }
            // tr_code is made visible by the failure branch below after the third failed attempt
            // in the session, and only then is the captcha checked.
            if (tr_code.Visible)
            {
                //显示验证码
                tr_code.Style.Add("display", "block");
                div_login_height.Style.Add("height", "304px");
                string sesstion_code = Convert.ToString(HttpContext.Current.Session["CheckCode"]);
                string code = txtCode.Value.Trim();
                // The comparison ignores case, so "Ab3d" matches "aB3D"; a missing session code
                // always fails.
                if (string.IsNullOrEmpty(sesstion_code) || !sesstion_code.ToLower().Equals(code.ToLower()))
                {
                    this.BtnImg_dbtnOk.ImageUrl = "images/_r17_c5.jpg";
                    this.td_info.InnerHtml = "<span style=\"color:red;font-size:13px;\">*验证码不正确！</span>";
                    return;
                }
            }

            string username_return = "";
            string userid = "";

            // Getxy1 checks the credentials together with the program version. On failure
            // username_return carries the message shown to the user; on success userid is used by
            // GetLogin.
            bool result = ServerInfo.Getxy1(userName, pwd, Code.share.GetEXEversion(), out username_return, out userid);

            if (result == true)
            {
                #region 验证授权用ToKen
                try
                {
                    // AlrenoType and the token end up in the JSON user record built in GetLogin.
                    mod.AlrenoType = "1";
                    // Name and password are DES-encrypted before being sent; the reply is expected
                    // as JSON with State and ToKen.
                    string resultJson = pmcSystem.LogInClick(DESencrypt.Encrypt_DES(userName), DESencrypt.Encrypt_DES(pwd));
                    LoginPmc login = new LoginPmc();
                    try
                    {
                        // A reply containing one particular service address is only logged, so
                        // login keeps its empty State and the token becomes empty.
                        if (resultJson.Contains("http://www.adservice.example/eyclick/UserWebService.asmx"))
                        {
                            LogInfo.WLlog(resultJson);
                        }
                        else
                        {
                            //使用JsonTextReader方法解析Json数据
                            JsonReader reader = new JsonTextReader(new StringReader(resultJson));
                            // Parse errors are swallowed by the empty catch, which again leaves
                            // State empty. If deserialization yields null, reading State throws
                            // and the outer catch clears the token.
                            login = new JsonSerializer().Deserialize(reader, typeof(LoginPmc)) as LoginPmc;
                        }



                    }
                    catch
                    { }

                    // Only State "0" keeps the token, and a token failure never blocks the login
                    // itself.
                    if (login.State == "0")
                    {
                        mod.ToKen = login.ToKen;
                    }
                    else
                    {
                        mod.ToKen = "";
                    }
                }
                catch (Exception ex)
                {
                    mod.ToKen = "";
                }
                #endregion
                // Preferences and both cookies are written first; GetLogin then finishes the
                // session setup and issues the redirect.
                SaveAutoLogin(userName, pwd, autoLogin.Checked, saveUpwd.Checked); //保存账户信息
                SavePwdForOrderOnline(userName, pwd);//为了后续跳转到点击在线系统而存cookies，本身账户、密码保存
                GetLogin(userName, userid);

            }
            else
            {
                //错误计数+1
                HttpContext.Current.Session["errorCount"] = Convert.ToInt32(System.Web.HttpContext.Current.Session["errorCount"]) + 1;
                if (Convert.ToInt32(System.Web.HttpContext.Current.Session["errorCount"]) >= 3)
                {
                    //显示验证码
                    tr_code.Visible = true;
                    tr_code.Style.Add("display", "block");
                    div_login_height.Style.Add("height", "314px");
                }
                BtnImg_dbtnOk.ImageUrl = "images/_r17_c5.jpg";
                error_info.Visible = true;
                // The message returned by Getxy1 is placed into the page as HTML after an
                // asterisk.
                td_info.InnerHtml = "<span style=\"color:red;font-size:13px;\">*" + username_return + "</span>";
                // A message containing 执行登录失败 also registers a startup script that calls
                // gotoinitdb() in the page.
                if (username_return.Contains("执行登录失败"))
                {
                    this.Page.ClientScript.RegisterStartupScript(typeof(Login), "", "<script>gotoinitdb();</script>");
                }
            }
        }


        /// <summary>
        /// Finishes a successful login. It reports the trading accounts to a remote page, builds
        /// the menu privilege string, registers mod with UserCatch, and redirects to a start page
        /// or to the first recent account.
        /// </summary>
        private void GetLogin(string username, string userid)
        {
            //获取交易的账户信息获取，服务器会自动根据账户查找该账户的附属服务器并返回附属服务器列表
            string alist = "";

            try
            {
                // alist becomes a JSON array with one object per account row. For example two rows
                // give [{"aname":"a1",...},{"aname":"a2",...}] once the trailing comma is trimmed;
                // with no rows it is empty and nothing is sent.
                alist = "[";
                System.Data.DataSet myds = T_Account.GetAccountDetailRecode();
                if (myds != null && myds.Tables != null && myds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < myds.Tables[0].Rows.Count; i++)
                    {
                        alist = alist + "{\"aname\":\"" + myds.Tables[0].Rows[i]["aname"] + "\",\"isrole\":\"" + myds.Tables[0].Rows[i]["isrole"] + "\",\"isoff\":\"" + myds.Tables[0].Rows[i]["isoff"] + "\",\"search\":\"" + myds.Tables[0].Rows[i]["search"] + "\"},";

                    }
                    alist = alist.Trim(',') + "]";
                }
                else
                {
                    alist = "";
                }
                if (alist != "")
                {
                    using (System.Net.WebClient wc = new System.Net.WebClient())
                    {
                        // Sends the list URL-encoded in the query string; the reply is not used.
                        string hh = wc.DownloadString("http://www.adservice.example/jtest/service/getacdetail.aspx?list=" + Server.UrlEncode(alist));

                    }
                }
            }
            catch (System.Net.WebException webEx)
            {
                try
                {
                    // When the GET fails with the localized text of a 400 Bad Request, the same
                    // list is sent again as a POST form field through GetHtmlEx; other web errors
                    // are dropped without logging.
                    if (webEx.Message == "远程服务器返回错误: (400) 错误的请求。")
                    {
                        if (alist != "")
                        {
                            GetHtmlEx("http://www.adservice.example/jtest/service/getacdetail.aspx", Server.UrlEncode(alist));
                        }

                    }
                }
                catch (Exception ex)
                {
                    DB.Common.LogInfo.WLlog(ex.ToString());

                }


            }
            catch (Exception ex)
            {
                // Failures while reporting accounts are logged and the login carries on.
                DB.Common.LogInfo.WLlog(ex.ToString());

            }






            // Fallback target used when there is no recent trading account.
            string pageUrl = "Account/Default.aspx"; //默认跳转到账户管理的账户设置


            // A successful login resets the failed-attempt counter that switches on the captcha.
            Session["errorCount"] = 0;
            mod.Userid = userid;
            mod.Username = username;
            // The privilege string starts with a comma so every id ends up wrapped in commas.
            mod.MenuPriv = ",";


            //菜单权限拼接
            string dbgrn = "", czgrn = "";
            DataSet dd = new DataSet();
            dd = DBUserInfo.GetUserPriv(userid, null);
            if (dd != null && dd.Tables.Count > 0 && dd.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dd.Tables[0].Rows.Count; i++)
                {
                    // Type "2" rows are fixed features, valid while enddate is later than now.
                    // Type "1" rows are gifted features, valid while cost is below money; other
                    // types are skipped. Valid ids go to dbgrn and the rest to czgrn.
                    if (dd.Tables[0].Rows[i]["type"].ToString() == "2") //固定功能
                    {
                        // enddate is formatted to whole seconds and parsed back, so fractions of a
                        // second are dropped before the comparison.
                        string gde = Convert.ToDateTime(dd.Tables[0].Rows[i]["enddate"]).ToString("yyyy-MM-dd HH:mm:ss"); //截止日期
                        if (DateTime.Parse(gde) > DateTime.Now)
                            dbgrn = dbgrn + dd.Tables[0].Rows[i]["tpid"].ToString() + ",";
                        else
                            czgrn = czgrn + dd.Tables[0].Rows[i]["tpid"].ToString() + ",";
                    }
                    else if (dd.Tables[0].Rows[i]["type"].ToString() == "1")  //赠送功能
                    {
                        // For example cost 20 with money 50 counts as valid, while cost 50 with
                        // money 50 does not.
                        if (double.Parse(dd.Tables[0].Rows[i]["cost"].ToString()) < double.Parse(dd.Tables[0].Rows[i]["money"].ToString()))
                            dbgrn = dbgrn + dd.Tables[0].Rows[i]["tpid"].ToString() + ",";
                        else
                            czgrn = czgrn + dd.Tables[0].Rows[i]["tpid"].ToString() + ",";
                    }
                }
            }
            // Valid ids come first, then the rest: tpid 5 valid and tpid 7 expired give ",5,7,".
            // MenuPriv holds both groups, while only dbgrn is passed to GetDefaultUrl below.
            if (dbgrn != "") mod.MenuPriv = mod.MenuPriv + dbgrn;
            if (czgrn != "") mod.MenuPriv = mod.MenuPriv + czgrn;

            try
            {
                // mod.Str is the user record as JSON built by concatenation and written with
                // UserCheckWrite; a failure there is logged and does not stop the login.
                mod.Str = "{\"kkeyetype\":\"" + mod.AlrenoType + "\",\"token\":\"" + mod.ToKen + "\",\"username\":\"" + mod.Username + "\",\"userid\":\"" + mod.Userid + "\",\"menupriv\":\"" + mod.MenuPriv + "\"}";
                LogInfo.UserCheckWrite(mod.Str);
            }
            catch (Exception ex)
            {

                LogInfo.WLlog(ex.ToString());

            }
            // mod is complete here; nothing in this method assigns to it after this call.
            ServerStart.UserCatch.Instance.AddUser(mod);
            // With at least one recent account, the target page is chosen from its searchid and
            // the valid privilege ids.
            List<JJB201005Account> listAccount = DBUserInfo.GetMyAccountList(true);  //最近登录的交易账户列表，服务器会自动根据账户查找该账户的附属服务器并返回附属服务器列表
            if (listAccount != null && listAccount.Count > 0)  //跳转到交易账户名都事件
            {
                //根据搜索平台 跳转到构造请求的页面
                pageUrl = Code.share.GetDefaultUrl(listAccount[0].searchid, dbgrn);
            }
            int startstatue = 0;//起始页面判断
            DB.BU.StartPage sys = new DB.BU.StartPage();
            // GetStatue equal to 1 sends the user through startpage.aspx with the real target in
            // argspage. "&log=1" is URL-encoded so it stays inside argspage rather than becoming a
            // parameter of startpage.aspx.
            startstatue = sys.GetStatue(string.Empty);
            if (startstatue == 1)
            {
                try
                {
                    // Redirect with false does not end the response, hence the return. With no
                    // recent account listAccount[0] throws, the empty catch swallows it, and the
                    // plain redirect below runs.
                    Response.Redirect("startpage.aspx?argspage=" + pageUrl + "?id=" + listAccount[0].accountid + Server.UrlEncode("&log=1"), false);
                    return;
                }
                catch (Exception)
                { 
                
                }
               
            }
            if (listAccount != null && listAccount.Count > 0)  //跳转到交易账户名都事件
            {
                // For example pageUrl "X.aspx" with accountid 12 becomes "X.aspx?id=12&log=1".
                pageUrl = pageUrl + "?id=" + listAccount[0].accountid + "&log=1";
                Response.Redirect(pageUrl, false);
            }
            else
            {
                Response.Redirect(pageUrl, false);
            }



        }


        /// <summary>
        /// Posts list as a form field named list to url and decodes the reply as UTF-8; the method
        /// returns an empty string in every case, errors included.
        /// </summary>
        public string GetHtmlEx(string url, string list)
        {

            WebClient wc = new WebClient();
            NameValueCollection postValues = new NameValueCollection();
            postValues.Add("list", list);
            try
            {
                byte[] postResponse = wc.UploadValues(url, "POST", postValues);
                string mapResponse = System.Text.Encoding.UTF8.GetString(postResponse);
                return "";
            }
            catch (Exception ex)
            {
                return "";

            }



        }

        /// <summary>
        /// Stores the preferences through DBuser.SaveAutoLogin as "1"/"0" flags. Auto-login forces
        /// the save-password flag on, so isAuto true with isSavePwd false stores "1" and "1".
        /// </summary>
        private void SaveAutoLogin(string username, string password, bool isAuto, bool isSavePwd)
        {
            string isauto = isAuto ? "1" : "0";
            string issave = isAuto ? "1" : (isSavePwd ? "1" : "0");//如果自动登录了，自动保存密码
            bool result = DBuser.SaveAutoLogin(username, password, isauto, issave);
        }


        //保存账户和密码
        private void SavePwd(string username, string pwd)
        {
            // Name and password cookies both expire ten years from the time of writing.
            HttpCookie cookieName = new HttpCookie("alreno_name", username);
            cookieName.Expires = DateTime.Now.AddYears(10);
            HttpCookie cookiePwd = new HttpCookie("alreno_pwd", pwd);
            cookiePwd.Expires = DateTime.Now.AddYears(10);
            string kkeyename = Server.UrlEncode(username);
            this.Page.Response.Cookies.Add(cookieName);
            this.Page.Response.Cookies.Add(cookiePwd);
        }

        /// <summary>
        /// Deletes the two cookies by sending them back with an expiry twenty years in the past. If
        /// either is missing, Get returns null and the property access throws; the catch ignores
        /// it, so neither cookie is changed.
        /// </summary>
        private void clearPwd()
        {
            try
            {
                HttpCookie cookieName = Request.Cookies.Get("alreno_name");
                HttpCookie cookiePwd = Request.Cookies.Get("alreno_pwd");
                cookieName.Expires = DateTime.Now.AddYears(-20);
                cookiePwd.Expires = DateTime.Now.AddYears(-20);
                this.Page.Response.Cookies.Add(cookieName);
                this.Page.Response.Cookies.Add(cookiePwd);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Writes a separate pair of cookies with the _ool suffix. The password cookie is hidden
        /// from page scripts and marked Secure only when this request came over HTTPS.
        /// </summary>
        private void SavePwdForOrderOnline(string username, string pwd)
        {
            HttpCookie cookieName = new HttpCookie("alreno_name_ool", username);
            cookieName.Expires = DateTime.Now.AddYears(10);
            HttpCookie cookiePwd = new HttpCookie("alreno_pwd_ool", pwd);
            cookiePwd.Expires = DateTime.Now.AddYears(10);
            cookiePwd.HttpOnly = true;
            cookiePwd.Secure = Request.IsSecureConnection;
            this.Page.Response.Cookies.Add(cookieName);
            this.Page.Response.Cookies.Add(cookiePwd);

        }
    }
}
