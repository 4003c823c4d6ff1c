/*
 * Drives the level-selection screen: Open registers the static instance, shows coins and stars
 * from saved values, slides four UI groups in with staggered iTween tweens and then scrolls the
 * level strip according to Levels_pref. reopenPage rebuilds the strip by switching it off and on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelSelectionHandler : MonoBehaviour {

	public Text CoinsTxt, StarTxt;
	public static LevelSelectionHandler mee;
    public GameObject ScrollObject;

    public GameObject[] objectsType1;
    public GameObject[] objectsType2;
    public GameObject[] objectsType3;
    public GameObject[] objectsType4;


    private const float moveValue = 1000;

	void OnEnable(){
	}
  public  void reopenPage()
    {
        // Deactivating and then reactivating makes the strip and its children receive OnDisable
        // and OnEnable again.
        ScrollObject.SetActive(false);
        ScrollObject.SetActive(true);


    }
    public void Open()
    {
        mee = this;
        if (AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.LvlSelection, 1);
        float delay = 0;
        CoinsTxt.text = valObj.Coins_pref.ToString();
        StarTxt.text = valObj.StarCount.ToString();
        foreach (GameObject t in objectsType2)
        {
            iTween.Stop(t);
            iTween.MoveFrom(t, iTween.Hash("y", t.transform.position.y + moveValue, "time", 0.2f, "delay", delay));
            delay += 0.2f;
        }
        delay = 0.5f;
        foreach (GameObject t in objectsType1)
        {
            iTween.Stop(t);
            iTween.MoveFrom(t, iTween.Hash("x", t.transform.position.x + moveValue, "time", 0.2f, "delay", delay));
            delay += 0.2f;
        }
        delay = 0.5f;
        foreach (GameObject t in objectsType3)
        {
            iTween.Stop(t);
            iTween.MoveFrom(t, iTween.Hash("x", t.transform.position.x + moveValue, "time", 0.2f, "delay", delay));
            delay += 0.2f;
        }




        // This group keeps counting from where objectsType3 ended, so with two objects there it
        // starts at 0.9 s, after the two side groups that both began at 0.5 s.
        foreach (GameObject t in objectsType4)
        {
            iTween.Stop(t);
            iTween.ScaleFrom(t, iTween.Hash("Scale", Vector3.one * 0.1f, "time",0.5f , "delay",delay, "easeType", iTween.EaseType.easeOutBack));
            delay += 0.2f;
        }
        ScrollLevels();
	}
    void ScrollLevels()
    {
        int level = valObj.Levels_pref;
        // Each level shifts the strip 400 units left, so level 5 gives x = -1600; levels 1 and 2
        // leave the strip where it is.
        int i = -400 * (level - 1);
        Debug.Log(i + " checkAA " + valObj.Levels_pref);
        if (level > 2)
        {
            iTween.MoveTo(ScrollObject.gameObject, iTween.Hash("x", i, "time", 0.5, "easetype", iTween.EaseType.linear));
           
        }
    }
    void Update () {

	
	}
}
