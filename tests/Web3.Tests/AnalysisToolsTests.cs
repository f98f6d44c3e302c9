/*
 * Drives the running site through SiteFixture: pages are fetched or posted, [AjaxMethod] calls go
 * through site.Ajax, and rows are seeded and checked with site.Exec and site.Sql against the store
 * the site reads. Work that the desktop client does is simulated by updating t_task, t_account or
 * t_campaign rows between calls. A test can therefore follow a request from the task it queues,
 * through the polled state, to its results. The collection attribute runs these tests one at a
 * time with one shared SiteFixture, so tests clear the task types they use or restore changed
 * account fields in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web3.Tests
{
    /// <summary>Competitor analysis, keyword tools and account windows (tasks for the desktop client end as t_task rows)</summary>
    [Collection("Site")]
    public class AnalysisToolsTests
    {
        /// <summary>
        /// Type-name prefixes passed to Ajax for page classes in those namespaces; the other calls
        /// pass a bare class name.
        /// </summary>
        const string F = "Web3._0.Function.", C = "Web3._0.ComptAnalysis.", T = F + "TitleRetRalviLix";
        readonly SiteFixture site;
        public AnalysisToolsTests(SiteFixture site) { this.site = site; }

        /// <summary>an [AjaxMethod]'s value; fails on its error</summary>
        JToken J(string type, string method, object args)
        { JObject r = site.Ajax(type, method, args); Assert.True(r["error"].Type == JTokenType.Null, r.ToString()); return r["value"]; }
        /// <summary>
        /// A JSON null value casts to a null string, so V can return null.
        /// </summary>
        string V(string type, string method, object args) { return (string)J(type, method, args); }
        /// <summary>
        /// Converts through Convert.ToString, so counts and ids compare as their text.
        /// </summary>
        string S(string sql) { return Convert.ToString(site.Sql(sql).Rows[0][0]); }
        /// <summary>
        /// Both demo account ids are looked up by username on every use, so no test depends on the
        /// ids the store happened to assign.
        /// </summary>
        int Baidu { get { return int.Parse(S("select id from t_account where username='demo_baidu'")); } }
        int Sogou { get { return int.Parse(S("select id from t_account where username='demo_sogou'")); } }
        /// <summary>
        /// Fails unless the response is 200, then returns the body as text.
        /// </summary>
        string Get(string url) { var r = site.Get(url); Assert.Equal(HttpStatusCode.OK, r.StatusCode); return SiteFixture.Text(r); }

        [Theory]
        [InlineData("TaskIdea.aspx")]
        [InlineData("WinAcInfo.aspx")]
        [InlineData("WinDownKey.aspx")]
        [InlineData("ChangePwd.aspx")]
        [InlineData("Function/WinPublish.aspx")]
        [InlineData("Function/realtimesearch.aspx")]
        [InlineData("Function/MyKeyWord.aspx")]
        [InlineData("ComPage/ServerRole.aspx")]
        public void PopupsAndToolPagesOpen(string page)
        {
            // Each of these pages only has to answer 200.
            Get(page);
        }

        // ---- ComptAnalysis/AjaxRes.aspx

        [Fact]
        public void KeywordPickerListsMyKeywordsAndWatchedWords()
        {
            // Account 9101 has two keywords in one group; with the Key filter 鲜花 only 鲜花速递 should
            // appear.
            site.Exec("insert into t_jj_downloadname(id,aname) values(9101,'北京');insert into t_campaign(id,accountid,aname,downareaid) values(9101,9101,'计划&甲',9101);" +
                "insert into t_group(id,accountid,campaignid,aname) values(9101,9101,9101,'组甲');" +
                "insert into t_keyword(accountid,campaignid,groupid,aname,takeyid,rolestatus) values(9101,9101,9101,'鲜花速递',77,0),(9101,9101,9101,'玫瑰',78,0)");
            // Adding the same word a second time is refused, so the account keeps a single watch
            // row for it.
            Assert.Equal("添加成功", V("AjaxRes", "AddAttentionKeyWord", new { accountid = "9101", keyword = "mom's flowers" }));
            Assert.Equal("该关键词已经添加，请勿重复添加", V("AjaxRes", "AddAttentionKeyWord", new { accountid = "9101", keyword = "mom's flowers" }));
            site.Exec("update t_key_compete set cnt=7 where accountid=9101");    // the desktop client collects competition data

            // The answer splits on $$$ into the keyword table and the watched-word list; the
            // watched word is expected to show 2star.gif once cnt is 7.
            string[] parts = Get("ComptAnalysis/AjaxRes.aspx?keywords=1&accountid=9101&page=1&Key=鲜花&Plan=0&Group=0").Split(new[] { "$$$" }, StringSplitOptions.None);
            // The & in the plan name is encoded as &amp; in both the title and the text, and the
            // area column shows the name reached through the campaign's downareaid.
            Assert.Contains("key='鲜花速递' takeyid=77><td title='鲜花速递'>鲜花速递</td>  <td title='计划&amp;甲'>计划&amp;甲</td>  <td title='组甲'>组甲</td>  <td>北京</td>", parts[0]);
            Assert.DoesNotContain("玫瑰", parts[0]);
            Assert.Contains("<div id='pagerSum' style='display:none;' >1</div>", parts[0]);
            Assert.Contains("2star.gif", parts[1]);
            // The apostrophe is stored as typed and encoded as &#39; in both the attribute and the
            // text.
            Assert.Contains("key='mom&#39;s flowers'", parts[1]);
            Assert.Contains("title='mom&#39;s flowers'>mom&#39;s flowers</div>", parts[1]);
            // An account id containing a quote is URL-encoded as %27 in the setup link.
            string other = Get("ComptAnalysis/AjaxRes.aspx?keywords=1&accountid=9'01&page=1&Key=&Plan=0&Group=0");
            Assert.Contains("<a href='../Setup/updateJjb.aspx?id=9%2701' style='color:blue'>", other);
            Assert.Contains("onclick='addAttentionKeyWordJS(0)'", other);
            Assert.Contains("2star.gif", V("AjaxRes", "GetAttentionKeyWordTostring", new { accountid = "9101" }));

            string id = S("select id from t_key_compete where accountid=9101");
            // Deleting the watch by its row id answers "1" and leaves the account with no watched
            // words.
            Assert.Equal("1", V("AjaxRes", "deleteAttentionKeyWord", new { id }));
            Assert.Equal("0", S("select count(*) from t_key_compete where accountid=9101"));
        }

        [Fact]
        public void WatchedWordsAreAtMostTwentyAndShort()
        {
            // Twenty watched words fill account 9102's allowance, so a twenty-first word is
            // refused with the limit message.
            for (int i = 0; i < 20; i++) site.Exec("insert into t_all_keyword(id,keyword) values(" + (9102000 + i) + ",'满" + i + "');insert into t_key_compete(accountid,keyid,cnt) values(9102," + (9102000 + i) + ",0)");
            Assert.Equal("最多可同时监测20个关键词，删除部分关键词后在添加", V("AjaxRes", "AddAttentionKeyWord", new { accountid = "9102", keyword = "百合" }));
            // A 65-character word is refused as too long, and the refusal must write no row for
            // 9103.
            Assert.Equal("输入字符过长", V("AjaxRes", "AddAttentionKeyWord", new { accountid = "9103", keyword = new string('花', 65) }));
            Assert.Equal("0", S("select count(*) from t_key_compete where accountid=9103"));
        }

        [Fact]
        public void AdvertisersNotFollowedAreListedAndFollowed()
        {
            // as many unfollowed advertisers as fill whole pages of 10, and one followed
            int free = Convert.ToInt32(S("select count(*) from t_adhost_list where id not in(select adid from t_competitor)"));
            // Adds 10 − free % 10 advertisers: for free = 23 it adds 7, making 30; when free is
            // already a multiple of 10 it adds a full 10.
            for (int i = 0; i < 10 - free % 10; i++) site.Exec("insert into t_adhost_list(name,url) values('填充" + i + "','fill" + i + ".example')");
            // 9111 gets followed below and 9112 stays unfollowed, so the unfollowed total is one
            // more than a whole number of pages.
            site.Exec("insert into t_adhost_list(id,name,url) values(9111,'关注公司','follow.example');insert into t_adhost_list(id,name,url) values(9112,'未关注&公司','notyet.example')");
            // adid answers 1 when it adds the follow and 0 when the advertiser is already
            // followed.
            Assert.Equal("1", Get("ComptAnalysis/AjaxRes.aspx?adid=9111"));
            Assert.Equal("0", Get("ComptAnalysis/AjaxRes.aspx?adid=9111"));

            // The padded count is free + 10 − free % 10, so free = 23 gives 30, which is three
            // pages, and 9112 spills onto a fourth.
            int pages = (free + 10 - free % 10) / 10 + 1;
            Assert.Contains("<div id='pagerSum' style='display:none'>" + pages + "</div>", Get("ComptAnalysis/AjaxRes.aspx?isAdList=1&page=1&accountid=1"));
            string list = Get("ComptAnalysis/AjaxRes.aspx?isAdList=1&page=1&urlkey=.example&accountid=1");
            Assert.Contains("width:93%;'><tr class='gridHeader'>", list);
            // urlkey filters by URL; the only advertiser matching notyet.example fits on one page.
            string byUrl = Get("ComptAnalysis/AjaxRes.aspx?isAdList=1&page=1&urlkey=notyet.example&accountid=1");
            Assert.Contains("key='未关注&amp;公司' url='notyet.example' takeyid=9112><td title='未关注&amp;公司'>未关注&amp;公司</td>", byUrl);
            Assert.Contains("<div id='pagerSum' style='display:none'>1</div>", byUrl);
            // A followed advertiser is left out of the list even when its URL matches.
            Assert.DoesNotContain("关注公司'", Get("ComptAnalysis/AjaxRes.aspx?isAdList=1&page=1&urlkey=follow.example&accountid=1"));

            // delid removes the follow and answers 1.
            Assert.Equal("1", Get("ComptAnalysis/AjaxRes.aspx?delid=9111"));
            Assert.Equal("0", S("select count(*) from t_competitor where adid=9111"));
        }

        [Fact]
        public void KeywordExposureShowsAdvertisersRankAndWhichIsMine()
        {
            // The URL is kept so the finally block can put it back for the other tests.
            string url = S("select url from t_account where id=" + Baidu);
            // The account URL has a scheme, www, a path and a trailing semicolon, yet the page
            // must still mark mine.example as this account's.
            site.Exec("update t_account set url='http://www.mine.example/;' where id=" + Baidu);
            // Two of the positions fall within the last seven days for the first advertiser (1 and
            // 3) and one for the rival (6); the rival's other row is 30 days old.
            site.Exec("insert into t_adhost_list(id,name,url) values(9121,'我的公司','mine.example'),(9122,'对手&公司','rival.example');insert into t_all_keyword(id,keyword) values(9121,'曝光词');" +
                "insert into t_adhost_pos(adid,keyid,pos,rdate) values(9121,9121,1,datetime('now','-1 day')),(9121,9121,3,datetime('now','-2 day')),(9122,9121,6,datetime('now','-1 day')),(9122,9121,2,datetime('now','-30 day'))");
            try
            {
                string all = Get("ComptAnalysis/AjaxRes.aspx?KeyId=9121&diffday=7&area=0&accountId=" + Baidu);
                // mydata carries names, average ranks, exposure percentages and a mine flag per
                // advertiser, each group colon-separated and groups joined by |; mine's rank 2 is
                // (1 + 3) / 2.
                Assert.Contains("mydata=我的公司:对手&公司|2:4|100:50|1:0&amp;mymdname=关键词企业竞争分析&amp;mydate=近7天", all);
                Assert.Contains("<td>我的公司</td>  <td>mine.example</td> <td>100.00 %</td> <td>2</td>", all);
                Assert.Contains("rowName='对手&amp;公司' rowUrl='rival.example'", all);
                Assert.Contains("<td>对手&amp;公司</td>  <td>rival.example</td> <td>50.00 %</td> <td>4</td>", all);
                Assert.Contains("mydata=我的公司:对手&公司|2:4|100:50|0:0&amp;", Get("ComptAnalysis/AjaxRes.aspx?KeyId=9121&diffday=7&area=0"));    // no account: none is mine
                // quadrant 1: exposure at least half and average rank at most 5
                Assert.DoesNotContain("<td>我的公司</td>", Get("ComptAnalysis/AjaxRes.aspx?KeyId=9121&diffday=7&area=2&accountId=" + Baidu));
                Assert.Contains("<td>对手&amp;公司</td>", Get("ComptAnalysis/AjaxRes.aspx?KeyId=9121&diffday=7&area=2&accountId=" + Baidu));
            }
            finally { site.Exec("update t_account set url='" + url + "' where id=" + Baidu); }
        }

        [Fact]
        public void BuyingAModuleAddsAPendingPrivilege()
        {
            // The purchase request records a privilege for user 1001 and module 9131.
            Get("ComptAnalysis/AjaxRes.aspx?IsBuyModule=1&UserId=1001&ModuleId=9131");
            // State 1 is the state SelectModules shows as awaiting review.
            Assert.Equal("1", S("select state from t_userpriv where tpid=9131 and userid=1001"));
        }

        // ---- ComptAnalysis/Myconcern.aspx, Comparekeyword.aspx, Out_Data.aspx, popularkeyword.aspx, SelectModules.aspx

        [Fact]
        public void WatchedCompetitorsPageRenameAndDelete()
        {
            // Clearing t_competitor first makes these three the only followed advertisers, so two
            // rows a page leaves 9143 alone on page 2.
            site.Exec("delete from t_competitor;insert into t_adhost_list(id,name,url) values(9141,'一号','one.example'),(9142,'二号','two.example'),(9143,'三号','three.example');" +
                "insert into t_competitor(adid) values(9141),(9142),(9143)");
            string page = Get("ComptAnalysis/Myconcern.aspx?id=" + Baidu);
            Assert.Contains("<span id='sName9141'>一号</span>", page);
            Assert.Contains("href='../ComptAnalysis/Comparekeyword.aspx?id=" + Baidu + "&adid=9142'", page);
            // The hidden field lists every followed id with a trailing comma, not just the current
            // page's.
            Assert.Contains("value=\"9141,9142,9143,\"", page);

            // The post-back sets the hidden pager fields to ask for page 2 of 2.
            string second = SiteFixture.Text(site.PostBack("ComptAnalysis/Myconcern.aspx?id=" + Baidu, null, "hdnPageCount", "2", "hdnListPager", "2", "btnPager", ""));
            Assert.Contains("<span id='sName9143'>三号</span>", second);
            Assert.DoesNotContain("sName9141", second);
            Assert.Contains("共<span id='hangCount'>3</span>行 第<span id='_currentPage'>2</span>页", second);

            // getUpdate renames the advertiser in t_adhost_list itself and answers 1.
            Assert.Equal(1, (int)J(C + "Myconcern", "getUpdate", new { updateId = 9142, updateName = "二号公司" }));
            Assert.Equal("二号公司", S("select name from t_adhost_list where id=9142"));
            // getDel removes only the follow, leaving two.
            Assert.Equal(1, (int)J(C + "Myconcern", "getDel", new { delid = "9143" }));
            Assert.Equal("2", S("select count(*) from t_competitor"));
        }

        [Fact]
        public void KeywordComparisonQueuesATaskAndReadsItsLists()
        {
            // 9201 ranks on ka1 to ka5 and kab and 9202 on kab and kb1, so ka1 to ka5 are the
            // first's alone, kb1 the second's alone, and kab both.
            site.Exec("delete from t_task where tasktype=6;insert into t_adhost_list(id,name,url) values(9201,'比较甲','cmp-a.example'),(9202,'比较乙','cmp-b.example');" +
                "insert into t_all_keyword(id,keyword) values(9201,'ka1'),(9202,'ka2'),(9203,'ka3'),(9204,'ka4'),(9205,'ka5'),(9206,'kab'),(9207,'kb1');" +
                "insert into t_adhost_pos(adid,keyid,pos) select 9201,id,1 from t_all_keyword where id between 9201 and 9206;insert into t_adhost_pos(adid,keyid,pos) values(9202,9206,1),(9202,9207,2)");
            // adhost matches by name or URL part and ends with $$$ and the match count.
            Assert.EndsWith("<span id='span_9201'>比较甲(cmp-a.example)</span></td></tr>$$$1", V("Comparekeyword", "adhost", new { strName = "cmp-a", pagesize = 10, pageindex = 1 }));
            Assert.Equal("比较甲(cmp-a.example)", V("Comparekeyword", "Returnadhost", new { Id = 9201 }));
            string page = Get("ComptAnalysis/Comparekeyword.aspx?id=" + Baidu + "&adid=9201");
            Assert.Contains("<option value=\"" + Baidu + "\">demo_baidu</option>", page);
            Assert.Contains("id=\"hidAdid\" value=\"9201\"", page);

            // ProcessTask returns the new t_task id; the row keeps the two advertiser ids as
            // given, with state 0 and media 132.
            int task = (int)J("Comparekeyword", "ProcessTask", new { taskcontent = "9201,9202", accountId = Baidu });
            Assert.Equal("6|9201,9202|0|正在查询您需要的数据，请等待...|132", string.Join("|", site.Sql("select tasktype,taskcontent,state,statestr,mediaid from t_task where id=" + task).Rows[0].ItemArray));
            // GetTaskId takes no arguments and is expected to find the task just queued.
            Assert.Equal(task, (int)J("Comparekeyword", "GetTaskId", null));
            Assert.Equal(0, (int)J("Comparekeyword", "GetState", new { taskid = task }));
            site.Exec("update t_task set state=1,statestr='查询完成' where id=" + task);    // the desktop client's answer
            Assert.Equal("查询完成", V("Comparekeyword", "ViewStatus", new { tasktype = 6 }));
            // GetTask returns an array whose fourth item is the state.
            Assert.Equal("1", (string)J("Comparekeyword", "GetTask", new { tasktype = 6 })[3]);

            // With a page size of 4, the four first-only words fill one row.
            Assert.Contains("<td>ka1</td><td>ka2</td><td>ka3</td><td>ka4</td></tr>", V("Comparekeyword", "GetKeywordT1", new { taskid = task, pageSize = 4, pageIndex = 1 }));
            // The second page holds ka5 padded to four cells and ends with $$$ and the total of 5.
            Assert.EndsWith("<td>ka5</td><td></td><td></td><td></td></tr>$$$5", V("Comparekeyword", "GetKeywordT1", new { taskid = task, pageSize = 4, pageIndex = 2 }));
            Assert.EndsWith("<td>kb1</td><td></td><td></td><td></td></tr>$$$1", V("Comparekeyword", "GetKeywordT2", new { taskid = task, pageSize = 4, pageIndex = 1 }));
            // T1 lists words only the first advertiser has, T2 those only the second has, and T3
            // those both have.
            Assert.EndsWith("<td>kab</td><td></td><td></td><td></td></tr>$$$1", V("Comparekeyword", "GetKeywordT3", new { taskid = task, pageSize = 4, pageIndex = 1 }));

            // out_type 1 exports list T1 as an HTML table sent as an .xls attachment, four words
            // to a row.
            HttpResponseMessage x = site.Post("ComptAnalysis/Out_Data.aspx", null, "out_id", task.ToString(), "out_type", "1");
            Assert.Equal("application/vnd.xls", x.Content.Headers.ContentType.MediaType);
            Assert.Contains("<tr><td>ka1</td><td>ka2</td><td>ka3</td><td>ka4</td></tr><tr><td>ka5</td><td></td><td></td><td></td></tr></table>", SiteFixture.Text(x));

            Assert.Equal(1, (int)J("Comparekeyword", "DeleteTask", new { taskId = task }));
            Assert.Equal("0", S("select count(*) from t_task where id=" + task));
        }

        [Fact]
        public void ComparisonWithoutDataTellsWhy()
        {
            // A comparison task in state −100 makes the list answer with the protected-data
            // message and $$$0.
            site.Exec("insert into t_task(tasktype,taskcontent,state) values(60,'9209,9208',-100)");
            string task = S("select max(id) from t_task where tasktype=60");
            Assert.Contains("该客户已购买本公司产品，数据受到保护</td></tr>$$$0", V("Comparekeyword", "GetKeywordT3", new { taskid = int.Parse(task), pageSize = 4, pageIndex = 1 }));
            // In state 1 with no position rows for either id, the same list answers no data.
            site.Exec("update t_task set state=1 where id=" + task);
            Assert.Contains("无查询数据</td></tr>$$$0", V("Comparekeyword", "GetKeywordT3", new { taskid = int.Parse(task), pageSize = 4, pageIndex = 1 }));
            // Exporting list 2 with nothing in it returns only the plain no-data text.
            Assert.Equal("没有数据可以导出!", SiteFixture.Text(site.Post("ComptAnalysis/Out_Data.aspx", null, "out_id", task, "out_type", "2")));
        }

        [Fact]
        public void PopularKeywordsOfChosenAdvertisers()
        {
            // hot2 and hot3 belong to both advertisers, hot1 and hot4 to one each.
            site.Exec("delete from t_task where tasktype=7;insert into t_adhost_list(id,name,url) values(9301,'热门甲','hot-a.example'),(9302,'热门乙','hot-b.example');" +
                "insert into t_all_keyword(id,keyword) values(9301,'hot1'),(9302,'hot2'),(9303,'hot3'),(9304,'hot4');" +
                "insert into t_adhost_pos(adid,keyid,pos) values(9301,9301,1),(9301,9302,1),(9302,9302,1),(9301,9303,1),(9302,9303,1),(9302,9304,1)");
            // GetAddadhost returns null, and the chosen id then shows in the page's hidden field.
            Assert.Null(V("PopularKeyword", "GetAddadhost", new { valueStr = "9301" }));
            Assert.Contains("id=\"hidAdId\" value=\"9301\"", Get("ComptAnalysis/popularkeyword.aspx"));
            Assert.Equal("hot-b.example", V("PopularKeyword", "ReturnadhostUrl", new { Id = 9302 }));

            // The trailing comma in content is dropped from the stored taskcontent.
            int task = (int)J("PopularKeyword", "ProcessTask", new { content = "9301,9302,", acId = Baidu, searchId = 132 });
            Assert.Equal("7|9301,9302|0|132", string.Join("|", site.Sql("select tasktype,taskcontent,state,mediaid from t_task where id=" + task).Rows[0].ItemArray));
            Assert.Equal(task, (int)J("PopularKeyword", "GetTaskId", null));
            Assert.Equal("正在查询您需要的数据，请等待...", V("PopularKeyword", "ViewStatus", new { tasktype = 7 }));
            Assert.Equal(0, (int)J("PopularKeyword", "GetState", new { taskid = task }));
            // GetTask returns an array whose second item is the task type.
            Assert.Equal("7", (string)J("PopularKeyword", "GetTask", new { tasktype = 7 })[1]);
            // keywords bought by at least two of them, two to a row
            Assert.EndsWith("><td >hot2</td><td class='alignC'>2</td><td >hot3</td><td class='alignC'>2</td></tr>$$$2", V("PopularKeyword", "DataTable", new { taskId = task, pageSize = 10, pageIndex = 1, count = 2 }));
            // With count 1 all four words qualify; a page size of 3 leaves only hot4 for page 2,
            // and the total after $$$ is 4.
            Assert.EndsWith("><td >hot4</td><td class='alignC'>1</td><td></td><td></td></tr>$$$4", V("PopularKeyword", "DataTable", new { taskId = task, pageSize = 3, pageIndex = 2, count = 1 }));
            Assert.Equal(1, (int)J("PopularKeyword", "DeleteTask", new { taskId = task }));
        }

        [Fact]
        public void ModulesShowTheirStateAndAskTheServiceForActivation()
        {
            // Module 3 starts with the add button.
            Assert.Contains("moduleId='3'><span>添加</span>", Get("ComptAnalysis/SelectModules.aspx"));
            // Removing the privileges for modules 2 and 3 lets both post-backs start with none.
            site.Exec("delete from t_userpriv where tpid in(2,3)");
            // Asking for module 2 writes a state-1 privilege and turns its button grey with the
            // awaiting-review text.
            Assert.Contains("moduleId='2' class='btn-gray fr'><span>待审核</span>", SiteFixture.Text(site.PostBack("ComptAnalysis/SelectModules.aspx", null, "hdnModuleId", "2")));
            Assert.Equal("1", S("select state from t_userpriv where tpid=2"));
            // a paid module is not granted by asking
            site.PostBack("ComptAnalysis/SelectModules.aspx", null, "hdnModuleId", "3");
            Assert.Equal("0", S("select count(*) from t_userpriv where tpid=3"));
        }

        // ---- Function/KeywordRecommend.aspx, WinPublish.aspx, realtimesearch.aspx, Out_Data_K.aspx

        [Fact]
        public void KeywordRecommendationQueuesATaskAndShowsItsState()
        {
            // Clearing type-2 tasks first means the lookups by task type below can only find this
            // one.
            site.Exec("delete from t_task where tasktype=2");
            // The keyword lines, count, flags, exclusion words and device type are written into
            // the XML below; the full-width comma in Cigen splits into two bhkey items.
            int task = (int)J("KeywordRecommend", "GetTaskId", new { accountId = Baidu, searchKeyword = "鲜花\n玫瑰", keycount = 100, isExceptSame = 1, isContain = 1, Cigen = "红，白", equipment = "0" });
            string xml = "<tj><src><item>鲜花</item><item>玫瑰</item></src><set><size>100</size><ispc>1</ispc><isbh>1</isbh><machinetype>0</machinetype><bhkey><item>红</item><item>白</item></bhkey><accountid>" + Baidu + "</accountid></set></tj>";
            Assert.Equal("2|" + xml + "|0|正在获取，请等待...|132", string.Join("|", site.Sql("select tasktype,taskcontent,state,statestr,mediaid from t_task where id=" + task).Rows[0].ItemArray));
            string page = Get("Function/KeywordRecommend.aspx");
            Assert.Contains("id=\"hidTaskId\" value=\"" + task + "\"", page);
            Assert.Contains("<span id=\"spanStateStr\">正在获取，请等待...</span>", page);
            Assert.Equal(0, (int)J("KeywordRecommend", "getstate", new { taskid = task }));
            Assert.Equal("正在获取，请等待...", V("KeywordRecommend", "ViewStatus", new { tasktype = 2 }));
            Assert.Equal(xml, (string)J("KeywordRecommend", "GetTask", new { tasktype = 2 })[2]);
            // Content parses the XML back into a semicolon-joined settings string and the
            // exclusion words joined by an ASCII comma.
            JToken content = J("KeywordRecommend", "Content", new { content = xml });
            Assert.StartsWith("鲜花;玫瑰;100;1;1;0;", (string)content[0]);
            Assert.Equal("红,白", (string)content[1]);

            // Cancel keeps the row, setting state 2 and the pausing message; DeleteTask then
            // removes it.
            Assert.Equal(1, (int)J("KeywordRecommend", "Cancel", new { taskid = task, content = xml }));
            Assert.Equal("2|正在暂停任务......", string.Join("|", site.Sql("select state,statestr from t_task where id=" + task).Rows[0].ItemArray));
            Assert.Equal(1, (int)J("KeywordRecommend", "DeleteTask", new { taskid = task }));
        }

        [Fact]
        public void RecommendedKeywordsAreBrowsedBuiltAndExported()
        {
            // The first row of task 9501 has state 0 and position data; the second has state 1 and
            // empty fields.
            site.Exec("insert into t_tj_keylist(taskid,keyword,bcnt,state,posstate,pos1,enginetype) values(9501,'推荐一',500,0,'高','www.one.example',132),(9501,'推荐二',300,1,'','',132)");
            string rec = V("KeywordRecommend", "GetRecKeyword", new { taskid = 9501, pageIndex = 1, pagesize = 10, searchId = 132 });
            Assert.Contains("<span id='lbl_", rec);
            Assert.Contains("推荐一</span></td><td class='alignC'>500</td><td class='alignC'>高</td><td class='alignC'>www.one.example</td><td class='alignC'><img src='../images/132SearchEngin.png'></td>", rec);
            // A row in state 1 shows 待分析... in place of its strength value.
            Assert.Contains("推荐二</span></td><td class='alignC'>待分析...</td>", rec);
            // The list ends with $$$$ and the row count, 2.
            Assert.EndsWith("$$$$2", rec);
            string id = S("select id from t_tj_keylist where keyword='推荐二'");
            // GetReckeywordID returns an array of ids for the given names within the task.
            Assert.Equal(id, (string)J("KeywordRecommend", "GetReckeywordID", new { str_keywords = "推荐二", taskid = 9501 })[0]);
            // label 0 lists every word of the task, one per line, before $$$.
            Assert.StartsWith("推荐一\n推荐二$$$", V("KeywordRecommend", "AllReckeyword", new { label = 0, before = "", after = "", keywords = "", taskid = 9501, pageIndex = 1, pageSize = 10, dataRow = 10 }));
            // label 1 builds words from before + each line + after, so 北京 + 鲜花 + 店 gives 北京鲜花店;
            // the count 2 follows $$$$$$.
            Assert.Equal("北京鲜花店\n北京玫瑰店$$$$$$2", V("KeywordRecommend", "AllReckeyword", new { label = 1, before = "北京", after = "店", keywords = "鲜花\n玫瑰", taskid = 9501, pageIndex = 1, pageSize = 10, dataRow = 0 }));
            // NewKeyword puts generated words four to a row, padding the row with empty cells.
            Assert.Equal("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2,0)'><td>北京鲜花</td><td>北京玫瑰</td><td></td><td></td></tr>",
                V("KeywordRecommend", "NewKeyword", new { before = "北京", after = "", keywords = "鲜花\n玫瑰" }));

            string xls = SiteFixture.Text(site.Post("Function/Out_Data_K.aspx", null, "out_id", "9501", "out_type", "0"));
            Assert.Contains("<tr><td>推荐一</td><td class='alignC'>500</td><td class='alignC'>高</td><td class='alignC'>www.one.example</td></tr>", xls);
        }

        [Fact]
        public void ChosenKeywordsArePublishedAsATaskAndFollowedInItsWindow()
        {
            int a = Baidu;
            site.Exec(("delete from t_task where tasktype=4;insert into t_campaign(id,accountid,realid,aname,reqtime,status) values(9511,A,95110,'投放计划','2024-01-01','有效');" +
                "insert into t_group(id,accountid,campaignid,realid,realcampaignid,aname) values(9511,A,9511,95111,95110,'投放组')").Replace(",A,", "," + a + ","));
            // The plan options use the campaign's realid as the value and its name as the title.
            Assert.Contains("<option value='95110' title='投放计划'>投放计划</option>", V("KeywordRecommend", "GetPlanStr", new { accountId = a }));
            Assert.Equal("<option value='95111' title='投放组'>投放组</option>", V("KeywordRecommend", "GetGroupStr", new { planId = 95110 }));

            // The keywords are stored double-quoted, and the apostrophe in the second is dropped.
            Assert.True((bool)J("KeywordRecommend", "UpdatePublish", new { keywords = "投放一\n投'放二", planid = 95110, groupid = 95111, acId = a, match = 1 }));
            // TaskId takes no arguments and is expected to return the publish task just queued.
            int task = (int)J("KeywordRecommend", "TaskId", null);
            Assert.Equal("4|0|待执行|132", string.Join("|", site.Sql("select tasktype,state,statestr,mediaid from t_task where id=" + task).Rows[0].ItemArray));
            Assert.Equal("\"投放一\"|1|95110|95111,\"投放二\"|1|95110|95111", string.Join(",", site.Sql("select keyword,accountid=" + a + ",realcampaignid,realgroupid from t_publish_keyword where taskid=" + task).Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray))));

            Assert.Equal("待执行", V("WinPublish", "ViewStatus", new { taskid = task }));
            site.Exec("update t_task set state=1,statestr='已添加1个' where id=" + task + ";insert into t_keyword(accountid,realgroupid,aname) values(" + a + ",95111,'投放一')");    // the desktop client
            Assert.Equal(1, (int)J("WinPublish", "GetState", new { taskid = task }));
            Assert.Equal("已添加1个", V("WinPublish", "ViewStatus", new { taskid = task }));
            // NoPublish lists each keyword with no matching t_keyword row in the group, one per
            // line, then $$$ and their count.
            Assert.Equal("投放二\n$$$1", V("WinPublish", "NoPublish", new { taskid = task }));
        }

        [Fact]
        public void RealtimeSearchQueuesKeywordsAndShowsTheForecast()
        {
            // County 3002 has a non-zero bid and is left out of GetCountyById, while the province
            // itself leads the list as 全部.
            site.Exec("delete from t_task where tasktype in(4,8);insert into t_jj_downloadname(id,aname,parent,bid) values(3001,'实时县',30,0),(3002,'停用县',30,9999)");
            Assert.Contains("<option value='30'>宁夏</option>", V("realtimesearch", "downarea", null));
            Assert.Equal("<option value='30'>全部</option><option value='3001'>实时县</option>", V("realtimesearch", "GetCountyById", new { provinceid = "30" }));

            // Processtask answers 1 and queues a type-8 task holding the area XML, with a
            // t_keyword_state row for each keyword line.
            int n = (int)J("realtimesearch", "Processtask", new { keywords = "实时一\n实时二", taskcontent = "<task><area>3001</area></task>", mediaId = 132 });
            Assert.Equal(1, n);
            string task = S("select id from t_task where tasktype=8");
            Assert.Equal("<task><area>3001</area></task>|0|正在获取数据，请等待...", string.Join("|", site.Sql("select taskcontent,state,statestr from t_task where id=" + task).Rows[0].ItemArray));
            Assert.Equal("实时一\n实时二", V("realtimesearch", "Allwords", new { taskid = int.Parse(task) }));
            Assert.Equal(task, (string)J("realtimesearch", "GetTask", null)[0]);
            Assert.Equal(0, (int)J("realtimesearch", "GetState", new { taskid = int.Parse(task), statetype = 8 }));
            // Only the first keyword gets forecast data; the bar's 40% width follows its scnt of
            // 1-40, and statestr shows progress as 1/2.
            site.Exec("update t_keyword_state set scnt='1-40',click='12',pos='3' where taskid=" + task + " and keyword='实时一';update t_task set statestr='1/2' where id=" + task);
            Assert.Equal("1/2", V("realtimesearch", "getstatestr", null));
            string rows = V("realtimesearch", "GetKeywords", new { taskid = int.Parse(task), pageSize = 10, pageIndex = 1 });
            Assert.Contains("实时一</span></td><td class='alignC'><table cellpadding='0' cellspacing='0' style='border:none;'><tr><td style='border:none'>中</td><td style='border:none'><div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'><div style='width:40%;", rows);
            Assert.Contains("</table></td><td class='alignC'>12</td><td class='alignC'>3</td></tr>", rows);
            // A keyword with no forecast data shows the not-enough-data text.
            Assert.Contains("实时二</span></td><td class='alignC'>有效 数据不足,无法预估", rows);
            Assert.EndsWith("$$$2", rows);
            Assert.Equal(S("select id from t_keyword_state where keyword='实时二'"), (string)J("realtimesearch", "E_KeywordsId", new { str_keywords = "实时二", taskId = int.Parse(task) })[0]);

            // out_type 1 on this page exports the forecast rows, with a different media type from
            // Out_Data.aspx.
            HttpResponseMessage x = site.Post("Function/Out_Data_K.aspx", null, "out_id", task, "out_type", "1");
            Assert.Equal("application/vnd.ms-excel", x.Content.Headers.ContentType.MediaType);
            Assert.Contains("<tr><td>实时一</td><td class='alignC'><table", SiteFixture.Text(x));

            // Publishing from this page queues a separate type-4 task, which TaskId finds by type.
            Assert.True((bool)J("realtimesearch", "UpdatePublish", new { keywords = "实时一", planid = 95110, groupid = 95111, acId = Baidu, mediaId = 132, match = 1 }));
            int pub = (int)J("realtimesearch", "TaskId", new { type = 4 });
            Assert.Equal("\"实时一\"|0|待执行", string.Join("|", site.Sql("select p.keyword,t.state,t.statestr from t_publish_keyword p,t_task t where t.id=p.taskid and t.id=" + pub).Rows[0].ItemArray));
            Assert.Equal(1, (int)J("realtimesearch", "DeleteTask", new { taskid = int.Parse(task) }));
        }

        // ---- WinAcInfo.aspx, WinDownKey.aspx, ChangePwd.aspx

        [Fact]
        public void AccountWindowShowsItsLoginData()
        {
            // GetAccountInfo returns a single-quoted, JSON-like array with the account's name,
            // password, engine and URL.
            site.Exec("update t_account set password='pw-sogou' where id=" + Sogou);
            Assert.Equal("[{'name':'demo_sogou', 'pwd':'pw-sogou', 'se':'搜狗', 'url':'http://www.example.com/sogou/'}]", V("WinAcInfo", "GetAccountInfo", new { acId = Sogou }));
            // An unknown account returns an empty string.
            Assert.Equal("", V("WinAcInfo", "GetAccountInfo", new { acId = 99999 }));
        }

        [Fact]
        public void SyncingAnAccountFlagsItForTheClientAndPolls()
        {
            // isfirst 1 sets reqflag 1 and answers 2 with an empty message; later polls answer 2
            // with reqstr while reqflag is set, and 1 with reqstr once it is 0.
            Assert.Equal("2$$$", V("WinDownKey", "GetData", new { ac = Sogou, isfirst = 1, isPlan = 0, myplanids = (long[])null, costDt = "" }));
            Assert.Equal("1", S("select reqflag from t_account where id=" + Sogou));
            site.Exec("update t_account set reqstr='下载中 50%' where id=" + Sogou);
            Assert.Equal("2$$$下载中 50%", V("WinDownKey", "GetData", new { ac = Sogou, isfirst = 0, isPlan = 0, myplanids = (long[])null, costDt = "" }));
            site.Exec("update t_account set reqflag=0,reqstr='同步完成' where id=" + Sogou);
            Assert.Equal("1$$$同步完成", V("WinDownKey", "GetData", new { ac = Sogou, isfirst = 0, isPlan = 0, myplanids = (long[])null, costDt = "" }));
        }

        [Fact]
        public void SyncingChosenPlansListsThemAndReportsFailures()
        {
            // 9602 is paused, so the list must show it disabled with its status in brackets.
            site.Exec("insert into t_campaign(id,accountid,realid,aname,status) values(9601,2,96010,'同步计划','有效'),(9602,2,96020,'停投计划','暂停推广')".Replace(",2,", "," + Sogou + ","));
            try
            {
                // Requesting the plan list sets reqflag 2, and the list only comes back after the
                // client resets the flag to 0.
                Assert.Equal("2$$$", V("WinDownKey", "GetPlanList", new { ac = Sogou, isfirst = 1 }));
                Assert.Equal("2", S("select reqflag from t_account where id=" + Sogou));
                site.Exec("update t_account set reqflag=0 where id=" + Sogou);
                string list = V("WinDownKey", "GetPlanList", new { ac = Sogou, isfirst = 0 });
                Assert.Contains("<input  type='checkbox' myd='0' style='margin:0px;padding-right:5px;' name='planSelect' value='96010'/>同步计划<br/>", list);
                Assert.Contains("<input disabled='disabled' myd='1' style='margin:0px;padding-right:5px;' type='checkbox' name='planSelect' value='96020'/>停投计划（暂停推广）<br/>", list);

                // Syncing chosen plans flags campaign 9601 with reqflag 1 and updatetype 1.
                Assert.Equal("2$$$", V("WinDownKey", "GetData", new { ac = Sogou, isfirst = 1, isPlan = 1, myplanids = new long[] { 96010 }, costDt = "1" }));
                Assert.Equal("1|1", string.Join("|", site.Sql("select reqflag,updatetype from t_campaign where id=9601").Rows[0].ItemArray));
                // reqflag 100 is reported as a failed download, naming the plan and its reqstr.
                site.Exec("update t_campaign set reqflag=100,reqstr='超时' where id=9601");
                Assert.Equal("0$$$如下推广计划下载失败：<br/>同步计划 原因：超时<br/>请关闭本窗口重新点击同步数据！", V("WinDownKey", "GetData", new { ac = Sogou, isfirst = 0, isPlan = 1, myplanids = new long[] { 96010 }, costDt = "1" }));
                // An empty plan list is refused at once with code 0.
                Assert.Equal("0$$$没有选择下载对象！<br/>请关闭本窗口重新点击同步数据！", V("WinDownKey", "GetData", new { ac = Sogou, isfirst = 1, isPlan = 1, myplanids = new long[0], costDt = "1" }));
            }
            finally { site.Exec("delete from t_campaign where id in(9601,9602)"); }
        }

        [Fact]
        public void ConsumptionRecordsShowAndExport()
        {
            // User 1001's consumption rows come from the seeded store, oldest first, with amount,
            // account and engine.
            Assert.Equal("<tr><td>2024-03-01</td><td>120.5</td><td>demo_baidu</td><td>百度</td></tr><tr><td>2024-04-01</td><td>80</td><td>demo_sogou</td><td>搜狗</td></tr>",
                V("ChangePwd", "getAcountDate", new { userid = "1001", dt = "0" }));
            HttpResponseMessage x = site.Post("ChangePwd.aspx", null, "out_userID", "1001", "out", "1");
            Assert.Equal("FileName.xls", x.Content.Headers.ContentDisposition.FileName);
            Assert.Contains("<tr><td>2024-03-01</td><td>120.5</td><td>demo_baidu</td><td>百度</td></tr><tr><td>2024-04-01</td>", SiteFixture.Text(x));
            // A date with no records answers the not-found message.
            Assert.Equal("没有查询到数据", V("ChangePwd", "getAcountDate", new { userid = "1001", dt = "2001-01-01" }));
            Assert.Equal("", V("ChangePwd", "getAcountDate", new { userid = "2001", dt = "0" }));    // another user's: not asked for
        }

        [Fact]
        public void PromotedUrlChangeIsKeptOnTheAccount()
        {
            // The URL is kept so the finally block can restore it.
            string url = S("select url from t_account where id=" + Sogou);
            try
            {
                // The trailing space in url is trimmed, jturl is stored in m1, and newoldflag in
                // customerid.
                Assert.True((bool)J("ChangePwd", "ChangePassword", new { acId = Sogou, url = "http://www.new.example/ ", jturl = "http://jump.example/", newoldflag = 1 }));
                Assert.Equal("http://www.new.example/|http://jump.example/|1", string.Join("|", site.Sql("select url,m1,customerid from t_account where id=" + Sogou).Rows[0].ItemArray));
                // An unknown account returns false.
                Assert.False((bool)J("ChangePwd", "ChangePassword", new { acId = 99999, url = "x", jturl = "y", newoldflag = 0 }));
            }
            finally { site.Exec("update t_account set url='" + url + "',m1='' where id=" + Sogou); }
        }

        [Fact]
        public void ShangqiaoBindingStateIsRead()
        {
            // GetShangQiaostatus reads bindstate as stored and answers −1 for an unknown account.
            site.Exec("update t_account set bindstate='1' where id=" + Sogou);
            Assert.Equal("1", V("ChangePwd", "GetShangQiaostatus", new { acid = Sogou.ToString() }));
            Assert.Equal("-1", V("ChangePwd", "GetShangQiaostatus", new { acid = "99999" }));
        }

        // ---- Function/MyKeyWord.aspx

        [Fact]
        public void KeywordLibraryTagsAreMadeRenamedAndCounted()
        {
            // Creating the same tag twice still answers 1 but stores one row.
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=1&tagName=标签甲"));
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=1&tagName=标签甲"));
            Assert.Equal("1", S("select count(*) from t_MyKeyWord_Tag where tagName='标签甲'"));
            string id = S("select ID from t_MyKeyWord_Tag where tagName='标签甲'");
            // method 7 lists tags as JSON with numeric ids.
            Assert.Contains("{\"ID\":" + id + ",\"TagName\":\"标签甲\"", Get("Function/MyKeyWord.aspx?method=7"));
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=3&oldName=标签甲&NewName=标签乙"));
            Assert.Equal("标签乙", S("select tagName from t_MyKeyWord_Tag where ID=" + id));
            // method 2 pages through the tags and reflects the rename.
            Assert.Contains("\"TagName\":\"标签乙\"", Get("Function/MyKeyWord.aspx?method=2&TagIndex=1"));
            // method 0 with flag 1 counts all tags.
            Assert.Equal(S("select count(*) from t_MyKeyWord_Tag"), Get("Function/MyKeyWord.aspx?method=0&flag=1"));
        }

        [Fact]
        public void KeywordLibraryAddsKeywordsInBatchesSearchesAndDeletes()
        {
            // flag 0 creates the tag by name and adds the words; the word repeated in the batch is
            // stored once.
            Assert.Equal("1", SiteFixture.Text(site.Post("Function/MyKeyWord.aspx", null, "keyList", "库词一\n库词二\n库词一", "flag", "0", "tagName", "批量标签")));
            string tag = S("select ID from t_MyKeyWord_Tag where tagName='批量标签'");
            // a batch mixing a keyword the library has with a new one adds the new one too
            Assert.Equal("1", SiteFixture.Text(site.Post("Function/MyKeyWord.aspx", null, "keyList", "库词二\n库词三", "flag", "1", "tagName", tag)));
            // A batch holding only words the tag already has answers 2.
            Assert.Equal("2", SiteFixture.Text(site.Post("Function/MyKeyWord.aspx", null, "keyList", "库词三", "flag", "1", "tagName", tag)));
            // method 15 and method 0 with flag 0 both count the tag's words by tag name.
            Assert.Equal("3", Get("Function/MyKeyWord.aspx?method=15&tagName=批量标签"));
            Assert.Equal("3", Get("Function/MyKeyWord.aspx?method=0&flag=0&tagName=批量标签"));
            // Page 2 of size 2 holds the third word.
            Assert.Contains("\"Keyword\":\"库词三\"", Get("Function/MyKeyWord.aspx?method=4&pageSize=2&pageIndex=2&tagName=批量标签"));
            Assert.Contains("\"Keyword\":\"库词二\"", Get("Function/MyKeyWord.aspx?method=9&keysName=库词二"));

            site.Exec("insert into t_tj_keylist(taskid,keyword,bcnt) values(9701,'库词一',88)");
            // method 17 copies the strength, 88, from t_tj_keylist into the library word.
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=17&keyList=库词一"));
            Assert.Equal("88", S("select Bcnt from t_MyKeyWord_KeyWord where Keyword='库词一'"));
            Assert.Equal(S("select count(*) from t_MyKeyWord_KeyWord"), Get("Function/MyKeyWord.aspx?method=19"));

            string one = S("select ID from t_MyKeyWord_KeyWord where Keyword='库词一'");
            // Deleting by a comma-terminated id list also removes the word's tag bindings.
            Assert.Equal("1", SiteFixture.Text(site.Post("Function/MyKeyWord.aspx", null, "keys", one + ",", "flag", "0")));
            Assert.Equal("0", S("select count(*) from t_MyKeyWord_KeyWord where ID=" + one));
            Assert.Equal("0", S("select count(*) from t_MyKeyWord_KeyWordTag where kid=" + one));
        }

        [Fact]
        public void KeywordLibraryBindsAndUnbindsTags()
        {
            // method 8 adds @-separated words under a new tag.
            Get("Function/MyKeyWord.aspx?method=8&keyList=绑词一@绑词二&flag=0&tagName=绑定标签");
            Get("Function/MyKeyWord.aspx?method=1&tagName=另一标签");
            string tag = S("select ID from t_MyKeyWord_Tag where tagName='绑定标签'"), other = S("select ID from t_MyKeyWord_Tag where tagName='另一标签'");
            Assert.Equal("2", Get("Function/MyKeyWord.aspx?method=15&tagName=绑定标签"));
            // flag 3 binds a word to another tag by id and keeps its first binding.
            Assert.Equal("1", SiteFixture.Text(site.Post("Function/MyKeyWord.aspx", null, "tagId", other, "flag", "3", "keylst", "绑词一")));
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=15&tagName=另一标签"));
            // method 6 unbinds a word by tag name, and method 14 binds it back by tag id.
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=6&keyList=绑词一&tagName=绑定标签"));
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=15&tagName=绑定标签"));
            Assert.Equal("1", Get("Function/MyKeyWord.aspx?method=14&keyList=绑词一&TagId=" + tag));
            Assert.Equal("2", Get("Function/MyKeyWord.aspx?method=15&tagName=绑定标签"));
            // copying a tag into a new name moves its words and drops it
            Assert.Equal("3", Get("Function/MyKeyWord.aspx?method=16&oldName=绑定标签&NewName=复制标签&flag=1"));
            // The copy holds both words, and the old tag is gone.
            Assert.Equal("2", Get("Function/MyKeyWord.aspx?method=15&tagName=复制标签"));
            Assert.Equal("0", S("select count(*) from t_MyKeyWord_Tag where tagName='绑定标签'"));
        }

        [Fact]
        public void KeywordLibraryImportsAndExportsExcel()
        {
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = book.CreateSheet("词库");
            string[][] rows = { new[] { "关键词", "所属标签", "竞争强度", "广告状态", "当前第一位的URL" }, new[] { "导入词", "导入标签", "5", "正常", "www.in.example" } };
            // All five columns are written, because a sheet without the tag column is rejected.
            for (int r = 0; r < rows.Length; r++) { var row = sheet.CreateRow(r); for (int c = 0; c < 5; c++) row.CreateCell(c).SetCellValue(rows[r][c]); }
            string file = Path.Combine(site.Root, "import11.xls");
            using (var fs = File.Create(file)) book.Write(fs);

            // excelFile is a path on the server's disk, URL-encoded into the query.
            Assert.Equal("success", Get("Function/MyKeyWord.aspx?excelFile=" + WebUtility.UrlEncode(file)));
            Assert.Equal("5|正常|www.in.example", string.Join("|", site.Sql("select Bcnt,PosState,Pos1 from t_MyKeyWord_KeyWord where Keyword='导入词'").Rows[0].ItemArray));
            // A path with no file behind it gets the same format message as a malformed sheet.
            Assert.Equal("文件内容格式错误,请重新选择!", Get("Function/MyKeyWord.aspx?excelFile=" + WebUtility.UrlEncode(file + ".none")));

            // excelHid exports the library; the file name comes URL-encoded and the body in code
            // page 936.
            HttpResponseMessage x = site.Post("Function/MyKeyWord.aspx", null, "excelHid", "1");
            Assert.Equal("我的词库.xls", WebUtility.UrlDecode(x.Content.Headers.ContentDisposition.FileName));
            Assert.Contains("<tr><td>导入词</td><td>导入标签</td><td>5</td><td>正常</td><td>www.in.example</td></tr>", Encoding.GetEncoding(936).GetString(x.Content.ReadAsByteArrayAsync().Result));
        }

        [Fact]
        public void KeywordLibraryPushesKeywordsToAGroupAsATask()
        {
            int a = Baidu;
            // Campaign 9712 is paused, so neither it nor its group may be offered.
            site.Exec(("delete from t_task where tasktype=4;insert into t_campaign(id,accountid,realid,aname,reqtime,status) values(9711,A,97110,'词库计划','2024-01-01','有效'),(9712,A,97120,'停投','2024-01-01','暂停推广');" +
                "insert into t_group(id,accountid,campaignid,realid,realcampaignid,aname) values(9711,A,9711,97111,97110,'词库组'),(9712,A,9712,97121,97120,'停投组')").Replace(",A,", "," + a + ","));
            string plans = Get("Function/MyKeyWord.aspx?method=11&accountId=" + a);
            Assert.Contains("<option value='97110' title='词库计划'>词库计划</option>", plans);
            Assert.DoesNotContain("停投", plans);
            Assert.Equal("<option value='97111' title='词库组'>词库组</option>", Get("Function/MyKeyWord.aspx?method=10&planId=97110"));

            Assert.True((bool)J(F + "MyKeyWord", "UpdatePublish", new { keywords = "推词一\n推词二", planid = 97110, groupid = 97111, acId = a, match = 1 }));
            int task = (int)J(F + "MyKeyWord", "TaskId", null);
            Assert.Equal("待执行", S("select statestr from t_task where id=" + task));
            // Pushed keywords are stored double-quoted under the task id.
            Assert.Equal("\"推词一\",\"推词二\"", string.Join(",", site.Sql("select keyword from t_publish_keyword where taskid=" + task + " order by keyword").Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
            Assert.Equal(1, (int)J(F + "MyKeyWord", "DeleteTask", new { taskid = task }));
        }

        // ---- Function/OptimizeTitleTaoBao.aspx, TitleRetRalviLix.aspx, SetSysChongFB.ascx

        [Fact]
        public void TaobaoTitlePageListsCampaignsAndTheirItems()
        {
            // The second campaign is paused and has no groups, and the group name contains < and
            // >.
            site.Exec("insert into t_campaign(id,accountid,realid,aname,status) values(9801,9801,98010,'淘宝计划','有效'),(9802,9801,98020,'停了','暂停推广');insert into t_group(id,accountid,campaignid,realid,aname) values(9801,9801,9801,98011,'宝贝<一>')");
            string page = Get("Function/OptimizeTitleTaoBao.aspx?id=9801");
            Assert.Contains("id=\"accountid\" name=\"accountid\" value=\"9801\"", page);
            Assert.Contains("onclick=\"ShowTitle(this,1,9801,98010)\" title=\"淘宝计划\">淘宝计划</a></li></ul>", page);
            Assert.DoesNotContain("停了", page);
            // GetGoodsList takes the campaign realid and HTML-encodes the group name in both title
            // and text.
            Assert.Equal("<li style=\"overflow:hidden;\"><a href=\"javascript:void(0);\" style=\"width:100%;padding:0;margin:0;\" onclick=\"ShowTitle(this,2,9801,98011)\" title=\"宝贝&lt;一&gt;\">宝贝&lt;一&gt;</a></li>",
                V(F + "OptimizeTitleTaoBao", "GetGoodsList", new { taskid = 9801 }));
            // A campaign with no groups answers the no-information item.
            Assert.Equal("<li>暂无相关信息</li>", V(F + "OptimizeTitleTaoBao", "GetGoodsList", new { taskid = 9802 }));
        }

        [Fact]
        public void RepublishTitlesAreListedWithClassesAndCounts()
        {
            // Title 99011 is type 2 with a time of now and belongs to class 99101, which sits
            // under class 99100; title 99012 is type 1 with no time.
            site.Exec("insert into t_al_config(accountid,pos,m1,m4,pause) values(9901,1,1,0,0);insert into t_al_pdinfo(accountid,realid,title,qscore,type,repubstate,parttime1) values(9901,99011,'红玫瑰',4,2,0,datetime('now','localtime')),(9901,99012,'百合',3,1,1,null);" +
                "insert into t_al_group(groupid,pargroupid,groupname) values(99100,0,'鲜花'),(99101,99100,'玫瑰类');insert into t_al_class(offerid,groupid) values(99011,99101)");
            // The parent's option value lists its child id, then its own.
            Assert.Contains("<option value='99101,99100'>鲜花 </option> <option value='99101'>&nbsp;-玫瑰类 </option></select>", Get("Function/TitleRetRalviLix.aspx?id=9901"));
            string list = V(T, "GetTitleInfoList", new { titleName = "", queType = "0", classType = "0", statusType = "-1", qscore = "", pageindex = "1", pSize = "10", guizeType = "-1", accountid = "9901" });
            // qscore 4 selects 4start.gif, and a time from today shows as 今天.
            Assert.Contains("<td>&nbsp;99011</td><td>&nbsp;红玫瑰</td><td>&nbsp;<img src='/images/4start.gif' width='56' height='11'/></td><td>&nbsp;今天 ", list);
            // Type 2 shows as 固定重发, and the class path reads parent-&gt;child.
            Assert.Contains("<td>&nbsp;固定重发</td><td>&nbsp;鲜花-&gt;玫瑰类</td>", list);
            Assert.Contains("<td>&nbsp;百合</td>", list);
            // Both titles are listed, and the count after $$$ is 2.
            Assert.EndsWith("$$$2", list);
            Assert.EndsWith("$$$1", V(T, "GetTitleInfoList", new { titleName = "百合", queType = "1", classType = "-1", statusType = "-1", qscore = "", pageindex = "1", pSize = "10", guizeType = "-1", accountid = "9901" }));
            Assert.Equal("2", V(T, "getOneKeyCFBCount", new { accountid = "9901" }));
            Assert.StartsWith("2$$$", V(T, "TJTitleCFB", new { accountid = "9901" }));
            Assert.Contains("\"pos\":\"1\"", V(T, "GetSysSetCFB", new { accountid = "9901" }));
        }

        [Fact]
        public void RepublishRulesAreSetPerTitle()
        {
            // The config's daily window runs 08:00 to 20:00, and both titles start at type 0.
            site.Exec("insert into t_al_config(accountid,pos,starttime,endtime) values(9902,1,'2024-01-01 08:00:00','2024-01-01 20:00:00');insert into t_al_pdinfo(accountid,realid,title,qscore,type,repubstate) values(9902,99021,'标题一',4,0,0),(9902,99022,'标题二',4,0,0)");
            // Reads type:parttime1 for each title in realid order, with an empty time written as
            // nothing.
            Func<string> types = () => string.Join(",", site.Sql("select type||':'||ifnull(parttime1,'') from t_al_pdinfo where accountid=9902 order by realid").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            // SetGdcf makes title 99021 type 2 with the start time as its parttime1.
            Assert.Equal("设置成功", V(T, "SetGdcf", new { starttime = "2024-01-01 08:00:00", endTime = "2024-01-01 20:00:00", isquanxuan = "0", titleID = "99021", count = "1", accountid = "9902", intervalType = "0", interval = "0", qt = "" }));
            Assert.Equal("2:2024-01-01 08:00:00,0:", types());
            // The remaining count is expected to be 1199, written as 400 × 3 − 1.
            Assert.Equal(400 * 3 - 1, (int)J(T, "GetResidualCount", new { isquanxuan = "0", titleID = "0", qt = "", accountid = "9902" }));
            // SetWetTiao moves parttime1 to today at the given time.
            Assert.Equal("设置成功", V(T, "SetWetTiao", new { cont = "1", time = "09:30:00", cfID = "99021", acountid = "9902" }));
            Assert.Equal("2:" + DateTime.Today.ToString("yyyy-MM-dd") + " 09:30:00,0:", types());
            // 21:00 lies outside the 08:00 to 20:00 window and is refused.
            Assert.Equal("时间设置有误，应在系统时间范围内微调时间", V(T, "SetWetTiao", new { cont = "1", time = "21:00:00", cfID = "99021", acountid = "9902" }));
            // With isquanxuan 1, every title becomes type 1 and its time is cleared.
            Assert.True((bool)J(T, "XunHuanCF", new { isquanxuan = "1", titleID = "", qt = "", accountid = "9902" }));
            Assert.Equal("1:,1:", types());
            // QingKong returns only title 99022 to type 0.
            Assert.True((bool)J(T, "QingKong", new { isquanxuan = "0", titleID = "99022", qt = "", accountid = "9902" }));
            Assert.Equal("1:,0:", types());
            // LoadTitleCFB returns title 99021 to type 0.
            Assert.True((bool)J(T, "LoadTitleCFB", new { isquanxuan = "0", titleID = "99021", qt = "", accountid = "9902" }));
            Assert.Equal("0:,0:", types());
            // DeleteTitleCFB removes 99022's row altogether.
            Assert.True((bool)J(T, "DeleteTitleCFB", new { isquanxuan = "0", titleID = "99022", qt = "", accountid = "9902" }));
            Assert.Equal("0:", types());
            // A window whose start equals its end is still accepted.
            Assert.Equal("设置成功", V(T, "SetGdcf", new { starttime = "2024-01-01 08:00:00", endTime = "2024-01-01 08:00:00", isquanxuan = "0", titleID = "99021", count = "1", accountid = "9902", intervalType = "0", interval = "0", qt = "" }));
        }

        [Fact]
        public void OneKeyRepublishSyncAndPauseAreKeptForTheClient()
        {
            // setOneKeyCFB turns both titles into type 1 and answers their count, 2.
            site.Exec("insert into t_al_config(accountid,pos,m1,m4,pause) values(9903,1,1,0,0);insert into t_al_pdinfo(accountid,realid,title,type) values(9903,99031,'一',0),(9903,99032,'二',2)");
            Assert.Equal("2", V(T, "setOneKeyCFB", new { accountid = "9903" }));
            Assert.Equal("2", S("select count(*) from t_al_pdinfo where accountid=9903 and type=1"));
            Assert.True((bool)J(T, "TongBuTitle", new { accountid = "9903" }));
            Assert.True((bool)J(T, "TongBuTitleSet", new { accountid = "9903" }));
            Assert.True((bool)J(T, "SetSysPause", new { accountid = "9903", puase = "1" }));
            // After syncing and pausing, the config reads m4 1, m1 0 and pause 1.
            Assert.Equal("1|0|1", string.Join("|", site.Sql("select m4,m1,pause from t_al_config where accountid=9903").Rows[0].ItemArray));
            // An account without a config row returns false.
            Assert.False((bool)J(T, "TongBuTitle", new { accountid = "9904" }));
        }

        [Fact]
        public void RepublishSettingsAreSavedAndRead()
        {
            site.Exec("insert into t_al_config(accountid,pos) values(9905,1)");
            // Times given without seconds are stored with :00 seconds.
            Assert.True((bool)J(F + "SetSysChongFB", "SetSystemCFB", new { startTime = "2024-01-01 07:00", endTime = "2024-01-01 22:30", losttype = "1", lost = "5", staggertype = "0", stagger = "2", delaytype = "1", bootstartuptype = "1", softstartuptype = "0", accountID = "9905" }));
            string json = V(F + "SetSysChongFB", "GetSysSetCFB", new { accountid = "9905" });
            Assert.Contains("\"starttime\":\"2024-01-01 07:00:00\",\"endtime\":\"2024-01-01 22:30:00\"", json);
            Assert.Contains("\"delaytype\":\"1\",\"losttype\":\"1\",\"lost\":\"5\",\"stagger\":\"2\",\"staggertype\":\"0\"", json);
            // Times that don't parse make SetSystemCFB return false.
            Assert.False((bool)J(F + "SetSysChongFB", "SetSystemCFB", new { startTime = "x", endTime = "y", losttype = "1", lost = "", staggertype = "0", stagger = "2", delaytype = "1", bootstartuptype = "1", softstartuptype = "0", accountID = "9905" }));
        }

        // ---- ComOutData.aspx, ComPage/AllFunctions.aspx, ComPage/ServerRole.aspx

        [Fact]
        public void PostedTableDownloadsAsExcel()
        {
            // The posted table is returned as an attachment, after a charset meta tag.
            HttpResponseMessage x = site.Post("ComOutData.aspx", null, "out", "<table><tr><td>导出</td></tr></table>");
            Assert.Equal("attachment", x.Content.Headers.ContentDisposition.DispositionType);
            Assert.EndsWith("<table><tr><td>导出</td></tr></table>", SiteFixture.Text(x));
            // A post without out answers the no-data text.
            Assert.StartsWith("没有数据可以导出", SiteFixture.Text(site.Post("ComOutData.aspx", null, "x", "1")));
            for (int i = 0; i < 100; i++)    // Response.End() ends every one (Global.asax)
                Assert.Equal("<META http-equiv=Content-Type content='text/html; charset=utf-8'><table>" + i + "</table>", SiteFixture.Text(site.Post("ComOutData.aspx", null, "out", "<table>" + i + "</table>")));
        }

        [Fact]
        public void FunctionCatalogueIsGroupedByEngine()
        {
            // Each engine's list is cut at its first </ul>, so only that list's items are checked.
            string page = Get("ComPage/AllFunctions.aspx");
            string baidu = page.Substring(page.IndexOf("id=\"ulFunctionsForBaidu\""));
            Assert.Contains("竞争对手分析", baidu.Substring(0, baidu.IndexOf("</ul>")));
            string sogou = page.Substring(page.IndexOf("id=\"ulFunctionsForSougou\""));
            Assert.DoesNotContain("竞争对手分析", sogou.Substring(0, sogou.IndexOf("</ul>")));
        }

        [Fact]
        public void OrderLinkCarriesTheEncodedPassword()
        {
            // The price name 300元/1月 becomes fPrices 300|1.
            string url = V("Web3._0.ComPage.AllFunctions", "Jump", new { userName = "demo", password = "pw4", functionid = "1", priceid = "0", priceName = "300元/1月" });
            Assert.StartsWith("http://www.orders.example/OrderOnline/OrderOnline/Jump.aspx?uname=demo&pw=", url);
            // The password is sent only in encoded form, and the test pins that exact value.
            Assert.Equal("zFr+2R4LI+M=", WebUtility.UrlDecode(url.Split('&')[1].Substring(3)));
            Assert.EndsWith("&page=FunctionChoose&fids=1&fPrices=300|1", url);
            // An unknown function id answers ERROR.
            Assert.Equal("ERROR", V("Web3._0.ComPage.AllFunctions", "Jump", new { userName = "demo", password = "pw4", functionid = "98", priceid = "0", priceName = "" }));
            // A function whose search list names no known engine answers NOSEARCHENGINE, and the
            // finally block removes it again.
            site.Exec("insert into t_product_function(pid,name,type,search,searchlist) values(99,'专用功能',3,777,'777')");
            try { Assert.Equal("NOSEARCHENGINE", V("Web3._0.ComPage.AllFunctions", "Jump", new { userName = "demo", password = "pw4", functionid = "99", priceid = "0", priceName = "" })); }
            finally { site.Exec("delete from t_product_function where pid=99"); }
        }

        [Fact]
        public void BidRulesAreBackedUpToTheCloudAndRestored()
        {
            const string R = "Web3._0.ComPage.ServerRole";
            // Starts the job, then polls every 100 ms up to 100 times, about 10 s, while the state
            // is "0" or still running, and returns the last state read.
            Func<string, string> run = json =>
            {
                Assert.Equal("运行中，请稍后...", V(R, "GoToServerRole", new { jsonstr = json }));
                string state = "";
                for (int i = 0; i < 100 && ((state = V(R, "GetServerRoleState", null)) == "0" || state.StartsWith("运行中")); i++) Thread.Sleep(100);
                return state;
            };
            int a = Baidu;
            // The apostrophe is doubled for SQL and must come back single in GetPlanName's JSON.
            site.Exec("delete from t_tf_role where accountid=" + a + ";insert into t_campaign(id,accountid,realid,aname,reqtime) values(9911," + a + ",99110,'Amy''s 云计划','2024-01-01');" +
                "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,rolestatus) values(" + a + ",9911,9911,99111,99110,99112,'云词',1)");
            // RoleSet stores a rule for keyword 99111 with a maximum price of 5, so the restore
            // below has a value to bring back.
            Assert.Equal("执行完成", V("Web3._0.Setup.RoleControl", "RoleSet", new { jsonstr = "{\"Accountid\":\"" + a + "\",\"IsGoJi\":\"0\",\"Source\":\"1\",\"isall\":\"0\",\"rolekeylist\":\"99111\",\"tagname\":\"\",\"Postype\":\"0\",\"Postype2\":\"0\",\"Postype3\":\"0\",\"Rolegoalid\":\"\",\"Rolegoalidstr\":\"1-3\",\"Backpostype\":\"404\",\"Rolemode\":\"1\",\"Maxprice\":\"5\",\"Minprice\":\"0.5\",\"Maxpricemode\":\"0\",\"Execcnt\":\"0\",\"Setnature\":\"0\",\"Isforce\":\"0\",\"Isforce1\":\"0\",\"Isforce2\":\"0\",\"State\":\"0\",\"Fixedstartingtime\":\"\"}" }));
            Assert.Contains("{\"realid\":\"99110\",\"aname\":\"Amy's 云计划\"}", V(R, "GetPlanName", new { accountid = a.ToString(), type = "1" }));

            // RoleType 1 uploads the account's rules, after which the type 0 plan list includes
            // the campaign.
            Assert.Equal("上传到云规则成功", run("{\"accountid\":\"" + a + "\",\"RoleType\":\"1\",\"Type\":\"0\"}"));
            Assert.Contains("\"realid\":\"99110\"", V(R, "GetPlanName", new { accountid = a.ToString(), type = "0" }));
            site.Exec("delete from t_tf_role where accountid=" + a + " and objrealid=99111");
            // After the local rule is deleted, RoleType 0 restores it with its maximum price of 5.
            Assert.StartsWith("恢复完成", run("{\"accountid\":\"" + a + "\",\"RoleType\":\"0\",\"Type\":\"0\"}"));
            Assert.Equal("5", S("select maxprice from t_tf_role where accountid=" + a + " and objrealid=99111"));
            // An unknown RoleType answers the type error.
            Assert.Equal("类型错误，请重试", run("{\"accountid\":\"" + a + "\",\"RoleType\":\"9\",\"Type\":\"0\"}"));
        }
    }
}
