/*
 * Shared static state for the game scenes: animation trigger names, shooting flags, the current
 * level and weapon, score and arrow counters, and save data backed by PlayerPrefs. The score and
 * arrow setters also refresh GameManager's texts while a GameManager is loaded. Stars are saved as
 * one digit character per level in a single string.
 */
using UnityEngine;

// this script will be used to store some values which may needed to be accessed globally

public class valObj {
   public static bool CanShoot, CanCancel;
    
    public static string BowAim = "bowaim";
    public static string BowReload = "bowreload";
    public static string BowFire = "bowfire";
    public static string BowReady = "bowready";
    public static string BowHide = "bowhide";
    public static string BowAim2 = "bowaim2";
    public static string  BowIdle = "bowidle";

        #region INT VAR
        public static int CurrentLevel = 1;
        public static int CurrentWeapon = 1;
        public static int CurrentScore=0, TotalArrowsUsed = 0;

    #endregion

      #region PREF DATA
    public static int Levels_pref
    {
        get
        {
                return PlayerPrefs.GetInt("unlockedLevels", 1); 
        }
        set
        {
                 PlayerPrefs.SetInt("unlockedLevels",value);
        }
    }

    public static int Coins_pref
    {
        get
        {
            return PlayerPrefs.GetInt("TCoins",0);
        }
        set
        {
            PlayerPrefs.SetInt("TCoins",value);
        }
    }

    public static int ArrowsUsed
    {
        get
        {
            return TotalArrowsUsed;
        }
        set
        {
            TotalArrowsUsed=value;
            if (GameManager.mee != null)
                GameManager.mee.ArrowsCount_txt.text = TotalArrowsUsed + " / " + (LevelManager.mee.TotalArrows);
        }
    }

    /// <summary>
    /// Setting the score also updates the score text and the star bar fill, so 50 against a
    /// TargetScore of 100 fills it to 0.5; LevelManager.mee must exist whenever GameManager.mee
    /// does.
    /// </summary>
    public static int ScoreAchieved
    {
        get
        {
                return CurrentScore;
        }
        set
        {
            CurrentScore = value;
            if (GameManager.mee != null)
            {
                GameManager.mee.ScoreCard_txt.text = CurrentScore +" / " + LevelManager.mee.TargetScore;
                float progs = (CurrentScore * 1f) / (LevelManager.mee.TargetScore * 1f);
                GameManager.mee.StarFillObj.fillAmount = progs;
            }

        }
    }


    /// <summary>
    /// Adds up the digits of the first 30 characters of the saved star string, so a string starting
    /// 3210 followed by zeros gives 6.
    /// </summary>
    public static int StarCount
    {
        get
        {
            StarTotal = 0;
            StarDigits = StarData_pref;
            for (int i = 0; i < 30; i++)
            {
                if (StarDigits[i] != '0')
                    StarTotal += int.Parse(StarDigits[i].ToString());
            }
            return StarTotal;
        }
    }

    private   static  string  StarDigits;
    private static int StarTotal;



    public static string StarData_pref
    {
        get
        {
            return PlayerPrefs.GetString("StarData_pref","000000000000000000000000000000");
        }
        // Replaces only the character at CurrentLevel - 1, so setting 2 on level 3 turns the
        // default string into one starting 002.
        set
        {
            var tempString = StarData_pref.Remove(CurrentLevel-1, 1).Insert(CurrentLevel-1, value);
            PlayerPrefs.SetString("StarData_pref",tempString);
        }
    }

    public static string weaponUnlocked_pref
    {
        get
        {
            // The default marks only the first weapon as unlocked; the setter replaces the
            // character at CurrentWeapon - 1.
            return PlayerPrefs.GetString("weaponUnlocked_pref", "100000000000000000000");
        }
        set
        {
            var tempString = weaponUnlocked_pref.Remove(CurrentWeapon-1, 1).Insert(CurrentWeapon-1, value);
            PlayerPrefs.SetString("weaponUnlocked_pref", tempString);
        }
    }

    #endregion


    void Start () {
	
	}
}
