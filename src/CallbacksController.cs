/*
 * Routes ad and in-app purchase results into game state. The component publishes itself as a
 * static instance in Awake, and the ad and store code then calls VideoRewardCallback or
 * InAppCallBacks on it. Ad rewards follow AdManager's current VideoRewardType, and coin rewards go
 * through AddCoins. Purchases are matched against InAppController's product list and written to
 * PlayerPrefs, and any open UI handlers are then refreshed.
 */
using UnityEngine;

public class CallbacksController : MonoBehaviour
{
	//  Singleton instance of CallbacksController
	public static CallbacksController instance;


	//   Awake function for Singleton..
	void Awake()
	{
		// Set in Awake so it is ready before any Start runs; if two copies exist, the one whose
		// Awake runs last is kept.
		instance = this;
	}

	/// <summary>
	/// Callbacks whether the ads is successfully watch or not..
	/// </summary>
	/// <param name="isRewarded">If set to <c>true</c> is rewarded: Ads successfully watched by user else false</param>
	public void VideoRewardCallback(bool isRewarded)
	{
		Debug.Log("+++ "+isRewarded);
		if(isRewarded)
		{
			// The reward kind is read from AdManager when the callback runs, so it must be set
			// before the video is shown; kinds with no case here grant nothing.
			switch (AdManager.instance.VideoRewardType) {
			case AdManager.RewardType.Coins:
				Debug.Log("------ Give coins as reward");
				AddCoins(AdManager.instance.VideoRewardCoins, AdManager.RewardDescType.WatchVideo, AdManager.RewardType.Coins);
				break;
			case AdManager.RewardType.DoubleCoins:
				Debug.Log("----- Give Double coins as reward");
				break;
			case AdManager.RewardType.Resume:
				Debug.Log("----- Resume Game play");
				GameManager.mee.OnSuccesWatchPrefail ();
				break;
			}

		}
		else
		{
			
			// On failure only a Resume reward reacts: the player sees a toast and the run ends
			// through FailFun, while other kinds are ignored.
			switch (AdManager.instance.VideoRewardType)
			{
			case AdManager.RewardType.Resume:
				Debug.Log("----- Resume Game play");
				AdManager.instance.ShowToast("Network error..!");
				GameManager.mee.FailFun ();
			break;

			}
		}
	}

	/// <summary>
	/// callbacks of Inapp purchses for restore or purchase product
	/// </summary>
	/// <param name="productID">Product I.</param>
	public void InAppCallBacks(string productID)
	{

		// This is written before any product check, so every call sets the flag, even one with an
		// unmatched ID.
		PlayerPrefs.SetString ("NoAds","true");

		// Comparisons run in order and stop at the first match, so the list needs at least as many
		// entries as the branches reached; the ordinal compare means case must match exactly.
		if(string.Equals(productID, InAppController.instance.NonConsumableProducts[0], System.StringComparison.Ordinal))
		{
			Debug.Log("Purchase Success product ID="+productID);

		}else if(string.Equals(productID, InAppController.instance.NonConsumableProducts[1], System.StringComparison.Ordinal))
		{
			Debug.Log("Purchase Success product ID="+productID);

			// Stores 21 '1' characters; the handler is refreshed only when one exists in the
			// scene.
			PlayerPrefs.SetString ("weaponUnlocked_pref", "111111111111111111111");
			if (UpgradeHandler.mee) {
				UpgradeHandler.mee.CheckBuyFun ();
			}
		}else if(string.Equals(productID, InAppController.instance.NonConsumableProducts[2], System.StringComparison.Ordinal))
		{
			Debug.Log("Purchase Success product ID="+productID);

			PlayerPrefs.SetInt("unlockedLevels", 15);
			if (LevelSelectionHandler.mee) {
				LevelSelectionHandler.mee.reopenPage ();
			}
		}
		else if(string.Equals(productID, InAppController.instance.NonConsumableProducts[3], System.StringComparison.Ordinal))
		{
			Debug.Log("Purchase Success product ID="+productID);

			 PlayerPrefs.SetString ("weaponUnlocked_pref", "111111111111111111111");
			PlayerPrefs.SetInt("unlockedLevels", 15);
			if (UpgradeHandler.mee) {
				UpgradeHandler.mee.CheckBuyFun ();
			}
		}
		else if(string.Equals(productID, InAppController.instance.NonConsumableProducts[4], System.StringComparison.Ordinal))
		{
			Debug.Log("Purchase Success product ID="+productID);

			 PlayerPrefs.SetString ("weaponUnlocked_pref", "111111111111111111111");
			if (UpgradeHandler.mee) {
				UpgradeHandler.mee.CheckBuyFun ();
			}
			if (LevelSelectionHandler.mee) {
				LevelSelectionHandler.mee.reopenPage ();
			}

		}
		else if(string.Equals(productID, InAppController.instance.NonConsumableProducts[5], System.StringComparison.Ordinal))
		{
			Debug.Log("Purchase Success product ID="+productID);

			 PlayerPrefs.SetInt("unlockedLevels", 15);
			if (LevelSelectionHandler.mee) {
				LevelSelectionHandler.mee.reopenPage ();
			}
		}
	}


	/// <summary>
	/// Function that assumes the amount of coin rewarded
	/// </summary>
	public void AddCoins(int coins, AdManager.RewardDescType rewardDescType = AdManager.RewardDescType.WatchVideo, AdManager.RewardType rewardType = AdManager.RewardType.Coins)
	{

		// The popup is skipped for WatchVideoAgain and for the enum's zero value, but the coins
		// below are added in every case.
		if (rewardType != AdManager.RewardType.WatchVideoAgain  && rewardType  != default(AdManager.RewardType))
			
			CoinsAddedPopUp.instance.Open(coins, rewardDescType);

		valObj.Coins_pref += coins;

	}
	

}
