/*
 * Drives an upgrade screen where the player steps through bows, sees each one's price, strength
 * and range, and buys or selects it. Open springs the camera back to rest, slides three groups of
 * objects in with staggered delays, fills the texts, and accepts input only after enableClick runs
 * 1.2 seconds later. NextFun and PrevFun move weaponNum by one and slide the weapon row. Open,
 * NextFun, PrevFun and a purchase each refresh the screen through CheckBuyFun. Coins live in
 * valObj, and ownership is a string of '1' flags indexed by weaponNum.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UpgradeHandler : MonoBehaviour
{
	
	public MenuManger MM;
	public GameObject CamObject;
	public GameObject UpgardeWeapons;
	public GameObject UpgardeWeaponsChild;

	public Button Prevbtn;
	public Button NextBtn;
	public Button BuyBtn;
	public Text CoinsTxt;
	public Text PriceTxt;
	public Text strengthTxt;
	public Text rangeTxt;
	public GameObject[] objectsType1;
	public GameObject[] objectsType2;
	public GameObject[] objectsType3;
	public GameObject[] objectsType4;
	
	public int[] BowPrices;
	public int[] StrengthVal;
	public int[] Rangeval;
	private bool CanClick;
	private int weaponNum;
	private float moveValue=1000;
	private Vector3 camPos;
	/// <summary>
	/// Only the first Open sets this, so a later instance never replaces it.
	/// </summary>
	public static UpgradeHandler mee;
	void Awake()
	{
		// Where the camera rests; each spring below ends there.
		camPos = CamObject.transform.position;
	}
	void OnEnable()
	{

	}

	void OnDisable()
	{
		// Hides the weapon row whenever this screen goes inactive; Open shows it again.
		UpgardeWeapons.SetActive (false);
	}

	public void Open()
	{
		if(mee ==null)
		{
			mee = this;
		}
		CanClick = false;
		if (AdManager.instance)
		{
			AdManager.instance.RunActions(AdManager.PageType.Upgrade, 1, 0);
		}

		// MoveFrom starts the camera at z = -9 and springs back to its rest, even from a spring
		// still running.
		iTween.Stop(CamObject);
		CamObject.transform.position = camPos;
		iTween.MoveFrom (CamObject.gameObject, iTween.Hash ("z", -9, "time", 0.5, "easetype", iTween.EaseType.spring));
		PriceTxt.text = "" + BowPrices [weaponNum];
		UpgardeWeapons.SetActive(true);
		CoinsTxt.text = valObj.Coins_pref.ToString ();

		// Delays stagger by 0.2 s, so objectsType1 starts at 0, 0.2, 0.4 and so on, while the
		// other two groups start at 0.5. Each object starts 1000 units off its position.
		float count = 0;
		foreach (GameObject obj in objectsType1) {
			iTween.Stop(obj);
			iTween.MoveFrom (obj, iTween.Hash ("x", obj.transform.position.x-moveValue, "time", 0.2f, "delay", count));
			count+=0.2f;
		}
		count = 0.5f;
		foreach (GameObject obj in objectsType2) {
			iTween.Stop(obj);
			iTween.MoveFrom (obj, iTween.Hash ("y", obj.transform.position.y+moveValue, "time", 0.2f, "delay", count));
			count+=0.2f;
		}
		count = 0.5f;
		foreach (GameObject obj in objectsType3) {
			iTween.Stop(obj);
			iTween.MoveFrom (obj, iTween.Hash ("y", obj.transform.position.y-moveValue, "time", 0.2f, "delay", count));
			count+=0.2f;
		}

		CheckBuyFun ();
		// Until enableClick runs, every button handler returns without acting, so taps during the
		// slide-in are ignored.
		Invoke ("enableClick", 1.2f);
	}
	void enableClick()
	{
		CanClick = true;
	}
	public void BackUpgrade(GameObject Mobj)
	{
		if (!CanClick) {
			return;
		}

		Mobj.SetActive (true);
		// DontRequireReceiver lets the target screen lack an Open method without raising an error.
		Mobj.SendMessage ("Open", SendMessageOptions.DontRequireReceiver);
		this.gameObject.SetActive (false);
	}
	public void NextFun()
	{
		if (!CanClick) {
			return;
		}
		weaponNum++;

		iTween.Stop(CamObject);
		CamObject.transform.position = camPos;
		iTween.MoveFrom (CamObject.gameObject, iTween.Hash ("z", -9, "time", 0.5, "easetype", iTween.EaseType.spring));
		// Bows sit 3 units apart, so weaponNum 2 slides the row to x = -6 and centres the third
		// bow.
		iTween.MoveTo (UpgardeWeaponsChild.gameObject, iTween.Hash ("x", -(weaponNum*3), "time", 0.5, "easetype", iTween.EaseType.linear));
		
		PriceTxt.text = "" + BowPrices [weaponNum];
		CheckBuyFun ();
	}
	public void PrevFun()
	{
		if (!CanClick) {
			return;
		}
		weaponNum--;
	
		iTween.Stop(CamObject);
		CamObject.transform.position = camPos;
		iTween.MoveFrom (CamObject.gameObject, iTween.Hash ("z", -9, "time", 0.5, "easetype", iTween.EaseType.spring));
		iTween.MoveTo (UpgardeWeaponsChild.gameObject, iTween.Hash ("x", -(weaponNum*3), "time", 0.5, "easetype", iTween.EaseType.linear));
		
		PriceTxt.text = "" + BowPrices [weaponNum];
		
		CheckBuyFun ();
	}
	public void CheckBuyFun()
	{
		strengthTxt.text = "Strength "+StrengthVal[weaponNum];
		rangeTxt.text = "Range "+Rangeval[weaponNum];
		Debug.Log (weaponNum+" check buy "+valObj.weaponUnlocked_pref[weaponNum]);
		// The flag is the character at weaponNum; anything other than '1' counts as not owned.
		if (valObj.weaponUnlocked_pref [weaponNum] == '1') {
			BuyBtn.gameObject.SetActive(false);
		} else {
			BuyBtn.gameObject.SetActive(true);
		}

		Prevbtn.interactable = true;
		NextBtn.interactable = true;
		// Index 0 and index 18 are the limits, so each stats and price array needs at least 19
		// entries. Disabling the arrows keeps weaponNum inside that range.
		if (weaponNum <= 0) {
			Prevbtn.interactable = false;
		}
		if (weaponNum >= 18) {
			NextBtn.interactable = false;
		}
	}
	public void Continue()
	{
		if (!CanClick) {
			return;
		}
		
		Debug.Log ("weapondata "+valObj.weaponUnlocked_pref);
		if (valObj.weaponUnlocked_pref [weaponNum] == '1') {
			// CurrentWeapon is one-based, so bow index 0 is stored as weapon 1. Only an owned bow
			// is stored.
			valObj.CurrentWeapon = weaponNum+1;
			MM.OpenLevelselection(this.gameObject);
		} else {
			BuyWeapon();
		}
		Debug.Log ("weapondata "+valObj.weaponUnlocked_pref);
	}
	public void BuyWeapon()
	{
		if (!CanClick) {
			return;
		}
	
		// A price equal to the coin balance is enough to buy. A shortfall instead opens the
		// purchase of a coin pack.
		if (BowPrices[weaponNum] <= valObj.Coins_pref) {
			valObj.Coins_pref -= BowPrices[weaponNum];
			CoinsTxt.text = valObj.Coins_pref.ToString ();
			
			// Strings are immutable, so the one flag is changed in a char array and the string is
			// rebuilt and saved whole; the pref's setter would replace only one character.
			char[] unlocked = valObj.weaponUnlocked_pref.ToCharArray();
			unlocked[weaponNum] = '1';
			PlayerPrefs.SetString("weaponUnlocked_pref", new string(unlocked));
			CheckBuyFun();
		} else {
			AdManager.instance.BuyItem(IAPProduct.itemId.PACK_4, true);
		}
	}
	void Update ()
	{
	
	}
}
