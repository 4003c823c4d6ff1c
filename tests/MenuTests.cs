/*
 * Drives the menu through scripted input with Play and checks the results in on-screen text,
 * object visibility, PlayerPrefs, the valObj fields and the Log output. Each test sets any coins,
 * unlock or star preferences before its first Play call, so the menu reads them as it opens. The
 * store and platform features have no real backend here and only write messages to Log, which the
 * tests search. Some tests call CallbacksController.instance.InAppCallBacks directly to act as a
 * finished purchase.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Looks the object up by name and reads its Button's interactable flag, so a missing object or
    /// a missing Button fails the test with an exception instead of returning false.
    /// </summary>
    static bool Tappable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

    [Fact]
    public void TheMainMenuOpensAtStart()
    {
        // A short wait lets the menu finish opening before its title is read.
        Play("wait 0.1");
        Assert.Equal("Main Menu", TextOf("Title"));
        Assert.False(Shown("UpgradePage"));
    }

    [Fact]
    public void SoundTurnsOffAndOnAndButtonsPlayTheirSound()
    {
        Play("tap Settings");
        Assert.Equal("sound_on", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        // Opening Settings already plays the click, so the log holds one before the sound button
        // is ever tapped.
        Assert.Contains("(sound: click)", Log.ToString());

        Play("tap SoundButton");
        // The stored value 1 means sound is off, which matches the listener volume dropping to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("soundpref"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("sound_off", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        // The log is cleared so that the next click check can only pass if the second tap played
        // its own sound.
        Log.GetStringBuilder().Clear();
        Play("tap SoundButton");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("sound_on", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        Assert.Contains("(sound: click)", Log.ToString());
    }

    [Fact]
    public void MoreGamesLeaderboardsAndAchievementsReachTheAdKit()
    {
        // One Play call can run several commands in order, so all three messages are in the log
        // together.
        Play("tap MoreGames", "tap Leaderboards", "tap Achievements");
        Assert.Contains("more games: not available here", Log.ToString());
        Assert.Contains("leaderboards: not available here", Log.ToString());
        Assert.Contains("achievements: not available here", Log.ToString());
    }

    [Fact]
    public void TheBowShopShowsEachBowAndStopsAtBothEnds()
    {
        valObj.Coins_pref = 700;
        Play("tap Play", "wait 1.5");
        Assert.Equal("700", TextOf("Coins"));
        Assert.Equal("0", TextOf("Price"));
        Assert.Equal("Strength 20", TextOf("Strength"));
        Assert.False(Tappable("Prev"));
        Assert.False(Shown("Buy"));

        // Eighteen taps from the first bow reach the last one, whose price is 18000. The Next
        // button locks there, and Buy shows because that bow is not owned.
        for (int i = 0; i < 18; i++) Play("tap Next");
        Assert.Equal("18000", TextOf("Price"));
        // The wait lets the menu camera finish moving back to z 0.
        Play("wait 1");
        Assert.Equal(0, GameObject.Find("MenuCamera").transform.position.z);
        Assert.Equal("Range 84", TextOf("Range"));
        Assert.False(Tappable("Next"));
        Assert.True(Shown("Buy"));
        Play("tap Prev");
        Assert.Equal("17000", TextOf("Price"));
        Assert.True(Tappable("Next"));

        Play("tap Back");
        Assert.Equal("Main Menu", TextOf("Title"));
    }

    [Fact]
    public void BuyingBow2WithExactlyItsPriceUnlocksItAloneAndContinueOpensLevelSelection()
    {
        // 1000 coins is exactly the second bow's price, so buying it leaves 0 coins and turns on
        // only the second flag in the unlock string.
        valObj.Coins_pref = 1000;
        Play("tap Play", "wait 1.5", "tap Next", "tap Continue");
        Assert.Equal(0, valObj.Coins_pref);
        Assert.Equal("110000000000000000000", valObj.weaponUnlocked_pref);
        Assert.False(Shown("Buy"));

        Play("tap Continue");
        Assert.Equal(2, valObj.CurrentWeapon);
        Assert.Equal("Select Level", TextOf("Title"));
    }

    [Fact]
    public void TooFewCoinsAsksTheStoreAndTheUnpaidPurchaseUnlocksNothing()
    {
        valObj.Coins_pref = 999;
        // 999 coins is one short, so Buy goes to the store, which logs that PACK_4 is not bought.
        // Coins, the unlock string and the current weapon stay as they were.
        Play("tap Play", "wait 1.5", "tap Next", "tap Buy", "tap Continue");
        Assert.Contains("PACK_4 is not bought", Log.ToString());
        Assert.Equal(1, valObj.CurrentWeapon);
        Assert.Equal(999, valObj.Coins_pref);
        Assert.Equal("100000000000000000000", valObj.weaponUnlocked_pref);
    }

    [Fact]
    public void LevelSelectionScrollsToTheHighestUnlockedLevelAndKeepsLockedLevelsShut()
    {
        valObj.Coins_pref = 300;
        PlayerPrefs.SetInt("unlockedLevels", 5);
        // Each digit holds one level's stars, so the digits 3, 2, 1 and 2 add up to the 8 shown.
        // Level 2's two stars appear as "**-".
        PlayerPrefs.SetString("StarData_pref", "321200000000000000000000000000");
        Play("tap Play", "wait 1.5", "tap Continue", "wait 1");
        Assert.Equal("300", TextOf("Coins"));
        Assert.Equal("8", TextOf("Stars"));
        Assert.Equal("**-", TextOf("Level2Stars"));
        // The list is scrolled so that unlocked level 5 is in view. The check is made to three
        // decimal places.
        Assert.Equal(-1600, GameObject.Find("LevelList").transform.position.x, 3);
        Assert.True(Tappable("Level5"));
        Assert.False(Tappable("Level6"));
        Assert.True(Shown("Locked6"));

        // A locked level refuses the tap, so CurrentLevel keeps its starting value of 1.
        Play("tap Level6");
        Assert.Equal(1, valObj.CurrentLevel);
        Assert.Contains("can't tap Level6", Log.ToString());
        Play("tap Back");
        Assert.Equal("Bow Shop", TextOf("Title"));
    }

    [Theory]
    [InlineData(11, "AC1_Green")]
    [InlineData(3, "AC2_Snow")]
    [InlineData(14, "AC3_Sky")]
    [InlineData(8, "AC4_indoor")]
    [InlineData(12, "AC5_dessert")]
    public void ALevelOpensItsThemeSceneThroughTheLoadingScreen(int level, string scene)
    {
        PlayerPrefs.SetInt("unlockedLevels", 15);
        // The level goes first to the Loading scene, and only after a further half second to its
        // theme scene.
        Play("tap Play", "wait 1.5", "tap Continue", "wait 1", "tap Level" + level, "wait 0.1");
        Assert.Equal(level, valObj.CurrentLevel);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.True(Shown("LoadingPage"));

        Play("wait 0.5");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.False(Shown("LoadingPage"));
        Assert.Equal("Level" + level, LevelManager.mee.name);
    }

    [Fact]
    public void TheStoreOpensOverAPageAndReturnsToIt()
    {
        Play("tap Play", "wait 1.5", "tap Store");
        Assert.Equal("Store", TextOf("Title"));
        Assert.False(Shown("ShopBows"));

        Play("tap Back", "wait 1");
        Assert.Equal("Bow Shop", TextOf("Title"));
        Assert.True(Shown("ShopBows"));
        Assert.Equal(0, GameObject.Find("MenuCamera").transform.position.z);
    }

    [Fact]
    public void TheFreeCoinsVideoAddsCoinsWithTheirPopup()
    {
        Play("tap Store", "tap FreeCoins");
        Assert.Equal(500, valObj.Coins_pref);
        Assert.Equal("+500", TextOf("AddedCoins"));
        Play("tap Ok");
        Assert.False(Shown("CoinsPopup"));
    }

    [Fact]
    public void TheLevelsProductUnlocksTheLevelsOnTheOpenPage()
    {
        Play("tap Play", "wait 1.5", "tap Continue", "wait 1");
        // The callback runs while the level page is open, and the page updates at once, so Level15
        // becomes tappable.
        CallbacksController.instance.InAppCallBacks("unlock_levels");
        Assert.True(Tappable("Level15"));
    }

    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    [InlineData(3, true, true)]
    [InlineData(4, true, false)]
    [InlineData(5, false, true)]
    public void EachProductTurnsAdsOffAndUnlocksWhatItSells(int product, bool bows, bool levels)
    {
        // Every product in the list turns ads off. Depending on the product, it also unlocks every
        // bow, all 15 levels, or both.
        CallbacksController.instance.InAppCallBacks(InAppController.instance.NonConsumableProducts[product]);
        Assert.Equal("true", PlayerPrefs.GetString("NoAds"));
        Assert.Equal(bows, valObj.weaponUnlocked_pref.All(c => c == '1'));
        Assert.Equal(levels ? 15 : 1, valObj.Levels_pref);
    }
}
