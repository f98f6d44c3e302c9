/*
 * Logs in to click protection with DES-encrypted credentials and pulls ToKen from the JSON reply.
 * It then adds white-list (type 0) and black-list (type 1) IPs, removes one, and checks both
 * lists. A wrong token gets state -2.
 */
using System.Text.RegularExpressions;
using DB.BU;
using Xunit;

namespace Services.Tests
{
    /// <summary>click protection's IP lists through 002's DB.BU.pmcSystem and its proxy DB.pmcWebService.UserWebService</summary>
    [Collection("services")]
    public class ClickProtectionTests
    {
        [Fact]
        public void WhiteAndBlackIPListsAreKept()
        {
            string login = pmcSystem.LogInClick(DESencrypt.Encrypt_DES("demo"), DESencrypt.Encrypt_DES("demo123"));
            // An empty match means the reply held no ToKen, and the list calls below would then
            // prove nothing.
            string token = Regex.Match(login, "\"ToKen\":\"(\\w+)\"").Groups[1].Value;
            Assert.NotEqual("", token);

            Assert.Contains("\"state\":\"0\"", pmcSystem.AddIPToWhiteList("1001", token, "{\"ip\":\"10.1.0.1,10.1.0.2\",\"type\":\"0\"}"));
            Assert.Contains("\"state\":\"0\"", pmcSystem.AddIPToWhiteList("1001", token, "{\"ip\":\"10.9.0.9\",\"type\":\"1\"}"));
            Assert.Contains("\"state\":\"0\"", pmcSystem.DelIPFromWhiteList("1001", token, "{\"ip\":\"10.1.0.2\",\"type\":\"0\"}"));

            string white = pmcSystem.GetWhilteList("1001", token, "0"), black = pmcSystem.GetWhilteList("1001", token, "1");
            Assert.Contains("10.1.0.1", white);
            Assert.DoesNotContain("10.1.0.2", white);
            Assert.DoesNotContain("10.9.0.9", white);
            Assert.Contains("10.9.0.9", black);
            Assert.Contains("\"state\":\"-2\"", pmcSystem.GetWhilteList("1001", "not-the-token", "0"));
        }
    }
}
