/*
 * Checks the parts that several pages share, all on the running site. These are the master pages
 * that carry the account id from the URL and the report navigation's link to more accounts of one
 * engine. They also include the date control's AJAX methods, which queue report days and check
 * date ranges, the big-service test page and the account pages. Tests that add rows to the store
 * remove them afterwards, so the other tests of the collection still see the seeded accounts.
 */
using System.Net;
using Xunit;

namespace Web3.Tests
{
    /// <summary>
    /// All classes in the "Site" collection share one SiteFixture, so their tests run one after
    /// another against the same server and store.
    /// </summary>
    [Collection("Site")]
    public class SharedPartsTests
    {
        readonly SiteFixture site;
        public SharedPartsTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Calls a method of the "dt" AJAX type, fails at once if the error field is not empty, and
        /// returns the value as a string.
        /// </summary>
        string Dt(string method, object args)
        {
            var r = site.Ajax("dt", method, args);
            Assert.Equal("", r["error"].ToString());
            return (string)r["value"];
        }

        [Fact]
        public void TheMastersHandTheAccountOfTheUrlToTheirPages()
        {
            int id = site.SogouId;
            Assert.Contains("id=\"accountid\" value=\"" + id + "\"", SiteFixture.Text(site.Get("EffectOptimize/EffectOptimizeMain.aspx?id=" + id)));
            Assert.Contains("id=\"accountid\" value=\"" + id + "\"", SiteFixture.Text(site.Get("NetworkSpeed/NetworkSpeedMonitor.aspx?id=" + id)));
            // Without an id in the query, the master page answers 500.
            Assert.Equal(HttpStatusCode.InternalServerError, site.Get("EffectOptimize/EffectOptimizeMain.aspx").StatusCode);
        }

        [Fact]
        public void TheReportNavigationOffersMoreAccountsOfTheSameEngine()
        {
            int id = site.BaiduId;
            // With one account of this engine there is no "usermore" link.
            Assert.DoesNotContain("usermore", SiteFixture.Text(site.Get("report/advidea.aspx?id=" + id)));
            // A second account row with searchengineid 132 makes the link appear, and the finally
            // block deletes it so other pages stay unchanged.
            site.Exec("insert into t_account(username, searchengineid) values('demo_baidu2', 132)");
            try
            {
                Assert.Contains("reportNav1_usermore\" class=\"bgclass\"><a href=\"default.aspx?id=" + id + "\">", SiteFixture.Text(site.Get("report/advidea.aspx?de=1&id=" + id)));
            }
            finally { site.Exec("delete from t_account where username='demo_baidu2'"); }
        }

        [Fact]
        public void TheDateControlQueuesTheReportDaysAndTellsWhetherTheyAreIn()
        {
            int id = site.SogouId;
            // 2024 is a leap year, so 28 Feb to 1 Mar is three days, and GetDatadb queues three
            // rows at state 0.
            Assert.Equal("true$$yes", Dt("GetDatadb", new { aid = id, sd = "2024-02-28", ed = "2024-03-01" }));
            Assert.Equal(3, site.Sql("select dt from t_report_record where state=0 and accountid=" + id + " and dt between '2024-02-28' and '2024-03-01'").Rows.Count);
            Assert.Equal("正在获取综合统计数据,共有3天数据，还有3天数据正在获取...$$yes", Dt("GetDownLoadTip", new { aid = id, sdt1 = "2024-02-28", edt2 = "2024-03-01" }));
            // A row at state 2 leaves the pending count, so 3 pending becomes 2.
            site.Exec("update t_report_record set state=2 where accountid=" + id + " and dt='2024-02-28'");
            Assert.Equal("正在获取综合统计数据,共有3天数据，还有2天数据正在获取...$$yes", Dt("GetDownLoadTip", new { aid = id, sdt1 = "2024-02-28", edt2 = "2024-03-01" }));
            site.Exec("update t_report_record set state=2 where accountid=" + id);
            // Once every row is at state 2, the answer ends in "$$no".
            Assert.Equal("没有正在下载的数据$$no", Dt("GetDownLoadTip", new { aid = id, sdt1 = "2024-02-28", edt2 = "2024-03-01" }));

            // GetDatadbAll with aid 0 still queues days for demo_baidu, whose tip then shows both
            // days pending.
            Assert.StartsWith("true$$yes$$false$$", Dt("GetDatadbAll", new { aid = 0, sd = "2024-02-28", ed = "2024-02-29" }));
            Assert.Contains("《demo_baidu》账户本次查看共有2天数据，还有2天数据正在获取…", Dt("GetAllDownLoadTip", new { sdt1 = "2024-02-28", edt2 = "2024-02-29" }));
            // Removes the queued rows of the range for every account.
            site.Exec("delete from t_report_record where dt between '2024-02-28' and '2024-03-01'");
        }

        [Fact]
        public void TheDateControlsCheckTheRangeAndDeriveTheComparisonDates()
        {
            // A reversed range sets the first flag, and an end one day past 31 Jan sets the
            // second.
            Assert.Equal("0$0", Dt("checktwoDate", new { sdt1 = "2024-01-01", edt2 = "2024-01-31" }));
            Assert.Equal("0$1", Dt("checktwoDate", new { sdt1 = "2024-01-01", edt2 = "2024-02-01" }));
            Assert.Equal("1$0", Dt("checktwoDate", new { sdt1 = "2024-01-02", edt2 = "2024-01-01" }));
            // A 10-day range moved to begin on 31 Jan keeps its length and ends on 9 Feb.
            Assert.Equal("2024-02-09", Dt("AutoGetDate", new { sdt1 = "2024-01-01", edt2 = "2024-01-10", begintime = "2024-01-31" }));
            // In 2024, 1 Feb to 2 Mar counts both ends: 29 days in February plus 2 in March gives
            // 31.
            Assert.Equal("31", (string)site.Ajax("othdate", "GetDays", new { sd = "2024-02-01", ed = "2024-03-02" })["value"]);
        }

        [Fact]
        public void TheBigServiceTestPageShowsTheServiceAnswerOrTheError()
        {
            // Name/value pairs, so index 3 holds the txtImid value.
            string[] form = { "txtUserName", "bigdemo", "txtImid", "9001", "txtLoginID", "disk1", "chkLocal", "on", "btnOK", "" };
            Assert.Matches("<span id=\"labResult\">off:[^<]+</span>", SiteFixture.Text(site.PostBack("TestBigWebService.aspx", null, form)));
            // A non-numeric imid shows the parse exception's message in the result label.
            form[3] = "x";
            Assert.Contains("<span id=\"labResult\">Input string was not in a correct format.</span>", SiteFixture.Text(site.PostBack("TestBigWebService.aspx", null, form)));
        }

        [Fact]
        public void TheAccountPagesOpen()
        {
            Assert.Equal(HttpStatusCode.OK, site.Get("Account/Default.aspx?id=" + site.BaiduId + "&log=1").StatusCode);
            Assert.Equal(HttpStatusCode.OK, site.Get("Account/add_media.aspx").StatusCode);
        }
    }
}
