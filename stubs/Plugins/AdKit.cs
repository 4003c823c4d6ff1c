// Stand-in for the ad and in-app purchase kit: AdManager, InAppController, IAPProduct and
// CoinsAddedPopUp. No ad network and no billing here: rewarded videos play no ad and report
// watched; purchases stay unpaid, with a toast and no callback.
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    // None comes first, so that default(RewardType) is none of the rewards.
    public enum RewardType { None, Coins, DoubleCoins, Resume, WatchVideoAgain }
    public enum RewardDescType { WatchVideo }
    public enum PageType { Menu, Upgrade, LvlSelection, InGame, LC }

    public static AdManager instance;
    public RewardType VideoRewardType;
    public int VideoRewardCoins = 500;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void RunActions(PageType page, int level, int score = 0) => Debug.Log("ads: " + page + " page, level " + level);

    public void ShowToast(string message) => Debug.Log("toast: " + message);

    public void ShowRewardVideoWithCallback(Action<bool> callback) => callback(true);

    /// <summary>The pre-fail page's watch button (Resume) and the store's free coins button (Coins).</summary>
    public void ShowRewardedVideo(RewardType type)
    {
        VideoRewardType = type;
        CallbacksController.instance.VideoRewardCallback(true);
    }

    public void BuyItem(IAPProduct.itemId item, bool consumable) => ShowToast("no billing here: " + item + " is not bought");

    public void ShowMoreGames() => Debug.Log("more games: not available here");

    public void ShowLeaderBoards() => Debug.Log("leaderboards: not available here");

    public void ShowAchievements() => Debug.Log("achievements: not available here");
}

public class InAppController : MonoBehaviour
{
    public static InAppController instance;
    public string[] NonConsumableProducts = { "no_ads", "unlock_bows", "unlock_levels", "unlock_all", "bows_pack", "levels_pack" };

    void Awake() { instance = this; }
}

public class IAPProduct
{
    public enum itemId { PACK_4 }
}

public class CoinsAddedPopUp : MonoBehaviour
{
    public static CoinsAddedPopUp instance;
    public GameObject Page;
    public Text CoinsTxt;

    void Awake() { instance = this; }

    public void Open(int coins, AdManager.RewardDescType descType)
    {
        Page.SetActive(true);
        CoinsTxt.text = "+" + coins;
    }
}
