using Xunit;

namespace Cost.Tests
{
    // Placeholder: proves the test project links against src. Replace with real tests.
    public class SmokeTests
    {
        [Fact]
        public void ConnEnumIsReachable()
        {
            Assert.Equal("userconn", Cost.Enum.ConnEnum.userconn.ToString());
        }
    }
}
