using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void BootsThroughLoginLoadingAndRealNameToTheHall()
        {
            Play.ToHall();
            string screen = Play.Screen();
            Assert.Contains("UIHallPanel", screen);
            Assert.Contains("Lv: 1", screen);
            Assert.Contains("Energy: 50/50", screen);
            Assert.Contains("Coin: 1K", screen);
            Assert.DoesNotContain("UIRealName", screen);
            Assert.DoesNotContain("UILoading", screen);
        }
    }
}
