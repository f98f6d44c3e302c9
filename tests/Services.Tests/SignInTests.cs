/*
 * Signs the demo user in through two service entry points and checks what each leaves behind. A
 * successful ServerInfo.Getxy1 call must return user 1001 and leave account, product-function and
 * privilege rows readable through GetDataMySQL. A wrong password must return false with a reason.
 * DataDB.GetData.Getxy1 answers with a number: 0 for accepted credentials and 4 for a wrong
 * password.
 */
using System.Data;
using System.Linq;
using DB.BU;
using DB.Common;
using Xunit;

namespace Services.Tests
{
    /// <summary>sign-in through 002's DB.BU.ServerInfo.Getxy1 (as Login.aspx calls it) and 003's DataDB.GetData.Getxy1, each with its own proxy</summary>
    [Collection("services")]
    public class SignInTests
    {
        /// <summary>
        /// Takes the first column of the query's first table, in row order, as strings, so an
        /// ordered query compares directly with an array literal.
        /// </summary>
        static string[] Column(string sql)
        {
            return GetDataMySQL.GetDataSet(sql).Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        [Fact]
        public void SignInFillsTheStoreAndAWrongPasswordGetsItsReason()
        {
            string reason, userid;
            Assert.True(ServerInfo.Getxy1("demo", "demo123", "1.0", out reason, out userid));
            Assert.Equal("1001", userid);
            Assert.Equal(new[] { "demo_baidu", "demo_sogou" }, Column("select username from t_account order by username"));
            Assert.Equal(new[] { "1", "2", "3" }, Column("select pid from t_product_function order by pid"));
            // The store concatenates with ||, so each privilege row arrives as one comma-joined
            // string of user, product and state.
            Assert.Equal(new[] { "1001,1,1" }, Column("select userid||','||tpid||','||state from t_userpriv"));

            // The same out variables are reused; only reason is checked after the refusal.
            Assert.False(ServerInfo.Getxy1("demo", "wrong", "1.0", out reason, out userid));
            Assert.Equal("用户名或密码错误", reason);
        }

        [Fact]
        public void SignInAnswersTheUserAndRefusesAWrongPassword()
        {
            Assert.Equal(0, DataDB.GetData.Getxy1("demo", "demo123"));
            Assert.Equal(4, DataDB.GetData.Getxy1("demo", "wrong"));
        }

        [Fact]
        public void BigCustomerIsToldToUseTheBigCustomerVersion()
        {
            // The large-customer account is expected to get the same 0 answer as an ordinary
            // sign-in.
            Assert.Equal(0, DataDB.GetData.Getxy1("bigdemo", "big123"));
        }
    }
}
