using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void TheGameStartsAtTheMainMenuAndPlayOpensCarSelection()
    {
        var host = new Host(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        host.Start();
        Assert.StartsWith("MainMenuState", host.Execute("show"));
        host.Execute("click Play");
        host.Execute("wait 1");
        var screen = host.Execute("show");
        Assert.StartsWith("CarSelectionState", screen);
        Assert.Contains("carNameText: Hatchback", screen);
        Assert.Contains("cash/amount: 100", screen);
    }
}
