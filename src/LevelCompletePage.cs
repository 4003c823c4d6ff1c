/*
 * Shows the level-complete screen: Open animates three UI groups in with staggered iTween moves
 * and scales, credits the level reward to the saved coins and fills the labels, then the earned
 * stars pop in 1.5 seconds later. Both buttons load the Menu scene; NextPage also sets the static
 * flag that makes the menu open its upgrade page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelCompletePage : MonoBehaviour {

	public Text Cointxt;
	public Text Rewardtxt;
	public Text Scoretxt;
	public GameObject[] StarObject;
    public GameObject[] objectsType1;
    public GameObject[] objectsType2;
    public GameObject[] objectsType3;

    private float mdelay;
    private const float moveValue = 1000f;
    void Start () {
        Open();
	
	}
	/// <summary>
	/// The delay argument only offsets the first group, because the later groups restart at a fixed
	/// 0.5 s and 1 s. With delay 0 and three objects in objectsType2, those three start at 0, 0.2
	/// and 0.4 s.
	/// </summary>
	public void Open(float delay = 0f)
    {
        Debug.Log("delay " + delay);
        foreach (GameObject t in objectsType2)
        {
            iTween.Stop(t);
            iTween.MoveFrom(t, iTween.Hash("y",t.transform.position.y + moveValue, "time", 0.2f, "delay", delay));
            delay += 0.2f;
        }
        delay = 0.5f;
        foreach (GameObject t in objectsType3)
        {
            iTween.Stop(t);
            iTween.ScaleFrom(t,iTween.Hash("Scale", Vector3.one * 0.01f, "time", 0.5f, "delay", delay, "easeType", iTween.EaseType.easeOutBack));
            delay += 0.1f;
        }


        delay = 1f;
        foreach (GameObject t in objectsType1)
        {
            iTween.Stop(t);
            iTween.MoveFrom(t, iTween.Hash("y", t.transform.position.y - moveValue, "time", 0.4f, "delay", delay, "easeType", iTween.EaseType.easeOutBack));
            delay += 0.15f;
        }



        // The reward is added to the stored coins before the label reads them, so the label shows
        // the new total.
        valObj.Coins_pref += GameManager.mee.LevelReward;
        Cointxt.text = string.Empty + valObj.Coins_pref;
        Rewardtxt.text = string.Empty + GameManager.mee.LevelReward;
        Scoretxt.text = string.Empty + valObj.ScoreAchieved;
        Invoke("DisplayStars", 1.5f);
        if (AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.LC, valObj.CurrentLevel, valObj.ScoreAchieved);
        
        
    }

    void DisplayStars()
    {
        // levelStar must not exceed the length of StarObject; mdelay staggers the stars, for
        // example 0, 0.1 and 0.2 s for three stars on the first call.
        for (int i = 0; i < LevelManager.mee.levelStar; i++)
        {
            StarObject[i].SetActive(true);
            iTween.ScaleFrom(StarObject[i], iTween.Hash("Scale", Vector3.one * 4f,"time",0.5f,"delay",mdelay,"easeType", iTween.EaseType.easeOutBack));
            iTween.RotateBy(StarObject[i].gameObject, iTween.Hash("z", 1f, "delay", mdelay, "time", 0.5f, "easeType", "linear"));
            mdelay += 0.1f;
        }
    }

    public void NextPage()
    {
        MenuScenePage.OpenUpgradeForcily =true;
        LoadingScreen.Instance .Show( SceneManager.LoadSceneAsync("Menu"));
    }
    public void Home()
    {
        LoadingScreen.Instance.Show(SceneManager.LoadSceneAsync("Menu"));
    }
    void Update () {
	
	}
}
