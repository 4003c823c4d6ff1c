/*
 * Plays the archery game through scripted taps, drags and waits, and checks what the player would
 * see: each level's scene and camera, star thresholds, ring scoring, obstacles, wind, arrow
 * limits, the end pages and rewards, pause, moving props and the menu. Each test starts from
 * GameTest's fresh engine, which already shows the main menu. StartLevel unlocks and enters a
 * level, Shoot aims, drags, releases and waits out the flight, and Play sends single commands.
 * Some tests set valObj or GameManager values directly and call CheckWinningCondtion, to reach an
 * end state without shooting. Level 1's numbers recur throughout: 16, 19 and 24 points for one to
 * three stars, and 3 arrows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>
    /// Read again on every use, so after a scene reload it gives whatever GameManager.mee is then.
    /// </summary>
    static GameManager GM => GameManager.mee;

    [Fact]
    public void Level1StartsWithItsBowCameraAndTargetPage()
    {
        // With this unlock string set beforehand, the level is expected to show Bow2 and hide
        // Bow1.
        PlayerPrefs.SetString("weaponUnlocked_pref", "110000000000000000000");
        Play("tap Play", "wait 1.5", "tap Next", "tap Continue", "wait 1", "tap Level1", "wait 1");

        Assert.Equal("AC1_Green", SceneManager.GetActiveScene().name);
        Assert.True(Shown("Level1") && Shown("Bow2") && !Shown("Bow1"));
        Assert.Equal(LevelManager.mee.PlayerPos, GM.MyCam1.transform.parent);
        // Vector3 has no IEquatable, so Assert.Equal falls back to Equals, which uses the stub's
        // == and accepts differences under 1e-5.
        Assert.Equal(new Vector3(-0.2875f, 1.05f, -1f), GM.MyCam1.transform.position);
        Assert.True(Shown("TargetPage"));
        Assert.Equal("16\n points", TextOf("OneStar"));
        Assert.Equal("19\n points", TextOf("TwoStars"));
        Assert.Equal("24\n points", TextOf("ThreeStars"));
        Assert.Equal("0 / 3", TextOf("Arrows"));
        Assert.Equal("0 / 24", TextOf("Score"));
        // The target page holds the game at timeScale 0; the test below expects 1 once Start is
        // tapped.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AHardLevelTightensTheStarThresholds()
    {
        StartLevel(5);
        // ScoreSplit holds the one-, two- and three-star scores, and the minimum target is
        // expected to equal the one-star value, 28.
        Assert.Equal(new Vector3(28, 30, 32), LevelManager.mee.ScoreSplit);
        Assert.Equal(28, LevelManager.mee.MinimumTargetScore);
    }

    [Fact]
    public void AWindLevelShowsItsWind()
    {
        StartLevel(4);
        Play("wait 1.5");
        Assert.True(Shown("Wind"));
        Assert.Equal(System.Math.Round(GM.WindSpeed, 2) + "", TextOf("WindSpeed"));
        // The arrow's z angle is mapped into -180..180 before comparing, to 3 decimals: 270 gives
        // (450 % 360) - 180 = -90.
        Assert.Equal(GM.WindAngle, (GM.windDirectionObj.transform.localEulerAngles.z + 180) % 360 - 180, 3);
    }

    [Fact]
    public void StartingPlayClosesTheTargetPage()
    {
        StartLevel(1);
        Assert.False(Shown("TargetPage"));
        Assert.True(GameManager.GameStarted);
        Assert.Equal(1, Time.timeScale);
        // The AudioSource stub prints each clip's name, and Console output goes to Log, so the
        // start sound shows up as text.
        Assert.Contains("(sound: start)", Log.ToString());
    }

    [Fact]
    public void FromLevel3TheRewardPopupGivesThreeArrowsForAVideo()
    {
        PlayerPrefs.SetInt("unlockedLevels", 3);
        // StartLevel isn't used because it taps NoThanks from level 3 on, and here the pop-up must
        // stay open.
        Play("tap Play", "wait 1.5", "tap Continue", "wait 1", "tap Level3", "wait 1", "tap Start");
        Assert.True(Shown("RewardPopup"));
        Assert.False(GameManager.GameStarted);

        Play("tap WatchVideo");
        Assert.True(GameManager.GameStarted);
        Assert.Equal("0 / 7", TextOf("Arrows"));
    }

    [Fact]
    public void AShotScoresByRingWithItsCardStarsAndArrowCount()
    {
        StartLevel(1);
        // Pressing aims; the stub Animator keeps only the last trigger, so each check sees the
        // latest one.
        Play("press");
        Assert.True(Shown("AimPoint") && Shown("Cancel") && valObj.CanShoot);
        Assert.Equal("bowaim", GM.BowAnimator.trigger);
        Play("release");
        Assert.Equal("bowfire", GM.BowAnimator.trigger);
        Assert.True(Shown("FollowCamera") && !Shown("AimCamera"));
        Assert.Equal("Arrow", TargetFollower.targett.name);
        Assert.True(BowController.mee.Bool_SlowMotion);
        // After 2 seconds a straight shot has scored the centre ring: 10 of 24, so the star bar
        // fills 10 / 24, about 0.417.
        Play("wait 2");
        Assert.Equal("10", TextOf("Points"));
        Assert.Equal("10 / 24", TextOf("Score"));
        Assert.Equal("1 / 3", TextOf("Arrows"));
        Assert.Equal(10 / 24f, GM.StarFillObj.fillAmount, 3);
        Play("wait 1.5");
        Assert.True(Shown("AimCamera"));
        Assert.Equal("bowreload", GM.BowAnimator.trigger);

        // A drag 10 down hits one ring out for 9, bringing the total to 19, level 1's two-star
        // score, so two stars show.
        Shoot(0, -10);
        Assert.Equal(19, valObj.ScoreAchieved);
        Assert.True(Shown("Star1") && Shown("Star2") && !Shown("Star3"));
    }

    [Fact]
    public void RingsCountDownFromTheCentreAndAHitOutsideThemScoresNothing()
    {
        StartLevel(1);
        Shoot(0, -10);
        // The same drag twice gives 9 and then 8, 17 in all; a drag 80 down stays in Board1 but
        // adds nothing and is not an obstacle.
        Assert.Equal(9, valObj.ScoreAchieved);
        Shoot(0, -10);
        Assert.Equal(17, valObj.ScoreAchieved);
        Shoot(0, -80);
        Assert.Equal(17, valObj.ScoreAchieved);
        Assert.Equal("Board1", GameObject.Find("Arrow").transform.parent.name);
        Assert.False(BowController.GotObstacle);
    }

    [Fact]
    public void AnObstacleAndAMissScoreNothingAndShowTheMissCard()
    {
        StartLevel(1);
        // A drag 340 left puts the arrow in the post within 0.8 s, flagged as an obstacle, with
        // the miss card already filling.
        Play("press", "drag -340 0", "release", "wait 0.8");
        Assert.True(BowController.GotObstacle);
        Assert.Equal("Post", GameObject.Find("Arrow").transform.parent.name);
        Assert.True(GM.MissCard_obj.fillAmount > 0);
        Play("wait 3");

        // A drag 340 right and 400 up misses everything: no obstacle and no score, yet the arrow
        // still counts, 2 of 3.
        Shoot(340, 400);
        Assert.False(BowController.GotObstacle);
        Assert.Equal(0, valObj.ScoreAchieved);
        Assert.Equal("2 / 3", TextOf("Arrows"));
    }

    [Fact]
    public void TheWindDriftsTheShot()
    {
        StartLevel(4);
        // Wind values are set after the level has started; with WindAngle -90 and speed 3 the
        // centred shot must end more than 0.2 right of the camera's x of -0.2875 and score 8.
        GM.WindAngle = -90;
        GM.WindSpeed = 3;
        Play("press", "release", "wait 2");
        Assert.True(GameObject.Find("Arrow").transform.position.x > -0.2875f + 0.2f);
        Assert.Equal(8, valObj.ScoreAchieved);
    }

    [Fact]
    public void NoShotWhileAnArrowFliesAfterACancelOrWithNoArrowsLeft()
    {
        StartLevel(1);
        // Cancel during the aim hides the aim point, so the following release uses no arrow.
        Play("press", "tap Cancel", "release", "wait 1");
        Assert.Equal(0, valObj.ArrowsUsed);
        Assert.False(Shown("AimPoint"));
        Play("press");
        // AssianCancel(true) is called directly between press and release, with the same result.
        GM.AssianCancel(true);
        Play("release", "wait 1");
        Assert.Equal(0, valObj.ArrowsUsed);

        // A second press and release while the first arrow flies is ignored: only one arrow is
        // used.
        Play("press", "release", "press", "release", "wait 4");
        Assert.Equal(1, valObj.ArrowsUsed);

        // With one arrow used, three more shots would make four; the counter must stop at 3 / 3.
        Shoot();
        Shoot();
        Shoot();
        Assert.Equal("3 / 3", TextOf("Arrows"));
    }

    [Fact]
    public void AHitDestroysADestroyableBoard()
    {
        StartLevel(7);
        // A centred hit on level 7 removes Board2 and leaves the arrow with no parent.
        Assert.Equal(3, GameManager.BoardCount);
        Shoot();
        Assert.Equal(2, GameManager.BoardCount);
        Assert.False(Shown("Board2"));
        Assert.True(GameObject.Find("Arrow").transform.parent == null);
    }

    [Fact]
    public void WinningTheFirstTimeSavesStarsPaysAndUnlocksTheNextLevel()
    {
        // Three centred shots win; a first clear is expected to pay 500, store '3' as level 1's
        // star character and unlock level 2.
        StartLevel(1);
        Shoot();
        Shoot();
        Shoot();
        Play("wait 2");
        Assert.Equal("Level Complete", TextOf("Title"));
        Assert.Equal("500", TextOf("Reward"));
        Assert.Equal(500, valObj.Coins_pref);
        Assert.Equal('3', valObj.StarData_pref[0]);
        Assert.Equal(2, valObj.Levels_pref);

        // Next leads to the Menu scene's bow shop, showing the new balance.
        Play("tap Next", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal("Bow Shop", TextOf("Title"));
        Assert.Equal("500", TextOf("Coins"));
    }

    [Fact]
    public void AReplayPays200PerLevelKeepsBetterStarsAndGoesHome()
    {
        // The prefs now say level 3 is unlocked and level 2 already has 3 stars; a replay at 16
        // points pays 400, 200 times the level, and leaves both prefs unchanged.
        StartLevel(2);
        PlayerPrefs.SetInt("unlockedLevels", 3);
        PlayerPrefs.SetString("StarData_pref", "030000000000000000000000000000");
        valObj.ScoreAchieved = 16;
        valObj.ArrowsUsed = 3;
        GM.CheckWinningCondtion();
        Play("wait 2");
        Assert.Equal("400", TextOf("Reward"));
        Assert.Equal(3, valObj.Levels_pref);
        Assert.Equal("030000000000000000000000000000", valObj.StarData_pref);

        Play("tap Home", "wait 1");
        Assert.Equal("Main Menu", TextOf("Title"));
    }

    /// <summary>
    /// Level 1 rows: 24 wins at once, 16 wins with all 3 arrows used, 15 with all used offers the
    /// pre-fail page, a forced check at 15 fails, and 23 with arrows left opens nothing. Level 7
    /// wins at 27 and fails at 26.
    /// </summary>
    [Theory]
    [InlineData(1, 24, 1, false, "LevelCompletePage")]
    [InlineData(1, 16, 3, false, "LevelCompletePage")]
    [InlineData(1, 15, 3, false, "PreFailPage")]
    [InlineData(1, 15, 1, true, "LevelFailPage")]
    [InlineData(1, 23, 2, false, null)]
    [InlineData(7, 27, 1, false, "LevelCompletePage")]
    [InlineData(7, 26, 1, false, "LevelFailPage")]
    public void TheWinningConditionOpensTheRightPage(int level, int score, int arrows, bool forced, string page)
    {
        StartLevel(level);
        GameManager.BoardCount = 0;
        valObj.ScoreAchieved = score;
        valObj.ArrowsUsed = arrows;
        GM.CheckWinningCondtion(forced);
        Play("wait 2");
        // Exactly the expected page must show, or none for a null row.
        foreach (string result in new[] { "LevelCompletePage", "PreFailPage", "LevelFailPage" })
            Assert.Equal(result == page, Shown(result));
    }

    /// <summary>
    /// All 3 arrows used at 15 points, one under the 16-point minimum, leaves the pre-fail page
    /// open.
    /// </summary>
    static void RunOutOfArrowsBelowTheMinimum()
    {
        StartLevel(1);
        valObj.ScoreAchieved = 15;
        valObj.ArrowsUsed = 3;
        GM.CheckWinningCondtion();
        Play("wait 1.5");
    }

    [Fact]
    public void APreFailVideoAddsThreeArrowsAndReopensTheChecks()
    {
        RunOutOfArrowsBelowTheMinimum();
        // The video adds three arrows (3 / 6 used); one more centred shot makes 15 + 10 = 25,
        // enough to complete.
        Play("tap Watch");
        Assert.False(Shown("PreFailPage"));
        Assert.Equal("3 / 6", TextOf("Arrows"));

        Shoot();
        Play("wait 2");
        Assert.True(Shown("LevelCompletePage"));
    }

    [Fact]
    public void GivingUpOrAFailedVideoEndsTheLevel()
    {
        RunOutOfArrowsBelowTheMinimum();
        Play("tap GiveUp");
        Assert.True(Shown("LevelFailPage") && !Shown("PreFailPage"));

        // A failed resume video callback, made directly with the fail page hidden, reopens it and
        // prints a network error toast.
        GM.LevelFailObj.SetActive(false);
        AdManager.instance.VideoRewardType = AdManager.RewardType.Resume;
        CallbacksController.instance.VideoRewardCallback(false);
        Assert.True(Shown("LevelFailPage"));
        Assert.Contains("toast: Network error..!", Log.ToString());
    }

    [Fact]
    public void PauseResumeRetryAndMenu()
    {
        StartLevel(1);
        Shoot();
        // Pause stops time and Resume restores it; Retry reloads the level with 0 / 3 arrows and
        // the target page; Menu returns to the main menu.
        Play("tap Pause");
        Assert.Equal(0, Time.timeScale);
        Play("tap Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePage"));

        Play("tap Pause", "tap Retry", "wait 1");
        Assert.Equal("0 / 3", TextOf("Arrows"));
        Assert.True(Shown("TargetPage"));

        Play("tap Pause", "tap Menu", "wait 1");
        Assert.Equal("Main Menu", TextOf("Title"));
    }

    [Theory]
    [InlineData(3)]
    [InlineData(6)]
    public void MovingBoardsPauseDuringAShotAndResumeAfterIt(int level)
    {
        // Board1 moves within 0.5 s, holds still from release through the next 0.5 s, and moves
        // again once the shot is over.
        StartLevel(level);
        Transform board = GameObject.Find("Board1").transform;
        Vector3 start = board.position;
        Play("wait 0.5");
        Assert.NotEqual(start, board.position);

        Play("press", "release");
        Vector3 paused = board.position;
        Play("wait 0.5");
        Assert.Equal(paused, board.position);
        Play("wait 3");
        Assert.NotEqual(paused, board.position);
    }

    [Fact]
    public void TheSwingTurnsWhenPlayStarts()
    {
        StartLevel(11);
        Play("wait 1.2");
        // The stub's eulerAngles gives 0..360, so a turn of -60 degrees reads 300.
        Assert.Equal(300, GameObject.Find("Gate").transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void MenuPropsPulseAndScrollTheNamedTexture()
    {
        // The menu exists from start-up, so no tap is needed; the offset is expected to be 0.02
        // times Time.time and the Play button's scale to stay within 0.9..1.
        var scroll = GameObject.Find("Background").GetComponent<ScrollBehaviour>();
        scroll.textureName = "_DetailTex";
        Transform play = GameObject.Find("Play").transform;
        float pulse = play.localScale.x;
        Play("wait 0.5");
        Assert.Equal(Time.time * 0.02f, scroll.MyMat.material.GetTextureOffset("_DetailTex").x, 4);
        Assert.NotEqual(pulse, play.localScale.x);
        Assert.InRange(play.localScale.x, 0.9f, 1f);
    }
}
