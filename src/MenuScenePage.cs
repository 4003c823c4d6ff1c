/*
 * Chooses the first page of the menu scene: the upgrade page when the static flag was set before
 * loading, otherwise the main menu. While enabled, it also bobs the weapon model up and down.
 */
using UnityEngine;

public class MenuScenePage : MonoBehaviour {

    public GameObject MenuPage;
    public GameObject UpgradePage;
    public GameObject WeaponObj;
    public static bool OpenUpgradeForcily=false;

    void OnEnable()
    {
        // The weapon moves 0.08 units up and back, taking 2 seconds in each direction, and repeats
        // indefinitely.
        iTween.MoveTo(WeaponObj.gameObject, iTween.Hash("y", WeaponObj.transform.position.y + 0.08, "looptype", iTween.LoopType.pingPong, "time", 2, "easetype", iTween.EaseType.linear));

    }
	// Use this for initialization
	void Start () {
        if (OpenUpgradeForcily)
        {
            UpgradePage.SetActive(true);
            UpgradePage.SendMessage("Open", SendMessageOptions.RequireReceiver);

        }
        else { 
            MenuPage.SetActive(true);
        MenuPage.SendMessage("Open",SendMessageOptions.RequireReceiver);
        }
        // Clearing the flag makes later menu loads open the main menu again.
        OpenUpgradeForcily = false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
