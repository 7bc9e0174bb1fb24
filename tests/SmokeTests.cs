using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void Job05_TakeAJob()
    {
        NewGame();
        Run("enter MissionPointDenver1");
        Assert.Equal("KANSAS-CITY", Shown("MissionCity1"));
    }
}
