/*
 * Exercises the click-protection and visit-tracking pages of the running site through the shared
 * "Site" fixture, using its HTTP, Ajax and SQL helpers. The constructor seeds one finished GA
 * period for the Baidu account once per process. Most tracking tests then read pages through Track
 * and check figures derived from those seeded rows. The click tests call pmcClickDetail and
 * pmcDetailsReport Ajax methods through PmcCall or post export forms with a token read from disk.
 * The last test binds a GA account for the Sogou account and waits for a download before reading
 * its pages.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web3.Tests
{
    /// <summary>Click protection (PreventMaliciousclicks) and site tracking (track, GA)</summary>
    [Collection("Site")]
    public class ClickTrackTests
    {
        /// <summary>
        /// Full type names of the Ajax classes that PmcCall and site.Ajax dispatch to.
        /// </summary>
        const string Pmc = "Web3._0.PreventMaliciousclicks.pmcClickDetail", Top = "Web3._0.track.TrackTop";
        /// <summary>
        /// Query-string range matching the seeded t_ga_period row, so the tracking pages read that
        /// period.
        /// </summary>
        const string Days = "&startTime=2024-01-01&endTime=2024-01-03";
        /// <summary>
        /// Static because xUnit builds a new instance per test; it keeps the seed rows from being
        /// inserted twice into the shared database.
        /// </summary>
        static bool filled;
        readonly SiteFixture site;

        public ClickTrackTests(SiteFixture site)
        {
            this.site = site;
            // Only the first constructed instance seeds.
            if (filled) return;
            filled = true;
            // one GA period of the Baidu account, 2024-01-01..03, as TrackTop's download leaves it (status 2: done)
            site.Exec("insert into t_ga_period(accountid,startdate,enddate,status) values(" + site.BaiduId + ",'2024-01-01','2024-01-03',2)");
            // Takes the highest id as the period just inserted, so every detail row below hangs
            // off it.
            string p = site.Sql("select max(id) from t_ga_period").Rows[0][0].ToString();
            // Each statement uses P as the period-id placeholder; only the "P," text is replaced,
            // which covers every value tuple here because each starts with it.
            foreach (string sql in new[] {
                "t_ga_summary(periodid,visits,pageviews,timeOnSite,bounces,entrances,newVisits,visitors) values(P,10,30,600,4,8,5,7)",
                "t_ga_dayline(periodid,keyname,visits,visitors,pageviews,timeOnSite,bounces,entrances) values(P,'20240101',2,2,6,100,1,2),(P,'20240102',3,2,9,200,1,2),(P,'20240103',5,3,15,300,2,4)",
                "t_ga_source(periodid,source,medium,visits,pageviews,timeOnSite,bounces,entrances,newVisits) values(P,'(direct)','(none)',4,8,240,2,4,2),(P,'x.com','referral',2,6,60,1,2,1),(P,'baidu','organic',4,16,300,1,2,2)",
                "t_ga_content_page(periodid,keyname,visits,pageviews,timeOnPage,bounces,exits) values(P,'/index.html',6,20,300,1,5)",
                "t_ga_map_region(periodid,source,medium,visits,pageviews,timeOnSite,bounces,entrances,newVisits) values(P,'China','Beijing',5,10,300,2,4,3)",
                "t_ga_loyalty(periodid,keyname,visits) values(P,'1',6),(P,'2',4)",
                "t_ga_goal(periodid,number,name) values(P,1,'注册')",
                "t_ga_goal_summary(periodid,goal1Completions,goalCompletionsAll) values(P,3,3)",
                "t_ga_goal_dayline(periodid,keyname,goal1Completions,goalCompletionsAll) values(P,'20240101',0,0),(P,'20240102',1,1),(P,'20240103',2,2)" })
                site.Exec("insert into " + sql.Replace("P,", p + ","));
        }

        /// <summary>a track page; the first one of a session (or of another account) answers only TrackTop's redirect</summary>
        string Track(string url)
        {
            // When the response is only the redirect script, the same URL is fetched once more and
            // that second page is returned.
            string t = SiteFixture.Text(site.Get(url));
            return t.Contains("location.href='Visitor_Summary.aspx") ? SiteFixture.Text(site.Get(url)) : t;
        }

        static void Chart(string page, string root = "graph")
        {
            // Takes the first root element, which must have an attribute after the tag name, up to
            // the nearest closing tag. Parse throws if the chart XML is malformed, and that
            // exception is the check.
            XDocument.Parse(Regex.Match(page, "<" + root + " .*?</" + root + ">", RegexOptions.Singleline).Value);
        }

        string Token()
        {
            // tokens.xml sits in services/App_Data/kept beside the site root's parent directory.
            string kept = Path.Combine(Path.GetDirectoryName(site.Root), "services", "App_Data", "kept", "tokens.xml");
            // First throws when no t element has userid 1001, failing the calling test before any
            // post.
            return XDocument.Load(kept).Root.Elements("t").First(t => (string)t.Attribute("userid") == "1001").Attribute("token").Value;
        }

        JObject PmcCall(string type, string method, string post)
        {
            // The request body is the JSON text passed in as strpost.
            JObject r = site.Ajax(type, method, new { strpost = post });
            Assert.Equal(JTokenType.Null, r["error"].Type);
            // The Ajax value is itself a JSON string, so it is parsed a second time.
            return JObject.Parse((string)r["value"]);
        }

        [Fact]
        public void ClickDetailsOfAPeriodAndTheirDailyCounts()
        {
            JObject list = PmcCall(Pmc, "CustomPmcDetailInfo", "{\"sdate\":\"2024-03-01\",\"edate\":\"2024-03-03\",\"keyword\":\"鲜花\"}");
            Assert.Equal("0", (string)list["state"]);
            // IPs are sorted before comparing, so the order the server lists them in does not
            // matter.
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, list["list"].Select(c => (string)c["ip"]).OrderBy(s => s));
            JObject days = PmcCall(Pmc, "GetDetailsStatistical", "{\"sdate\":\"2024-03-01\",\"edate\":\"2024-03-03\"}");
            // Single also requires that exactly one day in the range has clicks.
            Assert.Equal(2, (int)days["list"].Single()["clicks"]);
        }

        [Fact]
        public void AddsAnIPToTheWhiteList()
        {
            Assert.Equal("0", (string)PmcCall(Pmc, "AddIPToWhiteList", "{\"ip\":\"10.0.0.1\",\"type\":\"0\"}")["state"]);
            // Reading the IP back shows the whitelist change on its detail row.
            JObject list = PmcCall(Pmc, "NewGetPmcDetailInfo", "{\"ip\":\"10.0.0.1\"}");
            Assert.Equal("0", (string)list["list"].Single()["iptype"]);
            Assert.Equal("-1", (string)list["list"].Single()["doresult"]);
        }

        [Fact]
        public void ExportsClickDetailsToExcel()
        {
            // out_un carries the JSON filter for one day; the token and user id must match an
            // entry in tokens.xml.
            var r = site.Post("PreventMaliciousclicks/pmcClickDetail.aspx", null, "out_token", Token(), "out_userID", "1001",
                "out_un", "{\"sdate\":\"2024-03-02\",\"edate\":\"2024-03-02\"}", "out_se", "6");
            Assert.Equal("application/vnd.ms-excel", r.Content.Headers.ContentType.MediaType);
            string xls = SiteFixture.Text(r);
            Assert.Contains("<td>上海</td><td width='9%'>移动设备</td>", xls);
            // Two exported rows carry the keyword.
            Assert.Equal(2, Regex.Matches(xls, "<td>鲜花</td>").Count);
        }

        [Fact]
        public void ExportOfADayWithoutClicksSaysSo()
        {
            // An empty filter selects no clicks, so the response is a message rather than a sheet.
            var r = site.Post("PreventMaliciousclicks/pmcClickDetail.aspx", null, "out_token", Token(), "out_userID", "1001", "out_un", "{}", "out_se", "1");
            Assert.StartsWith("没有数据可以导出!", SiteFixture.Text(r));
        }

        [Fact]
        public void DetailsReportAndKeywordPrice()
        {
            Assert.Equal(HttpStatusCode.OK, site.Get("PreventMaliciousclicks/pmcDetailsReport.aspx").StatusCode);
            const string rep = "Web3._0.PreventMaliciousclicks.pmcDetailsReport";
            JObject byKey = PmcCall(rep, "GetDetailsReport", "{\"sdate\":\"2024-03-01\",\"edate\":\"2024-03-31\"}");
            Assert.Equal(2, (int)byKey["list"].Single(k => (string)k["keyword"] == "鲜花")["clicks"]);
            // Two price rows under one keyword name for the Baidu account.
            site.Exec("insert into t_keyword(accountid,realid,aname,price) values(" + site.BaiduId + ",91121,'鲜花',1.5),(" + site.BaiduId + ",91122,'鲜花',2.25)");
            // With both rows present, 2.25 is returned rather than 1.5.
            Assert.Equal(2.25, (double)site.Ajax(rep, "GetKeyWordPrice", new { keyword = "鲜花" })["value"]);
            // A keyword with no row gets 0.99.
            Assert.Equal(0.99, (double)site.Ajax(rep, "GetKeyWordPrice", new { keyword = "no such keyword" })["value"]);
        }

        [Fact]
        public void VisitorSummaryShowsTheStoredPeriod()
        {
            string page = Track("track/Visitor_Summary.aspx?id=" + site.BaiduId + Days);
            // Traced from the seed: visitors 7, visits 10, pageviews 30, 600 s / 10 visits =
            // 00:01:00, bounces 4 / entrances 8 = 50.00.
            Assert.Contains("7 10 30 00:01:00 50.00", page);
            Assert.Contains("/index.html", page);
            Chart(page);
            // Counts set elements inside the first graph only.
            Assert.Equal(3 + 2, Regex.Matches(Regex.Match(page, "<graph .*?</graph>").Value, "<set ").Count);
        }

        [Fact]
        public void VisitorTrendPerDay()
        {
            string page = Track("track/Visitor_Trend.aspx?tid=3&id=" + site.BaiduId + Days);
            Assert.Matches("<title>\\s*浏览量\\s*</title>", page);
            // tid=3 selects pageviews; 2024-01-03 has 15, the largest of 6, 9 and 15, so its bar
            // takes the full 400 px.
            Assert.Contains("2024年01月03日</td><td><img src='../images/bgc.gif' width='400' height='16' /> 15 ", page);
            Chart(page);
        }

        [Fact]
        public void VisitorLoyaltyShare()
        {
            string page = Track("track/Visitor_Loyalty.aspx?tid=1&id=" + site.BaiduId + Days);
            // One-visit loyalty is 6 of the 10 summary visits, 60.00 percent.
            Assert.Contains("<td>1 次</td><td class='alignR'>6</td><td><img src='../images/bgc.gif' width='210' height='16' /> 60.00", page);
        }

        [Fact]
        public void VisitorMapRegionsOfACountry()
        {
            string page = Track("track/Visitor_Map2.aspx?c=China&id=" + site.BaiduId + Days);
            Assert.Contains("<province name='Beijing' value='5'/>", page);
            // Beijing: 10 pageviews / 5 visits = 2.00, 300 s / 5 = 00:01:00.
            Assert.Contains("<td>Beijing</td><td class='alignR'>5</td><td class='alignC'>2.00</td><td>00:01:00</td>", page);
        }

        [Fact]
        public void SourceSummaryAndDirectTraffic()
        {
            string page = Track("track/Source_Summary.aspx?id=" + site.BaiduId + Days);
            // Direct traffic sums to 4 visits and the x.com referral to 2.
            Assert.Contains("<set name='直接流量' value='4'", page);
            Assert.Contains("<set name='引荐流量' value='2'", page);
            Chart(page);
            // Direct row: visits 4, pageviews 8, 240 s / 4 = 00:01:00, bounces 2 / entrances 4 =
            // 50.00.
            Assert.Contains("4 8 00:01:00 50.00", Track("track/Source_Direct.aspx?id=" + site.BaiduId + Days));
        }

        [Fact]
        public void ContentTopPages()
        {
            string page = Track("track/content_Type.aspx?tid=1&id=" + site.BaiduId + Days);
            // The figures match the seeded page: 300 s / (20 pageviews − 5 exits) = 00:00:20 and 5
            // exits / 20 pageviews = 25.00.
            Assert.Contains("<td>1.</td><td>/index.html</td><td class='alignR'>20</td><td class='alignC'>00:00:20</td><td>25.00", page);
        }

        [Fact]
        public void GoalCompletionsAndRate()
        {
            string total = Track("track/Goal_Total.aspx?gid=1&id=" + site.BaiduId + Days);
            Assert.Contains("<option value='1' selected>目标1: 注册</option>", total);
            Assert.Contains("\"注册\":3次", total);
            string rate = Track("track/Goal_Rate.aspx?gid=1&id=" + site.BaiduId + Days);
            // 3 completions / 10 visits = 30.00.
            Assert.Contains("30.00", rate);
            // Day rates are 0/2, 1/3 and 2/5; 2024-01-03's 40.00 is the highest, so it gets the
            // full 240 px bar.
            Assert.Contains("2024/01/03</td><td><img src='../images/bgc.gif' width='240' height='16' /> 40.00", rate);
        }

        [Fact]
        public void ExportsAPostedTableWithoutImagesAndLinks()
        {
            var r = site.Post("track/Export.aspx", null, "data", "<tr><td><img src='x.gif' /><a href='p'>鲜花</a></td></tr>");
            Assert.Equal("application/vnd.xls", r.Content.Headers.ContentType.MediaType);
            // Image and anchor tags are dropped, their text kept, and the rows wrapped in a
            // bordered table.
            Assert.Contains("<table border='1'><tr><td>鲜花</td></tr></table>", SiteFixture.Text(r));
        }

        [Fact]
        public void BindsGAAndDownloadsAPeriod()
        {
            // One account with one goal and two dated rows; later totals are sums over these rows.
            File.WriteAllText(Path.Combine(site.Root, "GoogleAnalytics.xml"),
                "<ga><account user='u@x' password='pw' webPropertyId='UA-1-1' tableId='ga:1' title='site'><goal id='1' name='buy'/>" +
                "<row date='2024-02-01' source='(direct)' medium='(none)' pagePath='/a' visitCount='1' daysSinceLastVisit='0' visitLength='30' pageDepth='2' visits='3' pageviews='7' visitors='2' goal1Completions='1'/>" +
                "<row date='2024-02-02' source='baidu' medium='organic' pagePath='/b' visitCount='2' daysSinceLastVisit='3' visitLength='100' pageDepth='1' visits='4' pageviews='5' visitors='4'/></account></ga>");
            // a period already there: opening it downloads nothing and makes the Sogou account TrackTop's
            site.Exec("insert into t_ga_period(accountid,startdate,enddate,status) values(" + site.SogouId + ",'2024-01-01','2024-01-03',2)");
            // Opening the existing period makes Sogou the current account, which the parameterless
            // TrackTop calls below act on.
            Track("track/Visitor_Summary.aspx?id=" + site.SogouId + Days);
            // Before binding, GA is reported as not set.
            Assert.False((bool)site.Ajax(Top, "checkIsSetGa", null)["value"]);
            Assert.Equal("yes", (string)site.Ajax(Top, "setAccountNumber", new { gaName = "u@x", gaPassword = "pw", gaNetworkProperties = "UA-1-1", kst = "2024-01-01", jst = "2024-01-03" })["value"]);
            Assert.Equal("u@x$$UA-1-1$$yes", (string)site.Ajax(Top, "getGAccount", null)["value"]);
            // After binding, the period inserted above no longer exists for the Sogou account.
            Assert.Equal(0, Convert.ToInt32(site.Sql("select count(*) from t_ga_period where accountid=" + site.SogouId).Rows[0][0]));

            // Opening a range with no stored period starts the download.
            Track("track/Visitor_Summary.aspx?id=" + site.SogouId + "&startTime=2024-02-01&endTime=2024-02-02");
            // Polls every 500 ms, at most 60 times (about 30 s), until getState reports 1. A
            // timeout does not fail here but leaves the assertions below to fail.
            for (int i = 0; i < 60 && (string)site.Ajax(Top, "getState", new { startTime = "2024-02-01", endTime = "2024-02-02" })["value"] != "1"; i++)
                Thread.Sleep(500);
            string page = Track("track/Visitor_Summary.aspx?id=" + site.SogouId + "&startTime=2024-02-01&endTime=2024-02-02");
            // Sums of the two rows: visitors 2+4 = 6, visits 3+4 = 7, pageviews 7+5 = 12.
            Assert.Contains("6 7 12 ", page);
            // The goal named in the XML file is stored with the downloaded period.
            Assert.Contains("<option value='1' selected>目标1: buy</option>", Track("track/Goal_Total.aspx?gid=1&id=" + site.SogouId + "&startTime=2024-02-01&endTime=2024-02-02"));
        }
    }
}
