using DB.BU;
using Xunit;

namespace Services.Tests
{
    /// <summary>cloud backup of bid rules through 002's proxy DB.alrenoService._do, with the JSON SydeRa.SMB_BO_ServerRole builds</summary>
    [Collection("services")]
    public class RuleBackupTests
    {
        static string Request(string planList, string type)
        {
            string user = DESencrypt.Encrypt_DES("1001"), account = DESencrypt.Encrypt_DES("demo_baidu");
            return "{\"ver\":\"0\",\"userid\":\"" + user + "\",\"accountname\":\"" + account + "\",\"planList\":[" + planList
                + "],\"type\":\"" + type + "\",\"token\":\"" + user + account + "\" ,\"searchengineid\":\"132\"}";
        }

        [Fact]
        public void UploadedRulesAreKeptAndReturned()
        {
            DB.alrenoService._do service = new DB.alrenoService._do();
            Assert.True(int.Parse(service.ServerRolever()) <= 0); // SMB_BO_ServerRole's local rule version is 0
            Assert.Equal("1", service.UpLoadRole(Request("{\"planid\":\"11\",\"planrole\":\"UEsDBBQ=\"},{\"planid\":\"12\",\"planrole\":\"UEsFBg==\"}", "0")));
            Assert.Equal("1", service.UpLoadRole(Request("{\"planid\":\"12\",\"planrole\":\"\"}", "1")));

            Assert.Equal("{\"Result\":\"1\",\"Msg\":\"\",\"DataList\":[{\"planid\":\"11\",\"Rolestr\":\"UEsDBBQ=\"}]}", service.DownLoadRole(Request("", "0")));
            Assert.Equal("{\"Result\":\"1\",\"Msg\":\"\",\"DataList\":[{\"planid\":\"11\"}]}", service.DownLoadRolePlanID(Request("{\"planid\":\"\"}", "0")));
        }
    }
}
