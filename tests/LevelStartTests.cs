using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{
    [Fact]
    public void Level1ShowsItsTargetPageWithStarThresholdsAndArrows()
    {
        valObj.CurrentLevel = 1;
        Play("tap Play", "wait 1.5", "tap Continue", "wait 1", "tap Level1", "wait 1");

        Assert.Equal("AC1_Green", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Shown("TargetPage"));
        Assert.Equal("16\n points", TextOf("OneStar"));
        Assert.Equal("19\n points", TextOf("TwoStars"));
        Assert.Equal("24\n points", TextOf("ThreeStars"));
        Assert.Equal("0 / 3", TextOf("Arrows"));
        Assert.Equal(0, Time.timeScale);
    }
}
