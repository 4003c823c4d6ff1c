/*
 * Holds one level's setup and its moving objects. Start derives three score thresholds from
 * TargetScore, stores them in ScoreSplit and only then calls GameManager.SetStartData, which reads
 * them. CheckStarCounter turns the final score into 0 to 3 stars and saves a better result.
 * DisableHomoves and EnableHomoves pause and resume each listed hoMove and ObjectMover.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public static LevelManager mee;
    public Transform PlayerPos;
    public int TotalArrows;
    public int TargetScore;
    public bool NeedWindZone;
    public Vector2 windSpeedRange;
    [Tooltip("Range is from 0,6 dont keep more than 6")]
    public Vector2 windDirectionRange;
    public hoMove[] level_hoObjects;
    public ObjectMover[] level_MoverObjects;
    public Vector3 ScoreSplit;

    public int MinimumTargetScore;

    public bool Ishard;

    [HideInInspector]
    public int CurrentScore;
    [HideInInspector]
    public int levelStar;

    public GameObject AnimateTempObject;

    private void Awake()
    {
        mee = this;
    }

    void Start () {
        // Each threshold divides TargetScore, so 100 gives 80 and 67, or 95 and 87 with Ishard,
        // which is closer to the target; the lowest one is also the minimum score needed to pass.
        int tempScoreFirst = TargetScore;
        int tempScoreSec = Mathf.RoundToInt(TargetScore*1f/1.25f);
        int tempScoreThird = Mathf.RoundToInt(TargetScore * 1f / 1.5f);

        if (Ishard)
        {
            tempScoreSec = Mathf.RoundToInt(TargetScore * 1f / 1.05f);
            tempScoreThird = Mathf.RoundToInt(TargetScore * 1f / 1.15f);
        }
        MinimumTargetScore = tempScoreThird;
        ScoreSplit = new Vector3(tempScoreThird, tempScoreSec, tempScoreFirst);



        GameManager.mee.SetStartData();

    }

    /// <summary>
    /// Compares the score with the thresholds from the top down, and saves levelStar only if it is
    /// higher than the digit already stored for the current level.
    /// </summary>
    public void CheckStarCounter()
    {
        //check max star bcs his score can be less but stars achieved more
        if (valObj.ScoreAchieved >= ScoreSplit.z)
        { levelStar = 3; }else if (valObj.ScoreAchieved >= ScoreSplit.y)
        { levelStar = 2; }
        else if (valObj.ScoreAchieved >= ScoreSplit.x)
        { levelStar = 1; }
        else { levelStar = 0; }

        print("Star Achieved " + levelStar);
        print("Star Achieved " + valObj.StarData_pref);
        if(levelStar > int.Parse(valObj.StarData_pref[GameManager.mee.CurrentLevel - 1].ToString()))
        {
            valObj.StarData_pref = levelStar.ToString();
        }
        print(valObj.StarCount + " Star Achieved " + valObj.StarData_pref);
    }

    public void DisableHomoves()
    {
        for(int a = 0; a < level_hoObjects.Length; a++)
        {
            level_hoObjects[a].Pause();
        }


        for (int a = 0; a < level_MoverObjects.Length; a++)
        {
            level_MoverObjects[a].PauseMoving();
        }

    }

    public void EnableHomoves()
    {
        for (int a = 0; a < level_hoObjects.Length; a++)
        {
            level_hoObjects[a].Resume();
        }

        for (int a = 0; a < level_MoverObjects.Length; a++)
        {
            level_MoverObjects[a].ResumeMoving();
        }

        // AnimateTempObject is optional; switchOn is called on it only if one of its components
        // has that method.
        if (AnimateTempObject != null)
            AnimateTempObject.SendMessage("switchOn", SendMessageOptions.DontRequireReceiver);
    }

    void Update () {
	
	}
}
