using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DataDB;
using DB.Common;
using IxnoFen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SydeRa;
using Xunit;

namespace SydeRa.Tests
{
    public class SydeRaTests : IClassFixture<TempStore>
    {
        readonly TempStore store;
        public SydeRaTests(TempStore store) { this.store = store; }

        static void Exec(params string[] sqls)
        {
            Assert.True(GetDataMySQL.EXECtrance(sqls));
        }

        static object Scalar(string sql)
        {
            return GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0][0];
        }

        string Xls(string name, params string[][] rows)
        {
            string file = Path.Combine(store.Root, name);
            IWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("词库");
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using (var fs = File.Create(file)) book.Write(fs);
            return file;
        }

        [Fact]
        public void KeywordLibraryImportsExcelAndListsByTag()
        {
            int tagId = MKW_LGC_MyKeyWordTag.CreateNewTag2(new MKW_BDO_Tag { TagName = "鲜花" });
            Assert.True(tagId > 0);

            string file = Xls("keywords.xls",
                new[] { "关键词", "所属标签", "竞争强度", "广告状态", "当前第一位的URL" },
                new[] { "玫瑰", "鲜花", "3", "正常", "www.a.example" },
                new[] { "百合", "鲜花,绿植", "", "暂停", "" });

            Assert.Equal("success", MKW_LGC_MyKeyWord.ImportExcel(file));

            IList<MKW_BDO_KeyWord> words = MKW_LGC_MyKeyWord.GetKeyWordByTagId(tagId.ToString());
            Assert.Equal(new[] { "玫瑰", "百合" }, new[] { words[0].Keyword, words[1].Keyword });
            Assert.Equal("3", words[0].Bcnt);
            Assert.Equal("www.a.example", words[0].Pos1);
            Assert.Equal("0", words[1].Bcnt);
            Assert.Equal("百合", Assert.Single(MKW_LGC_MyKeyWord.GetKeyWordByTagName("绿植")).Keyword);

            // copying to a new tag keeps its name as typed; the natural-ranking page lists it as text
            Assert.Equal(2, MKW_LGC_MyKeyWord.BulkCopykeywords("鲜花", "花<盆>&土"));
            Assert.Contains(">花&lt;盆&gt;&amp;土</option>", NRM_BO_KeyWordNaturalRanking.Getkeyword());
        }

        [Fact]
        public void KeywordImportWithoutTheTagColumnIsAFormatError()
        {
            string file = Xls("notags.xls", new[] { "关键词", "竞争强度" }, new[] { "康乃馨", "1" });

            Assert.Equal("文件内容格式错误,请重新选择!", MKW_LGC_MyKeyWord.ImportExcel(file));
            Assert.Null(MKW_LGC_MyKeyWord.GetKeyWordByKey("康乃馨"));
        }

        [Fact]
        public void EffectStatisticsCompareTheWeekWithTheWeekBefore()
        {
            string day = DateTime.Now.Date.AddDays(-2).ToString("yyyy-MM-dd");
            string earlier = DateTime.Now.Date.AddDays(-9).ToString("yyyy-MM-dd");
            Exec("insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(11,'" + day + "',100,50,1000)",
                 "insert into t_account_cost_daily(accountid,dt,cost,clks,imps) values(11,'" + earlier + "',60,20,500)");

            NSM_MO_EffectStatistics es = new NRM_BO_EffectOptimize().GetEffectStatistics(11, 0, 1);

            Assert.Equal(1000, es.ImpsSum);
            Assert.Equal(50, es.ClksSum);
            Assert.Equal(100.0, es.CostSum);
            Assert.Equal(5.0, double.Parse(es.ClickRate));
            Assert.Equal(2.0, double.Parse(es.CPCAverage));
            Assert.Equal(50.0, double.Parse(es.ImpsPercent));
            Assert.Equal(60.0, double.Parse(es.ClksPercent));
            // click rate 5% against 4% the week before
            Assert.Equal(20.0, double.Parse(es.ClickRatePercent));
        }

        [Fact]
        public void NaturalRankingListTakesThePositionFromTheHistory()
        {
            Exec("insert into t_account(id,username,searchengineid) values(12,'自然排名',132)",
                 "insert into t_campaign(id,accountid,realid,aname) values(12,12,512,'计划A')",
                 "insert into t_group(id,accountid,campaignid,realid,realcampaignid,aname) values(12,12,12,612,512,'单元A')",
                 "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,postype,lastpos) values(12,12,12,1201,512,612,'鲜花速递',0,2)",
                 "insert into t_tf_role(accountid,objtype,objrealid,setnature) values(12,6,1201,'1')");
            string table = "t_historyprice_" + DateTime.Now.Year + "_" + DateTime.Now.Month;
            Assert.Equal(1, GetDataHis.ExecNoQ("insert into " + table + "(accountid,keyid,m1,sdate,naturepos) values(12,1201,'www.rival.example','2024-05-01 10:00:00',3)", store.Site));

            int count;
            string list;
            DataSet ds = NRM_BO_NaturalRanking.Get_NaturalRanking_Infor(12, " desc ", "p.id", -1, -1, "", 10, 1, out count, out list);

            Assert.Equal(1, count);
            Assert.Equal("1201,", list);
            DataRow row = ds.Tables[0].Rows[0];
            Assert.Equal("鲜花速递", row["keyword"]);
            Assert.Equal("计划A", row["planname"]);
            Assert.Equal("3", row["naturepos"].ToString());
            Assert.Equal("www.rival.example", row["url"]);
        }

        [Fact]
        public void NetworkSpeedRatesAreasAndQueuesAPlanTask()
        {
            Exec("insert into t_speed_result(accountid,areaid,delay) values(13,1,100)",    // 1 北京, 9 上海: the store's provinces
                 "insert into t_speed_result(accountid,areaid,delay) values(13,1,300)",
                 "insert into t_speed_result(accountid,areaid,delay) values(13,9,2000)");
            var bo = new NRM_BO_NetWorkSpeed();

            DataTable areas = bo.GetAreaSpeedByAccountId(13);
            Assert.Equal(new[] { "北京", "正常" }, new[] { areas.Rows[0]["aName"], areas.Rows[0]["speed"] });
            Assert.Equal(new[] { "上海", "异常" }, new[] { areas.Rows[1]["aName"], areas.Rows[1]["speed"] });

            string content = "accountid=13;areaid=2;type=0";
            Assert.True(bo.AddTask(new NSM_BDO_Task
            {
                TaskType = (int)Business_TaskListTypeEnum.OpenPlan, TaskContent = content, State = 0, StateStr = "", MediaId = 132
            }));
            NSM_BDO_Task task = bo.CheckTaskChangePlan(content);
            Assert.Equal(0, task.State);
            Assert.Equal(132, task.MediaId);
            Assert.Equal(1, bo.GetAreaStatus(13, 2).LastStatus);
        }

        [Fact]
        public void BidRuleIsSetReadBackPausedAndCleared()
        {
            Exec("insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,rolestatus) values(14,14,14,1401,514,614,'鲜花',1)");
            var role = new t_tf_Role
            {
                Accountid = "14", IsGoJi = "0", Source = "1", isall = "0", rolekeylist = "1401", tagname = "",
                Postype = "0", Postype2 = "0", Postype3 = "0", Rolegoalid = "", Rolegoalidstr = "1-3", Backpostype = "404",
                Rolemode = "1", Maxprice = "5", maxprice2 = "5", maxprice3 = "5", Minprice = "0.5", minprice2 = "0.5", minprice3 = "0.5",
                Maxpricemode = "0", Execcnt = "0", Setnature = "0", Isforce = "0", Isforce1 = "0", Isforce2 = "0", State = "0",
                Fixedstartingtime = ""
            };
            Assert.Equal("执行完成", SMB_BO_ServerRole.SetRole(role));

            string json = SMB_BO_ServerRole.GetRole(new t_tf_Role { Accountid = "14", Objrealid = "1401" });
            JObject read = JObject.Load(new JsonTextReader(new StringReader(json)),
                new JsonLoadSettings { DuplicatePropertyNameHandling = DuplicatePropertyNameHandling.Error });
            Assert.Equal("0", (string)read["isgoji"]);
            Assert.Equal("1", (string)read["minpaiwei"]);
            Assert.Equal("3", (string)read["maxpaiwei"]);
            Assert.Equal("5", (string)read["maxprice"]);
            Assert.Equal("", (string)read["backmaxpaiwei"]);

            role.Rolegoalid = "100";
            role.Fixedstartingtime = "";
            Assert.Equal("执行完成", SMB_BO_ServerRole.SetRole(role));
            Assert.Contains("\"minpaiwei\":\"\",\"maxpaiwei\":\"\"", SMB_BO_ServerRole.GetRole(new t_tf_Role { Accountid = "14", Objrealid = "1401" }));

            var chosen = new t_tf_Role { Accountid = "14", isall = "0", rolekeylist = "1401" };
            Assert.Equal("已暂停所选规则", SMB_BO_ServerRole.zanting(chosen));
            Assert.Equal(7L, Scalar("select state from t_tf_role where objrealid=1401"));
            Assert.Equal("已清除所选规则", SMB_BO_ServerRole.qingchu(chosen));
            Assert.Equal(0L, Scalar("select count(*) from t_tf_role where objrealid=1401"));
            Assert.Equal(1L, Scalar("select rolestatus from t_keyword where realid=1401"));
        }

        [Fact]
        public void BidRuleGoalAddedOnceServesTheBackGoalToo()
        {
            Exec("insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,rolestatus) values(16,16,16,1601,516,616,'绿植',1)");
            var role = new t_tf_Role
            {
                Accountid = "16", IsGoJi = "0", Source = "1", isall = "0", rolekeylist = "1601", tagname = "",
                Postype = "0", Postype2 = "0", Postype3 = "0", Rolegoalid = "", Rolegoalidstr = "2-4",
                Backpostype = "0", Backrolegoalidstr = "2-4", Rolemode = "1", Maxprice = "5", Minprice = "0.5",
                Maxpricemode = "0", Execcnt = "0", Setnature = "0", Isforce = "0", Isforce1 = "0", Isforce2 = "0", State = "0",
                Fixedstartingtime = ""
            };
            Assert.Equal("执行完成", SMB_BO_ServerRole.SetRole(role));

            Assert.Equal(1L, Scalar("select count(*) from t_tf_role_goal where goal='2-4'"));
            Assert.Equal(Scalar("select rolegoalid from t_tf_role where objrealid=1601"), Scalar("select backrolegoalid from t_tf_role where objrealid=1601"));
        }

        [Fact]
        public void KeywordGridShowsTheFilteredKeywords()
        {
            Exec("insert into t_account(id,username,searchengineid) values(15,'表格',132)",
                 "insert into t_campaign(id,accountid,realid,aname,region,mprice_factor) values(15,15,515,'花卉','',1.2)",
                 "insert into t_group(id,accountid,campaignid,realid,realcampaignid,aname) values(15,15,15,615,515,'玫瑰')",
                 "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,rolestatus,lastpos,qscore,cpc) values(15,15,15,1501,515,615,'鲜花速递',1.5,0,1,0,5,1.2)",
                 "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,rolestatus,lastpos,qscore,cpc) values(15,15,15,1502,515,615,'玫瑰花',2.0,0,1,0,5,1.8)",
                 "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,price,matchtype,rolestatus,lastpos,qscore,cpc) values(15,15,15,1503,515,615,'鲜花批发',0.8,0,1,0,5,0.6)");
            var que = new SMB_BDO_QueKeyWord
            {
                Accountid = "15", screenWidth = "1440", orderZD = "pr", orderType = "0", RowCount = "20", PageIndex = "1",
                TagNameList = "", PlanList = "", GroupList = "", IsDuo = "0", KeyList = "", IsJingQue = "0", KeyWord = "鲜花",
                AllKeyType = "0", iscpc = "0", rolepos = "-1", roleGoID = "-1", pipei = "-1", isPrice = "0", GroupName = "",
                PlanName = "", Youxianji = "-1", isclick = "0", isCPC = "0", isZhiliangdu = "0", sechiid = "132", DiYu = ""
            };

            string html = SMB_BO_CampaignKeyWord.GetKeyTable(que);

            Assert.EndsWith("$$$$2", html);
            Assert.DoesNotContain("玫瑰花", html);
            int cheap = html.IndexOf("keyword='鲜花批发'"), dear = html.IndexOf("keyword='鲜花速递'");
            Assert.True(cheap > 0 && dear > cheap);
            Assert.Contains("price=0.80", html);
            Assert.Contains("￥0.96", html);
            Assert.Contains("尚未设置竞价规则", html);
        }
    }
}
