/*
 * Exercises the report, weekly report, effect optimisation, natural ranking and speed monitor
 * endpoints, mostly through AjaxPro calls wrapped by Ajax, which fails the test on any server
 * error text. The constructor seeds cost rows for account A once per test run, guarded by the
 * static filled flag, and never removes them; the expected totals below are computed from those
 * rows. A exists in t_account only inside WithAccount, so tests that need A among the signed-in
 * user's accounts wrap their calls in it. Other tests pass A's id straight to the endpoints. The
 * natural-ranking and speed tests rebuild their own rows for K and P through Keyword and Speed
 * before asserting.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web3.Tests
{
    /// <summary>Reports, weekly report, effect optimisation, natural ranking, network speed</summary>
    [Collection("Site")]
    public class ReportsTests
    {
        const int A = 99201;    // a Baidu account of these tests; in t_account only while a test runs
        const int K = A + 2, P = A + 4;    // the accounts of the natural-ranking and the speed-monitor tests
        /// <summary>
        /// These are the type names passed to Ajax. R is a prefix completed with the page class,
        /// while E, N and S are whole class names.
        /// </summary>
        const string R = "Web3._0.report.", E = "Web3._0.EffectOptimize.EffectOptimizeMain", N = "Web3._0.NaturalRanking.NaturalRanking", S = "Web3._0.NetworkSpeed.NetworkSpeedMonitor";
        /// <summary>
        /// xUnit creates a new instance for every test, so this static flag is what limits the
        /// seeding to the first instance.
        /// </summary>
        static bool filled;
        readonly SiteFixture site;

        public ReportsTests(SiteFixture site)
        {
            this.site = site;
            if (filled) return;
            // The flag is set before the inserts, so a failing insert is not retried by later
            // instances.
            filled = true;
            // 2023-03-01..05 (no 03-03, 03-05) and 02-25: account, plans 501/502, unit 601, keywords 701-703, idea 801
            foreach (string v in new[] {
                "t_account_cost_daily(accountid,dt,cost,clks,imps,cpc) values(A,'2023-03-01',10,5,50,2),(A,'2023-03-02',20,5,50,4),(A,'2023-03-04',30,10,100,3),(A,'2023-02-25',40,8,80,5)",
                "t_campaign_cost_daily(accountid,dt,planrealid,planname,cost,clks,imps,machinetype) values(A,'2023-03-01',501,'plan A',10,5,50,1),(A,'2023-03-02',502,'plan B&C',20,5,50,2),(A,'2023-02-25',501,'plan A',40,8,80,1)",
                "t_cost_group(accountid,dt,planrealid,keyid,keyname,cost,clicks,imps) values(A,'2023-03-01',501,601,'unit A',6,3,30),(A,'2023-03-04',501,601,'unit A',4,1,10),(A,'2023-02-25',501,601,'unit A',9,3,30)",
                "t_cost_keyword(accountid,dt,planrealid,unitrealid,keyid,keyname,cost,clicks,imps) values(A,'2023-03-01',501,601,701,'flowers',6,3,30),(A,'2023-03-02',501,601,702,'roses & lilies',2,1,10),(A,'2023-03-04',501,601,703,'tulips',1,1,5)",
                "t_cost_idea(accountid,dt,planrealid,unitrealid,keyid,keyname,cost,clicks,imps) values(A,'2023-03-01',501,601,801,'idea one',4,2,20),(A,'2023-03-04',501,601,801,'idea one',2,2,10)" })
                site.Exec("insert into " + v.Replace("(A,", "(" + A + ","));
            // the weekly report's days: last week (-14..-8) 50 a day, 10 clicks; this week (-7..-1) 20/10, with -3 60/2 and -1 9/13
            for (int d = -15; d <= -1; d++)
                site.Exec("insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(" + A + ",'" + Day(d) + "'," + (d == -15 ? "1000,100" : d <= -8 ? "50,10" : d == -3 ? "60,2" : d == -1 ? "9,13" : "20,10") + ",100)");
            // This is the one keyword row inside this week. Its 12 cost over 4 clicks gives the
            // 3.00 asserted in the weekly table, 12 of the week's 169 cost is 7.10%, and 4 of 65
            // clicks is 6.15%.
            site.Exec("insert into t_cost_keyword(accountid,dt,keyid,keyname,cost,clicks,imps,avgrank) values(" + A + ",'" + Day(-2) + "',711,'weekly word',12,4,40,2)");
        }

        /// <summary>
        /// The dates are relative to today, so the weekly rows move with the day the tests run.
        /// </summary>
        static string Day(int d) { return DateTime.Today.AddDays(d).ToString("yyyy-MM-dd"); }

        /// <summary>runs a job with account A in t_account (so the signed-in user's Baidu accounts are demo_baidu and A)</summary>
        void WithAccount(Action job)
        {
            // The finally deletes A and resets t_account's SQLite autoincrement counter to the
            // highest remaining id. Without the reset, the explicit id 99201 would raise the
            // counter and later rows inserted without an id would continue from it.
            site.Exec("insert into t_account(id,username,searchengineid,url) values(" + A + ",'r12_a',132,'http://r12.example/')");
            try { job(); }
            finally { site.Exec("delete from t_account where id=" + A + "; update sqlite_sequence set seq=(select max(id) from t_account) where name='t_account'"); }
        }

        /// <summary>
        /// Any non-empty error fails the test here. The value comes back as its string form, so
        /// numbers and booleans arrive as text such as "1" or "True".
        /// </summary>
        string Ajax(string type, string method, object args, HttpClient client = null)
        {
            JObject r = site.Ajax(type, method, args, client);
            Assert.Equal("", r["error"].ToString());
            return r["value"].ToString();
        }

        /// <summary>an NPOI workbook (the site's bin/NPOI.Core), new or read from a stream</summary>
        static dynamic Xls(SiteFixture site, params object[] stream)
        {
            // Loads the workbook type by reflection from the site's bin folder. A stream argument
            // reads an existing workbook and no argument makes a new one; dynamic lets callers use
            // GetSheet and GetRow without a compile-time reference.
            return Activator.CreateInstance(System.Reflection.Assembly.LoadFrom(Path.Combine(site.Root, "bin", "NPOI.Core.dll")).GetType("NPOI.HSSF.UserModel.HSSFWorkbook"), stream);
        }

        static string Cell(dynamic sheet, int row, int col)
        {
            // Throws when the row or cell is missing, and returns the cell's ToString text.
            return sheet.GetRow(row).GetCell(col).ToString();
        }

        [Fact]
        public void AdIdeaReportDrawsTheDailyTrendAndPagesTheIdeas()
        {
            Assert.Equal(HttpStatusCode.OK, site.Get("report/advidea.aspx?id=" + A).StatusCode);
            // The chart has one set per day of the range, with 0 on the two days without an idea
            // row. The values 2 and 2 match the clicks of the two idea rows.
            string chart = Ajax(R + "advidea", "GetIdeaData", new { aid = A, tp = 1, sdate = "2023-03-01", edate = "2023-03-04" });
            Assert.Contains("<set name='1日' value='2' color='0d53cf' /><set name='2日' value='0' color='0d53cf' /><set name='3日' value='0' color='0d53cf' /><set name='4日' value='2' color='0d53cf' /></graph>$$1", chart);
            string table = Ajax(R + "advidea", "GetKeyData", new { aid = A, pageIndex = 1, pageSize = 10, sdate = "2023-03-01", edate = "2023-03-05", sortName = "cost", sortType = 1, cloSpan = 0 });
            // Summed over the range, the idea has cost 6 and 4 clicks, giving ￥1.50 a click, and 4
            // of 30 impressions gives 13.33%. The tail $$1 matches the single idea.
            Assert.EndsWith("<tr><td style='text-align:left;'>idea one</td><td>￥1.50</td><td>￥6.00</td><td>13.33%</td><td>30</td><td>4</td> </tr>$$1", table);
            // A range with no rows yields the no-data text and a count of 0.
            Assert.Equal("暂无数据!$$0", Ajax(R + "advidea", "GetIdeaData", new { aid = A, tp = 1, sdate = "2022-03-01", edate = "2022-03-04" }));
        }

        [Fact]
        public void AccountComparisonDrawsThePieAndTheDailyLines()
        {
            WithAccount(() =>
            {
                Assert.Equal(HttpStatusCode.OK, site.Get("report/default.aspx?id=" + A).StatusCode);
                // tp 0 compares cost. A's days in the range sum to 10 + 20 + 30 = 60.
                Assert.Matches("caption='帐户花费对比分析'.*<set label='r12_a' value='60' />", Ajax(R + "_default", "GetAccountCost", new { tp = 0, gditype = 0, sdate = "2023-03-01", edate = "2023-03-05" }));
                Assert.Contains("caption='帐户平均每次点击费用对比分析'", Ajax(R + "_default", "GetAccountCost", new { tp = 2, gditype = 0, sdate = "2023-03-01", edate = "2023-03-05" }));
                // The two days without a row appear as 0 in the value list and as blanks in the
                // name list.
                Assert.Equal("<gdi><title>多帐户花费对比</title><name>r12_a</name><max>45:0</max><user><name>r12_a:r12_a::r12_a:</name><value>10:20:0:30:0</value></user><color></color><days>2023-03-01:2023-03-05</days><memo>花费</memo></gdi>$$1",
                    Ajax(R + "_default", "GetZheXianTu", new { tp = 0, sdate = "2023-03-01", edate = "2023-03-05" }));
            });
        }

        [Fact]
        public void AccountComparisonOfALoneAccountGoesToTheSingleAccountReport()
        {
            // For the fixture's Sogou account, the comparison page redirects to the single-account
            // report.
            HttpResponseMessage r = site.Get("report/default.aspx?id=" + site.SogouId);
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            Assert.EndsWith("/report/bolin.aspx?id=" + site.SogouId, r.Headers.Location.ToString());
        }

        [Fact]
        public void GroupReportComparesPeriodsPagesTheKeywordsAndExports()
        {
            Assert.Equal(HttpStatusCode.OK, site.Get("report/group.aspx?id=" + A).StatusCode);
            // comp1 holds unit 601's cost on each day (6 on the first, 4 on the fourth). comp2
            // holds the compared period slot by slot, and its one row of 9 falls on that period's
            // second day.
            string trend = Ajax(R + "group", "GetQuShi", new { tp = 1, v = 0, aid = A, planid = 501, groupid = 601, sdate = "2023-03-01", edate = "2023-03-04", odst = "2023-02-24", oedt = "2023-02-27" });
            Assert.Contains("<comp1>6:0:0:4</comp1><comp2>0:9:0:0</comp2>", trend);
            // A compared period with no rows still gives four zeros rather than an empty list.
            Assert.Contains("<comp1>6:0:0:4</comp1><comp2>0:0:0:0</comp2>", Ajax(R + "group", "GetQuShi", new { tp = 1, v = 0, aid = A, planid = 501, groupid = 601, sdate = "2023-03-01", edate = "2023-03-04", odst = "2023-02-10", oedt = "2023-02-13" }));
            // pageSize 2 cuts the table to two keywords, while $$3 still counts all three. flowers
            // is 6 over 3 clicks (￥2.00) with 3 of 30 impressions (10.00%).
            string page = Ajax(R + "group", "GetKeyWd", new { aid = A, gid = 601, pageIndex = 1, pageSize = 2, sdate = "2023-03-01", edate = "2023-03-05", sortName = "cost", sortType = 1 });
            Assert.Contains("<tr><td>flowers</td><td>￥2.00</td><td>￥6.00</td><td>10.00%</td><td>30</td><td>3</td> </tr><tr><td>roses &amp; lilies</td>", page);
            Assert.EndsWith("</table>$$3", page);

            // OutExcel is called directly. AjaxPro reads the method from the X-AjaxPro-Method
            // header and the argument from the JSON body, and the returned table keeps the cell
            // text without its link.
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "ajaxpro/" + R + "group,Web3.ashx") { Content = new StringContent("{\"tablelist\":\"<tr><td><a href='x'>flowers</a></td></tr>\"}") };
            req.Headers.Add("X-AjaxPro-Method", "OutExcel");
            HttpResponseMessage x = site.Client.SendAsync(req).Result;
            Assert.Matches("Content-Disposition: inline;filename=\\d+\\(.*\\)\\.xls", x.Content.Headers.ToString());
            Assert.Contains("<tr><td>flowers</td></tr>", System.Text.Encoding.GetEncoding("GB2312").GetString(x.Content.ReadAsByteArrayAsync().Result));
        }

        [Fact]
        public void KeywordReportFillsTheMissingDaysOfBothPeriodsAndPagesTheKeywords()
        {
            WithAccount(() =>
            {
                // planid 0 charts the whole account: 10, 20, 0, 30, 0 over five days. The older
                // period's single row lands in its second slot, and each if1 label carries the
                // account name.
                string trend = Ajax(R + "keywd", "GetQuShi", new { tp = 1, v = 0, aid = A, planid = "0", sdate = "2023-03-01", edate = "2023-03-05", odst = "2023-02-24", oedt = "2023-02-28" });
                Assert.Contains("<comp1>10:20:0:30:0</comp1><comp2>0:40:0:0:0</comp2>", trend);
                Assert.Contains("<if1>r12_a  花费,10:r12_a  花费,20:", trend);
                // An older period with no rows fills all five compared slots with 0.
                trend = Ajax(R + "keywd", "GetQuShi", new { tp = 1, v = 0, aid = A, planid = "0", sdate = "2023-03-01", edate = "2023-03-05", odst = "2023-02-10", oedt = "2023-02-14" });
                Assert.Contains("<comp1>10:20:0:30:0</comp1><comp2>0:0:0:0:0</comp2>", trend);
            });
            // Outside WithAccount the keyword table still reads A's rows by aid, and $$3 counts
            // the three keywords.
            string page = Ajax(R + "keywd", "GetKeyData", new { aid = A, pageIndex = 1, pageSize = 10, sdate = "2023-03-01", edate = "2023-03-05", sortName = "cost", SortType = 1 });
            Assert.Matches("flowers.*roses &amp; lilies.*tulips.*\\$\\$3$", page);
        }

        [Fact]
        public void PlanReportComparesPeriodsAndSplitsByPlanAndDevice()
        {
            WithAccount(() =>
            {
                // v 1 charts plan 501's clicks: 5 on the first day, with the compared period's 8
                // in its second slot. The label's plan name is blank on days without a row.
                string trend = Ajax(R + "plan", "GetQuShi", new { tp = 1, v = 1, aid = A, planid = 501L, sdate = "2023-03-01", edate = "2023-03-04", odst = "2023-02-24", oedt = "2023-02-27" });
                Assert.Contains("<if1>plan A  点击量,5:  点击量,0:", trend);
                Assert.Contains("<comp1>5:0:0:0</comp1><comp2>0:8:0:0</comp2>", trend);
            });
            // machinetype -1 lists both plans. plan B&C leads by cost, with 20 over 5 clicks
            // giving ￥4.00, and $$2 counts the two plans.
            string all = Ajax(R + "plan", "getTableContect", new { aid = A, planid = 0, sdate = "2023-03-01", edate = "2023-03-05", index = 1, pageCount = 10, sortName = "cost", SortType = 1, machinetype = "-1" });
            Assert.Matches("<tr><td>plan B&amp;C</td><td>￥4.00</td><td>￥20</td><td>10.00%</td><td>50</td><td>5</td></tr><tr><td>plan A</td>.*\\$\\$2$", all);
            // machinetype 2 keeps only the plan whose row has device type 2, even with no sort
            // name given.
            Assert.EndsWith("<td>plan B&amp;C</td><td>￥4.00</td><td>￥20</td><td>10.00%</td><td>50</td><td>5</td></tr>$$1",
                Ajax(R + "plan", "getTableContect", new { aid = A, planid = 0, sdate = "2023-03-01", edate = "2023-03-05", index = 1, pageCount = 10, sortName = "", SortType = -1, machinetype = "2" }));
            // Computer is plan A's type-1 row (10 cost, 5 clicks, 2 a click) and mobile is plan
            // B's (20 cost, 4 a click). The total row is 30 over 10 clicks, which is 3.
            string devices = Ajax(R + "plan", "TJMachinetype", new { accountid = A.ToString(), planid = "0", sdate = "2023-03-01", edate = "2023-03-05" });
            Assert.Contains("<tr><td>计算机</td><td>2</td><td>10</td><td>10.0%</td><td>50</td><td>5</td></tr><tr><td>移动设备</td><td>4</td><td>20</td>", devices);
            Assert.Contains("<tr><td>合计</td><td>3</td><td>30</td><td>10.0%</td><td>100</td><td>10</td></tr>", devices);
        }

        [Fact]
        public void MultiAccountChartComparesAccountGroupsAndTheirPlans()
        {
            WithAccount(() =>
            {
                // The page takes the date range from these two cookies, so a client of its own
                // carries them in its container.
                CookieContainer cookies = new CookieContainer();
                cookies.Add(new Uri(site.Url), new Cookie("alreno_sd_str", "2023-03-01"));
                cookies.Add(new Uri(site.Url), new Cookie("alreno_ed_str", "2023-03-05"));
                HttpClient c = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = new Uri(site.Url) };
                string page = SiteFixture.Text(site.Get("report/morepie.aspx?id=" + A, c));
                Assert.Contains("<input name='pch' type='checkbox' value='" + A + "' /></span><span style=' line-height: 22px;cursor:pointer;' onclick='switchFun(this)'>r12_a</span>", page);
                Assert.Contains("<input name='plchk' type='checkbox' value='501' dis='" + A + "'/></span><span style=' line-height: 22px;'>plan A</span>", page);
                // An empty planids totals the whole account in group 1: cost 60, and 60 over 20
                // clicks gives a cpc of 3.
                string chart = Ajax(R + "morepie", "getAccountGroupxml", new { ksTime = "2023-03-01", jsTime = "2023-03-05", conditionStr = "cost,cpc", groupName = "group 1", groupList = A + ",", planids = "" }, c);
                Assert.EndsWith("<categories><category name='group 1' hoverText='group 1'/></categories><dataset seriesName='总花费(元)' color='0d53cf' showValues='0' ><set value='60'/></dataset><dataset seriesName='平均每次点击费用(元)' color='8BBA00' showValues='0' parentYAxis='S'><set value='3'/></dataset></graph>", chart);
                // "501,|" restricts the chart to plan A, whose cost of 10 becomes the total.
                chart = Ajax(R + "morepie", "getAccountGroupxml", new { ksTime = "2023-03-01", jsTime = "2023-03-05", conditionStr = "cost,cpc", groupName = "group 1", groupList = A + ",", planids = "501,|" }, c);
                Assert.Contains("<set value='10'/></dataset>", chart);
            });
        }

        [Fact]
        public void WeeklyReportListsTheBaiduAccountsAndComparesLastWeekWithThisWeek()
        {
            WithAccount(() =>
            {
                // This lists A among the Baidu accounts, together with its url and engine name.
                Assert.Contains("<tr><td>r12_a</td><td>http://r12.example/</td><td>百度</td>", Ajax("Web3._0.daitou", "GetAcountListS", new { }));
                string week = Ajax("Web3._0.daitou", "GetAccountDetial", new { accountid = A.ToString(), accountname = "r12_a" });
                // Last week (days -14 to -8) is 7 × 50 = 350: 50.00 a day, 350 over 70 clicks is
                // 5.00, and the day -15 row falls outside. This week is 20 × 5 + 60 + 9 = 169,
                // which gives 169 / 7 = 24.14 and 169 / 65 = 2.60. The change row is this week
                // minus last week.
                Assert.Contains("<tr><td>" + Day(-14) + "至" + Day(-8) + "</td><td>350</td><td>50.00</td><td>5.00</td><td>70</td>", week);
                Assert.Contains("<tr><td>" + Day(-7) + "至" + Day(-1) + "</td><td>169</td><td>24.14</td><td>2.60</td><td>65</td>", week);
                Assert.Contains("<tr><td>变化情况：</td><td>-181</td><td>-25.86</td><td>-2.40</td><td>-5</td>", week);
                Assert.Contains("&lt;max>30:0&lt;/max>", week);
                Assert.Contains("&lt;max>60:0&lt;/max>", week);
                Assert.Contains("<tr><td>weekly word</td><td>3.00</td><td>0.00</td><td>12</td><td>7.10%</td><td>4</td><td>40</td><td>6.15%</td></tr>", week);
            });
        }

        [Fact]
        public void WeeklyReportPageShowsTheSameWeeks()
        {
            // Outside WithAccount, zhoubao reads by the given accountid and returns the same
            // weeks, this time with the chart XML not escaped.
            string week = Ajax("Web3._0.zhoubao", "GetAccountDetial", new { accountid = A.ToString(), accountname = "r12_a" });
            Assert.Contains(Day(-14) + "至" + Day(-8) + "</td><td>350</td><td>50.00</td><td>5.00</td><td>70</td>", week);
            Assert.Contains(Day(-7) + "至" + Day(-1) + "</td><td>169</td><td>24.14</td><td>2.60</td><td>65</td>", week);
            Assert.Contains("<td>-181</td><td>-25.86</td><td>-2.40</td><td>-5</td>", week);
            Assert.Contains("<max>30:0</max>", week);
            Assert.Contains("<max>60:0</max>", week);
        }

        [Fact]
        public void WeeklyReportExportsOneAccountOrAllIntoTheTemplate()
        {
            WithAccount(() =>
            {
                // daochu writes the workbook into the site's Excel folder with a sheet named after
                // the account. Row 8 holds last week and row 9 this week.
                Ajax("Web3._0.zhoubao", "daochu", new { accountid = A.ToString(), accountname = "r12_a" });
                using (FileStream f = File.OpenRead(Path.Combine(site.Root, "Excel", "r12_a 百度搜索引擎营销周报.xls")))
                {
                    dynamic sheet = Xls(site, f).GetSheet("r12_a");
                    Assert.Equal(Day(-14) + "至" + Day(-8), Cell(sheet, 8, 1));
                    Assert.Equal("350", Cell(sheet, 8, 2));
                    Assert.Equal("169", Cell(sheet, 9, 2));
                    Assert.Equal("65", Cell(sheet, 9, 5));
                }
                // daochuList exports in the background. GetState is polled up to 100 times, 100 ms
                // apart, until it starts with the finished marker.
                Ajax("Web3._0.zhoubao", "daochuList", new { });
                for (int i = 0; i < 100 && !Ajax("Web3._0.zhoubao", "GetState", new { }).StartsWith("→_→"); i++)
                    System.Threading.Thread.Sleep(100);
                // The two accounts are demo_baidu and A.
                Assert.Equal("→_→共2个百度账户，已完成2个.", Ajax("Web3._0.zhoubao", "GetState", new { }));
                Assert.True(File.Exists(Path.Combine(site.Root, "Excel", "demo_baidu 百度搜索引擎营销周报.xls")));

                // an account name longer than a sheet name may be: that account's export fails and is named
                const string name = "beijing-flower-delivery-company-north";
                site.Exec("insert into t_account(id,username,searchengineid) values(" + (A + 6) + ",'" + name + "',132)");
                try
                {
                    Ajax("Web3._0.zhoubao", "daochuList", new { });
                    // The loop waits for the count of 3 so that the previous run's finished state
                    // is not taken for this one.
                    for (int i = 0; i < 100 && !Ajax("Web3._0.zhoubao", "GetState", new { }).StartsWith("→_→共3"); i++)
                        System.Threading.Thread.Sleep(100);
                    Assert.Equal("→_→共3个百度账户，已完成3个.以下账户导出错误，请联系管理员，并把数据库做好备份。" + name, Ajax("Web3._0.zhoubao", "GetState", new { }));
                }
                finally { site.Exec("delete from t_account where id=" + (A + 6)); }
            });
        }

        [Fact]
        public void WeeklyReportDownloadsAsAWorkbookWithTheCharts()
        {
            // The page reads the chart images from the paths in hdnPic1 and hdnPic2, so both files
            // are placed under the site root first.
            string dir = Path.Combine(site.Root, "r12pic");
            Directory.CreateDirectory(dir);
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
            File.WriteAllBytes(Path.Combine(dir, "1.png"), png);
            File.WriteAllBytes(Path.Combine(dir, "2.png"), png);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, "daitoudetail_download.aspx?accountid=" + A + "&accountname=r12_a&hdnPic1=/r12pic/1.png&hdnPic2=/r12pic/2.png");
            req.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)");    // IE: the page URL-encodes the file name
            HttpResponseMessage r = site.Client.SendAsync(req).Result;
            Assert.Contains("Content-Type: application/vnd.ms-excel", r.Content.Headers.ToString());
            // The downloaded body is read back as a workbook. Here the period sits in column 0 and
            // the cost has two decimals.
            dynamic sheet = Xls(site, new MemoryStream(r.Content.ReadAsByteArrayAsync().Result)).GetSheetAt(0);
            Assert.Equal(Day(-14) + "至" + Day(-8), Cell(sheet, 8, 0));
            Assert.Equal("350.00", Cell(sheet, 8, 1));
            Assert.Equal(Day(-7) + "至" + Day(-1), Cell(sheet, 9, 0));
            Assert.Equal("169.00", Cell(sheet, 9, 1));
        }

        [Fact]
        public void IdeaTaskEndpointAddsListsAndDeletesIdeasAndQueuesTheTask()
        {
            // A finished task (state 2, 'done') is created to hold the ideas, and its id k is the
            // first field of every doget call.
            site.Exec("insert into t_task(tasktype,taskcontent,state,statestr,mediaid) values(3,'',2,'done',132)");
            string k = site.Sql("select max(id) from t_task").Rows[0][0].ToString();
            Func<string, string> get = q => SiteFixture.Text(site.Get("doget.aspx?task=" + q));
            // tp 4 adds an idea. All the fields travel as one escaped value: task, account, plan,
            // unit, title, two descriptions, display url and target url.
            Assert.Equal("true", get(Uri.EscapeDataString(k + "|" + A + "|501|601|title one|desc a|desc b|www.x.com|http://www.x.com/") + "&tp=4"));
            string eid = site.Sql("select id from t_task_idea where taskid=" + k + " and title='title one' and realgroupid=601").Rows[0][0].ToString();
            string ideas = "{'root':[{'id':'" + eid + "','title':'title one','url':'www.x.com','desc':'desc a$$$$desc b','engine':'','postype':'','pos':'','areaid':''}]}";
            // tp 1 returns the task's id, state and state text, followed by its ideas as JSON with
            // the two descriptions joined by $$$$.
            Assert.Equal(k + "|2|done|" + ideas, get(k + "&tp=1"));
            // tp 0 with curr=A needs A in t_account and inserts A's url, percent-encoded, before
            // the plan list.
            Assert.StartsWith(k + "|2|done|" + ideas + "|http%3a%2f%2fr12.example%2f|{'root':", WithUrl(() => get(k + "&tp=0&curr=" + A)));
            // A+6's plans are replaced with a single plan whose name contains quotes. tp 3 returns
            // it as "id;realid" with the quotes stripped from the name.
            site.Exec("delete from t_campaign where accountid=" + (A + 6) + "; insert into t_campaign(accountid,realid,aname) values(" + (A + 6) + ",501,'plan \"A\"')");
            Assert.Equal("{root:[{id:\"" + site.Sql("select max(id) from t_campaign").Rows[0][0] + ";501\",text:\"plan A\"}]}", get((A + 6) + "&tp=3&fl=0"));
            Assert.Equal("true", get(k + "&tp=5"));
            Assert.Equal("0|", get(k + "&tp=6"));
            Assert.Equal("false|0|" + k + "|0|", get(k + "&tp=2&eid=" + eid + "&aid=1&accid=" + A + "&deviceType=0"));
        }

        /// <summary>
        /// Returns a value computed inside WithAccount, since the Action it takes cannot return
        /// one.
        /// </summary>
        string WithUrl(Func<string> f)
        {
            string s = null;
            WithAccount(() => s = f());
            return s;
        }

        [Fact]
        public void EffectOptimisationShowsTheStateOfTodayAndResetsIt()
        {
            // m2 holds the account, m3 the state '3' and m6 today at 09:00. The date comes back in
            // year/month/day form followed by the hour and minute.
            site.Exec("insert into t_p1(m1,m2,m3,m5,m6) values('xiaoguoyingxiao','" + A + "','3',1,'" + DateTime.Today.AddHours(9).ToString("yyyy-MM-dd HH:mm:ss") + "')");
            Assert.Equal(DateTime.Today.ToString("yyyy年M月d日") + "09:00", Ajax(E, "GetOptimizeDateByAccountId", new { accountId = A }));
            Assert.Equal("3", Ajax(E, "GetP1State", new { accountId = A }));
            Assert.Equal("3", Ajax(E, "TodayOkOrNo", new { accountId = A }));
            Assert.Equal("1", Ajax(E, "TodayOkOrNoOptimize", new { accountId = A }));
            Assert.Equal("优化成功", Ajax(E, "GetOptimizeType", new { type = Ajax(E, "CheckOptimizeType", new { accountId = A }) }));
            // DelP1State answers 1 when it removed the row and 0 when there was none left, and
            // GetP1State then reads -1.
            Assert.Equal("1", Ajax(E, "DelP1State", new { accountId = A }));
            Assert.Equal("-1", Ajax(E, "GetP1State", new { accountId = A }));
            Assert.Equal("0", Ajax(E, "DelP1State", new { accountId = A }));
        }

        [Fact]
        public void EffectOptimisationSumsThePeriodsAndDrawsTheCharts()
        {
            // time 1 covers this week: 700 impressions, 65 clicks and cost 169, so the click rate
            // is 65 / 700 = 9.29%. The percents compare with last week over this week: (65 - 70) /
            // 65 = -7.69%, and impressions are equal at 700.
            Assert.Equal("{ImpsSum:'700',ClksSum:'65',CostSum:'169',ImpsPercent:'0.00',ClksPercent:'-7.69',ClickRate:'9.29',ClickRatePercent:'-7.69',CPCAverage:'2.60'}",
                Ajax(E, "GetEffectStatistics", new { accountId = A, planId = 0, time = 1 }));
            string line = Ajax(E, "GetEffectMSLine", new { accountId = A, planId = 0, time = 2 });
            // The tail is days -3, -2 and -1. Cost is 60, 20, 9, and cpc is 60 / 2 = 30, 20 / 10 =
            // 2 and 9 / 13 = 0.69.
            Assert.Contains("<set value='60' /><set value='20' /><set value='9' /></dataset><dataset seriesName='CPC'", line);
            Assert.Contains("<set value='30' /><set value='2' /><set value='0.69", line);
            // The stacked columns end with the clicks of the same three days: 2, 10 and 13.
            Assert.EndsWith("<set value='2' /><set value='10' /><set value='13' /></dataset></graph>", Ajax(E, "GetEffectStackedColumn", new { accountId = A, planId = 0, time = 2 }));
        }

        [Fact]
        public void EffectOptimisationListsTheCampaignsAndTheOptimisedKeywords()
        {
            site.Exec("insert into t_campaign(accountid,realid,aname) values(" + A + ",521,'plan E')");
            site.Exec("insert into t_group(accountid,realid,realcampaignid,aname) values(" + A + ",621,521,'unit E')");
            site.Exec("insert into t_keyword(accountid,realid,realcampaignid,realgroupid,aname) values(" + A + ",711,521,621,'weekly word')");
            // Keyword 711 gets a temporary rule row with prices 3 and 1 and a new price of 0.25.
            // The task row reports 上升25% for it.
            site.Exec("insert into t_tf_role_temp(accountid,objrealid,rolegoalid,postype,maxprice,minprice,newprice) values(" + A + ",711,404,1,3,1,0.25)");
            Assert.Matches("^\\[\\{.*Aname:'plan E'.*\\}\\]$", Ajax(E, "GetCampaignByAccountId", new { accountId = A }));
            Assert.Equal("<tr><td>weekly word</td><td>plan E</td><td>unit E</td><td>4</td><td>3.00</td><td>1.71</td><td>上升25%</td></tr>", Ajax(E, "GetOptimizeTask", new { accountId = A }));
            // With the campaign, group and keyword deleted, the task list is empty even though the
            // t_tf_role_temp row remains.
            site.Exec("delete from t_campaign where accountid=" + A + "; delete from t_group where accountid=" + A + "; delete from t_keyword where accountid=" + A);
            Assert.Equal("", Ajax(E, "GetOptimizeTask", new { accountId = A }));
        }

        /// <summary>
        /// Clears and rebuilds K's campaign, group, keyword and rule, so each natural-ranking test
        /// starts from the same rows whatever ran before. The group and keyword find their parents
        /// by max(id), so the insert order matters.
        /// </summary>
        void Keyword()
        {
            site.Exec("delete from t_campaign where accountid=" + K + "; delete from t_group where accountid=" + K + "; delete from t_keyword where accountid=" + K + "; delete from t_tf_role where accountid=" + K);
            site.Exec("insert into t_campaign(accountid,realid,aname) values(" + K + ",531,'plan N')");
            site.Exec("insert into t_group(accountid,campaignid,realid,realcampaignid,aname) values(" + K + ",(select max(id) from t_campaign),631,531,'unit N')");
            site.Exec("insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,lastpos,postype) values(" + K + ",(select max(id) from t_campaign),(select max(id) from t_group),731,531,631,'rank word',2,0)");
            site.Exec("insert into t_tf_role(accountid,objtype,objrealid,setnature) values(" + K + ",3,731,'0')");
        }

        [Fact]
        public void NaturalRankingListsTheKeywordsOfAPlanWithTheirRanks()
        {
            Keyword();
            Assert.Contains("<select id=\"campaign\"><option  value='-1'>选择计划</option> <option value='531'>plan N</option></select>", SiteFixture.Text(site.Get("NaturalRanking/NaturalRanking.aspx?id=" + K)));
            // Get_group takes the plan's realid 531 in its userid parameter.
            Assert.Equal("<option  value='-1'>选择单元</option> <option value='631'>unit N</option>", Ajax(N, "Get_group", new { userid = 531 }));
            // Filters by plan 531, unit 631 and the text 'rank'. lastpos 2 with postype 0 shows as
            // 左2.
            string list = Ajax(N, "Get_NaturalRanking_Infor", new { userid = K, stor = "nat", sortType = 0, stra = 531, atra = 631, keyword = "rank", pagesize = 10, pageindex = 1 });
            Assert.Contains("<tr><td><input name='cbKeywords' value='731' type='checkbox'></td><td><span title='rank word'> rank word</span></td><td>plan N</td><td>unit N</td><td>未检测</td><td class='alignC'>左2</td><td></td><td>快照已过期</td>", list);
            Assert.EndsWith("close1.png' width='71' height='23' /></a></td></tr></tbody></table>$$$1", list);
        }

        [Fact]
        public void NaturalRankingSwitchesTheOrganicPriorityModeOfKeywords()
        {
            Keyword();
            // objrealid is a comma-terminated list, and state 1 sets setnature to '1'. K+1 has no
            // such rule, so the same call there reports failure.
            Assert.Equal("修改成功", Ajax(N, "Updaterolegoalid", new { objrealid = "731,", state = 1, userid = K }));
            Assert.Equal("1", site.Sql("select setnature from t_tf_role where accountid=" + K + " and objrealid=731").Rows[0][0].ToString());
            Assert.Equal("修改失败", Ajax(N, "Updaterolegoalid", new { objrealid = "731", state = 1, userid = K + 1 }));
        }

        [Fact]
        public void NaturalRankingSavesTheRankRangesThePageShows()
        {
            // The three ranges and factors are saved and rendered back into the page as
            // "name,range,factor;" triples.
            Assert.Equal("保存成功", Ajax(N, "addBaiduIPOutInterf", new { m1 = 10, m2 = 20, m3 = 30, mone1 = "1.5", mone2 = "1.2", mone3 = "1.1" }));
            Assert.Contains("value=\"selectAccountIDA,10,1.5;selectAccountIDB,20,1.2;selectAccountIDC,30,1.1;\"", SiteFixture.Text(site.Get("NaturalRanking/NaturalRanking.aspx?id=" + K)));
        }

        /// <summary>
        /// Rebuilds P's area names, speed results, monitor row, campaign and paused plan. Beijing's
        /// delay is 120 and Tianjin's is 9999, and plan S covers both areas but is paused in
        /// Tianjin. The fixed ids 9001 and 9002 are deleted before they are inserted, so repeated
        /// runs don't collide.
        /// </summary>
        void Speed()
        {
            site.Exec("delete from t_jj_downloadname where id in (9001,9002); insert into t_jj_downloadname(id,aname) values(9001,'Beijing'),(9002,'Tianjin')");
            site.Exec("delete from t_speed_result where accountid=" + P + "; insert into t_speed_result(accountid,areaid,starttime,station,delay,cha) values(" + P + ",9001,'2024-01-01 10:00:00','1',120,'BEJ'),(" + P + ",9002,'2024-01-01 10:00:00','1',9999,'TAJ')");
            site.Exec("delete from t_test_speed where accountid=" + P + "; insert into t_test_speed(accountid,starttime,status,clientstatus,webstatus,isdealwith,prompt,cause,url) values(" + P + ",'2024-01-01 10:00:00',1,0,0,0,0,'','http://ini.example/a.ini')");
            site.Exec("delete from t_campaign where accountid=" + P + "; insert into t_campaign(accountid,realid,aname,region) values(" + P + ",541,'plan S','9001,9002')");
            site.Exec("delete from t_pause_plan where accountid=" + P + "; insert into t_pause_plan(accountid,areaid,realplanid,realplancount,status) values(" + P + ",9002,541,1,0)");
        }

        [Fact]
        public void SpeedMonitorOpensAndQueuesTheIniUrlTaskOfAnAccountWithoutOne()
        {
            // With no monitor row and no results, the page shows status 0. CheckTaskUrl then
            // queues a type-13 task whose content is the account id.
            site.Exec("delete from t_test_speed where accountid=" + P + "; delete from t_speed_result where accountid=" + P);
            Assert.Contains("id=\"testspeedstatus\" value=\"0\"", SiteFixture.Text(site.Get("NetworkSpeed/NetworkSpeedMonitor.aspx?id=" + P)));
            Assert.Equal("0", Ajax(S, "CheckTaskUrl", new { accountId = P }));
            Assert.Equal(132, Convert.ToInt32(site.Sql("select mediaid from t_task where tasktype=13 and taskcontent='" + P + "'").Rows[0][0]));
            Assert.Equal("暂无数据!$$0$$0", Ajax(S, "GetSpeedResultByAreaId", new { accountId = P }));
            Speed();
            Assert.Contains("id=\"url\" value=\"http://ini.example/a.ini\"", SiteFixture.Text(site.Get("NetworkSpeed/NetworkSpeedMonitor.aspx?id=" + P)));
            Assert.Equal("http://ini.example/a.ini", Ajax(S, "GetIniUrl", new { accountId = P }));
        }

        [Fact]
        public void SpeedMonitorShowsTheSpeedOfEachArea()
        {
            Speed();
            // One of the two areas is normal and the 9999 one counts as a fault, so the pie is
            // 50/50. The delay of 120ms leaves the faulty area out, and the fall rate is 1 of 2.
            Assert.EndsWith("<set label='正常' value='50'  /><set label='有延迟' value='0'  /><set label='有故障' value='50'  /></chart>$$1$$1", Ajax(S, "GetSpeedResultByAreaId", new { accountId = P }));
            Assert.Equal("<ul><li style=\"height:40px;position:relative;\"><a href=\"#\">Beijing 网络访问    正常</a></li><li style=\"height:40px;position:relative;\"><a href=\"#\">Tianjin 网络访问    异常</a></li></ul>", Ajax(S, "GetAreaSpeedByAccountId", new { accountId = P }));
            Assert.Equal("120ms", Ajax(S, "GetAllCountryDelay", new { accountId = P }));
            Assert.Equal("50%", Ajax(S, "GetAllCountryFallRate", new { accountId = P }));
            Assert.Equal("True", Ajax(S, "GetSpeedResultByAreaid", new { accountId = P, areaId = 9001 }));
            Assert.Equal("False", Ajax(S, "GetSpeedResultByAreaid", new { accountId = P, areaId = 9002 }));
        }

        [Fact]
        public void SpeedMonitorShowsThePlansOfAnAreaTheEffectsAndTheLog()
        {
            Speed();
            // This adds an effect row for Tianjin with 12.25 saved and one adjustment log line.
            site.Exec("insert into t_effect_result(taskid,accountid,areaid,realplanid,starttime,closetime,pausetime,status,cost,economies) values(1," + P + ",9002,541,'2024-01-01 12:00:00','2024-01-01 10:00:00','2',1,5.5,12.25)");
            site.Exec("insert into t_ajust_campaign_log(accountid,stime,content) values(" + P + ",'2024-01-01 10:00:00','closed plan S in Tianjin')");
            // Tianjin holds the paused plan, so its list marks plan S as closed, while Beijing
            // lists it as started.
            Assert.EndsWith("<td><span id='span_541'>541</span></td><td><span id='span_541'>plan S</span>(已关闭)</td>", Ajax(S, "GetPausePlanEx", new { accountId = P, areaId = 9002 }));
            Assert.EndsWith("<td><span id='span_541'>541</span></td><td><span id='span_541'>plan S</span></td>", Ajax(S, "GetStartPlan", new { accountId = P, areaId = 9001 }));
            Assert.Matches("<td><span id='span_9002'>Tianjin</span></td><td><span id='span_541'>plan S</span></td><td><span id='span_\\d+'>5.5</span></td>.*<td><span id='span_\\d+'>12.25</span></td>$", Ajax(S, "GetEffectResult", new { accountId = P, pageSize = 10, pageIndex = 1 }));
            Assert.Equal("1", Ajax(S, "GetSearchDetailCount", new { accountId = P }));
            Assert.Equal("1", Ajax(S, "GetAdjustCount", new { accountId = P }));
            // The saved amount is the economies column of P's single effect row.
            Assert.Equal("12.25", Ajax(S, "GetLessenWasteCount", new { accountId = P }));
            Assert.Equal("<ul><li>2024-01-01 10:00:00   closed plan S in Tianjin</li></ul>", Ajax(S, "GetCampaignLog", new { accountId = P }));
        }

        [Fact]
        public void SpeedMonitorSwitchesMonitoringAndQueuesThePlanTask()
        {
            Speed();
            // flag 0 stops monitoring: status becomes 0 and the start time is kept. flag 1 sets
            // status and prompt to 1 and isdealwith to 0.
            Assert.Equal("True", Ajax(S, "UpdateMonitorStatus", new { accountId = P, flag = 0 }));
            Assert.Equal("0|2024-01-01 10:00:00", string.Join("|", site.Sql("select status,starttime from t_test_speed where accountid=" + P).Rows[0].ItemArray));
            Assert.Equal("True", Ajax(S, "UpdateMonitorStatus", new { accountId = P, flag = 1 }));
            Assert.Equal("1|1|0", string.Join("|", site.Sql("select status,prompt,isdealwith from t_test_speed where accountid=" + P).Rows[0].ItemArray));
            string content = "accountid=" + P + ";areaid=9002;type=0";
            // ChangePlanStatus queues a type-13 task with this content and sets the area's
            // laststatus to 1. GetTaskByTaskId takes the content string and returns the task state
            // 0.
            Assert.Equal("True", Ajax(S, "ChangePlanStatus", new { taskContent = content }));
            Assert.Equal("13|0|132", string.Join("|", site.Sql("select tasktype,state,mediaid from t_task where taskcontent='" + content + "'").Rows[0].ItemArray));
            Assert.Equal("1", site.Sql("select laststatus from t_area_status where accountid=" + P + " and areaid=9002").Rows[0][0].ToString());
            Assert.Equal("0", Ajax(S, "GetTaskByTaskId", new { taskId = content }));
        }

        [Fact]
        public void SpeedMapsReadTheAreaResultsAndQueueTheCustomUrlTest()
        {
            Speed();
            Assert.Contains("id=\"the_Id\" value=\"" + P + "\"", SiteFixture.Text(site.Get("NetworkSpeed/NetworkSpeedMap.aspx?id=" + P)));
            // Type 0 returns one JSON object per area. Beijing has its code, delay 120, no
            // failures and a count of 1; Tianjin has a fail rate of 1, one paused plan and is
            // closed.
            string json = SiteFixture.Text(site.Post("NetworkSpeed/NetworkSpeedHandler.ashx", null, "type", "0", "accountId", P.ToString()));
            Assert.StartsWith("[{\"", json);
            JArray areas = JArray.Parse(json);
            Assert.Equal("Beijing|BEJ|120||1|0", string.Join("|", areas[0]["aName"], areas[0]["cha"], areas[0]["avgDelay"], areas[0]["failNum"], areas[0]["countNum"], areas[0]["closeArea"]));
            Assert.Equal("Tianjin|1|1|1", string.Join("|", areas[1]["aName"], areas[1]["failRate"], areas[1]["realPlanCount"], areas[1]["closeArea"]));

            Assert.Contains("id=\"the_Id\" value=\"" + P + "\"", SiteFixture.Text(site.Get("NetworkSpeed/NetworkSpeedCusMap.aspx?id=" + P)));
            string guid = Guid.NewGuid().ToString();
            // Type 1 queues a type-11 task keyed by the guid and answers [] until results for that
            // guid exist. The second call returns the results without queuing another task, which
            // Assert.Single checks.
            Assert.Equal("[]", SiteFixture.Text(site.Post("NetworkSpeed/NetworkSpeedHandler.ashx", null, "type", "1", "url", "http://x.example/", "guid", guid)));
            string task = site.Sql("select id from t_task where tasktype=11 and taskcontent='taskid=" + guid + ";url=http://x.example/;'").Rows[0][0].ToString();
            site.Exec("insert into t_user_defined_speed_result(taskid,areaid,station,delay,cha) values('" + guid + "',9001,'1',80,'BEJ')");
            JArray custom = JArray.Parse(SiteFixture.Text(site.Post("NetworkSpeed/NetworkSpeedHandler.ashx", null, "type", "1", "url", "http://x.example/", "guid", guid)));
            Assert.Equal("Beijing|80", custom[0]["aName"] + "|" + custom[0]["avgDelay"]);
            Assert.Single(site.Sql("select id from t_task where taskcontent like '%" + guid + "%'").Rows);
            Assert.Equal(HttpStatusCode.OK, site.Get("NetworkSpeed/EffectDetail.aspx").StatusCode);
        }
    }
}
