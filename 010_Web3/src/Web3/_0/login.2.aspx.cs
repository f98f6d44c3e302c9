/*
 * Drives a login page. On first load it reads a stored credential record from DBuser and either
 * fills in the form or signs in at once. On submit it checks the input, asks for a session check
 * code after three failures, and verifies the user through ServerInfo.Getxy1. On success it
 * fetches a token from pmcSystem and saves the auto-login flags and order-online cookies; GetLogin
 * then builds the user's menu privileges, registers the user with UserCatch and redirects. The mod
 * field carries AlrenoType and ToKen from btnOk_Click into GetLogin, so those must be set before
 * GetLogin runs.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Newtonsoft.Json;
using DB.BU;
using System.Collections.Generic;
using ServerStart;
namespace Web3._0
{
    public partial class login : System.Web.UI.Page
    {
        /// <summary>
        /// Filled in by btnOk_Click and GetLogin during one request, then handed to UserCatch; each
        /// page instance creates its own.
        /// </summary>
        public HtUserMod mod = new HtUserMod();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Turns off caching so the form, which may carry a stored password, is fetched fresh
            // on each visit.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);

            Response.Write(Session["current-date"]);

            // Convert.ToInt32 turns a missing session entry into 0, so the check-code row appears
            // only once three failures have been counted.
            if (System.Convert.ToInt32(Session["errorCount"]) >= 3) tr_code.Visible = true;

            if (!Page.IsPostBack)
            {
                try
                {
                    DataSet ds = DBuser.GetAutoLoginInfo();
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        // m2 holds the user name and password joined by the [&&&&] separator, e.g.
                        // "u1[&&&&]p1" splits to u1 and p1; a value without the separator gives
                        // one element and is ignored.
                        string[] info = dr["m2"].ToString().Split(new string[] { "[&&&&]" }, StringSplitOptions.None);
                        if (info.Length > 1)
                        {
                            string username = info[0];
                            string pwd = info[1];
                            txtUserName.Value = username;
                            // m3 of "1" means auto-login: both boxes are ticked, the password is
                            // filled in and btnOk_Click runs at once with null arguments, which it
                            // never reads.
                            if (dr["m3"].ToString() == "1")
                            {
                                saveUpwd.Checked = true;
                                autoLogin.Checked = true;
                                txtPass.Value = pwd;
                                txtPass.Attributes["pwd"] = pwd;
                                btnOk_Click(null, null);
                            }
                            else
                            {
                                autoLogin.Checked = false;

                                // Without auto-login, m4 of "1" only fills in the password and
                                // ticks save; otherwise only the user name is filled in.
                                if (dr["m4"].ToString() == "1")
                                {
                                    saveUpwd.Checked = true;
                                    txtPass.Value = pwd;
                                    txtPass.Attributes["pwd"] = pwd;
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
                    // Any failure while reading or parsing the stored record is logged, and the
                    // page shows the form as it stands.
                    DB.Common.LogInfo.WLlog(ex.ToString() + "检测数据库异常");
                }
            }
            // Cleared on every request, postbacks included.
            Session["adhost"] = string.Empty;
        }


        //这是一个错误登陆次数超过3次后需要验证码；
        /// <summary>
        /// 执行登陆
        /// </summary>
        protected void btnOk_Click(object sender, EventArgs e)
        {
            // txtPwd holds the user name here and userpwd the password, both trimmed and passed
            // through Check_SQLINJECTION before any use.
            string txtPwd = DB.Common.SafeCode.Check_SQLINJECTION(txtUserName.Value.Trim());

            string userpwd = DB.Common.SafeCode.Check_SQLINJECTION(txtPass.Value.Trim());

            if (string.IsNullOrEmpty(txtPwd))
            {
                Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.WebControls.Login), "", "<script>alert('用户名不能为空！')</script>");
                return;
            }
            if (string.IsNullOrEmpty(userpwd))
            {

                Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.WebControls.Login), "", "<script>alert('密码不能为空！')</script>");
                return;
            }

            // Either condition alone triggers the check. The comparison ignores case, so a stored
            // "Ab3k" accepts "aB3K", and an empty CheckCode session value fails every attempt.
            if (tr_code.Visible || System.Convert.ToInt32(System.Web.HttpContext.Current.Session["errorCount"]) >= 3)
            {
                string code = System.Convert.ToString(System.Web.HttpContext.Current.Session["CheckCode"]);
                string codeRand = txtCode.Value.Trim();
                if (string.IsNullOrEmpty(code) || !code.ToLower().Equals(codeRand.ToLower()))
                {
                    td_info.InnerHtml = "<span style=\"color:red;font-size:13px;\">*验证码不正确！</span>";
                    return;
                }

            }


            string errmsg = null, userid = null;
            // Getxy1 decides the outcome: it fills errmsg on refusal and userid on success, and it
            // is given the executable version from Code.share along with the credentials.
            bool iscan = ServerInfo.Getxy1(txtPwd, userpwd, Code.share.GetEXEversion(), out errmsg, out userid);

            if (iscan)
            {
                try
                {
                    // A token failure does not block login: a State other than "0", or any
                    // exception while calling LogInClick with the DES-encrypted credentials or
                    // while deserialising, leaves ToKen empty and the flow continues.
                    mod.AlrenoType = "1";
                    string result = pmcSystem.LogInClick(DESencrypt.Encrypt_DES(txtPwd), DESencrypt.Encrypt_DES(userpwd));
                    JsonReader jr = new JsonTextReader(new StringReader(result));
                    LoginPmc model = (LoginPmc)new JsonSerializer().Deserialize(jr, typeof(LoginPmc));
                    if (model.State == "0")
                    {
                        mod.ToKen = model.ToKen;
                    }
                    else
                    {
                        mod.ToKen = "";
                    }
                }
                catch (Exception)
                {
                    mod.ToKen = "";
                }
                // Both saves run before GetLogin because GetLogin ends in Response.Redirect, which
                // ends the response and would skip any later code.
                SaveAutoLogin(txtPwd, userpwd, autoLogin.Checked, saveUpwd.Checked);
                SavePwdForOrderOnline(txtPwd, userpwd);
                


                GetLogin(txtPwd, userid);
            }
            else
            {

                // Each refusal adds one; when the count goes from 2 to 3, the check-code row
                // appears on this same response.
                System.Web.HttpContext.Current.Session["errorCount"] = System.Convert.ToInt32(System.Web.HttpContext.Current.Session["errorCount"]) + 1;
                if (System.Convert.ToInt32(System.Web.HttpContext.Current.Session["errorCount"]) >= 3) tr_code.Visible = true;

                error_info.Visible = true;
                td_info.InnerHtml = "<span style=\"color:red;font-size:13px;\">*" + errmsg + "</span>";


                // When the message contains that marker text, a client script calling gotoinitdb()
                // is registered to run on page load.
                if (errmsg.Contains("执行登录失败"))
                {
                    Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.WebControls.Login), "", "<script>gotoinitdb();</script>");
                }

            }
        }

        private void GetLogin(string username, string userid)
        {
            // Default target, replaced below when GetMyAccountList returns an account.
            string url = "Account/Default.aspx";
            // A successful login resets the failure count, so the check code is no longer
            // required.
            System.Web.HttpContext.Current.Session["errorCount"] = 0;
            mod.Userid = userid;
            mod.Username = username;
            // MenuPriv starts with a comma, and each tpid is appended with a trailing comma. For
            // example, overtimelist "3," and nooverlist "5," give ",3,5,", so every id sits
            // between commas.
            mod.MenuPriv = ",";
            string overtimelist = "";
            string nooverlist = "";
            //获取用户过期权限；
            DataSet ds = new DataSet();
            ds = DB.Common.DBUserInfo.GetUserPriv(userid, null);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Type 2 rows are split by enddate: a date later than now goes to
                    // overtimelist, otherwise nooverlist. The format-and-reparse round trip drops
                    // fractions of a second.
                    if (ds.Tables[0].Rows[i]["type"].ToString() == "2")
                    {
                        string endtime = Convert.ToDateTime(ds.Tables[0].Rows[i]["enddate"]).ToString("yyyy-MM-dd HH:mm:ss");
                        DateTime endTime = DateTime.Parse(endtime);
                        if (endTime > DateTime.Now)
                            overtimelist += ds.Tables[0].Rows[i]["tpid"].ToString() + ",";
                        else
                            nooverlist += ds.Tables[0].Rows[i]["tpid"].ToString() + ",";
                    }
                    // Type 1 rows compare cost with money: cost 20 with money 50 goes to
                    // overtimelist, and cost 50 with money 50 goes to nooverlist. Rows of any
                    // other type are skipped.
                    if (ds.Tables[0].Rows[i]["type"].ToString() == "1")
                    {
                        if (double.Parse(ds.Tables[0].Rows[i]["cost"].ToString()) <
                            double.Parse(ds.Tables[0].Rows[i]["money"].ToString()))
                            overtimelist += ds.Tables[0].Rows[i]["tpid"].ToString() + ",";
                        else
                            nooverlist += ds.Tables[0].Rows[i]["tpid"].ToString() + ",";
                    }
                }
            }
            if (overtimelist != "")
                mod.MenuPriv = mod.MenuPriv + overtimelist;
            if (nooverlist != "")
                mod.MenuPriv = mod.MenuPriv + nooverlist;
            try
            {
                // The JSON text is built by plain concatenation without escaping and written
                // through UserCheckWrite. A failure here is logged with WLlog and does not stop
                // the login.
                mod.Str = "{\"kkeyetype\":\"" + mod.AlrenoType + "\",\"token\":\"" + mod.ToKen + "\",\"username\":\"" + mod.Username + "\",\"userid\":\"" + mod.Userid + "\",\"menupriv\":\"" + mod.MenuPriv + "\"}";
                DB.Common.LogInfo.UserCheckWrite(mod.Str);
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.ToString() + mod.Str);
            }
            // The user is registered in the shared UserCatch cache before any redirect is issued.
            ServerStart.UserCatch.Instance.AddUser(mod);




            //自动到访问页面
            List<DB.Common.JJB201005Account> list = DB.Common.DBUserInfo.GetMyAccountList(true);

            if (list != null && list.Count > 0)
            {
                
                // Only overtimelist is passed to GetDefaultUrl, together with the first account's
                // searchid.
                url = Web3._0.Code.share.GetDefaultUrl(list[0].searchid,overtimelist);
            }

            var count = 0;
            var page = new StartPage();
            count = page.GetStatue("");


            // When GetStatue returns 1, the user goes through startpage.aspx first. UrlEncode
            // keeps &log=1 inside the argspage value instead of making it a separate parameter.
            // Redirect with false does not end the response, hence the return; any exception here
            // falls through to the plain redirect below.
            if (count == 1)
            {
                try
                {
                    Response.Redirect("startpage.aspx?argspage=" + url + "?id=" + list[0].accountid + Server.UrlEncode("&log=1"), false);
                    return;
                }
                catch (Exception) { }
            }

            if (list != null && list.Count > 0)
            {
                // Appends the first account's id, e.g. url?id=7&log=1.
                url = url + "?id=" + list[0].accountid + "&log=1";
                Response.Redirect(url);
            }
            else
            {
                Response.Redirect(url);    
            }
        }

        /// <summary>
        /// 保存自动登陆
        /// </summary>
        private void SaveAutoLogin(string username, string password, bool isAuto, bool isSavePwd)
        {
            string m3 = isAuto ? "1" : "0";
            // Auto-login forces m4 to "1" too. Auto on gives m3 "1" and m4 "1"; auto off with save
            // on gives "0" and "1"; both off give "0" and "0". Page_Load reads these same flags
            // back.
            string m4 = isAuto ? "1" : (isSavePwd ? "1" : "0");
            bool b = DBuser.SaveAutoLogin(username, password, m3, m4);
        }

        /// <summary>
        /// 保存密码
        /// </summary>
        private void SavePwd(string username, string pwd)
        {
            System.Web.HttpCookie cookieusername = new System.Web.HttpCookie("alreno_name", username);
            // Both cookies last ten years and hold the raw values.
            cookieusername.Expires = DateTime.Now.AddYears(10);
            System.Web.HttpCookie cookieuserpwd = new System.Web.HttpCookie("alreno_pwd", pwd);
            cookieuserpwd.Expires = DateTime.Now.AddYears(10);

            string a = Server.UrlEncode(username);
            Page.Response.Cookies.Add(cookieusername);
            Page.Response.Cookies.Add(cookieuserpwd);
        }



        private void clearPwd()
        {
            try
            {
                System.Web.HttpCookie cookieusername = Request.Cookies.Get("alreno_name");
                System.Web.HttpCookie cookieuserpwd = Request.Cookies.Get("alreno_pwd");
                // Setting the expiry twenty years back makes the browser delete the cookies. If
                // either cookie is absent, the resulting exception is swallowed and nothing is
                // sent.
                cookieusername.Expires = DateTime.Now.AddYears(-20);
                cookieuserpwd.Expires = DateTime.Now.AddYears(-20);

                Page.Response.Cookies.Add(cookieusername);
                Page.Response.Cookies.Add(cookieuserpwd);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 保存密码，给客户订座用
        /// </summary>
        private void SavePwdForOrderOnline(string username, string pwd)
        {
            System.Web.HttpCookie cookieusername = new System.Web.HttpCookie("alreno_name_ool", username);
            cookieusername.Expires = DateTime.Now.AddYears(10);
            System.Web.HttpCookie cookieuserpwd = new System.Web.HttpCookie("alreno_pwd_ool", pwd);
            cookieuserpwd.Expires = DateTime.Now.AddYears(10);
            // Unlike SavePwd, the password cookie here is HttpOnly, and Secure follows the current
            // request, so over plain HTTP it is still sent; the name cookie has neither flag.
            cookieuserpwd.HttpOnly = true;
            cookieuserpwd.Secure = Request.IsSecureConnection;

            Page.Response.Cookies.Add(cookieusername);
            Page.Response.Cookies.Add(cookieuserpwd);
        }
    }
}
