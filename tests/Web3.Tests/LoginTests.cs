/*
 * Drives the login pages through the shared fixture: sign-in through the services, repeated wrong
 * passwords and the check code, remembered passwords, the start-page redirect and the big-customer
 * page. Each sign-in uses a fresh client from NewClient, so one attempt's cookies and session
 * don't reach the next. The t_p1 rows the site writes (keyautologin, startpage) are shared
 * database state, which the tests read back or restore. AutoLoginRow reads the remembered login as
 * "m2|m3|m4".
 */
using System.IO;
using System.Net;
using Xunit;

namespace Web3.Tests
{
    [Collection("Site")]
    public class LoginTests
    {
        readonly SiteFixture site;
        public LoginTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Reads the first keyautologin row. It throws when there is none, so it may only run after
        /// a login that wrote the row.
        /// </summary>
        string AutoLoginRow()
        {
            var t = site.Sql("select m2, m3, m4 from t_p1 where m1='keyautologin'");
            return t.Rows[0][0] + "|" + t.Rows[0][1] + "|" + t.Rows[0][2];
        }

        [Fact]
        public void SignsInThroughTheServicesWithAPmcTokenAndLands()
        {
            var r = site.SignIn(site.NewClient(), "demo", "demo123");
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            Assert.Equal("/Account/Default.aspx?id=" + site.BaiduId + "&log=1", r.Headers.Location.OriginalString);
            // Exactly two rows means each of the two engine accounts exists once after sign-in.
            Assert.Equal(2, site.Sql("select id from t_account where username in ('demo_baidu','demo_sogou')").Rows.Count);
            // The site leaves infobak in its root as DES-encrypted text. Decrypted, it is JSON
            // holding a 32-hex-digit token, the user name and the user id.
            string user = DataDB.DESencrypt.Decrypt_DES(File.ReadAllText(Path.Combine(site.Root, "infobak")));
            Assert.Matches("\"token\":\"[0-9a-f]{32}\",\"username\":\"demo\",\"userid\":\"1001\"", user);
        }

        [Fact]
        public void AWrongPasswordShowsTheReasonAndTheCodeAfterThree()
        {
            var client = site.NewClient();
            string page = "";
            // Before each of the three wrong posts the page must not yet ask for a code, and after
            // the third it must.
            for (int i = 1; i <= 3; i++)
            {
                Assert.DoesNotContain("txtCode", page);
                page = SiteFixture.Text(site.PostBack("Login.aspx", client, "txtUserName", "demo", "txtPass", "bad", "BtnImg_dbtnOk.x", "1", "BtnImg_dbtnOk.y", "1"));
                Assert.Contains("用户名或密码错误", page);
            }
            Assert.Contains("txtCode", page);
            Assert.Contains("<img src=\"CheckCode.ashx\"", page);
            // The image is fetched on the same client as the failed posts. Its first four bytes
            // are the GIF signature.
            var image = site.Get("CheckCode.ashx", client);
            Assert.Equal("image/gif", image.Content.Headers.ContentType.MediaType);
            Assert.Equal("GIF8", System.Text.Encoding.ASCII.GetString(image.Content.ReadAsByteArrayAsync().Result, 0, 4));
            // This resubmits from the last page with the right password but a wrong code. The
            // status stays 200 with the code error, so the code is checked even when the password
            // is correct.
            var r = site.PostBackFrom(page, "Login.aspx", client, "txtUserName", "demo", "txtPass", "demo123", "txtCode", "wrong", "BtnImg_dbtnOk.x", "1", "BtnImg_dbtnOk.y", "1");
            Assert.Equal(HttpStatusCode.OK, r.StatusCode);
            Assert.Contains("*验证码不正确！", SiteFixture.Text(r));
        }

        [Fact]
        public void RemembersThePasswordAndSignsInByItself()
        {
            // With autoLogin on, name and password are stored joined by [&&&&], with both flags 1.
            // A new client is then redirected from Login.aspx without posting anything.
            Assert.Equal(HttpStatusCode.Found, site.PostBack("Login.aspx", site.NewClient(), "txtUserName", "demo", "txtPass", "demo123", "autoLogin", "on", "BtnImg_dbtnOk.x", "1", "BtnImg_dbtnOk.y", "1").StatusCode);
            Assert.Equal("demo[&&&&]demo123|1|1", AutoLoginRow());
            Assert.Equal(HttpStatusCode.Found, site.Get("Login.aspx", site.NewClient()).StatusCode);

            // saveUpwd alone leaves the first flag at 0. Login.aspx then renders the stored
            // password into the page instead of redirecting.
            Assert.Equal(HttpStatusCode.Found, site.PostBack("Login.aspx", site.NewClient(), "txtUserName", "demo", "txtPass", "demo123", "saveUpwd", "on", "BtnImg_dbtnOk.x", "1", "BtnImg_dbtnOk.y", "1").StatusCode);
            Assert.Equal("demo[&&&&]demo123|0|1", AutoLoginRow());
            var r = site.Get("Login.aspx", site.NewClient());
            Assert.Equal(HttpStatusCode.OK, r.StatusCode);
            Assert.Contains("pwd=\"demo123\"", SiteFixture.Text(r));

            // A plain sign-in clears the stored password and both flags. This also leaves the row
            // in its cleared state for the other tests.
            site.SignIn(site.NewClient(), "demo", "demo123");
            Assert.Equal("demo[&&&&]|0|0", AutoLoginRow());
            Assert.DoesNotContain("demo123", SiteFixture.Text(site.Get("Login.aspx", site.NewClient())));
        }

        [Fact]
        public void LandsOnTheStartPageWhenItIsOn()
        {
            // With startpage set to '1', the landing URL is handed to startpage.aspx as argspage,
            // with its & and = percent-encoded. The row is deleted in finally.
            site.Exec("insert into t_p1(m1,m2,m3) values('startpage','1','')");
            try
            {
                var r = site.SignIn(site.NewClient(), "demo", "demo123");
                Assert.Equal("/startpage.aspx?argspage=Account/Default.aspx?id=" + site.BaiduId + "%26log%3d1", r.Headers.Location.OriginalString);
            }
            finally { site.Exec("delete from t_p1 where m1='startpage'"); }
        }

        [Fact]
        public void ABigCustomerIsCheckedByTheBigServiceAndStopsAtTheLicenceGate()
        {
            // The finally signs demo in again, so the stored login state is back to plain for the
            // tests that follow.
            try
            {
                var client = site.NewClient();
                Assert.Contains("用户密码错误", SiteFixture.Text(site.PostBack("loginLarge.aspx", client, "txtUserName", "bigdemo", "txtPass", "bad", "dbtnOk", "")));
                var r = site.PostBack("loginLarge.aspx", client, "txtUserName", "bigdemo", "txtPass", "big123", "dbtnOk", "");
                Assert.Equal(HttpStatusCode.OK, r.StatusCode);
                Assert.Contains("*执行登录失败！", SiteFixture.Text(r));    // the licence gate refuses
                // The big customer's big_baidu account row exists once even though the licence
                // gate refuses the sign-in.
                Assert.Equal(1, site.Sql("select id from t_account where username='big_baidu'").Rows.Count);
            }
            finally { site.SignIn(site.NewClient(), "demo", "demo123"); }
        }
    }
}
