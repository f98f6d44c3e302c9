/*
 * Drives the trial-fit pages and their Ajax methods through a shared site fixture, seeding and
 * removing rows in t_trytofit_ctrl and t_trytofit with direct SQL. The first test starts a trial,
 * then sets the control row's status to 6 and expects the preview button to become enabled. The
 * second seeds one finished keyword result and checks the progress images, the per-keyword table,
 * the summary, and the clearing of both tables.
 */
using Xunit;

namespace Web3.Tests
{
    [Collection("Site")]
    public class TrialTests
    {
        readonly SiteFixture site;
        public TrialTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Fails the test unless the Ajax error field is empty, then returns the value as a plain
        /// object, so integer results arrive as long and are compared with 1L or 0L.
        /// </summary>
        object Call(string method, object args)
        {
            var r = site.Ajax("Web3._0.trytofit", method, args);
            Assert.Equal("", r["error"].ToString());
            return r["value"].ToObject<object>();
        }

        [Fact]
        public void StartsATrialAndOffersThePreviewWhenItIsDone()
        {
            string id = site.SogouId.ToString();
            string page = SiteFixture.Text(site.Get("StartTry.aspx?id=" + id));
            Assert.Contains("value=\"" + id + "\"", page);
            Assert.Contains("id=\"btnview\" class=\"aspNetDisabled\" cursor=\"text\" src=\"images/priviewgray.png\"", page);

            Assert.Equal(id, site.Ajax("Web3._0.StartTry", "strGetAccount", new { isAssign = true, StrAccountID = id })["value"].ToString());
            Assert.Equal(1, site.Sql("select lasttime from t_trytofit_ctrl where lasttime is not null and accountid=" + id).Rows.Count);
            // The test expects the page to show the enabled preview button once the control row
            // reaches status 6.
            site.Exec("update t_trytofit_ctrl set status=6 where accountid=" + id);
            Assert.Contains("id=\"btnview\" cursor=\"pointer\" src=\"images/priview.png\"", SiteFixture.Text(site.Get("StartTry.aspx?id=" + id)));
            // Removes the control row so a later run does not find one left over for this account.
            site.Exec("delete from t_trytofit_ctrl where accountid=" + id);
        }

        [Fact]
        public void ShowsTheProgressTheResultPerKeywordAndTheSummaryThenClearsIt()
        {
            string id = site.BaiduId.ToString();
            // With control status 3, the page should show the second progress image but not the
            // third.
            site.Exec("insert into t_trytofit_ctrl(accountid, status) values(" + id + ", 3)");
            // The seeded price of 1.0 and after-price of 0.8 produce the asserted figures: 0.8 -
            // 1.0 gives (-0.20), and 0.20 / 1.0 gives a 20.0% cut.
            site.Exec("insert into t_trytofit(accountid, keyword, clicks, qscore, pos, postype, price, state, afterpos, afterpostype, afterprice, url, firsturl, status, lasttime, endtime)"
                + " values(" + id + ", '鲜花', 10, 12, 5, 0, 1.0, '已达标', 2, 0, 0.8, 'a.jpg', 'b.jpg', 1, '2024-01-01 10:00:00', '2024-01-01 10:01:00')");
            string page = SiteFixture.Text(site.Get("trytofit.aspx?id=" + id));
            Assert.Contains("id=\"Image02\" src=\"images/t02.png\"", page);
            Assert.Contains("id=\"ImageOK01\" src=\"images/rigght.png\"", page);
            Assert.DoesNotContain("images/t03.png", page);

            string table = (string)Call("strMakeTable", new { strAccountID = id });
            Assert.Contains("<span>鲜花</span>", table);
            Assert.Contains("左侧推广5", table);
            Assert.Contains("左侧推广2", table);
            Assert.Contains("￥0.80<span style=\"color:#00CC00;\">(-0.20)</span>", table);
            Assert.Contains("降价 20.0%", table);
            Assert.Contains("￥2.00</td>", table);
            Assert.Contains("实况失效", table);
            Assert.Equal(1L, Call("bIsOK", new { strAccountID = id }));
            string summary = (string)Call("strGetTable", new { strAccountID = id, iViewType = 0 });
            Assert.Contains("[鲜花]", summary);
            Assert.Contains("<strong>20.0%</strong>", summary);
            Assert.Contains("<b>60.0 </b>", summary);

            Assert.Equal(true, Call("bClearResult", new { strAccountID = id }));
            // The union all query counts rows from both tables, so a result of zero shows that the
            // result rows and the control row were both cleared.
            Assert.Equal(0, site.Sql("select accountid from t_trytofit where accountid=" + id + " union all select accountid from t_trytofit_ctrl where accountid=" + id).Rows.Count);
            // Once both tables are cleared, SetStatus is expected to report 0 for the account.
            Assert.Equal(0L, Call("SetStatus", new { strAccountID = id }));
        }
    }
}
