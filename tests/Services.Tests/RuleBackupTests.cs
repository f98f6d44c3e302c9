/*
 * Backs up a keyword's bid rule through SMB_BO_ServerRole and restores it. SetRole creates the
 * rule for account 7, and GoToServerRole with RoleType 1 sends it off. After the local rule rows
 * are deleted, RoleType 0 brings them back with maxprice 5 and the keyword relinked to the new
 * rule id.
 */
using DB.Common;
using IxnoFen;
using ServerStart;
using SydeRa;
using Xunit;

namespace Services.Tests
{
    /// <summary>cloud backup of bid rules through 006's SydeRa.SMB_BO_ServerRole (as ComPage/ServerRole.aspx calls it) and 002's proxy DB.alrenoService._do</summary>
    [Collection("services")]
    public class RuleBackupTests
    {
        /// <summary>
        /// Returns the first column of the first row, and throws if the query returns no row.
        /// </summary>
        static object Scalar(string sql)
        {
            return GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0][0];
        }

        [Fact]
        public void UploadedRulesComeBackOnDownload()
        {
            Assert.True(GetDataMySQL.EXECtrance(new[] {
                "insert into t_account(id,username,searchengineid) values(7,'demo_baidu',132)",
                "insert into t_campaign(id,accountid,realid,aname,reqtime) values(7,7,711,'鲜花','2024-01-01')",
                "insert into t_keyword(accountid,campaignid,groupid,realid,realcampaignid,realgroupid,aname,rolestatus) values(7,7,7,7101,711,712,'鲜花速递',1)" }));
            Assert.Equal("执行完成", SMB_BO_ServerRole.SetRole(new t_tf_Role
            {
                Accountid = "7", IsGoJi = "0", Source = "1", isall = "0", rolekeylist = "7101", tagname = "",
                Postype = "0", Postype2 = "0", Postype3 = "0", Rolegoalid = "", Rolegoalidstr = "1-3", Backpostype = "404",
                Rolemode = "1", Maxprice = "5", Minprice = "0.5", Maxpricemode = "0", Execcnt = "0", Setnature = "0",
                Isforce = "0", Isforce1 = "0", Isforce2 = "0", State = "0", Fixedstartingtime = ""
            }));
            // The user cache is started and given user 1001 before any GoToServerRole call.
            UserCatch.Start();
            UserCatch.Instance.AddUser(new HtUserMod { AlrenoType = "1", Userid = "1001" });

            Assert.Contains("\"result\":\"1\"", SMB_BO_ServerRole.GoToServerRole("{\"accountid\":\"7\",\"RoleType\":\"1\",\"Type\":\"0\"}"));
            Assert.Contains("\"realid\":\"711\"", SMB_BO_ServerRole.GetPlanName("7", "0"));
            // With the rules deleted here, the assertions below can only pass on what the restore
            // writes.
            Assert.True(GetDataMySQL.EXECtrance(new[] { "delete from t_tf_role where accountid=7" }));

            Assert.Contains("恢复完成", SMB_BO_ServerRole.GoToServerRole("{\"accountid\":\"7\",\"RoleType\":\"0\",\"Type\":\"0\"}"));
            Assert.Equal(5.0, Scalar("select maxprice from t_tf_role where accountid=7 and objrealid=7101"));
            Assert.Equal(Scalar("select id from t_tf_role where objrealid=7101"), Scalar("select roleid from t_keyword where realid=7101"));
        }
    }
}
