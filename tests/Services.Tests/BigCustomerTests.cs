using DB.BU;
using Xunit;

namespace Services.Tests
{
    /// <summary>the big-customer service through 002's DB.BU.ServerInfo and its proxy DB.alrenoServiceLarage.down</summary>
    [Collection("services")]
    public class BigCustomerTests
    {
        [Fact]
        public void LocalDownloadLicenceGateRefuses()
        {
            Assert.StartsWith("off:", ServerInfo.TestGetLocaldownDis("bigdemo", 132, "disk", true, true));
        }
    }
}
