/*
 * Exercises the DB layer against one shared store. Store seeds an account, a plan, a unit and
 * three keywords, and StoreCollection has xUnit build it once and share it with every DBTests
 * test, so rows one test writes stay visible to the others. The tests cover the keyword grid
 * filter, the bid-rule lifecycle, the monthly history in the SQLite history store, the task queue,
 * tags, the account list, the cost report and the GA download. Each test checks its results by
 * reading rows back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using DB.BU;
using DB.BU.Report;
using DB.BU.ga;
using DB.Common;
using DB.Lib;
using Xunit;

namespace DB.Tests
{
    /// <summary>
    /// The temp store with account 1, a plan, a unit and keywords.
    /// </summary>
    public class Store : TempStore
    {
        public Store()
        {
            // If EXECtrance fails here, the fixture fails and so does every test in the
            // collection. The keyword prices 1.5, 2.0 and 0.8 feed the grid's ordering check.
            Assert.True(GetDataMySQL.EXECtrance(new[] {
                "insert into t_account(id,username,searchengineid,pause,gausername,gapassword,gawebproperty) values(1,'花店',132,0,'ga@example.com','secret','UA-1-1')",
                "insert into t_campaign(id,accountid,realid,aname,status) values(1,1,501,'鲜花','有效')",
                "insert into t_group(id,accountid,campaignid,realid,realcampaignid,aname,status) values(1,1,1,601,501,'玫瑰','有效')",
                "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,status) values(1,1,1,1001,501,601,'鲜花速递',1.5,0,'有效')",
                "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,status) values(1,1,1,1002,501,601,'玫瑰花',2.0,0,'有效')",
                "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,status) values(1,1,1,1003,501,601,'鲜花批发',0.8,0,'有效')" }));
        }
    }

    [CollectionDefinition("store")]
    public class StoreCollection : ICollectionFixture<Store> { }

    [Collection("store")]
    public class DBTests
    {
        [Fact]
        public void KeywordGridFiltersByKeyword()
        {
            int cnt;
            string tsql;
            var filter = new KeywordFilter { keyword = "鲜花", keywordIsExact = 2 };
            // keywordIsExact 2 matches names that contain 鲜花, so 玫瑰花 is dropped. Sorted by price,
            // the two hits come back as 0.8, then 1.5.
            DataSet ds = DBkeyword.GetKeyword("132", 0, 1, "", filter, "price", 0, "0", 0, 1, 10, out cnt, out tsql,
                -1, -1, -1, new[] { "" }, 0, 0, "", "", 0, -1, "");
            Assert.Equal(2, cnt);
            Assert.Equal("鲜花批发", ds.Tables[0].Rows[0]["keyword"]);
            Assert.Equal("鲜花速递", ds.Tables[0].Rows[1]["keyword"]);
        }

        [Fact]
        public void BidRuleIsCreatedUpdatedAndStopped()
        {
            var rule = new TfRule { accountid = 1, objrealid = 1002, planid = 501, unitid = 601, maxprice = 3, minprice = 0.5, rolegoalid = 1, desPosType = TFdesPosType.指定, url = "" };
            Assert.True(DBkeyword.CreateRule(new List<TfRule> { rule }, TKObjType.Keyword, 1));
            // Creating the rule adds a t_tf_role row with objtype 6 for a keyword and writes the
            // new id into that keyword's roleid.
            DataRow role = GetDataMySQL.GetDataSet("select id,state,maxprice,objtype from t_tf_role where objrealid=1002").Tables[0].Rows[0];
            long roleid = Convert.ToInt64(role["id"]);
            Assert.Equal(6L, role["objtype"]);
            Assert.Equal(roleid, GetDataMySQL.GetDataSet("select roleid from t_keyword where realid=1002").Tables[0].Rows[0][0]);

            // Switching to 开启 sets the state to RUNNING and the maxprice to 5. Switching to 暂停
            // deletes the rule row outright and resets the keyword's roleid to 0.
            Assert.True(DBkeyword.UpdateRule("", 1, new[] { roleid }, 5, 1, "", 1, TFdesPosType.指定, RoleState.开启, false, 1, 0, 1));
            role = GetDataMySQL.GetDataSet("select state,maxprice from t_tf_role where id=" + roleid).Tables[0].Rows[0];
            Assert.Equal((long)RuleState.RUNNING, role["state"]);
            Assert.Equal(5.0, role["maxprice"]);

            Assert.True(DBkeyword.UpdateRule("", 1, new[] { roleid }, 5, 1, "", 1, TFdesPosType.指定, RoleState.暂停, false, 1, 0, 1));
            Assert.Equal(0, GetDataMySQL.GetDataSet("select id from t_tf_role where id=" + roleid).Tables[0].Rows.Count);
            Assert.Equal(0L, GetDataMySQL.GetDataSet("select roleid from t_keyword where realid=1002").Tables[0].Rows[0][0]);
        }

        [Fact]
        public void PriceHistoryIsReadFromThisMonthsTable()
        {
            string table = "t_historyprice_" + DateTime.Now.Year + "_" + DateTime.Now.Month;
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The two rows differ only in goalid. GetLast3Log returns just the goalid 1 row at 1.6
            // and leaves out the CPC_TYPE row.
            Assert.True(GetDataSQLiteHis.EXECtrance(new[] {
                "insert into " + table + "(username,searchengine,keyword,price,sdate,state,goalid) values('花店',132,'鲜花速递',1.6,'" + now + "',0,1)",
                "insert into " + table + "(username,searchengine,keyword,price,sdate,state,goalid) values('花店',132,'鲜花速递',1.2,'" + now + "',0," + SEMRuleType.CPC_TYPE + ")" }));
            DataTable log = DBkeyword.GetLast3Log("花店", 132, 0).Tables[0];
            Assert.Equal(1, log.Rows.Count);
            Assert.Equal(1.6, log.Rows[0]["price"]);
        }

        [Fact]
        public void TaskIsQueuedAndItsStateRead()
        {
            // InsetToTask and UpdateTask each report 1 affected row, and GetTaskId finds the task
            // by the same ids, 8 and 5.
            Assert.Equal(1, DBkeyword.InsetToTask(8, "鲜花", 5, "", 132));
            int taskid = DBkeyword.GetTaskId(8, 5);
            Assert.Equal(1, DBkeyword.UpdateTask(taskid, 0, "鲜花", "正在获取数据，请等待..."));
            DataRow task = DBkeyword.GetTaskType(taskid, 8).Tables[0].Rows[0];
            Assert.Equal(0L, task["state"]);
            Assert.Equal("正在获取数据，请等待...", task["statestr"]);
        }

        [Fact]
        public void TagIsAddedOnceAndListed()
        {
            Assert.True(DBkeyword.AddTagInfo(1, new long[] { 1001, 1003 }, "重点"));
            // Adding the tag to 1001 a second time still succeeds but adds no row, so the count
            // stays at 2 (1001 and 1003).
            Assert.True(DBkeyword.AddTagInfo(1, new long[] { 1001 }, "重点"));
            Assert.Equal("重点", DBkeyword.GetTagList(1).Tables[0].Rows[0]["tagname"]);
            Assert.Equal(2L, GetDataMySQL.GetDataSet("select count(*) from t_tf_usertag where tagname='重点'").Tables[0].Rows[0][0]);
        }

        [Fact]
        public void AccountListDefaultsUnsetStates()
        {
            // The seed sets neither state, and the list reports each of them as the string "0".
            JJB201005Account acc = DBUserInfo.GetMyAccountList().Find(a => a.accountid == 1);
            Assert.Equal("花店", acc.username);
            Assert.Equal(132, acc.searchid);
            Assert.Equal("0", acc.accountstate);
            Assert.Equal("0", acc.bindstate);
        }

        [Fact]
        public void ReportSummarySumsTheDateRange()
        {
            Assert.True(GetDataMySQL.EXECtrance(new[] {
                "insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(1,'2014-03-01',10.5,3,100)",
                "insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(1,'2014-03-02',4.5,2,50)",
                "insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(1,'2014-04-01',99,9,900)" }));
            DataRow sum = DBReport.GetCudataSummary(new[] { 1 }, new DateTime(2014, 3, 1), new DateTime(2014, 3, 31)).Tables[0].Rows[0];
            Assert.Equal(15.0, sum["cost"]);
            Assert.Equal(5.0, Convert.ToDouble(sum["clicks"]));
            Assert.Equal(150.0, Convert.ToDouble(sum["imps"]));
        }

        [Fact]
        public void GADownloadFillsItsTables()
        {
            DateTime s = new DateTime(2014, 3, 1), e = new DateTime(2014, 3, 31);
            // The period row is created first in the PROCESSING state, and GetStatus's out
            // parameter yields its id, which keys the result tables read below.
            Assert.True(DBGAdata.InsertPeriod(1, s, e, SEMEffStatus.PROCESSING));
            int period;
            DBGAdata.GetStatus(1, s, e, out period);
            SEMEffAccountObj account = DBuser.GetAccountEffObjByid(1);
            new GAInfo(account.token.gausername, account.token.gapassword, account.token.gaProperty, period, 1).DownloadGAData(s, e);
            // The status is polled every 100 ms, up to 300 times (30 s), while it still reads
            // PROCESSING, and it must then be END_NO.
            for (int i = 0; i < 300 && DBGAdata.GetStatus(1, s, e) == SEMEffStatus.PROCESSING; i++)
                Thread.Sleep(100);
            Assert.Equal(SEMEffStatus.END_NO, DBGAdata.GetStatus(1, s, e));
            DataRow summary = GetDataMySQL.GetDataSet("select visits,pageviews from t_ga_summary where periodid=" + period).Tables[0].Rows[0];
            Assert.Equal(4.0, summary["visits"]);
            Assert.Equal(12.0, summary["pageviews"]);
            Assert.Equal("注册", GetDataMySQL.GetDataSet("select name from t_ga_goal where periodid=" + period + " and number=1").Tables[0].Rows[0][0]);
            // The doubled quote in the SQL literal matches a title that contains an apostrophe, so
            // the stored name must keep it.
            Assert.Equal(1, GetDataMySQL.GetDataSet("select keyname from t_ga_content_title where periodid=" + period + " and keyname='Tom''s shop'").Tables[0].Rows.Count);
        }
    }
}
