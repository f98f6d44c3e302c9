/*
 * Login page for a large account. On first load it reads stored auto-login data and fills the
 * user-name box, the password box and two checkboxes. If the auto flag is set, it runs the login
 * handler at once. btnOk_Click checks the inputs and, after three failures counted in
 * Session["errorCount"], also checks a verification code held in Session["CheckCode"]. A
 * successful login saves the login choices and cookies. GetLogin then completes the shared mod
 * object, registers it with UserCatch and redirects away. mod must be filled in order: btnOk_Click
 * sets AlrenoType and BigUserid before GetLogin adds the user fields and the menu rights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using DB.Common;
using System.Data.Sql;
using System.Data.SqlClient;
using Web3._0.Code;
using SydeRa;
using IxnoFen;
using System.Runtime.Remoting;

namespace Web3._0
{
    public partial class loginLarge : System.Web.UI.Page
    {
        /// <summary>
        /// One HtUserMod per page instance, filled by btnOk_Click and GetLogin and then handed to
        /// UserCatch.Instance.AddUser.
        /// </summary>
        public ServerStart.HtUserMod mod = new ServerStart.HtUserMod();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on every load, postbacks included.
            Session["adhost"] = string.Empty;
            if (!IsPostBack)
            {
                try
                {
                    // A null DataSet, one with no tables, or one with no rows leaves the form
                    // empty.
                    DataSet dcc_login = DB.BU.DBuser.GetAutoLoginInfo();
                    if (dcc_login != null && dcc_login.Tables.Count > 0 && dcc_login.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = dcc_login.Tables[0].Rows[0];
                        // m2 holds two parts joined by "[&&&&]". For example, "abc[&&&&]xyz" gives
                        // strs[0] "abc" (held in pwd), which goes into the user-name box, and
                        // strs[1] "xyz" (held in upwd), which is the password. With fewer than two
                        // parts nothing is filled.
                        string[] strs = dr["m2"].ToString().Split(new string[] { "[&&&&]" }, StringSplitOptions.None);
                        if (strs.Length > 1)
                        {
                            string pwd = strs[0];
                            string upwd = strs[1];
                            txtUserName.Value = pwd;

                            // In the auto-login case both boxes are checked and btnOk_Click runs
                            // in this same request with null arguments.
                            if (dr["m3"].ToString() == "1")//自动登录
                            {
                                saveUpwd.Checked = true;
                                autoLogin.Checked = true;
                                txtPass.Value = upwd;
                                // Value is what the server-side btnOk_Click call reads. The "pwd"
                                // attribute is a second copy written into the rendered tag.
                                txtPass.Attributes["pwd"] = upwd;
                                btnOk_Click(null, null);
                            }
                            else
                            {
                                autoLogin.Checked = false;
                                // m4 "1" only refills the password and does not log in.
                                if (dr["m4"].ToString() == "1")//保存密码
                                {
                                    saveUpwd.Checked = true;
                                    txtPass.Value = upwd;
                                    txtPass.Attributes["pwd"] = upwd;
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
                    // Any failure while reading is logged with a marker text, and the page renders
                    // with empty fields.
                    DB.Common.LogInfo.WLlog(ex.ToString() + "检测数据库异常");
                    return;
                }
            }
        }
        protected void btnOk_Click(object sender, EventArgs e)
        {
            // The emptiness checks below apply to the trimmed values after Check_SQLINJECTION, not
            // to the raw input.
            string username = DB.Common.SafeCode.Check_SQLINJECTION(txtUserName.Value.Trim());
            string pwd = DB.Common.SafeCode.Check_SQLINJECTION(txtPass.Value.Trim());
            if (string.IsNullOrEmpty(username))
            {
                Page.ClientScript.RegisterStartupScript(typeof(DB.Login), "", "<script>alert('用户名不能为空！')</script>");
                return;
            }
            if (string.IsNullOrEmpty(pwd))
            {
                Page.ClientScript.RegisterStartupScript(typeof(DB.Login), "", "<script>alert('密码不能为空！')</script>");
                return;
            }
            if (tr_code.Visible)
            {
                //判断验证码
                string codeSession = Convert.ToString(HttpContext.Current.Session["CheckCode"]);
                string codeInput = txtCode.Value.Trim();
                // The check is case-insensitive, so "Ab3x" matches "ab3X". An empty session code
                // (none generated, or the session was lost) always fails.
                if (string.IsNullOrEmpty(codeSession) || !codeSession.ToLower().Equals(codeInput.ToLower()))
                {
                    td_info.InnerHtml = "<span style=\"color:red;font-size:13px;\">*验证码不正确！</span>";
                    return;
                }
            }
            string userid = "";
            string msg = "";
            string userInfo = "";
            // GetxyLarge returns a pass flag and gives back a message, the user id and the user
            // info through out parameters. It also receives the EXE version.
            bool isPass = DB.BU.ServerInfo.GetxyLarge(username, pwd, out msg, out userid, out  userInfo, share.GetEXEversion());
            if (isPass)
            {
                mod.AlrenoType = "2";//标注用户登录的是大账户            
                // Takes the first comma-separated item of userInfo without its quotes:
                // ",'12','34'," becomes "'12','34'", which splits to "'12'" and ends as "12".
                mod.BigUserid = userInfo.Trim(',').Split(',')[0].Trim('\'');
                // Saving happens before GetLogin because GetLogin ends with Response.Redirect,
                // which can stop the request before anything after it runs.
                SaveAutoLogin(username, pwd, autoLogin.Checked, saveUpwd.Checked);
                SavePwdForOrderOnline(username, pwd);
                GetLogin(username, userid, userInfo);
            }
            else
            {
                // Convert.ToInt32 of a missing session value is 0, so the first failure stores 1.
                Session["errorCount"] = Convert.ToInt32(Session["errorCount"]) + 1;
                // From the third failure on, the code row is shown and the next attempt is checked
                // against it.
                if (Convert.ToInt32(Session["errorCount"]) >= 3)//3次后出验证码
                    tr_code.Visible = true;
                error_info.Visible = true;
                td_info.InnerHtml = "<span style=\"color:red;font-size:13px;\">*" + msg + "</span>";
                // Only a message containing this exact text makes the page call the client
                // function gotoinitdb().
                if (msg.Contains("执行登录失败"))
                {
                    Page.ClientScript.RegisterStartupScript(typeof(DB.Login), "", ("<script>gotoinitdb();</script>"));
                }
            }
        }
        private void GetLogin(string username, string userid, string bigLogin)
        {
            // A successful login resets the failure counter, so the code row is not forced on the
            // next time.
            Session["errorCount"] = 0;
            mod.Userid = userid;
            mod.Username = username;
            // MenuPriv starts as "," and each matching row adds "code,". tpid 3, 4 and 5 add
            // themselves, tpid 1 adds 6, and other tpids add nothing. For example, rows with tpid
            // 1 and then 3 give ",6,3,".
            mod.MenuPriv = ",";
            List<JJB201005Account> listAccount = DBUserInfo.GetMyAccountList(true);
            DataSet ds = new DataSet();
            ds = DBUserInfo.GetUserPriv(userid, null);
            int i = 0;
            for (; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i]["tpid"].ToString() == "3")
                {
                    mod.MenuPriv = mod.MenuPriv + "3,";
                }
                else if (ds.Tables[0].Rows[i]["tpid"].ToString() == "4")
                {
                    mod.MenuPriv = mod.MenuPriv + "4,";
                }
                else if (ds.Tables[0].Rows[i]["tpid"].ToString() == "5")
                {
                    mod.MenuPriv = mod.MenuPriv + "5,";
                }
                else if (ds.Tables[0].Rows[i]["tpid"].ToString() == "1")
                {
                    mod.MenuPriv = mod.MenuPriv + "6,";
                }
            }
            try
            {
                // Builds a JSON text from mod and writes it through UserCheckWrite. If this
                // throws, the exception and the text go to WLlog and login continues.
                mod.Str = "{\"kkeyetype\":\"" + mod.AlrenoType + "\",\"token\":\"" + mod.ToKen + "\",\"username\":\"" + mod.Username + "\",\"userid\":\"" + mod.Userid + "\",\"menupriv\":\"" + mod.MenuPriv + "\"}";
                DB.Common.LogInfo.UserCheckWrite(mod.Str);
            }
            catch (Exception str)
            {
                DB.Common.LogInfo.WLlog(str.ToString() + mod.Str);
            }
            // Called only after every mod field used here is set.
            ServerStart.UserCatch.Instance.AddUser(mod);
            string argsPage = "Control/impprompt.aspx";
            int count = 0;
            DB.BU.StartPage dal = new DB.BU.StartPage();
            // A count of exactly 1 sends the user through startpage.aspx first. Any other count
            // uses the direct redirects below.
            count = dal.GetStatue(string.Empty);
            if (count == 1)
            {
                try
                {
                    // The URL looks like
                    // "startpage.aspx?argspage=Control/impprompt.aspx?id=7&biglog=…". endResponse
                    // is false, so the return ends the method. If listAccount is null or empty,
                    // the access throws, the empty catch swallows it, and the redirects below run.
                    Response.Redirect("startpage.aspx?argspage=" + argsPage + "?id=" + listAccount[0].accountid + "&biglog=" + Server.UrlEncode(DB.BU.DESencrypt.Encrypt_DES(bigLogin)), false);
                    return;
                }
                catch (Exception)
                {
                }
            }
            if (listAccount != null && listAccount.Count > 0)
            {
                // The account id and the encrypted, URL-encoded big-login text go on the query
                // string. This form of Redirect ends the response.
                Response.Redirect(argsPage + "?id=" + listAccount[0].accountid + "&biglog=" + Server.UrlEncode(DB.BU.DESencrypt.Encrypt_DES(bigLogin)));
            }
            else
            {
                Response.Redirect(argsPage);
            }
        }
        /// <summary>
        /// isSave is "1" whenever isAuto is set. For example, auto=true with savePwd=false stores
        /// "1","1". The bool that DBuser.SaveAutoLogin returns is ignored.
        /// </summary>
        private void SaveAutoLogin(string username, string password, bool isAuto, bool isSavePwd)
        {
            string auto = isAuto ? "1" : "0";
            string isSave = isAuto ? "1" : (isSavePwd ? "1" : "0");
            bool b = DB.BU.DBuser.SaveAutoLogin(username, password, auto, isSave);
        }
        private void SavePwd(string username, string pwd)
        {
            // Writes alreno_name and alreno_pwd as cookies that expire ten years from now.
            HttpCookie cookieName = new HttpCookie("alreno_name", username);

            //设置HttpCookie的属性

            cookieName.Expires = DateTime.Now.AddYears(10);

            HttpCookie cookiePwd = new HttpCookie("alreno_pwd", pwd);
            cookiePwd.Expires = DateTime.Now.AddYears(10);
            string username1 = Server.UrlEncode(username); // 对于转移的字符编码
            //保存记住密码
            this.Page.Response.Cookies.Add(cookieName);
            this.Page.Response.Cookies.Add(cookiePwd);
        }
        private void clearPwd()
        {
            try
            {
                // Request.Cookies.Get returns null for an absent cookie. The access then throws
                // and the empty catch ends the method before anything is re-added.
                HttpCookie cookieName = Request.Cookies.Get("alreno_name");
                HttpCookie cookiePwd = Request.Cookies.Get("alreno_pwd");
                // Setting the expiry twenty years back and sending the cookies again makes the
                // browser delete them.
                cookieName.Expires = DateTime.Now.AddYears(-20);
                cookiePwd.Expires = DateTime.Now.AddYears(-20);
                this.Page.Response.Cookies.Add(cookieName);
                this.Page.Response.Cookies.Add(cookiePwd);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 保存密码.做为提交现金订单的时候使用.特殊到此.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        private void SavePwdForOrderOnline(string username, string pwd)
        {
            // Run on every successful login. Only the password cookie is HttpOnly, and it is
            // marked Secure only when the current request came over HTTPS.
            HttpCookie cookieName = new HttpCookie("alreno_name_ool", username);

            //设置HttpCookie的属性

            cookieName.Expires = DateTime.Now.AddYears(10);

            HttpCookie cookiePwd = new HttpCookie("alreno_pwd_ool", pwd);
            cookiePwd.Expires = DateTime.Now.AddYears(10);
            cookiePwd.HttpOnly = true;
            cookiePwd.Secure = Request.IsSecureConnection;
            //保存记住密码
            this.Page.Response.Cookies.Add(cookieName);
            this.Page.Response.Cookies.Add(cookiePwd);
        }
    }
}
