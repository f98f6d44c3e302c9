/*
 * Posts the keyword grid's query to _Default.aspx, with a Referer naming a bid page, and checks
 * the spreadsheet-typed HTML table that comes back. Export builds the form from name/value pairs
 * through Form and joins content type, disposition and body with '|' so that one string can be
 * asserted on. The single test seeds a rule goal, a rule, a campaign, a group and a keyword for
 * the fixture's Baidu account. It exports them through two bid pages and checks the empty case,
 * then deletes the seeded rows in finally.
 */
using System.Net.Http;
using Xunit;

namespace Web3.Tests
{
    [Collection("Site")]
    public class ExportTests
    {
        readonly SiteFixture site;
        public ExportTests(SiteFixture site) { this.site = site; }

        // the keyword grid's query, as the bid page hands it to the browser (hidden htdtableid) and the browser posts it
        const string Grid = "select p.rolestatus as state, p.realcampaignid as planid, p.realgroupid as groupid, r.level, r.rolegoalid, r.postype,"
            + " r.m1 as follwurl, r.maxprice, r.minprice, r.maxpricemode, c.region as areaid, c.mprice_factor, c.aname as planname, g.aname as groupname,"
            + " p.aname as keyword, p.price, p.matchtype, p.clicks, p.cpc, p.showtimes, p.qscore, p.lastpos, p.postype as kpostype, p.consultation, p.cvr, p.cpcv"
            + " from t_keyword p left join t_tf_role r on r.id=p.roleid left join t_campaign c on c.id=p.campaignid left join t_group g on g.id=p.groupid where p.aname='导出词'";

        /// <summary>
        /// Sends on the fixture's shared client and blocks with .Result. The result is
        /// "contentType|disposition|body", so StartsWith checks the type and Contains checks the
        /// disposition or the table.
        /// </summary>
        string Export(string referer, params string[] fields)
        {
            var req = new HttpRequestMessage(HttpMethod.Post, "_Default.aspx") { Content = new FormUrlEncodedContent(Form(fields)) };
            req.Headers.Referrer = new System.Uri(site.Url + referer);
            var r = site.Client.SendAsync(req).Result;
            return r.Content.Headers.ContentType + "|" + r.Content.Headers.ContentDisposition + "|" + SiteFixture.Text(r);
        }

        /// <summary>
        /// Pairs the flat list as name, value, name, value. The loop needs i + 1 in range, so an
        /// odd trailing name is dropped, and an empty list yields an empty form.
        /// </summary>
        static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> Form(string[] f)
        {
            for (int i = 0; i + 1 < f.Length; i += 2)
                yield return new System.Collections.Generic.KeyValuePair<string, string>(f[i], f[i + 1]);
        }

        [Fact]
        public void ExportsTheSelectedKeywordsWithTheirRulesAsAnExcelTable()
        {
            // Every seeded row carries this account id, which the bid page's id query string also
            // names.
            int id = site.BaiduId;
            site.Exec("insert into t_tf_role_goal(aname, goal) values('排名第1位', '1')");
            // max(id) picks the goal just inserted. It is kept as text because the rule insert and
            // the finally cleanup both use it.
            string goal = site.Sql("select max(id) from t_tf_role_goal").Rows[0][0].ToString();
            site.Exec("insert into t_tf_role(accountid, level, rolegoalid, postype, maxprice, minprice, maxpricemode) values(" + id + ", 1, " + goal + ", 0, 3.5, 0.5, 0)");
            site.Exec("insert into t_campaign(accountid, realid, aname, region, mprice_factor) values(" + id + ", 11, '计划甲', '1,9', 1.5)");
            site.Exec("insert into t_group(accountid, realid, aname) values(" + id + ", 22, '组乙')");
            // The keyword reaches the latest campaign, group and rule through max(id) subqueries,
            // so those rows must be inserted first. Its aname is the one Grid's where clause
            // selects.
            site.Exec("insert into t_keyword(accountid, campaignid, groupid, realid, realcampaignid, realgroupid, aname, price, matchtype, qscore, roleid, rolestatus, lastpos, postype, clicks, cpc, consultation, cvr, cpcv)"
                + " values(" + id + ", (select max(id) from t_campaign), (select max(id) from t_group), 33, 11, 22, '导出词', 2, 1, 12, (select max(id) from t_tf_role), 0, 3, 0, 7, 0.8, 2, 0.1, 4)");
            try
            {
                string x = Export("Setup/updateJjb.aspx?id=" + id, "out_id", Grid, "out_searchid", "132");
                Assert.StartsWith("application/vnd.xls", x);
                Assert.Contains("filename=FileName.xls", x);
                // The cells follow the seeded rows: rolestatus 0 shows as 开启, the goal's name gets
                // the 指定 prefix, and price 2 shows as ￥2.00.
                Assert.Contains("<td>开启</td><td>导出词</td><td>组乙</td><td>计划甲</td><td>优先</td><td>指定排名第1位</td><td>￥2.00</td><td>1.5</td><td>￥3</td><td>￥3.5￥0.5</td>", x);
                // Region '1,9' is rendered as two area names, and lastpos 3 with postype 0 as 左3.
                Assert.Contains("<td>设置为调价上限</td><td>7</td><td>0.80</td><td>短语</td><td>北京、上海</td><td>左3</td><th>2</th>", x);

                // These are the same rows exported through the 360 bid page, whose header names
                // the group and plan columns.
                x = Export("Setup/updatejjb360.aspx?id=" + id, "out_id", Grid, "out_searchid", "2014");
                Assert.Contains("<th>推广组</th><th>推广计划</th>", x);
                Assert.Contains("<td>导出词</td><td>组乙</td><td>计划甲</td>", x);
                // A where clause that matches no keyword returns a message instead of a table. No
                // out_searchid is sent here.
                Assert.Contains("没有数据可以导出!", Export("Setup/updateJjb.aspx", "out_id", Grid.Replace("导出词", "无此词")));
            }
            finally
            {
                // This runs even when an assertion fails. The rule has no name to match on, so it
                // is removed as the latest row by max(id).
                site.Exec("delete from t_keyword where aname='导出词'");
                site.Exec("delete from t_tf_role where id=(select max(id) from t_tf_role)");
                site.Exec("delete from t_campaign where aname='计划甲'");
                site.Exec("delete from t_group where aname='组乙'");
                site.Exec("delete from t_tf_role_goal where id=" + goal);
            }
        }
    }
}
