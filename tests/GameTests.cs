using UnityEngine;
using Xunit;

public class GameTests : World
{
    [Fact]
    public void StartShowsTheMenu()
    {
        Boot();
        Assert.Contains("[Menu]", Screen);
        Assert.Contains("Canvas/purchase: PURCHASE", Screen);
        Assert.Contains("IncentiveService/StarCount: 0", Screen);
    }

    [Fact]
    public void ARoundBouncesTheBallAndCounts()
    {
        Boot();
        Do("click Manage GameStart", "wait 2");
        Assert.Contains("[GamePlay]", Screen);
        Assert.True(ScoreManager.score >= 2);
        Assert.Contains("Game/Score: " + ScoreManager.score, Screen);
    }
}
