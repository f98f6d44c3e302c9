/*
 * Covers the start page's account list and its at-sign-in switch, both driven through the
 * startpage Submit AJAX method. Results are checked both in the store and in the rendered HTML.
 * Type 0 sets an account's pause flag from status, and type 1 stores the switch as m2 of the t_p1
 * row "startpage".
 */
using Xunit;

namespace Web3.Tests
{
    [Collection("Site")]
    public class StartPageTests
    {
        readonly SiteFixture site;
        public StartPageTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// The target URL's &amp; and = are percent-encoded so that log=1 stays inside the argspage
        /// value.
        /// </summary>
        string Page(int id)
        {
            return SiteFixture.Text(site.Get("startpage.aspx?argspage=Account/Default.aspx?id=" + id + "%26log%3d1"));
        }

        [Fact]
        public void ListsTheAccountsAndPausesOrStartsTheirRules()
        {
            int id = site.BaiduId;
            // A null error means the call succeeded, and pause is read back as a long.
            Assert.Null(site.Ajax("Web3._0.startpage", "Submit", new { type = 0, status = 1, accid = id })["error"].ToObject<object>());
            Assert.Equal(1L, site.Sql("select pause from t_account where id=" + id).Rows[0][0]);
            string page = Page(id);
            Assert.Contains("id=\"stus" + id + "\" src=\"images/icon_pause.gif\" title =\"暂停\" /></th><td width=\"160\">demo_baidu(百度)", page);
            Assert.Contains("demo_sogou(搜狗)", page);
            Assert.Contains("<a href=\"Account/Default.aspx?id=" + id + "&log=1\">", page);
            // The page registers the AJAX proxy for Submit.
            Assert.Contains("[\"startpage\"]={url:\"/ajaxpro/Web3._0.startpage,Web3.ashx\",\"Submit\":", page);

            // Setting status 0 un-pauses the account, so later tests see it started.
            site.Ajax("Web3._0.startpage", "Submit", new { type = 0, status = 0, accid = id });
            Assert.Contains("id=\"stus" + id + "\" src=\"images/icon_start.gif\"", Page(id));
        }

        [Fact]
        public void TurnsTheStartPageAtSignInOnAndOff()
        {
            // The finally block deletes the row, which leaves the switch as it was before the
            // test.
            site.Ajax("Web3._0.startpage", "Submit", new { type = 1, status = 1, accid = 0 });
            try
            {
                Assert.Equal("1", site.Sql("select m2 from t_p1 where m1='startpage'").Rows[0][0]);
                Assert.Matches("<input[^>]*id=\"chk_box\"[^>]*checked=\"checked\"", Page(site.BaiduId));
                site.Ajax("Web3._0.startpage", "Submit", new { type = 1, status = 0, accid = 0 });
                Assert.Equal("0", site.Sql("select m2 from t_p1 where m1='startpage'").Rows[0][0]);
                Assert.DoesNotMatch("<input[^>]*id=\"chk_box\"[^>]*checked=\"checked\"", Page(site.BaiduId));
            }
            finally { site.Exec("delete from t_p1 where m1='startpage'"); }
        }
    }
}
