using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level's button under LevelSelectionHandler.ScrollObject: locked above the unlocked levels,
/// showing the level's saved stars, and opening the level.
/// </summary>
public class LevelButtonHandler : MonoBehaviour {

    public int Level;
    public GameObject LockObj;
    public Text StarsTxt;

    // Runs again when LevelSelectionHandler.reopenPage toggles the scroll content.
    void OnEnable () {
        bool locked = Level > valObj.Levels_pref;
        LockObj.SetActive(locked);
        GetComponent<Button>().interactable = !locked;
        int stars = valObj.StarData_pref[Level - 1] - '0';
        StarsTxt.text = new string('*', stars) + new string('-', 3 - stars);
    }

    public void PlayLevel () {
        valObj.CurrentLevel = Level;
        MenuManger.mee.PlayBtn();
    }
}
