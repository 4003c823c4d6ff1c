/*
 * Runs one archery level scene. Awake picks the level and bow objects from 1-based numbers kept in
 * valObj. Start places the bow and main camera at the level's player position, and the
 * LevelManager then calls SetStartData to show a paused intro page. Closing that page, and from
 * level 3 a reward popup, sets GameStarted. Other scripts use the static mee instance to drive the
 * score and miss cards, the wind display and the bow animation triggers. CheckWinningCondtion,
 * guarded by runOnce, decides once per attempt between completion, a pre-fail offer and failure.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.iOS;
using UnityEngine.Purchasing;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// When set, Awake keeps the inspector's CurrentLevel and CurrentWeaponNum instead of copying
    /// them from valObj.
    /// </summary>
    public bool IsTest;
    public Camera MyCam1;
    public TargetFollower Cam2;

    public GameObject AimPoint;
    public GameObject CancelShoot_Obj;
    public GameObject[] AllLevels;
    public GameObject[] AllBows;
    public Text ScoreCard_txt;
    public Text MinimumScoreTxt;
    public Text ArrowsCount_txt;
    public GameObject WindObj;
    public GameObject windDirectionObj;
    public GameObject windempPosObj;
    public Text WindSpeedTxt, currentScoreHittedTxt;
    /// <summary>
    /// Other scripts set this for levels won by destroying objects; together with BoardCount
    /// reaching 0 it lets CheckWinningCondtion end the level before the arrows run out.
    /// </summary>
    public static bool ObjectDestroyLevel;


    #region OBJECTS FOR EFFECTS
    public Image ScoreCard;
    public Image MissCard_obj;
    #endregion


    /// <summary>
    /// Static handle assigned in Awake so valObj, LevelManager and other scripts can reach this
    /// instance; each newly loaded GameManager overwrites it.
    /// </summary>
    public static GameManager mee;

    #region STAR VARIABLES
    [Space, Header("star values")]

    public Text Star1Txt;
    public Text Star2Txt;
    public Text Star3Txt;
    public Image StarFillObj;
    public GameObject[] StarImgObj;



    #endregion

    public int CurrentWeaponNum= 1;
 

    public GameObject PreLeveltargetBtn;
    [Space, Header("Level Complete")]
    
    public GameObject LevelCompleteObj;
    public GameObject PreFailPage;
    public GameObject PausePage;
    public GameObject LevelFailObj;
    public GameObject PreLeveltargetPage;
    public GameObject RewardPop;

    // PROJECT SPECIFIC VARIABLES BELOW THESE LINE
    //----------------------------------------------------------------------------------
    public  int CurrentLevel = 1;
    public static bool GameStarted;
   
    [Space, Header("No Need To Assign Data")]

    public GameObject CurrentSelectedBow_Obj;
    public GameObject CurrentSelectedlvl_Obj;
    public Animator BowAnimator;
    public LevelManager LM ;

    public bool Inshake;
    public float WindAngle;
    public float WindSpeed;
    /// <summary>
    /// Counts how many StarImgObj entries have been lit this attempt, from 0 to 3, so each star
    /// lights once and only after the ones before it.
    /// </summary>
    private int starAchieved;

    private void Awake()
    {
        // These statics are reset here because static values survive the scene reloads done by
        // RetryLevel.
        mee = this;
        BoardCount = 0;
        ObjectDestroyLevel = false;
        GameStarted = false;
        if (!IsTest)
        {
            CurrentLevel = valObj.CurrentLevel;
            CurrentWeaponNum = valObj.CurrentWeapon;
        }

        print("aaad "+ CurrentWeaponNum);
        // Level and weapon numbers are 1-based, so level 1 uses AllLevels[0]; a number of 0 or
        // above the array length throws here.
        CurrentSelectedlvl_Obj = AllLevels[CurrentLevel - 1].gameObject;
        CurrentSelectedBow_Obj = AllBows[CurrentWeaponNum-1].gameObject;
        BowAnimator = CurrentSelectedBow_Obj.GetComponent<Animator>();

    }

    void Start () {
        if (AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.InGame,valObj.CurrentLevel, 0);
        
        Inshake = false;

        // Activating the level runs its LevelManager's Awake, which sets LevelManager.mee, so LM
        // can only be read after this line; LevelManager.Start later calls SetStartData.
        CurrentSelectedlvl_Obj.SetActive(true);
        LM = LevelManager.mee;

        CurrentSelectedBow_Obj.transform.position = LM.PlayerPos.position;
        CurrentSelectedBow_Obj.transform.rotation = LM.PlayerPos.rotation;
        // Parenting the camera to PlayerPos with a fixed local offset keeps it behind and above
        // the bow, whatever the level's spawn transform is.
        MyCam1.transform.parent = LM.PlayerPos;
        MyCam1.transform.localPosition = new Vector3(-0.2875f, 1.05f, -1f);
        MyCam1.transform.localEulerAngles = Vector3.zero;
        CurrentSelectedBow_Obj.SetActive(true);
        // Going through the valObj setters clears the score and arrow counters and also refreshes
        // their on-screen texts.
        valObj.ScoreAchieved = 0;
        valObj.ArrowsUsed = 0;
        ResetVal();

    }

    public void CheckWind()
    {
        if (LM.NeedWindZone)
        {
            WindObj.SetActive(false);
            StartCoroutine(SetWindData());
        }
        LM.EnableHomoves();
    }

    /// <summary>
    /// LevelManager.Start calls this once ScoreSplit is computed; it fills the star thresholds and
    /// arrow text, then freezes the game with timeScale 0 until ClosePreTargetPage.
    /// </summary>
    public void SetStartData()
    {
        ArrowsCount_txt.text = valObj.ArrowsUsed + " / " + LM.TotalArrows;

        Star1Txt.text = LM.ScoreSplit.x + "\n points";
        Star2Txt.text = LM.ScoreSplit.y + "\n points";
        Star3Txt.text = LM.ScoreSplit.z + "\n points";

        MinimumScoreTxt.text = "Minimum Target Score : <color=white>" + LM.ScoreSplit.x + "</color>";

        if (LM.NeedWindZone)
            StartCoroutine(SetWindData());

        Time.timeScale = 0;

        PreLeveltargetPage.SetActive(true);
        // ignoretimescale lets the page slide in from 1000 units to the left even though time is
        // frozen.
        iTween.MoveFrom(PreLeveltargetPage.gameObject, iTween.Hash("x", PreLeveltargetPage.transform.position.x - 1000, "time",0.6f,"easetype",iTween.EaseType.easeOutBack,"ignoretimescale",true));

    }

    public void ClosePreTargetPage()
    {
        Time.timeScale = 1;
        PreLeveltargetPage.SetActive(false);
        // From level 3 on, the movers stay paused and GameStarted stays false until the reward
        // popup is closed through Closerewrdpop.
        if (CurrentLevel >= 3)
        {
            LM.DisableHomoves();
            RewardPop.SetActive(true);
        }
        else
        {
            GameStarted = true;
            Soundmanger.mee.EffectSound(10);
        }
    }

    public void Closerewrdpop(bool needad)
    {
        RewardPop.SetActive(false);
        LM.EnableHomoves();

        // The game starts whether or not the ad is watched; the 3 extra arrows are added later,
        // only when the callback reports success.
        GameStarted = true;
        Soundmanger.mee.EffectSound(10);

        if (needad)
        {
            AdManager.instance.ShowRewardVideoWithCallback((bool result) =>
            {
                if (result)
                {
                    LM.TotalArrows += 3;
                    ArrowsCount_txt.text = valObj.ArrowsUsed + " / " + LM.TotalArrows;
                    AdManager.instance.ShowToast("Added 3 Arrows");
                }
            });
        }
    }
    
    public void OpenPause()
    {
        Time.timeScale = 0;
        PausePage.SetActive(true);
    }

    public void ClosePause()
    {
        Time.timeScale = 1;
        PausePage.SetActive(false);
    }

    public void RetryLevel()
    {
        LoadingScreen.Instance.Show(SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name));

    }

    public void GoMenu()
    {

        LoadingScreen.Instance.Show(SceneManager.LoadSceneAsync("Menu"));
    }

    private int[] directionList = new int[] { -90, -90, 90, -110, 110, -60, 60, -45, 45 };

    /// <summary>
    /// Picks a random wind for the level: a value in windDirectionRange is rounded to an index into
    /// directionList, so 2.6 becomes 3 and gives an arrow rotation and WindAngle of -110 degrees;
    /// WindSpeed keeps the unrounded speed while the text shows two decimals.
    /// </summary>
    public IEnumerator SetWindData()
    {
        float angl = UnityEngine.Random.Range(LM.windDirectionRange.x, LM.windDirectionRange.y);
        int directionIndex = int.Parse(Mathf.Round(angl).ToString());
        windDirectionObj.transform.localEulerAngles = new Vector3(0,0,directionList[directionIndex]);
        WindAngle = directionList[directionIndex];

        float windSpd = UnityEngine.Random.Range(LM.windSpeedRange.x, LM.windSpeedRange.y);
        double windASpd = System.Math.Round(windSpd,2);
        WindSpeedTxt.text = windASpd + "";

        WindSpeed = windSpd;

        // After one second the wind panel grows from zero size over one second, stays for 1.5
        // seconds, then slides to windempPosObj's position; these waits use scaled time, so they
        // stall while timeScale is 0.
        yield return new WaitForSeconds(1f);
        WindObj.transform.localPosition = Vector3.zero;
        WindObj.SetActive(true);
        iTween.ScaleFrom(WindObj.gameObject, iTween.Hash("x", 0,"y",0, "time", 1f, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(1.5f);
        iTween.MoveTo(WindObj.gameObject, iTween.Hash("position", windempPosObj.transform.position, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));



    }

    /// <summary>
    /// Tweens card.fillAmount from 0 to 1 over timmer seconds with iTween.ValueTo, whose onupdate
    /// callback passes each value to the lambda; FillExit runs the same tween from 1 back to 0.
    /// </summary>
    void FillEntry(Image card,float timmer=0.5f)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 1,
            "time", timmer,
            "onupdate", (Action<object>)((newVal) => { card.fillAmount=(float)newVal; })));
    }

    void FillExit(Image card, float timmer = 0.5f)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1,
            "to", 0,
            "time", timmer,
            "onupdate", (Action<object>)((newVal) => { card.fillAmount = (float)newVal; })));
    }

    /// <summary>
    /// Lights any newly reached stars, then shows the hit card with val for 1.2 seconds; because
    /// the three checks run in order, a jump from below ScoreSplit.x to above ScoreSplit.z lights
    /// all three stars in one call.
    /// </summary>
    public IEnumerator ShowScoreCard(string val)
    {
        print("scoreee");
        if (valObj.ScoreAchieved >= LM.ScoreSplit.x && starAchieved == 0)
        { StarImgObj[0].SetActive(true); starAchieved += 1; }

        if (valObj.ScoreAchieved >= LM.ScoreSplit.y && starAchieved == 1)
        { StarImgObj[1].SetActive(true); starAchieved += 1; }

        if (valObj.ScoreAchieved >= LM.ScoreSplit.z && starAchieved == 2)
        { StarImgObj[2].SetActive(true); starAchieved += 1; }

        FillEntry(ScoreCard,0.1f);
        currentScoreHittedTxt.text = val;
        yield return new WaitForSeconds(1.2f);
        FillExit(ScoreCard, 0.1f);

    }

    public IEnumerator ShowMissCard()
    {
        
        FillEntry(MissCard_obj,0.1f);
        yield return new WaitForSeconds(1.2f);
        FillExit(MissCard_obj, 0.1f);
    }

    public void BowAnimChange(string val)
    {
        print("anim " + val);
        BowAnimator.SetTrigger(val);
    }

    /// <summary>
    /// Returns to the aiming state after a shot: it clears the shooting and cancel flags, resets
    /// and hides the follow camera, and shows the main camera again.
    /// </summary>
    public void ResetVal()
    {
        BowController.ShootNow= false;
        BowController.GotObstacle= false;
        Inshake= false;
        valObj.CanShoot = false;
        valObj.CanCancel = false;
        CamController.LockedPress = false;
        Cam2.resetCamVal();

        MyCam1.gameObject.SetActive(true);
        Cam2.gameObject.SetActive(false);

        BowController.mee.Bool_SlowMotion = false;
        print("resett aa" + valObj.CanCancel);

    }

    /// <summary>
    /// After a 1.2 second pause, stores the star result and sets LevelReward: the highest unlocked
    /// level pays 500 per level number and unlocks the next, so level 4 gives 2000, while a replay
    /// pays 200 per level number, 800 for level 4.
    /// </summary>
    private IEnumerator DelayComplete()
    {
        yield return new WaitForSeconds(1.2f);
        
        LM.CheckStarCounter();
        if (valObj.Levels_pref == CurrentLevel)
        {
            LevelReward = 500 * CurrentLevel;
            valObj.Levels_pref++;
        }else
        {
            LevelReward = 200 * CurrentLevel;

        }
        LevelCompleteObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Soundmanger.mee.OwnSound(11);

    }
    public static int BoardCount = 0;
    [HideInInspector]
    public int LevelReward;
    /// <summary>
    /// Set once a result is chosen so later checks do nothing; within this class only
    /// OnSuccesWatchPrefail clears it.
    /// </summary>
    bool runOnce;

    /// <summary>
    /// The branches are tried in order and the first match wins. Reaching TargetScore completes the
    /// level. At or above MinimumTargetScore, the level completes once all arrows are used or, in
    /// object-destroy levels, once BoardCount hits 0. Below it, object-destroy levels fail at
    /// BoardCount 0, running out of arrows offers the pre-fail page, and ForcilyCheck fails at
    /// once. With no match, runOnce stays false and play continues.
    /// </summary>
    public void CheckWinningCondtion(bool ForcilyCheck = false)
    {
        print("######### "+ runOnce+ " runOnce "+ valObj.CurrentScore + " : " + valObj.TotalArrowsUsed+" a "+ForcilyCheck);

        if (!runOnce)
        {
            if (valObj.CurrentScore>=LevelManager.mee.TargetScore)
            {
                StartCoroutine("DelayComplete");
                runOnce = true;
            }else if (valObj.CurrentScore >= LevelManager.mee.MinimumTargetScore && valObj.TotalArrowsUsed == LevelManager.mee.TotalArrows) 
            {
                StartCoroutine("DelayComplete");
                runOnce = true;
            }
            else if (valObj.CurrentScore >= LevelManager.mee.MinimumTargetScore && BoardCount == 0 && ObjectDestroyLevel)
            {
                StartCoroutine("DelayComplete");
                runOnce = true;
            }
            else if (valObj.CurrentScore < LevelManager.mee.MinimumTargetScore && BoardCount == 0 && ObjectDestroyLevel)
            {
                LevelFailObj.SetActive(true);
                runOnce = true;
            }
            else if (valObj.CurrentScore < LevelManager.mee.MinimumTargetScore && valObj.TotalArrowsUsed == LevelManager.mee.TotalArrows) // prefail set
            {
                // Out of arrows below the minimum offers extra arrows first; runOnce is set at once,
                // so repeated checks in the delay queue no second call.
                Invoke("ShowPreFail", 1.2f);
                runOnce = true;
            }
            else if (valObj.CurrentScore < LevelManager.mee.MinimumTargetScore && ForcilyCheck) // prefail set
            {
                LevelFailObj.SetActive(true);
                runOnce = true;
            }


        }
    }

    /// <summary>
    /// Opens the extra-arrows offer and sends open to its components through SendMessage; if no
    /// component has that method, nothing fails.
    /// </summary>
    void ShowPreFail()
    {
        PreFailPage.SetActive(true);
        PreFailPage.SendMessage("open",SendMessageOptions.DontRequireReceiver);
        runOnce = true;
        Soundmanger.mee.EffectSound(5);
    }

    /// <summary>
    /// Called after the pre-fail ad succeeds: it adds 3 arrows and clears runOnce so the next
    /// CheckWinningCondtion can decide again.
    /// </summary>
    public void OnSuccesWatchPrefail()
    {

        runOnce = false;
        PreFailPage.SetActive(false);
        LM.TotalArrows += 3;
        ArrowsCount_txt.text = valObj.ArrowsUsed + " / " + LM.TotalArrows;
    }

    public void FailFun()
    {
        PreFailPage.SetActive(false);
        LevelFailObj.SetActive(true);
    }

    public void OnShoot()
    {
        AimPoint.SetActive(false);
        CancelShoot_Obj.SetActive(false);
        LM.DisableHomoves();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Aborts a drawn shot: it sets CanCancel, sends the bow its idle trigger, and reuses OnShoot
    /// to hide the aim UI and pause the movers.
    /// </summary>
    public void CancelShoot()
    {
        print(" Force cancel val ");
        valObj.CanShoot = false;
        valObj.CanCancel = true;
        CamController.LockedPress = false;
        BowAnimChange(valObj.BowIdle);
        OnShoot();
    }

    public void AssianCancel(bool canCancel)
    {
        print(canCancel+" :: cancel val ");
        valObj.CanCancel = canCancel;
    }

}
