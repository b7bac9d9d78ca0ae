using Xunit;

public class SmokeTests
{
    [Fact]
    public void NewGameStartsWithoutErrors()
    {
        using var play = new Play().NewGame();
        Assert.Contains("Canvas/Point: [crosshair]", play.Screen());
        Assert.DoesNotContain("Exception", play.Log);
    }
}
