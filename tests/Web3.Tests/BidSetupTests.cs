/*
 * Drives the site's AJAX methods and pages through the shared SiteFixture for four seeded
 * accounts, one per search engine id (2014, 2012, 132, 2013), checking both the returned text and
 * the rows the calls leave in the main database and in the monthly history table. The constructor
 * reseeds accounts, plans, groups, seven keywords and two rank goals and clears the month's seeded
 * history, so each test starts with no rules. Most tests follow one path: Call or S invokes a
 * method, Grid sends a cloned default filter set to GetKeywordInfo, and GridSql lifts the grid's
 * hidden SQL so it can be passed back with allfalg = 1 for bulk actions. Cell then reads the
 * outcome with a query. History rows are built with H and written with Hist or HistIn.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web3.Tests
{
    /// <summary>Bid setup (Setup/updatejjb360, updateJjbTaoBao, ExportTaoBao, the rule dialogs), keyword monitoring (Control/keyMonitor*, cpc, cpchis, imppromptedu).</summary>
    [Collection("Site")]
    public class BidSetupTests
    {
        /// <summary>
        /// Ids of the four seeded accounts. The constructor gives them engine ids 2014, 2012, 132
        /// and 2013 and usernames p10_360, p10_tb, p10_bd and p10_wx, which the history helpers
        /// pass as user and se.
        /// </summary>
        const int A360 = 8101, ATB = 8102, ABD = 8103, AWX = 8104;
        /// <summary>
        /// Shared fixture from the "Site" collection; every request, SQL call and extra client in
        /// these tests goes through it.
        /// </summary>
        readonly SiteFixture site;
        /// <summary>
        /// Name of the current month's history table, with the month not zero-padded (the fourth
        /// month gives a suffix ending in _4), and today's date as yyyy-MM-dd. Both are static
        /// readonly, so they are fixed when the class is first used and every test in the run
        /// shares them.
        /// </summary>
        static readonly string His = "t_historyprice_" + DateTime.Now.Year + "_" + DateTime.Now.Month, Today = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Default arguments for updateJjb360.GetKeywordInfo: account A360, engine 2014, page 1 of
        /// 20 rows, no filters, no tag and no CPC view. Grid clones this object before merging
        /// per-test changes, so Grid never alters it.
        /// </summary>
        static readonly JObject Grid360 = JObject.FromObject(new { sedi = 2014, pica = "", picb = "", txtboxz = "", txtboxggz = "", accountId = A360, objId = 0, objType = 3, searchKeyword = "", isfuzzy = 2, dateType = 1, strfilters = "", ruleShow = 0, sort = "st$1440", sortType = 0, pageIndex = 1, pageCount = 20, tagName = "", accountRegion = "", iscpc = 0, isplancpc = "False", isValid = 0, planStop = 0, policy1 = -1, policy2 = -1, Pattern = -1, rodtype = "", equipment = "-1", province = "-1", county = "-1", selLevel = 0 });
        /// <summary>
        /// Default arguments for the Taobao grid. They resemble Grid360 but have no sedi and no
        /// region fields, use a single policy and add table_txt.
        /// TaoBaoRemembersThatTheGridWasQueried changes table_txt on this shared object and
        /// restores it afterwards.
        /// </summary>
        static readonly JObject GridTB = JObject.FromObject(new { table_txt = "", pica = "", picb = "", txtboxz = "", txtboxggz = "", accountId = ATB, objId = 0, objType = 3, searchKeyword = "", isfuzzy = 2, dateType = 1, strfilters = "", ruleShow = 0, sort = "st$1440", sortType = 0, pageIndex = 1, pageCount = 20, tagName = "", accountRegion = "", iscpc = 0, isplancpc = "False", isValid = 0, planStop = 0, policy = -1, Pattern = -1, selLevel = 0 });

        /// <summary>
        /// xUnit creates a new instance for each test, so this reseed runs before every test.
        /// </summary>
        public BidSetupTests(SiteFixture site)
        {
            this.site = site;
            // Accounts, plans, groups and goals use insert or replace with fixed ids, so rerunning
            // them is idempotent. Keywords carry no id, so they, the rules and the tags are
            // deleted first and then reinserted; without the delete, each run would add another
            // copy of every keyword. Plan 8131 is the only seeded plan with machinetype 2, which
            // the device tests rely on. Keyword 85002 starts with lastpos 3 and qscore 2.
            site.Exec("insert or replace into t_account(id,username,searchengineid,region) values(8101,'p10_360',2014,''),(8102,'p10_tb',2012,''),(8103,'p10_bd',132,''),(8104,'p10_wx',2013,'');" +
                "insert or replace into t_campaign(id,accountid,realid,aname,region,status,machinetype,downareaid) values(8110,8101,81010,'计划A','','有效',1,1),(8120,8102,82010,'宝贝计划','','有效',1,1),(8130,8103,83010,'百度计划','','有效',1,1),(8131,8103,83011,'手机计划','','有效',2,1),(8140,8104,84010,'网销计划','','有效',1,1);" +
                "insert or replace into t_group(id,accountid,campaignid,realid,realcampaignid,aname,status) values(8111,8101,8110,81011,81010,'组A','有效'),(8121,8102,8120,82011,82010,'宝贝组','有效'),(8132,8103,8130,83012,83010,'百度组','有效'),(8141,8104,8140,84011,84010,'网销组','有效');" +
                "delete from t_keyword where accountid between 8101 and 8104; delete from t_tf_role where accountid between 8101 and 8104; delete from t_tf_usertag where accountid between 8101 and 8104;" +
                "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,qscore,rolestatus,lastpos,postype,status,clicks,cpc,showtimes) values" +
                "(8101,8110,8111,85001,81010,81011,'鲜花',1.5,2,3,1,0,0,'有效',10,0.8,100),(8101,8110,8111,85002,81010,81011,'快递',2.5,0,2,1,3,0,'有效',5,1.2,50)," +
                "(8102,8120,8121,86001,82010,82011,'连衣裙',0.9,1,8,1,0,0,'有效',7,0.5,70),(8102,8120,8121,86002,82010,82011,'半身裙',0.8,1,8,1,0,0,'有效',7,0.5,70)," +
                "(8103,8130,8132,87001,83010,83012,'搬家',3.1,1,8,1,2,0,'有效',7,0.5,70),(8103,8131,8132,87002,83011,83012,'搬家公司',2.1,1,8,1,0,0,'有效',3,0.7,30),(8104,8140,8141,88001,84010,84011,'网销词',1.1,1,8,1,0,0,'有效',3,0.7,30);" +
                "insert or replace into t_tf_role_goal(id,aname,goal) values(8001,'竞价排名1位','1'),(8002,'竞价排名2位','2')");
            // History lives in a separate database reached through DataDB.GetDataHis. The 'p10%'
            // pattern covers all four seeded usernames. id>=819000 covers the row that
            // BaiduDialogTellsWhetherAHistoryRuleStillRuns inserts without a username.
            DataDB.GetDataHis.ExecNoQ("delete from " + His + " where username like 'p10%' or id>=819000", site.Root);
        }

        /// <summary>
        /// Invokes an AJAX method through the fixture and returns its value token for the caller to
        /// cast. Unless error is JSON null, the test fails with the type, the method and the
        /// server's error.
        /// </summary>
        JToken Call(string type, string method, object args)
        {
            JObject r = site.Ajax(type, method, args);
            Assert.True(r["error"].Type == JTokenType.Null, type + "." + method + ": " + r["error"]);
            return r["value"];
        }

        /// <summary>
        /// String form of Call, for methods whose value the tests compare as text.
        /// </summary>
        string S(string type, string method, object args) => (string)Call(type, method, args);

        /// <summary>
        /// Deep-cloning keeps the static defaults untouched, and Merge then overwrites only the
        /// named keys. For example, Grid360 merged with searchKeyword = "鲜" sends every default
        /// unchanged except that field. The returned HTML ends with "$$$$" and the matching row
        /// count, which many asserts check.
        /// </summary>
        string Grid(string type, JObject defaults, object changes)
        {
            JObject a = (JObject)defaults.DeepClone();
            a.Merge(JObject.FromObject(changes));
            return S(type, "GetKeywordInfo", a);
        }

        /// <summary>
        /// Takes the value of the hidden input with id htdtableid from the grid HTML. Bulk calls
        /// pass it back as keyidCheck or StrSql with allfalg = 1 so they act on every listed
        /// keyword. When the input is absent, the failed match gives an empty string rather than
        /// throwing.
        /// </summary>
        static string GridSql(string grid) => Regex.Match(grid, "id='htdtableid' value=\"([^\"]*)\"").Groups[1].Value;

        /// <summary>
        /// Joins the first row's columns with "|", for example "8002|6|3" for rolegoalid, maxprice
        /// and postype. A query that returns no rows makes Rows[0] throw, so the asserts use
        /// count(*) or other aggregates where the row may be gone.
        /// </summary>
        string Cell(string sql) => string.Join("|", site.Sql(sql).Rows[0].ItemArray);

        /// <summary>
        /// Arguments for updateJjb360.UpdateRule. strAdd lists keywords that should gain a rule, as
        /// realcampaignid,realgroupid,realkeywordid entries separated by "||". strUpdate lists
        /// existing rule ids, each followed by a comma. The minimum price is fixed at 0.5.
        /// </summary>
        object RuleArgs360(string strAdd, string strUpdate, double max, int goal, int posType, int state, string url = "") =>
            new { txtstring = "", allfalg = 0, keyidCheck = "", accountId = A360, strAdd, strUpdate, maxprice = max, minprice = 0.5, roleGoalId = goal, posType, state, followUrl = url, rolemodel = 0, maxpricemode = 1, execcnt = 0 };

        // ---- Setup/updatejjb360.aspx (360 accounts) ----

        [Fact]
        public void Jjb360PageOpensWithItsAjaxProxies()
        {
            // Text reads the response body. The page must embed the proxy scripts of its own
            // class, of updateJjb and of the DidJJSZ360 dialog.
            string page = SiteFixture.Text(site.Get("Setup/updatejjb360.aspx?id=" + A360));
            Assert.Contains("ajaxpro/updateJjb360,Web3.ashx", page);
            Assert.Contains("\"GetKeywordInfo\":function", page);
            Assert.Contains("ajaxpro/updateJjb,Web3.ashx", page);
            Assert.Contains("ajaxpro/Web3._0.Setup.DidJJSZ360,Web3.ashx", page);
            // The dialog's strAdd entries carry two more fields after the three real ids (here the
            // keyword's price and 1), unlike the three-field form that updateJjb360.UpdateRule
            // takes. Both keywords of plan 81010 get a rule.
            Assert.True((bool)Call("Web3._0.Setup.DidJJSZ360", "UpdateRule", new { oust = 0, keyname = "", txtstring = "", allfalg = 0, keyidCheck = "", accountId = A360, strAdd = "81010,81011,85001,1.5,1||81010,81011,85002,2.5,1||", strUpdate = "", maxprice = 5.0, minprice = 0.5, roleGoalId = 8001, posType = 0, state = 0, followUrl = "", rolemodel = 0, maxpricemode = 1, execcnt = 0, equipmentNum = "1", setnature = "0" }));
            // objrealid holds the keyword's real id, not t_keyword's row id.
            Assert.Equal("85001,85002", Cell("select group_concat(objrealid) from t_tf_role where accountid=8101"));
        }

        [Fact]
        public void Jjb360GridListsFiltersAndCountsTheAccountsKeywords()
        {
            // Account 8101 holds two keywords, so the unfiltered grid ends with count 2 and
            // numbers its row checkboxes from cbkey0.
            string grid = Grid("updateJjb360", Grid360, new { });
            Assert.EndsWith("$$$$2", grid);
            Assert.Contains("<label title='鲜花'>", grid);
            Assert.Contains("<label title='组A'>", grid);
            Assert.Contains("id='cbkey0'", grid);
            Assert.Contains("id='cbkey1'", grid);
            // searchKeyword matches part of the keyword text. Only 鲜花 contains 鲜, so the count
            // drops to 1.
            Assert.EndsWith("$$$$1", Grid("updateJjb360", Grid360, new { searchKeyword = "鲜" }));
            // txtboxz filters on the group name, which both keywords share. txtboxggz filters on
            // the plan name, and no plan is called 组A, so the next call counts 0.
            Assert.EndsWith("$$$$2", Grid("updateJjb360", Grid360, new { txtboxz = "组A" }));
            Assert.EndsWith("$$$$0", Grid("updateJjb360", Grid360, new { txtboxggz = "组A" }));
            // a minimum with no maximum
            grid = Grid("updateJjb360", Grid360, new { strfilters = "2,6,|" });
            // Of the two keywords only 鲜花 passes this filter, so the count is 1.
            Assert.EndsWith("$$$$1", grid);
            Assert.Contains("<label title='鲜花'>", grid);
            // A null quality score must not drop a keyword from the unfiltered list; the count
            // stays at 2.
            site.Exec("update t_keyword set qscore=null where realid=85002");
            Assert.EndsWith("$$$$2", Grid("updateJjb360", Grid360, new { }));
        }

        [Fact]
        public void Jjb360EmptyAccountAsksToSyncAndPausedPlansNameThe360BackOffice()
        {
            // Three distinct messages. Account 8199, which is never seeded, gets the request to
            // sync data. A search with no hits shows the no-data row. planStop = 1 shows the
            // notice that names the 360 back office.
            Assert.Contains("您未同步数据或者账户有效数据为空！", Grid("updateJjb360", Grid360, new { accountId = 8199 }));
            Assert.Contains(">暂无数据！<", Grid("updateJjb360", Grid360, new { searchKeyword = "无此词" }));
            Assert.Contains("如果您在360后台已经开启", Grid("updateJjb360", Grid360, new { planStop = 1 }));
        }

        [Fact]
        public void Jjb360CreatesChangesAndStopsRules()
        {
            // Creates one rule for 85001. The row stores the chosen goal in both rolegoalid and
            // rolegoalid3, maximum price 5 and objtype 6. The keyword's roleid is set to the new
            // rule id, which links keyword and rule.
            Assert.True((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||", "", 5, 8001, 0, 0)));
            var rule = site.Sql("select id,rolegoalid,rolegoalid3,maxprice,objtype from t_tf_role where accountid=8101").Rows[0];
            Assert.Equal("8001|8001|5|6", rule[1] + "|" + rule[2] + "|" + rule[3] + "|" + rule[4]);
            Assert.Equal(rule[0].ToString(), Cell("select roleid from t_keyword where realid=85001"));
            // An update goes through strUpdate with the rule id and a trailing comma, leaving
            // strAdd empty. Goal, max price and position type change on the same row.
            Assert.True((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("", rule[0] + ",", 6, 8002, 3, 0)));
            Assert.Equal("8002|6|3", Cell("select rolegoalid,maxprice,postype from t_tf_role where accountid=8101"));
            // The same call with state 2 deletes the rule row outright and resets the keyword's
            // roleid to 0, rather than only marking the rule stopped.
            Assert.True((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("", rule[0] + ",", 6, 8002, 3, 2)));
            Assert.Equal("0", Cell("select count(*) from t_tf_role where accountid=8101"));
            Assert.Equal("0", Cell("select roleid from t_keyword where realid=85001"));
        }

        [Fact]
        public void Jjb360SetsRulesForAllMatchingKeywords()
        {
            // Bulk path: the grid's hidden SQL stands for every listed keyword. Get_Rows and
            // GetQsocre both report 2 for it. UpdateRule with allfalg = 1, keyidCheck set to that
            // SQL and an empty strAdd gives each of the two keywords a rule with maximum 4.
            string sql = GridSql(Grid("updateJjb360", Grid360, new { }));
            Assert.Equal(2, (int)Call("updateJjb360", "Get_Rows", new { StrSql = sql }));
            Assert.Equal("2", S("updateJjb360", "GetQsocre", new { allfalg = 1, keyidCheck = sql }));
            Assert.True((bool)Call("updateJjb360", "UpdateRule", new { txtstring = "", allfalg = 1, keyidCheck = sql, accountId = A360, strAdd = "", strUpdate = "", maxprice = 4.0, minprice = 0.5, roleGoalId = 8001, posType = 0, state = 0, followUrl = "", rolemodel = 0, maxpricemode = 1, execcnt = 0 }));
            Assert.Equal("2", Cell("select count(*) from t_tf_role where accountid=8101 and maxprice=4"));
        }

        [Fact]
        public void Jjb360RefusesPricesAboveTheLimitAndFollowingWithoutAUrl()
        {
            // Three refusals with otherwise valid arguments. A maximum of 1000 is over the limit.
            // A maximum of 0.1 lies below the fixed minimum of 0.5. posType 100 with no follow URL
            // is rejected.
            Assert.False((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||", "", 1000, 8001, 0, 0)));
            Assert.False((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||", "", 0.1, 8001, 0, 0)));
            Assert.False((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||", "", 5, 8001, 100, 0)));
            // With a URL, posType 100 is accepted and the URL is stored in column m1.
            Assert.True((bool)Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||", "", 5, 8001, 100, 0, "www.a.com")));
            Assert.Equal("www.a.com", Cell("select m1 from t_tf_role where accountid=8101"));
        }

        [Fact]
        public void Jjb360EditsOneKeywordsRule()
        {
            // Creates the rule to edit. Its id is read back because the edit methods take it as an
            // int or a string.
            Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||", "", 5, 8001, 0, 0));
            string id = Cell("select id from t_tf_role where accountid=8101");
            // Each single-field editor changes only its own columns: first goal, position type and
            // execution count, then max and min prices. EditProcessMode's ProcessMode lands in
            // maxpricemode, which gives 8002|3|1|7|0.7|3.
            Assert.True((bool)Call("updateJjb360", "UpdateOneRolegoal", new { roleId = int.Parse(id), roleGoalId = 8002, posType = 3, followUrl = "", rolemodel = 1, maxpricemode = 0, execcnt = 1, tydis = 0 }));
            Assert.True((bool)Call("updateJjb360", "UpdateOneMaxprice", new { strRoleId = id, maxprice = 7.0, minprice = 0.7 }));
            Assert.Equal("修改成功！", S("updateJjb360", "EditProcessMode", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = id, ProcessMode = 3 }));
            Assert.Equal("8002|3|1|7|0.7|3", Cell("select rolegoalid,postype,execcnt,maxprice,minprice,maxpricemode from t_tf_role where id=" + id));
            // EditMaxAndMinPrice overwrites the prices set by UpdateOneMaxprice, so 8 and 0.8
            // replace 7 and 0.7. UpdateRoleModel accepts mode 0 but answers with the failure text
            // for mode 2. Its rolemodel argument is stored in column rolemode.
            Assert.Equal("修改成功！", S("updateJjb360", "EditMaxAndMinPrice", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = id, maxprice = 8.0, minprice = 0.8 }));
            Assert.Equal("修改成功！", S("updateJjb360", "UpdateRoleModel", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = id, rolemodel = 0 }));
            Assert.Equal("修改失败！", S("updateJjb360", "UpdateRoleModel", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = id, rolemodel = 2 }));
            // UpdateRestart reports success and leaves the prices and mode as set, which the final
            // row check confirms.
            Assert.Equal("修改成功！", S("updateJjb360", "UpdateRestart", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = id }));
            Assert.Equal("8|0.8|0", Cell("select maxprice,minprice,rolemode from t_tf_role where id=" + id));
        }

        [Fact]
        public void Jjb360SetsPriorityAndAsksWhichToDropAboveTheLimit()
        {
            // Creates two rules and reads them back in id order, so a belongs to 85001 and b to
            // 85002.
            Call("updateJjb360", "UpdateRule", RuleArgs360("81010,81011,85001||81010,81011,85002||", "", 5, 8001, 0, 0));
            var ids = site.Sql("select id from t_tf_role where accountid=8101 order by id");
            string a = ids.Rows[0][0].ToString(), b = ids.Rows[1][0].ToString();
            // Setting a to level 1 leaves b at 2. UpdateLevel1 takes a high list and a low list,
            // gives the high ids level 1 and the low ids level 2, and so turns 1|2 into 2|1.
            Assert.Equal("修改成功！", S("updateJjb360", "UpdateLevel", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = a, level = 1 }));
            Assert.Equal("1|2", Cell("select group_concat(level,'|') from (select level from t_tf_role where accountid=8101 order by id)"));
            Assert.Equal("修改成功！", S("updateJjb360", "UpdateLevel1", new { accountid = A360, strHighIDS = b, strLowIDS = a }));
            Assert.Equal("2|1", Cell("select group_concat(level,'|') from (select level from t_tf_role where accountid=8101 order by id)"));
            // The recursive CTE yields i = 1 to 99 and adds 99 level-1 rules with objrealid 89001
            // to 89099. With b already at level 1, the account now has 100 priority rules.
            site.Exec("insert into t_tf_role(accountid,objtype,objrealid,level,state) with recursive n(i) as (select 1 union all select i+1 from n where i<99) select 8101,6,89000+i,1,0 from n");
            // At the 100 limit, UpdateLevel does not raise a. It returns table rows with rdRoleDel
            // radio buttons for choosing a rule to drop, followed by $$$100$$$1.
            string asks = S("updateJjb360", "UpdateLevel", new { allfalg = 0, keyidCheck = "", accountId = A360, strRoleId = a, level = 1 });
            Assert.Matches("^<tr>.*name='rdRoleDel'.*\\$\\$\\$100\\$\\$\\$1$", asks);
            // 101 ids in the high list exceed the limit outright and get the
            // too-many-priority-words message.
            Assert.Equal("优先词超过100个！", S("updateJjb360", "UpdateLevel1", new { accountid = A360, strHighIDS = string.Join(",", System.Linq.Enumerable.Repeat("1", 101)), strLowIDS = "" }));
        }

        [Fact]
        public void Jjb360TagsKeywordsAndShowsATagsKeywords()
        {
            // Tags both keywords with 花, renames the tag to 春, then removes it from 85002. objType
            // 7 with a tagName lists that tag's keywords, which leaves only 鲜花. An empty keyword
            // list makes AddMyTag return false.
            Assert.True((bool)Call("updateJjb360", "AddMyTag", new { accountId = A360, strKeywordRealids = "85001,85002", tagName = "花", allfalg = 0, keyidCheck = "" }));
            Assert.True((bool)Call("updateJjb360", "EditTag", new { accountId = A360, tagOldName = "花", tagNewTag = "春" }));
            Assert.True((bool)Call("updateJjb360", "DelMyTag", new { accountId = A360, strKeywordRealids = "85002", tagName = "春", allfalg = 0, keyidCheck = "" }));
            string grid = Grid("updateJjb360", Grid360, new { objType = 7, tagName = "春" });
            Assert.EndsWith("$$$$1", grid);
            Assert.Contains("<label title='鲜花'>", grid);
            Assert.False((bool)Call("updateJjb360", "AddMyTag", new { accountId = A360, strKeywordRealids = "", tagName = "花", allfalg = 0, keyidCheck = "" }));
        }

        [Fact]
        public void Jjb360SetsAndStopsAPlanCpcRule()
        {
            // checkCPCmaxPrice for plan 8110 with a requested maximum of 1.0 answers 2.5, the
            // highest seeded keyword price in that plan. addCpc then stores a plan rule whose
            // objrealid is the plan's real id 81010 and whose maxprice is 2.51, which is 0.01
            // above that figure.
            Assert.Equal(2.5, (double)Call("updateJjb360", "checkCPCmaxPrice", new { accountId = A360, planrealid = 8110L, maxPrice = 1.0 }));
            Assert.Equal(1, (int)Call("updateJjb360", "addCpc", new { accountId = A360, planrealid = 8110L, maxPrice = 1.0 }));
            var rule = site.Sql("select id,objrealid,maxprice from t_tf_role where accountid=8101").Rows[0];
            Assert.Equal("81010|2.51", rule[1] + "|" + rule[2]);
            int h = DateTime.Now.Hour;    // the plan's CPC view with this hour in the first, second and third time slot
            // Each array holds the start and end hours of the first and second slots. % 24 wraps
            // hours past midnight, so at hour 23 the first layout becomes 23-0 and 0-1. The third
            // layout puts the current hour in neither slot. Every layout must still list both
            // keywords in the plan CPC grid.
            foreach (int[] t in new[] { new[] { h, h + 1, h + 1, h + 2 }, new[] { h + 1, h + 2, h, h + 1 }, new[] { h + 1, h + 2, h + 2, h + 3 } })
            {
                site.Exec("delete from t_p1 where m1 in ('roletime','firsttime','secondtime'); insert into t_p1(m1,m2,m3) values('roletime','1',''),('firsttime','" + t[0] % 24 + "','" + t[1] % 24 + "'),('secondtime','" + t[2] % 24 + "','" + t[3] % 24 + "')");
                Assert.EndsWith("$$$$2", Grid("updateJjb360", Grid360, new { iscpc = 1, isplancpc = "True" }));
            }
            // Removes the slot rows so later tests see the default time slots.
            site.Exec("delete from t_p1 where m1 in ('roletime','firsttime','secondtime')");
            // Unlike UpdateRule with state 2, StopRule keeps the row and sets its state to 2.
            Assert.Equal(1, (int)Call("updateJjb360", "StopRule", new { accountid = A360, roleid = Convert.ToInt64(rule[0]), iscpc = 1 }));
            Assert.Equal("2", Cell("select state from t_tf_role where accountid=8101"));
        }

        [Fact]
        public void Jjb360QueuesARankRefreshTaskAndPollsIt()
        {
            // Queues a task for both keywords and returns the task id. t_task_keylist gets one row
            // per real id.
            int task = (int)Call("updateJjb360", "UpdateTask_keylist", new { allfalg = 0, keyidCheck = "", accountId = A360, realId = "85001,85002", tasktype = 8101, statetype = 0, taskcontent = "refresh" });
            Assert.True(task > 0);
            Assert.Equal("85001,85002", Cell("select group_concat(keyrealid) from t_task_keylist where taskid=" + task));
            // GetState answers "state,statestr". A new task is state 0 with the waiting text, and
            // ViewStatus returns that same text for the task type.
            Assert.Equal("0,待执行", S("updateJjb360", "GetState", new { taskid = task, tasktype = 8101 }));
            Assert.Equal("待执行", S("updateJjb360", "ViewStatus", new { tasktype = 8101 }));
            // StopState returns 1. Afterwards GetState reports state 3 and the status text that
            // was passed in.
            Assert.Equal(1, (int)Call("updateJjb360", "StopState", new { taskid = task, tasktype = 3, content = "refresh", statestr = "已停止" }));
            Assert.Equal("3,已停止", S("updateJjb360", "GetState", new { taskid = task, tasktype = 8101 }));
        }

        [Fact]
        public void Jjb360ShowsTheWeeksAverageBidPerRankAndTimeOfDay()
        {
            // Writes four rows for 85001 today: 1.5 at 09:00, 1.7 at 10:00 and 1.2 at 20:00, all
            // at position 2, plus 0.9 at 21:00 at position 9999.
            DataDB.GetDataHis.ExecNoQ("delete from " + His + " where keyid=85001; insert into " + His + "(keyid,keyword,sdate,pos,postype,oldprc) values" +
                "(85001,'鲜花','" + Today + " 09:00:00',2,0,1.5),(85001,'鲜花','" + Today + " 10:00:00',2,0,1.7),(85001,'鲜花','" + Today + " 20:00:00',2,0,1.2),(85001,'鲜花','" + Today + " 21:00:00',9999,0,0.9)", site.Root);
            string table = S("updateJjb360", "Set_prictable", new { id = "85001" });
            Assert.Contains(">鲜花</td>", table);
            // The morning figure is the mean of the two early bids, (1.5 + 1.7) / 2 = 1.60. The
            // evening figure is the single 20:00 bid. The row at position 9999 is left out, so
            // 0.90 never appears.
            Assert.Contains("早:1.60&nbsp;晚:1.20</td>", table);
            Assert.DoesNotContain("0.90", table);
            // A keyword with no history this month gets an empty string, not an empty table.
            Assert.Equal("", S("updateJjb360", "Set_prictable", new { id = "85002" }));
        }

        [Fact]
        public void Jjb360RemembersTheVisibleColumns()
        {
            Call("updateJjb360", "SetVisibleColumn", new { id = A360, allCheck = 0, columnList = "kw,pr" });
            // The stored pair comes back as allCheck, a dollar sign, then the column list.
            Assert.Equal("0$kw,pr", S("updateJjb360", "GetVisibleColumn", new { id = A360 }));
        }

        [Fact]
        public void Jjb360OffersTheCountiesOfAProvince()
        {
            // Two counties under province 8190. Only the one with id360 = 0 is offered, after the
            // -1 option for all.
            site.Exec("delete from t_jj_downloadname where id in (8191,8192); insert into t_jj_downloadname(id,aname,parent,bid,id360) values(8191,'海淀',8190,0,0),(8192,'朝阳',8190,0,9999)");
            Assert.Equal("<option value='-1'>全部</option><option value='8191'>海淀</option>", S("updateJjb360", "GetCountyById", new { provinceid = "8190" }));
            // Province "0" yields just the single option with value 0.
            Assert.Equal("<option value='0'>全国</option>", S("updateJjb360", "GetCountyById", new { provinceid = "0" }));
            Assert.Equal(34, Regex.Matches(S("realtimesearch", "downarea", null), "<option").Count);    // the new store's provinces
        }

        // ---- Setup/updateJjbTaoBao.aspx (Taobao through-train accounts) and Setup/ExportTaoBao.aspx ----

        object RuleArgsTB(string strAdd, string strUpdate, int state) =>
            new { txtStr = "", allfalg = 0, keyidCheck = "", accountId = ATB, strAdd, strUpdate, maxprice = 3.0, minprice = 0.3, roleGoalId = 8001, roleGoalId2 = 8002, roleGoalId3 = 404, posType = 0, state, rolemodel = 0, rolemodel2 = 1, rolemodel3 = 0, maxpricemode = 0, execcnt = 0 };

        [Fact]
        public void TaoBaoPageOpensWithItsControlsProxies()
        {
            // The Taobao page embeds its own proxy and the DidJJSZTaoBao dialog's proxy.
            string page = SiteFixture.Text(site.Get("Setup/updateJjbTaoBao.aspx?id=" + ATB));
            Assert.Contains("ajaxpro/updateJjbTaoBao,Web3.ashx", page);
            Assert.Contains("ajaxpro/Web3._0.Setup.DidJJSZTaoBao,Web3.ashx", page);
        }

        [Fact]
        public void TaoBaoGridFiltersByGroupAndByPlanName()
        {
            // On this grid, txtboxz matches the group 宝贝组 and txtboxggz the plan 宝贝计划, and each
            // returns both keywords. The group filter given the plan name finds nothing, and so
            // does strfilters "2,8,|". The unseeded account 8199 gets the sync message.
            string grid = Grid("updateJjbTaoBao", GridTB, new { txtboxz = "宝贝组" });
            Assert.EndsWith("$$$$2", grid);
            Assert.Contains("id='cbkey1'", grid);
            Assert.EndsWith("$$$$2", Grid("updateJjbTaoBao", GridTB, new { txtboxggz = "宝贝计划" }));
            Assert.EndsWith("$$$$0", Grid("updateJjbTaoBao", GridTB, new { txtboxz = "宝贝计划" }));
            Assert.EndsWith("$$$$0", Grid("updateJjbTaoBao", GridTB, new { strfilters = "2,8,|" }));
            Assert.Contains("您未同步数据或者账户有效数据为空！", Grid("updateJjbTaoBao", GridTB, new { accountId = 8199 }));
        }

        [Fact]
        public void TaoBaoSetsRulesWithThreeTimeSlotsAndLoadsThem()
        {
            // RuleArgsTB sets one goal and one mode for each time slot. They land in rolegoalid,
            // rolegoalid2, rolegoalid3 and rolemode, rolemode2, rolemode3 as 8001|8002|404|0|1|0.
            Assert.True((bool)Call("updateJjbTaoBao", "UpdateRule", RuleArgsTB("82010,82011,86001||", "", 0)));
            string id = Cell("select id from t_tf_role where accountid=8102");
            Assert.Equal("8001|8002|404|0|1|0", Cell("select rolegoalid,rolegoalid2,rolegoalid3,rolemode,rolemode2,rolemode3 from t_tf_role where id=" + id));
            // GetArraList1 returns the three modes, then a $-separated list of radio ids for the
            // dialog.
            Assert.Equal("roleModel=0,roleModelA=1,roleModelB=0,radioTimeID2$radioTimeID4$radioTimeID5", S("updateJjbTaoBao", "GetArraList1", new { readlid = int.Parse(id) }));
            // Passing the rule id as strUpdate with state 2 deletes the rule, so the account has
            // none left.
            Assert.True((bool)Call("updateJjbTaoBao", "UpdateRule", RuleArgsTB("", id, 2)));
            Assert.Equal("0", Cell("select count(*) from t_tf_role where accountid=8102"));
        }

        [Fact]
        public void TaoBaoEditsRulesOfAllMatchingKeywords()
        {
            // Creates rules for both listed keywords in one call.
            string sql = GridSql(Grid("updateJjbTaoBao", GridTB, new { }));
            Assert.True((bool)Call("updateJjbTaoBao", "UpdateRule", new { txtStr = "", allfalg = 1, keyidCheck = sql, accountId = ATB, strAdd = "", strUpdate = "", maxprice = 3.0, minprice = 0.3, roleGoalId = 8001, roleGoalId2 = 8001, roleGoalId3 = 8001, posType = 0, state = 0, rolemodel = 0, rolemodel2 = 0, rolemodel3 = 0, maxpricemode = 0, execcnt = 0 }));
            // Queries the grid again now that the keywords have rules, and its fresh SQL drives
            // the bulk edits. Get_roleid reports the 2 rules behind that SQL.
            sql = GridSql(Grid("updateJjbTaoBao", GridTB, new { }));
            Assert.Equal(2, (int)Call("updateJjbTaoBao", "Get_roleid", new { allfalg = 1, keyidCheck = sql }));
            // Each bulk editor takes an empty strRoleId with allfalg = 1 and acts on every rule
            // behind the SQL. The aggregate check confirms that both rows got max 4, min 0.4, mode
            // 4 and level 1.
            Assert.Equal("修改成功！", S("updateJjbTaoBao", "EditMaxAndMinPrice", new { allfalg = 1, keyidCheck = sql, accountId = ATB, strRoleId = "", maxprice = 4.0, minprice = 0.4 }));
            Assert.Equal("修改成功！", S("updateJjbTaoBao", "EditProcessMode", new { allfalg = 1, keyidCheck = sql, accountId = ATB, strRoleId = "", ProcessMode = 4 }));
            Assert.Equal("修改成功！", S("updateJjbTaoBao", "UpdateLevel", new { allfalg = 1, keyidCheck = sql, accountId = ATB, strRoleId = "", level = 1 }));
            Assert.Equal("修改成功！", S("updateJjbTaoBao", "UpdateRestart", new { allfalg = 1, keyidCheck = sql, accountId = ATB, strRoleId = "" }));
            Assert.Equal("2|4|0.4|4|1", Cell("select count(*),min(maxprice),min(minprice),min(maxpricemode),min(level) from t_tf_role where accountid=8102"));
            // A single-rule edit after the bulk ones raises only the lowest id to 5, so the
            // account's maximum becomes 5.
            Assert.True((bool)Call("updateJjbTaoBao", "UpdateOneMaxprice", new { strRoleId = Cell("select min(id) from t_tf_role where accountid=8102"), maxprice = 5.0, minprice = 0.5 }));
            Assert.Equal("5", Cell("select max(maxprice) from t_tf_role where accountid=8102"));
        }

        [Fact]
        public void TaoBaoAddsACustomRankGoal()
        {
            // AddGoal with a single number creates a goal named for that rank. It returns the
            // option list with the new goal selected, then "$$$", the new id, "$$$" and the name.
            string added = S("updateJjbTaoBao", "AddGoal", new { info = "37" });
            string id = Cell("select id from t_tf_role_goal where aname='竞价排名37位'");
            Assert.Contains("<option value='" + id + "' selected='selected'>竞价排名37位</option>", added);
            Assert.EndsWith("$$$" + id + "$$$竞价排名37位", added);
            // A repeat answers 0, the already-exists text and the existing id. A string that is
            // neither a number nor a range answers 0 and the invalid-number text.
            Assert.Equal("0$$$您添加的策略已经存在！$$$" + id, S("updateJjbTaoBao", "AddGoal", new { info = "37" }));
            Assert.Equal("0$$$非法的数字！", S("updateJjbTaoBao", "AddGoal", new { info = "3-" }));
        }

        [Fact]
        public void TaoBaoChangesTheMatchTypeThroughATask()
        {
            // Updatetyperolemode writes match type 2 to 86001 at once and leaves 86002 at 1. It
            // also queues a waiting task whose keylist holds 86001 and whose stored taskcontent is
            // 0.
            int task = (int)Call("updateJjbTaoBao", "Updatetyperolemode", new { sechiid = 2012, allfalg = 0, keyidCheck = "", accountId = ATB, realId = "86001,", tasktype = 8102, statetype = 0, taskcontents = "2" });
            Assert.Equal("2|1", Cell("select group_concat(matchtype,'|') from (select matchtype from t_keyword where accountid=8102 order by realid)"));
            Assert.Equal("0|待执行|0|86001", Cell("select state,statestr,taskcontent,(select group_concat(keyrealid) from t_task_keylist where taskid=t_task.id) from t_task where id=" + task));
            Assert.Equal("0,待执行", S("updateJjbTaoBao", "GetState", new { taskid = task, tasktype = 8102 }));
        }

        [Fact]
        public void TaoBaoTagsKeywords()
        {
            // AddMyTag on this page is compared as the text "true" or "false". A list holding only
            // a comma counts as no keywords.
            Assert.Equal("true", S("updateJjbTaoBao", "AddMyTag", new { accountId = ATB, strKeywordRealids = "86001", tagName = "裙", allfalg = 0, keyidCheck = "" }));
            Assert.EndsWith("$$$$1", Grid("updateJjbTaoBao", GridTB, new { objType = 7, tagName = "裙" }));
            Assert.True((bool)Call("updateJjbTaoBao", "DelMyTag", new { accountId = ATB, strKeywordRealids = "86001", tagName = "裙", allfalg = 0, keyidCheck = "" }));
            Assert.Equal("false", S("updateJjbTaoBao", "AddMyTag", new { accountId = ATB, strKeywordRealids = ",", tagName = "裙", allfalg = 0, keyidCheck = "" }));
        }

        [Fact]
        public void TaoBaoRemembersThatTheGridWasQueried()
        {
            // A new client keeps its own cookies, so Get_cookievalue starts false for it, and only
            // that client's grid query can turn it true.
            var client = site.NewClient();
            Assert.False((bool)site.Ajax("updateJjbTaoBao", "Get_cookievalue", new { }, client)["value"]);
            // Sets table_txt on the shared static defaults for this one request. The finally block
            // restores it so other tests' Grid calls keep sending an empty value.
            GridTB["table_txt"] = "kw";
            try { site.Ajax("updateJjbTaoBao", "GetKeywordInfo", GridTB, client); }
            finally { GridTB["table_txt"] = ""; }
            Assert.True((bool)site.Ajax("updateJjbTaoBao", "Get_cookievalue", new { }, client)["value"]);
        }

        [Fact]
        public void ExportTaoBaoDownloadsTheListedKeywords()
        {
            string sql = GridSql(Grid("updateJjbTaoBao", GridTB, new { }));
            // Posts the grid's SQL as form field out_id. The reply is served as
            // application/vnd.xls and holds HTML table cells.
            var r = site.Post("Setup/ExportTaoBao.aspx", null, "out_id", sql);
            Assert.Equal("application/vnd.xls", r.Content.Headers.ContentType.MediaType);
            string xls = SiteFixture.Text(r);
            Assert.Contains("<td>连衣裙</td>", xls);
            Assert.Contains("<td>半身裙</td>", xls);
            // Replacing the account in the SQL text points it at the unseeded account 8199, which
            // yields the no-data message. This depends on the SQL containing accountid=8102
            // literally; otherwise Replace changes nothing.
            Assert.Contains("没有数据可以导出!", SiteFixture.Text(site.Post("Setup/ExportTaoBao.aspx", null, "out_id", sql.Replace("accountid=8102", "accountid=8199"))));
        }

        // ---- the bid-rule dialogs: Setup/DidJJSZ (Baidu), DidJJSZ_360, DidJJSZwangxb, DidJJSZTaoBao; Setup/RoleControl ----

        object RuleArgsBD(string strAdd, string strUpdate, int goal, int state, string equipmentNum) =>
            new { oust = 0, keyname = "", txtstring = "", allfalg = 0, keyidCheck = "", accountId = ABD, strAdd, strUpdate, maxprice = 5.0, minprice = 1.0, roleGoalId = goal, posType = 0, state, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0, equipmentNum, setnature = "1", isforcestr = "true" };

        [Fact]
        public void BaiduDialogAddsARankRangeGoal()
        {
            // A range such as "41-43" is kept as the goal text. The reply starts with 1, followed
            // by the option list with the new goal selected.
            string added = S("Web3._0.Setup.DidJJSZ", "AddGoal", new { info = "41-43" });
            Assert.Matches("^1\\$\\$\\$<option.*<option value='\\d+' selected='selected'>竞价排名41-43位</option>", added);
            Assert.Equal("41-43", Cell("select goal from t_tf_role_goal where aname='竞价排名41-43位'"));
            // Unlike the Taobao page, this duplicate answer carries no goal id. "4-a" is refused
            // as an invalid number.
            Assert.Equal("0$$$您添加的策略已经存在！", S("Web3._0.Setup.DidJJSZ", "AddGoal", new { info = "41-43" }));
            Assert.Equal("0$$$非法的数字！", S("Web3._0.Setup.DidJJSZ", "AddGoal", new { info = "4-a" }));
        }

        [Fact]
        public void BaiduDialogCreatesLoadsChangesAndPausesRulesOfOneDevice()
        {
            // strAdd names 87001 in plan 83010 (machinetype 1) and 87002 in plan 83011
            // (machinetype 2), with fifth fields 1 and 2. With equipmentNum "1", the rule read
            // back is for 87001. setnature "1" and isforcestr "true" are stored as 1 and 1, and
            // roleoldprice takes the 3.1 from the strAdd entry.
            Assert.True((bool)Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("83010,83012,87001,3.1,1||83011,83012,87002,2.1,2||", "", 8001, 0, "1")));
            string id = Cell("select id from t_tf_role where accountid=8103");
            Assert.Equal("87001|1|1|1|3.1", Cell("select objrealid,machinetype,setnature,isforce,roleoldprice from t_tf_role where accountid=8103"));
            // GetArraList1 loads the rule into the dialog as key=value pairs, including the chosen
            // goal.
            Assert.Contains("selrolegoal=8001,", S("Web3._0.Setup.DidJJSZ", "GetArraList1", new { readlid = int.Parse(id) }));
            // An update names the rule as id$1, the id followed by a dollar sign and the device
            // value. The new goal fills both rolegoalid and rolegoalid3.
            Assert.True((bool)Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("", id + "$1", 8002, 0, "1")));
            Assert.Equal("8002|8002|5", Cell("select rolegoalid,rolegoalid3,maxprice from t_tf_role where id=" + id));
            // State 2 through the same update path deletes the row.
            Assert.True((bool)Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("", id + "$1", 8002, 2, "1")));
            Assert.Equal("0", Cell("select count(*) from t_tf_role where accountid=8103"));
        }

        [Fact]
        public void BaiduDialogTellsTheDeviceMixAndTheGoalsForADevice()
        {
            // For 87001 and 87002 together the answer is 0, 1 and a sentence counting one mobile
            // and one non-mobile keyword. 87002 alone, whose plan has machinetype 2, answers 2
            // with an empty message.
            Assert.Equal("0$1$所选关键词移动设备1个，非移动设备1个", S("Web3._0.Setup.DidJJSZ", "getEquipmentType", new { keywordID = "87001,87002", accountid = ABD.ToString() }));
            Assert.Equal("2$0$", S("Web3._0.Setup.DidJJSZ", "getEquipmentType", new { keywordID = "87002", accountid = ABD.ToString() }));
            // The position-goal list for device type 1 includes goal 8002.
            Assert.Contains("<option value='8002'>竞价排名2位</option>", S("Web3._0.Setup.DidJJSZ", "GetEquipmentDesPosType", new { types = 1 }));
        }

        [Fact]
        public void BaiduDialogTellsWhetherAHistoryRuleStillRuns()
        {
            // Creates one rule for 87001, plus history row 819001 carrying its plan, unit and
            // keyword ids and the price 3.3.
            Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("83010,83012,87001,3.1,1||", "", 8001, 0, "1"));
            DataDB.GetDataHis.ExecNoQ("insert into " + His + "(id,planid,unitid,keyid,price) values(819001,83010,83012,87001,3.3)", site.Root);
            // CheckRoleIsRun answers the rule id, "$$", then the plan, unit and keyword real ids,
            // the history price and 0. With no history id it answers "0".
            Assert.Equal(Cell("select id from t_tf_role where accountid=8103") + "$$83010,83012,87001,3.3,0", S("Web3._0.Setup.DidJJSZ", "CheckRoleIsRun", new { historyId = "819001" }));
            Assert.Equal("0", S("Web3._0.Setup.DidJJSZ", "CheckRoleIsRun", new { historyId = "" }));
        }

        [Fact]
        public void Dialog360CreatesAndLoadsRulesAndCountsDevices()
        {
            // The 360 dialog takes the five-field strAdd and saves rolemodel 1 and execcnt 1.
            // GetArraList1 must start with the new id and roleModel=1.
            Assert.True((bool)Call("Web3._0.Setup.DidJJSZ360", "UpdateRule", new { oust = 0, keyname = "", txtstring = "", allfalg = 0, keyidCheck = "", accountId = A360, strAdd = "81010,81011,85001,1.5,1||", strUpdate = "", maxprice = 5.0, minprice = 1.0, roleGoalId = 8002, posType = 3, state = 0, followUrl = "", rolemodel = 1, maxpricemode = 0, execcnt = 1, equipmentNum = "1", setnature = "0" }));
            string id = Cell("select id from t_tf_role where accountid=8101");
            Assert.StartsWith("idvlue=" + id + ",roleModel=1,", S("Web3._0.Setup.DidJJSZ360", "GetArraList1", new { readlid = int.Parse(id) }));
            // getEquipmentType2 takes the grid's SQL instead of a list of ids. For the 360
            // keywords it answers 0$0$ with no message.
            Assert.Equal("0$0$", S("Web3._0.Setup.DidJJSZ360", "getEquipmentType2", new { allkeywordID = GridSql(Grid("updateJjb360", Grid360, new { })) }));
            Assert.Contains("selected='selected'>竞价排名44位", S("Web3._0.Setup.DidJJSZ360", "AddGoal", new { info = "44" }));
        }

        [Fact]
        public void WangxbDialogAddsGoalsAndCreatesLoadsRules()
        {
            // The wangxb dialog takes a four-field strAdd: three real ids and the price.
            Assert.Contains("selected='selected'>竞价排名45位", S("Web3._0.Setup.DidJJSZwangxb", "AddGoal", new { info = "45" }));
            Assert.True((bool)Call("Web3._0.Setup.DidJJSZwangxb", "UpdateRule", new { oust = 0, keyname = "", txtstring = "", allfalg = 0, keyidCheck = "", accountId = AWX, strAdd = "84010,84011,88001,1.1||", strUpdate = "", maxprice = 5.0, minprice = 1.0, roleGoalId = 8001, posType = 0, state = 0, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0 }));
            string id = Cell("select id from t_tf_role where accountid=8104");
            Assert.Contains("txtMaxPrice=5,", S("Web3._0.Setup.DidJJSZwangxb", "GetArraList1", new { readlid = int.Parse(id) }));
            // With oust = 1 the rule id goes in keyname. posType 100 without a follow URL is
            // refused here too.
            Assert.False((bool)Call("Web3._0.Setup.DidJJSZwangxb", "UpdateRule", new { oust = 1, keyname = id, txtstring = "", allfalg = 0, keyidCheck = "", accountId = AWX, strAdd = "", strUpdate = "", maxprice = 5.0, minprice = 1.0, roleGoalId = 8001, posType = 100, state = 0, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0 }));
        }

        [Fact]
        public void DialogsReadTheThreeDailyTimeSlots()
        {
            // With no slot rows in t_p1 the defaults apply. After the three configured slots are
            // inserted, the same call reports them. The finally block removes them even when the
            // assert fails, so later tests see the defaults.
            Assert.Equal("8:00-12:00$12:00-18:00$18:00-8:00", S("Web3._0.Setup.DidJJSZTaoBao", "GetSetTime", new { }));
            site.Exec("insert into t_p1(m1,m2,m3) values('roletime','1',''),('firsttime','7','11'),('secondtime','11','19'),('thirdtime','19','7')");
            try { Assert.Equal("7:00-11:00$11:00-19:00$19:00-7:00", S("Web3._0.Setup.DidJJSZTaoBao", "GetSetTime", new { })); }
            finally { site.Exec("delete from t_p1 where m1 in ('roletime','firsttime','secondtime','thirdtime')"); }
        }

        /// <summary>
        /// RoleControl methods take one JSON string, so the anonymous object is serialized with
        /// Newtonsoft and sent as jsonstr.
        /// </summary>
        string Role(string method, object role) => S("Web3._0.Setup.RoleControl", method, new { jsonstr = Newtonsoft.Json.JsonConvert.SerializeObject(role) });

        [Fact]
        public void RankControlSetsReadsPausesRunsAndClearsARule()
        {
            // RoleSet with Postype "11" and Rolegoalid "0" stores goal 11 and position type 100.
            // It keeps the URL in m1, saves state 0 and max 5, and files 87001 under the new tag
            // 搬.
            Assert.Equal("执行完成", Role("RoleSet", new { IsGoJi = "0", Postype = "11", Rolegoalid = "0", M1 = "www.a.com", Source = "1", isall = "0", rolekeylist = "87001", Accountid = "8103", State = "0", Fixedstartingtime = "", Maxprice = "5", Minprice = "1", maxprice2 = "5", maxprice3 = "5", minprice2 = "1", minprice3 = "1", Maxpricemode = "0", Execcnt = "0", Setnature = "0", Isforce = "0", Isforce1 = "0", Isforce2 = "0", Rolemode = "1", tagname = "搬" }));
            Assert.Equal("11|100|www.a.com|0|5", Cell("select rolegoalid,postype,m1,state,maxprice from t_tf_role where accountid=8103"));
            Assert.Equal("1", Cell("select count(*) from t_tf_usertag where accountid=8103 and tagname='搬'"));
            // GetRole takes a plain json argument and reports isgoji as "1" for this rule even
            // though IsGoJi "0" was sent. The tag list includes 搬.
            Assert.Contains("\"isgoji\":\"1\"", S("Web3._0.Setup.RoleControl", "GetRole", new { json = "{\"Accountid\":\"8103\",\"Objrealid\":\"87001\",\"Source\":\"1\",\"rolekeylist\":\"87001\"}" }));
            Assert.Contains("搬", S("Web3._0.Setup.RoleControl", "GetTagList", new { accountid = "8103" }));
            // Pausing sets state 7, running sets state 5 and clearing deletes the row. Each call
            // answers with its own confirmation text.
            Assert.Equal("已暂停所选规则", Role("zanting", new { Accountid = "8103", isall = "0", rolekeylist = "87001" }));
            Assert.Equal("7", Cell("select state from t_tf_role where accountid=8103"));
            Assert.Equal("已运行所选规则", Role("exeRole", new { Accountid = "8103", isall = "0", rolekeylist = "87001" }));
            Assert.Equal("5", Cell("select state from t_tf_role where accountid=8103"));
            Assert.Equal("已清除所选规则", Role("qingchu", new { Accountid = "8103", isall = "0", rolekeylist = "87001" }));
            Assert.Equal("0", Cell("select count(*) from t_tf_role where accountid=8103"));
            // An empty rolekeylist makes the pause fail with the retry message.
            Assert.Equal("暂停有误，请重试", Role("zanting", new { Accountid = "8103", isall = "0", rolekeylist = "" }));
        }

        [Fact]
        public void EduRankControlOffersTheRankControlAndDialogToItsPage()
        {
            // The edu page carries the proxies of RoleControl, the Baidu dialog and its own class.
            string page = SiteFixture.Text(site.Get("Control/imppromptedu.aspx"));
            Assert.Contains("ajaxpro/Web3._0.Setup.RoleControl,Web3.ashx", page);
            Assert.Contains("ajaxpro/Web3._0.Setup.DidJJSZ,Web3.ashx", page);
            Assert.Contains("ajaxpro/Web3._0.Control.imppromptedu,Web3.ashx", page);
        }

        // ---- keyword monitoring: Control/keyMonitor (Baidu), keyMonitorTaoBao, keymonitorwangxb, cpc, cpchis, imppromptedu ----

        static readonly DateTime Now = DateTime.Now;
        /// <summary>
        /// Number of days in the current month, used as the end day in MonthStr and ExportStr.
        /// </summary>
        static readonly int Days = DateTime.DaysInMonth(Now.Year, Now.Month);
        static readonly string MonthStr = "0$0$1$0$0$0$" + Now.Year + "$" + Now.Month + "$" + Days + "$23$59$59$0";  // ..,day1,hour1,min1,sec1,year2,month2,day2,hour2,min2,sec2,queryType
        /// <summary>
        /// Range for the export forms' out_time. Its fifth field is the month's last day and the
        /// next three are 23, 59 and 59.
        /// </summary>
        static readonly string ExportStr = "1$0$0$0$" + Days + "$23$59$59$0";

        /// <summary>
        /// Builds one VALUES tuple in HistIn's column order. Plan and unit are fixed at 83010 and
        /// 83012 for every engine, with pos 2, postype 0, islast 1 and the '原因' reason texts. sdate
        /// defaults to today at 09:00. InvariantCulture keeps a decimal point, so 3.2 is written as
        /// 3.2 under any culture.
        /// </summary>
        static string H(string user, int se, long keyid, string kw, int state, double price, double oldprc, int goal, string sdate = null, long roleid = 1, double maxprice = 0, int lastpos = 2, int kpostype = 0, int machinetype = 1) =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "('{0}',{1},{2},{3},{4},'{5}','计划','组','1','{6}',{7},'原因',{8},{9},2,0,{10},{11},0,0,0,1,{12},{13},{14},{15},0,'原因')",
                user, se, 83010, 83012, keyid, kw, sdate ?? Today + " 09:00:00", state, price, oldprc, roleid, goal, machinetype, maxprice, kpostype, lastpos);

        /// <summary>
        /// Inserts into the current month's table.
        /// </summary>
        void Hist(params string[] rows) => HistIn(His, rows);

        /// <summary>
        /// Writes rows straight into the history database. The table name is a parameter, which
        /// lets the Taobao test write to last month's table.
        /// </summary>
        void HistIn(string table, params string[] rows) => DataDB.GetDataHis.ExecNoQ("insert into " + table + "(username,searchengine,planid,unitid,keyid,keyword,planname,groupname,areaid,sdate,state,reason,price,oldprc,pos,postype,roleid,goalid,rolelevel,rolemode,execcnt,islast,machinetype,maxprice,kpostype,lastpos,despostype,reasonnew) values" + string.Join(",", rows), site.Root);

        /// <summary>
        /// Arguments for a monitor GetDataTable call over the whole current month: first page of 20
        /// and no filters, with keyword to narrow the rows.
        /// </summary>
        object Month(string user, int se, string keyword = "") => new { accountUsername = user, keyword, dateStr = MonthStr, tfstate = -1, searchId = se, pageIndex = 1, pageSize = 20, year = Now.Year, month = Now.Month, pval = -1, runM = -1, roleMode = -1, wd = 1440, hideHistory = 0, groups = "", plans = "" };

        /// <summary>
        /// Posts an export form to the given page with user, engine, year, month and time range,
        /// and -1 or empty for each filter.
        /// </summary>
        string Export(string page, string user, int se, string time) =>
            SiteFixture.Text(site.Post(page, null, "out_un", user, "out_se", se.ToString(), "out_y", Now.Year.ToString(), "out_m", Now.Month.ToString(), "out_time", time, "out_tfstate", "-1", "out_execcnt", "-1", "out_level", "-1", "out_roleMode", "-1", "out_groups", "", "out_plans", ""));

        [Fact]
        public void MonitoringPagesOpenWithTheirControlsProxies()
        {
            // Each array is a page URL followed by the classes whose ajaxpro proxy script must
            // appear in that page's HTML.
            foreach (string[] page in new[] {
                new[] { "Control/keyMonitor.aspx", "keyMonitor", "Web3._0.Setup.RoleControl", "Web3._0.Setup.DidJJSZ" },
                new[] { "Control/keyMonitorTaoBao.aspx", "Web3._0.Control.keyMonitorTaoBao", "Web3._0.Setup.DidJJSZTaoBao", "updateJjbTaoBao" },
                new[] { "Control/keymonitorwangxb.aspx", "Web3._0.Control.keymonitorwangxb", "Web3._0.Setup.DidJJSZwangxb" },
                new[] { "Control/cpc.aspx", "Web3._0.Control.cpc" }, new[] { "Control/cpchis.aspx", "Web3._0.Control.cpchis" } })
            {
                string text = SiteFixture.Text(site.Get(page[0]));
                // Starts at 1 to skip the URL.
                for (int i = 1; i < page.Length; i++)
                    Assert.Contains("ajaxpro/" + page[i] + ",Web3.ashx", text);
            }
        }

        [Fact]
        public void KeyMonitorBrowsesTheMonthsBidHistory()
        {
            // One state-999 history row for 搬家 today.
            Hist(H("p10_bd", 132, 87001, "搬家", 999, 3.2, 3.1, 8001));
            // Rows come back as HTML followed by "$$$" and the count. A keyword with no rows gives
            // just $$$0.
            string rows = S("keyMonitor", "GetDataTable", Month("p10_bd", 132));
            Assert.Contains("<td title='搬家'>搬家</td>", rows);
            Assert.EndsWith("$$$1", rows);
            Assert.Equal("$$$0", S("keyMonitor", "GetDataTable", Month("p10_bd", 132, "无此词")));
        }

        [Fact]
        public void KeyMonitorExportsTheHistory()
        {
            Hist(H("p10_bd", 132, 87001, "搬家", 999, 3.2, 3.1, 8001));
            Assert.Contains("<td>搬家</td>", Export("Control/keyMonitor.aspx", "p10_bd", 132, ExportStr));
            // An unknown user gets the no-data message instead of a table.
            Assert.Contains("没有数据可以导出!", Export("Control/keyMonitor.aspx", "p10_none", 132, ExportStr));
        }

        [Fact]
        public void KeyMonitorChangesAndDeletesTheRuleOfAHistoryRow()
        {
            Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("83010,83012,87001,3.1,1||", "", 8001, 0, "1"));
            long id = long.Parse(Cell("select id from t_tf_role where accountid=8103"));
            // The monitor edits a rule by id. update takes the max price, despostype and follow
            // URL and returns "success" or "failed".
            Func<double, int, string, string> update = (max, pos, url) => S("keyMonitor", "UpdateRule", new { accountid = ABD, ruleid = id, maxprice = max, minprice = 1.0, goal = 8002L, despostype = pos, isstarti = 1, followUrl = url, rolemodel = 1, maxpricemode = 0, execcnt = 0 });
            Assert.Equal("success", update(6, 0, ""));
            // A successful edit writes both the max price and the goal.
            Assert.Equal("6|8002", Cell("select maxprice,rolegoalid from t_tf_role where id=" + id));
            // The limits match the setup page: 1000 is too high, and despostype 100 needs a URL.
            Assert.Equal("failed", update(1000, 0, ""));
            Assert.Equal("failed", update(6, 100, ""));
            // delRule deletes the row and resets the keyword's roleid to 0, which the combined
            // count and subquery check as 0|0.
            Assert.Equal("success", S("keyMonitor", "delRule", new { accountid = ABD, roleid = id }));
            Assert.Equal("0|0", Cell("select count(*),(select roleid from t_keyword where realid=87001) from t_tf_role where accountid=8103"));
        }

        [Fact]
        public void KeyMonitorDeletesAMonthsHistory()
        {
            Hist(H("p10_bd", 132, 87001, "搬家", 999, 3.2, 3.1, 8001));
            // delData returns the number of history rows removed for the user, engine and month: 1
            // here and 0 on the second call.
            Assert.Equal(1, (int)Call("keyMonitor", "delData", new { accountUsername = "p10_bd", searchId = 132, year = Now.Year, month = Now.Month }));
            Assert.Equal("$$$0", S("keyMonitor", "GetDataTable", Month("p10_bd", 132)));
            Assert.Equal(0, (int)Call("keyMonitor", "delData", new { accountUsername = "p10_bd", searchId = 132, year = Now.Year, month = Now.Month }));
        }

        [Fact]
        public void KeyMonitorDrawsAKeywordsPriceTrend()
        {
            // Two bids an hour apart, with prices 3.2 and 3.3 and old prices 3.1 and 3.2.
            Hist(H("p10_bd", 132, 87001, "搬家", 999, 3.2, 3.1, 8001), H("p10_bd", 132, 87001, "搬家", 999, 3.3, 3.2, 8001, Today + " 10:00:00"));
            // The chart plots each row's old price in time order, 3.1 then 3.2, uses the row's
            // time as hover text and closes with </graph>.
            Assert.EndsWith("<set name=\"\" value=\"3.1\" hoverText='" + Today + " 09:00:00'/> <set name=\"\" value=\"3.2\" hoverText='" + Today + " 10:00:00'/> </graph>",
                S("keyMonitor", "getLineChart", new { year = Now.Year, month = Now.Month, planid = 83010L, unitid = 83012L, keyid = 87001L }));
        }

        [Fact]
        public void KeyMonitorCountsTheBiddingSinceSignIn()
        {
            // Both rows are stamped one second after now. The first has state 0 and the
            // reached-target reason, with reasonnew replaced by 'x'; the second has state 999.
            string now = DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss");
            Hist(H("p10_bd", 132, 87001, "搬家", 0, 2.9, 3.1, 8001, now).Replace("'原因')", "'x')").Replace("'原因',", "'已达标，探寻最优价格完毕！',"), H("p10_bd", 132, 87002, "搬家公司", 999, 3.2, 3.0, 8001, now));
            // Gives account 8103 oktimes 4 and a stored offlinestat time. The first count string
            // ends with that 4, and getBaiDuTime returns the stored time unchanged.
            site.Exec("update t_account set oktimes=4 where id=8103; delete from t_p1 where m1='offlinestat' and m2='8103'; insert into t_p1(m1,m2,m3) values('offlinestat','8103','2024-05-01 08:00')");
            string counts = S("keyMonitor", "GethisTongJi2", new { username = "p10_bd", searchengine = "132", accountid = "8103" });
            // For these two rows GethisTongJi2 starts with 1$1$ and GetHisTongJi with 2$1$.
            Assert.StartsWith("1$1$", counts);
            Assert.EndsWith("$4", counts);
            Assert.StartsWith("2$1$", S("keyMonitor", "GetHisTongJi", new { accountname = "p10_bd", accountid = "8103" }));
            Assert.Equal("2024-05-01 08:00", S("keyMonitor", "getBaiDuTime", new { accountid = "8103" }));
        }

        [Fact]
        public void KeyMonitorQueuesCpcAdjustmentsForKeywordsAboveTheAverage()
        {
            // Daily cost rows for two keywords. On the first day 87001 has 2 clicks costing 2. On
            // the second day 87001 has 10 clicks costing 20 and 87002 has 5 clicks costing 5.
            site.Exec("delete from t_cost_keyword where accountid=8103; insert into t_cost_keyword(accountid,dt,keyid,clicks,cost,imps) values(8103,'2024-05-01',87001,2,2,9),(8103,'2024-05-02',87001,10,20,50),(8103,'2024-05-02',87002,5,5,20)");
            Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("83010,83012,87001,3.1,1||", "", 8001, 0, "1"));
            // GetClicksCpc gives clicks and cost per click for each day, newest first. The second
            // day has 15 clicks costing 25, so 25 / 15 = 1.67. The first day has 2 clicks costing
            // 2, so 1.00.
            Assert.Equal("15,1.67$2,1.00", S("keyMonitor", "GetClicksCpc", new { accountid = "8103" }));
            // With reference price 2 the list starts with count 2 and the row for 87001 (price
            // 3.10, position 2). It ends with the comma-wrapped ids of the listed keywords.
            string above = S("keyMonitor", "GetCpcKeyData", new { accountid = "8103", type = "0", cpcprice = "2", pindex = "1" });
            Assert.StartsWith("2$$$<tr id='tr087001'><td>搬家</td><td>3.10</td><td>左侧2</td>", above);
            Assert.EndsWith("$$$,87001,87002,", above);
            // CpcOpinionexe lowers 87001's rule maximum by 10%, from 5 to 5 × 0.9 = 4.5, and
            // queues a waiting "down:10%" task for it. 87002 gets a "to:2" task naming the
            // reference price.
            Assert.Equal("执行成功", S("keyMonitor", "CpcOpinionexe", new { realids0 = "87001", realids1 = "87002", accountid = ABD, cpcprice = "2" }));
            Assert.Equal("4.5", Cell("select maxprice from t_tf_role where accountid=8103"));
            Assert.Equal("1", Cell("select count(*) from t_task t where taskcontent='down:10%' and state=0 and exists(select 0 from t_task_keylist where taskid=t.id and keyrealid=87001)"));
            Assert.Equal("1", Cell("select count(*) from t_task t where taskcontent='to:2' and exists(select 0 from t_task_keylist where taskid=t.id and keyrealid=87002)"));
        }

        [Fact]
        public void KeyMonitorTellsWhichCoreWordsAreKeywords()
        {
            // Of the ids 87001 and 9, only the seeded keyword id comes back.
            Assert.Equal("87001", S("keyMonitor", "ValKeyWd", new { valValue = "87001,9" }));
        }

        [Fact]
        public void TaoBaoMonitorBrowsesAndExportsTheHistory()
        {
            // A Taobao history row for 连衣裙. On this page dateStr ends at 23:00:00, and the
            // argument is spelled hideHistroy.
            Hist(H("p10_tb", 2012, 86001, "连衣裙", 999, 1.0, 0.9, 8001));
            string rows = S("Web3._0.Control.keyMonitorTaoBao", "GetDataTable", new { accountUsername = "p10_tb", keyword = "", dateStr = "0$0$1$0$0$0$" + Now.Year + "$" + Now.Month + "$" + Days + "$23$0$0$0", tfstate = -1, searchId = 2012, pageIndex = 1, pageSize = 20, year = Now.Year, month = Now.Month, execcnt = -1, level = -1, hideHistroy = "0", groups = "", plans = "" });
            Assert.Contains("连衣裙", rows);
            Assert.EndsWith("$$$1", rows);
            // from the first of last month to the end of this month
            DateTime last = Now.AddMonths(-1);
            // Last month's table name, built the same way as His. It is cleared of p10_tb rows
            // first because the constructor only cleans the current month.
            string lastHis = "t_historyprice_" + last.Year + "_" + last.Month;
            DataDB.GetDataHis.ExecNoQ("delete from " + lastHis + " where username='p10_tb'", site.Root);
            // A 半身裙 row dated the 15th of last month.
            HistIn(lastHis, H("p10_tb", 2012, 86002, "半身裙", 999, 1.0, 0.9, 8001, last.ToString("yyyy-MM-") + "15 09:00:00"));
            // Starting the query in last month with the same end date covers both rows, so the
            // count is 2.
            rows = S("Web3._0.Control.keyMonitorTaoBao", "GetDataTable", new { accountUsername = "p10_tb", keyword = "", dateStr = "0$0$1$0$0$0$" + Now.Year + "$" + Now.Month + "$" + Days + "$23$0$0$0", tfstate = -1, searchId = 2012, pageIndex = 1, pageSize = 20, year = last.Year, month = last.Month, execcnt = -1, level = -1, hideHistroy = "0", groups = "", plans = "" });
            Assert.Contains("半身裙", rows);
            Assert.EndsWith("$$$2", rows);
            // The Taobao export takes a shorter time string than ExportStr.
            Assert.Contains("<td>连衣裙</td>", Export("Control/keyMonitorTaoBao.aspx", "p10_tb", 2012, "1$0$" + Days + "$23$0"));
        }

        [Fact]
        public void TaoBaoMonitorEditsOneRuleAndSetsRulesForAllListedKeywords()
        {
            string sql = GridSql(Grid("updateJjbTaoBao", GridTB, new { }));
            // UpdateRuleOne with allfalg = 1 creates a rule for each of the 2 listed keywords,
            // including the second slot's goal 8002.
            Assert.True((bool)Call("Web3._0.Control.keyMonitorTaoBao", "UpdateRuleOne", new { txtStr = "", allfalg = 1, keyidCheck = sql, accountId = ATB, strAdd = "", strUpdate = "", maxprice = 3.0, minprice = 0.3, roleGoalId = 8001, roleGoalId2 = 8002, roleGoalId3 = 8001, posType = 0, state = 0, rolemodel = 0, rolemodel2 = 0, rolemodel3 = 0, maxpricemode = 0, execcnt = 0 }));
            Assert.Equal("2|8002", Cell("select count(*),max(rolegoalid2) from t_tf_role where accountid=8102"));
            long id = long.Parse(Cell("select min(id) from t_tf_role where accountid=8102"));
            // Edits the lowest-id rule by id, setting max 4 and goal 8002.
            Assert.Equal("success", S("Web3._0.Control.keyMonitorTaoBao", "UpdateRule", new { accountid = ATB, ruleid = id, maxprice = 4.0, minprice = 0.4, goal = 8002L, despostype = 0, isstarti = 1, followUrl = "", rolemodel = 1, maxpricemode = 0, execcnt = 0 }));
            Assert.Equal("4|8002", Cell("select maxprice,rolegoalid from t_tf_role where id=" + id));
            // On this page delRule deletes the row, so one rule remains.
            Assert.Equal("success", S("Web3._0.Control.keyMonitorTaoBao", "delRule", new { accountid = ATB, roleid = id }));
            Assert.Equal("1", Cell("select count(*) from t_tf_role where accountid=8102"));
            Assert.Contains("selected='selected'>竞价排名46位", S("Web3._0.Control.keyMonitorTaoBao", "AddGoal", new { info = "46" }));
        }

        [Fact]
        public void WangxbMonitorBrowsesExportsAndEditsRules()
        {
            // Browsing and export both run on a single state-999 row for 网销词.
            Hist(H("p10_wx", 2013, 88001, "网销词", 999, 1.2, 1.1, 8001));
            string rows = S("Web3._0.Control.keymonitorwangxb", "GetDataTable", new { accountUsername = "p10_wx", keyword = "", dateStr = MonthStr, tfstate = -1, searchId = 2013, pageIndex = 1, pageSize = 20, year = Now.Year, month = Now.Month, pval = -1, runM = -1, roleMode = -1, hideHistory = 0, groups = "", plans = "" });
            Assert.Contains("网销词", rows);
            Assert.EndsWith("$$$1", rows);
            Assert.Contains("<td>网销词</td>", Export("Control/keymonitorwangxb.aspx", "p10_wx", 2013, ExportStr));
            Call("Web3._0.Setup.DidJJSZwangxb", "UpdateRule", new { oust = 0, keyname = "", txtstring = "", allfalg = 0, keyidCheck = "", accountId = AWX, strAdd = "84010,84011,88001,1.1||", strUpdate = "", maxprice = 5.0, minprice = 1.0, roleGoalId = 8001, posType = 0, state = 0, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0 });
            long id = long.Parse(Cell("select id from t_tf_role where accountid=8104"));
            // With isstarti = 0 the edit still reports success, but the rule row is gone
            // afterwards.
            Assert.Equal("success", S("Web3._0.Control.keymonitorwangxb", "UpdateRule", new { accountid = AWX, ruleid = id, maxprice = 6.0, minprice = 1.0, goal = 8002L, despostype = 0, isstarti = 0, followUrl = "", rolemodel = 1, maxpricemode = 0, execcnt = 0 }));
            Assert.Equal("0", Cell("select count(*) from t_tf_role where accountid=8104"));
        }

        [Fact]
        public void CpcChartDrawsThirtyDaysOfTheAccountAndOfAPlan()
        {
            // Yesterday and the day before, formatted as yyyy-MM-dd.
            string d1 = Now.AddDays(-1).ToString("yyyy-MM-dd"), d2 = Now.AddDays(-2).ToString("yyyy-MM-dd");
            // Account figures: two days ago, cost 6 and 3 clicks; yesterday, cost 5 and 0 clicks.
            // Plan 83010 yesterday: cost 4 and 8 clicks.
            site.Exec("delete from t_account_cost_daily where accountid=8103; delete from t_campaign_cost_daily where accountid=8103;" +
                "insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(8103,'" + d2 + "',6,3,30),(8103,'" + d1 + "',5,0,100);" +
                "insert into t_campaign_cost_daily(accountid,dt,planrealid,cost,clks,imps) values(8103,'" + d1 + "',83010,4,8,40)");
            // condition {2,1} picks the plotted series. The chart has 30 day categories ending
            // with yesterday, each labelled by its day of month (Substring(8) of yyyy-MM-dd) with
            // the full date as hover text.
            string chart = S("Web3._0.Control.cpc", "GetLineAccount", new { accountid = ABD, condition = new[] { 2, 1 } });
            Assert.Equal(30, Regex.Matches(chart, "<category ").Count);
            Assert.Contains("<category name='" + d1.Substring(8) + "' hoverText='" + d1 + "'/></categories>", chart);
            // The series end with the two seeded days. One reads 2 then 0, which agrees with 6 / 3
            // and with a zero-click day shown as 0. The other reads 3.00 then 0.00, which agrees
            // with the click counts. The plan chart's last value, 8.00, agrees with its 8 clicks.
            Assert.Contains("<set value='2'/><set value='0'/></dataset>", chart);
            Assert.Contains("<set value='3.00' hoverText=''/><set value='0.00' hoverText=''/></dataset>", chart);
            Assert.Contains("<set value='8.00' hoverText=''/></dataset>", S("Web3._0.Control.cpc", "GetLinePlan", new { accountid = ABD, condition = new[] { 2, 1 }, planRealid = 83010L }));
        }

        [Fact]
        public void CpcHistoryListsTheMonthsCpcBidChanges()
        {
            // Two rows: 搬家 with goal 10, price 1.2 and old price 1.5, and 搬家公司 with goal 8001.
            Hist(H("p10_bd", 132, 87001, "搬家", 999, 1.2, 1.5, 10), H("p10_bd", 132, 87002, "搬家公司", 999, 3.2, 3.0, 8001));
            string rows = S("Web3._0.Control.cpchis", "GetDataTable", new { accountUsername = "p10_bd", searchId = 132, planRealid = 0L, pageIndex = 1, pageSize = 20, year = Now.Year, month = Now.Month });
            Assert.Contains("<td>搬家</td>", rows);
            // Only the goal-10 row is listed, with its change 1.2 - 1.5 = -0.30 shown in green.
            Assert.Contains("style='color:Green'>-0.30</td>", rows);
            Assert.DoesNotContain("搬家公司", rows);
            Assert.EndsWith("$$$1", rows);
        }

        [Fact]
        public void CpcHistoryEditsAndStopsACpcRule()
        {
            // Creates a plan CPC rule on account 8101 to edit.
            Assert.Equal(1, (int)Call("updateJjb360", "addCpc", new { accountId = A360, planrealid = 8110L, maxPrice = 1.0 }));
            long id = long.Parse(Cell("select id from t_tf_role where accountid=8101"));
            // The price arrives as text padded with spaces and is stored as 3.5.
            Assert.Equal("success", S("Web3._0.Control.cpchis", "UpdateRule", new { accountid = A360, ruleid = id, price = " 3.5 ", goal = 10, isstart = true, maxpricemode = 0, execcnt = 0 }));
            Assert.Equal("3.5", Cell("select maxprice from t_tf_role where id=" + id));
            // On this page delRule keeps the row and sets its state to 2.
            Assert.Equal("success", S("Web3._0.Control.cpchis", "delRule", new { accountid = A360, roleid = id }));
            Assert.Equal("2", Cell("select state from t_tf_role where id=" + id));
        }

        /// <summary>
        /// Calls the edu prompt list for account ABD with no selected rules. Sort, sortType and
        /// filter vary per test.
        /// </summary>
        string Impprompt(string sort, int sortType, string filter) => S("Web3._0.Control.imppromptedu", "GetFailForPriceTOPLine", new { accountid = ABD, userNameAccount = "p10_bd", searchID = 132, pageIndex = 1, pageSize = 20, selectedRoleids = new int[0], sort, sortType, filter });

        /// <summary>
        /// Gives both Baidu keywords a rule: the first UpdateRule passes equipmentNum "1", the
        /// second passes "2" for 87002. Both keywords get islastfit 103 and a state-103 history row
        /// tied to their rule, with price, old price and max price all 5. 87001 has lastpos -1 and
        /// machinetype 1; 87002 has lastpos 3 and machinetype 2. Returns the rule ids for 87001 and
        /// 87002, in that order.
        /// </summary>
        long[] RulesAtMaxPrice()
        {
            Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("83010,83012,87001,3.1,1||83011,83012,87002,2.1,2||", "", 8001, 0, "1"));
            Call("Web3._0.Setup.DidJJSZ", "UpdateRule", RuleArgsBD("83011,83012,87002,2.1,2||", "", 8001, 0, "2"));
            site.Exec("update t_keyword set islastfit=103 where accountid=8103");
            long a = long.Parse(Cell("select roleid from t_keyword where realid=87001")), b = long.Parse(Cell("select roleid from t_keyword where realid=87002"));
            Hist(H("p10_bd", 132, 87001, "搬家", 103, 5, 5, 8001, null, a, 5, -1, 0, 1), H("p10_bd", 132, 87002, "搬家公司", 103, 5, 5, 8001, null, b, 5, 3, 0, 2));
            return new[] { a, b };
        }

        [Fact]
        public void EduPromptListsKeywordsStuckAtTheirMaxPrice()
        {
            long[] ids = RulesAtMaxPrice();
            // Sorted by keyword, both rows appear, followed by the count 2 and the
            // comma-terminated rule ids.
            string list = Impprompt("kw", 0, "");
            Assert.Matches("<td>搬家</td>.*<td>搬家公司</td>", list);
            Assert.Contains("$$$$2$$$$" + ids[0] + "," + ids[1] + ",$$$$", list);
            // The filter drop-down is built from the rows' lastpos, kpostype and machinetype. Each
            // option's value is a SQL condition.
            Assert.Contains("<option value='lastpos=-1'>网络不稳，稍后再试</option>", list);
            Assert.Contains("<option value='kpostype=0 and lastpos=3 and machinetype=2'>3</option>", list);
            // Passing one of those conditions back as the filter narrows the list to 87002's row.
            Assert.Contains("$$$$1$$$$", Impprompt("kw", 0, "kpostype=0 and lastpos=3 and machinetype=2"));
            Assert.Equal("", Impprompt("kw", 0, "keyword='搬家'"));    // not one of the position options
            // Sorting by lpos with sortType 1 puts lastpos 3 before -1.
            Assert.Matches("<td>搬家公司</td>.*<td>搬家</td>", Impprompt("lpos", 1, ""));
        }

        [Fact]
        public void EduPromptChangesRulesAndRaisesMaxPrices()
        {
            long[] ids = RulesAtMaxPrice();
            site.Exec("update t_tf_role set backpostype=404,backpostype2=404,backpostype3=404 where accountid=8103");  // the schema's default wanted (see notes)
            // Edits the first rule, named by id with a trailing comma, to max 6 and goal 8002.
            Assert.True((bool)Call("Web3._0.Control.imppromptedu", "UpdateRule", new { txtstring = "", accountId = ABD, strAdd = "", strUpdate = ids[0] + ",", maxprice = 6.0, minprice = 1.0, roleGoalId = 8002, posType = 0, state = 0, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0 }));
            Assert.Equal("6|8002", Cell("select maxprice,rolegoalid from t_tf_role where id=" + ids[0]));
            // ChangePrice sets the max of the listed rules; 1000 is refused.
            Assert.Equal("操作成功！", S("Web3._0.Control.imppromptedu", "ChangePrice", new { roleids = new[] { ids[0].ToString() }, newMaxPrice = 7.0 }));
            Assert.Equal("操作失败！", S("Web3._0.Control.imppromptedu", "ChangePrice", new { roleids = new[] { ids[0].ToString() }, newMaxPrice = 1000.0 }));
            // ChangePriceAll applies 8 to every rule behind the prompt list, so both rules read
            // 8|8.
            Assert.Equal("操作成功！", S("Web3._0.Control.imppromptedu", "ChangePriceAll", new { accountid = ABD, userNameAccount = "p10_bd", searchID = 132, pageIndex = 1, pageSize = 20, selectedRoleids = new int[0], sort = "", sortType = 0, roleids = new string[0], newMaxPrice = 8.0 }));
            Assert.Equal("8|8", Cell("select min(maxprice),max(maxprice) from t_tf_role where accountid=8103"));
            // UpdateRuleAll over the whole list refuses max 1000. With max 6 and state 2 it
            // succeeds and deletes every listed rule.
            Assert.False((bool)Call("Web3._0.Control.imppromptedu", "UpdateRuleAll", new { txtstring = "", accountid = ABD, userNameAccount = "p10_bd", searchID = 132, pageIndex = 1, pageSize = 20, selectedRoleids = new int[0], sort = "", sortType = 0, strAdd = "", strUpdate = "", maxprice = 1000.0, minprice = 1.0, roleGoalId = 8001, posType = 0, state = 2, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0 }));
            Assert.True((bool)Call("Web3._0.Control.imppromptedu", "UpdateRuleAll", new { txtstring = "", accountid = ABD, userNameAccount = "p10_bd", searchID = 132, pageIndex = 1, pageSize = 20, selectedRoleids = new int[0], sort = "", sortType = 0, strAdd = "", strUpdate = "", maxprice = 6.0, minprice = 1.0, roleGoalId = 8001, posType = 0, state = 2, followUrl = "", rolemodel = 0, maxpricemode = 0, execcnt = 0 }));
            Assert.Equal("0", Cell("select count(*) from t_tf_role where accountid=8103"));
            Assert.Contains("selected='selected'>竞价排名47位", S("Web3._0.Control.imppromptedu", "AddGoal", new { info = "47" }));
        }

        [Fact]
        public void EduPromptShowsTheLatestBidsWithTheBudgetState()
        {
            // Gives 87001's plan a budget of 50.
            site.Exec("update t_campaign set budget=50 where id=8130");
            Hist(H("p10_bd", 132, 87001, "搬家", 999, 3.2, 3.1, 8001));
            // A log read from maxID 0 with one state-999 row ends with the closing span and 0.
            string log = S("Web3._0.Control.imppromptedu", "GetLogNew", new { username = "p10_bd", searchID = 132, maxID = 0, accountId = ABD });
            Assert.Contains(">搬家</td>", log);
            Assert.EndsWith("</span>$$$$0", log);
            // After a state-101 row at 10:00, the log ends with 2 and a list item naming the plan
            // 百度计划.
            Hist(H("p10_bd", 132, 87001, "搬家", 101, 3.2, 3.2, 8001, Today + " 10:00:00"));
            Assert.EndsWith("</span>$$$$2$$$$<li>百度计划</li>", S("Web3._0.Control.imppromptedu", "GetLogNew", new { username = "p10_bd", searchID = 132, maxID = 0, accountId = ABD }));
        }
    }
}
