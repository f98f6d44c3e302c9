using Xunit;

namespace Services.Tests
{
    /// <summary>sign-in through 003's DataDB.GetData.Getxy1 and its proxy GetData.alrenoService._do</summary>
    [Collection("services")]
    public class SignInTests
    {
        [Fact]
        public void SignInAnswersTheUserAndRefusesAWrongPassword()
        {
            Assert.Equal(0, DataDB.GetData.Getxy1("demo", "demo123"));
            Assert.Equal(4, DataDB.GetData.Getxy1("demo", "wrong"));
        }

        [Fact]
        public void BigCustomerIsToldToUseTheBigCustomerVersion()
        {
            Assert.Equal(0, DataDB.GetData.Getxy1("bigdemo", "big123"));
        }
    }
}
