/*
 * Runs the main menu: Open animates three UI groups in, and PlayBtn maps the current level to one
 * of five environment scenes and loads it. The other handlers switch pages by activating one
 * GameObject, hiding another and sending the shown one an Open message so it replays its entry
 * animation. The store remembers the page that opened it so closing returns there, and it restores
 * the weapon upgrade view while the upgrade page is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MenuManger : MonoBehaviour {

  public static MenuManger mee=null;
    public GameObject[] objectsType1;
    public GameObject[] objectsType2;
    public GameObject[] objectsType3;
    
	public GameObject SettingPage;
	public GameObject Upgradepage;
    public GameObject UpgradeWeapons;
    public GameObject LevelSelectionpage, Storepage;
	public static int Counter=0;
	public Image _SoundBtn;
	public Sprite[] _SoundSpr;
    GameObject prevPage;

    private const float moveValue = 1000;
    /// <summary>
    /// Each environment lists three level numbers; together the five arrays cover levels 1 to 15
    /// exactly once each.
    /// </summary>
    int[] GreenLevels_ary = new int[3] { 1, 2, 11 };
    int[] SnowLevels_ary = new int[3] { 3, 4, 13 };
    int[] SkyLevels_ary = new int[3] { 5, 6, 14 };
    int[] IndoorLevels_ary = new int[3] { 7, 8, 15 };
    int[] DessertLevels_ary = new int[3] { 9, 10, 12 };
    void Awake()
    {
        mee = this;
    }
    void OnEnable () {

	}
  
	void Start () {
   
	}

	void Update () {

	}
	
    public void Open()
    {
       
        Time.timeScale = 1;
        float delay = 0;

        foreach (GameObject t in objectsType3)
        {
            iTween.ScaleFrom(t, iTween.Hash("Scale", Vector3.one * 0.1f, "time", 0.5f, "delay", delay, "easeType", iTween.EaseType.easeOutElastic));
            // Objects in this group start 1.8 s apart, far wider than the 0.2 s steps used by the
            // other groups.
            delay += 1.8f;
        }
        delay = 1f;
        foreach (GameObject t in objectsType1)
        {
            
         
            // Absolute x of -moveValue, unlike the relative offsets used for the other groups.
            iTween.MoveFrom(t, iTween.Hash("x", -moveValue, "time", 0.2f, "delay", delay));
            delay += 0.2f;
        }
        delay = 0.5f;
        foreach (GameObject t in objectsType2)
        {
      
            iTween.MoveFrom(t, iTween.Hash("y", t.transform.position.y + moveValue, "time", 0.2f, "delay", delay));
            delay += 0.2f;
        }
        if (AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.Menu, 1);
    }
    public void PlayBtn()
    {
        string sceenName=string.Empty;
        // Walks the five arrays index by index and stops at the first match; level 13, for
        // example, matches SnowLevels_ary at index 2 and picks AC2_Snow. A level found in no array
        // leaves the scene name empty.
        for (int i = 0; i < GreenLevels_ary.Length; i++)
        {

            if (GreenLevels_ary[i] == valObj.CurrentLevel)
            {
                sceenName = "AC1_Green";
                break;
            }

            else if (SnowLevels_ary[i] == valObj.CurrentLevel)
            {
                sceenName = "AC2_Snow";
                break;
            }

            else if (SkyLevels_ary[i] == valObj.CurrentLevel)
            {
                sceenName = "AC3_Sky";
                break;
            }
            else if (IndoorLevels_ary[i] == valObj.CurrentLevel)
            {
                sceenName = "AC4_indoor";
                break;
            }
            else if (DessertLevels_ary[i] == valObj.CurrentLevel)
            {
                sceenName = "AC5_dessert";
                break;
            }
        }
        Debug.Log(sceenName + " check " + LoadingScreen.Instance);
        if (LoadingScreen.Instance!=null)
        { 
            LoadingScreen.Instance.Show(SceneManager.LoadSceneAsync( sceenName));
        }
        else
        {
            // Without a loading screen instance, the target scene name is kept in a static field
            // and the Loading scene is loaded instead.
            LoadingScreen.nextSceen = sceenName;
            SceneManager.LoadSceneAsync("Loading");


        }
       
    }
    public void onSoundButtonCheck()
	{
		// GetInt returns 0 for a missing key, so only a stored 1 selects the second sprite.
		if (PlayerPrefs.GetInt ("soundpref") == 1) {
			_SoundBtn.sprite = _SoundSpr [1];
		} else {
			_SoundBtn.sprite = _SoundSpr [0];
		}

	}
    public void moregamesfun()
    {
        AdManager.instance.ShowMoreGames();
    }
    public void ShowLeaderfun()
    {
        AdManager.instance.ShowLeaderBoards();
    }
    public void ShowAchivmentfun()
    {
        AdManager.instance.ShowAchievements();
    }

    public void Sett_btn(){
		SettingPage.SetActive (true);
		onSoundButtonCheck ();
	}
	public void Close_Sett_btn(){
		SettingPage.SetActive (false);
	}
	public void OpenUpgrade(GameObject Mobj){
		
		Upgradepage.SetActive (true);
		// RequireReceiver makes Unity log an error if no component on the page has an Open method.
		Upgradepage.SendMessage ("Open",SendMessageOptions.RequireReceiver);
		Mobj.SetActive(false);
		
	}
	public void BackUpgrade(GameObject Mobj){
		
		Mobj.SetActive (true);
        Mobj.SendMessage ("Open",SendMessageOptions.RequireReceiver);
		Upgradepage.SetActive(false);	
		
	}
	public void OpenLevelselection(GameObject Mobj){
        Mobj.SetActive(false);
        LevelSelectionpage.SetActive(true);
        LevelSelectionpage .SendMessage ("Open",SendMessageOptions.RequireReceiver);
	}
    public void CloseLevelselection(GameObject Mobj)
    {
        Mobj.SetActive(true);
        Mobj.SendMessage("Open", SendMessageOptions.RequireReceiver);
        LevelSelectionpage.SetActive(false);
    }
    public void OpenStore(GameObject Mobj)
    {
        if (Upgradepage.active) UpgradeWeapons.SetActive(false);
        // prevPage is what CloseStore reactivates, so OpenStore must run before CloseStore.
        prevPage = Mobj;
        Mobj.SetActive(false);
        Storepage.SetActive(true);

    }
    public void CloseStore(GameObject Mobj)
    {
        prevPage.SetActive(true);
        prevPage.SendMessage("Open", SendMessageOptions.RequireReceiver);
        // The weapon view hidden in OpenStore is shown and reopened again only while the upgrade
        // page is active.
        if (Upgradepage.active)
        {
            UpgradeWeapons.SetActive(true);
            UpgradeWeapons.SendMessage("Open", SendMessageOptions.RequireReceiver);
        }
        Storepage.SetActive(false);
    }
}
