/*
 * Holds game-wide static state: ad pacing counters read by PlayerAniController, UI hit tests that
 * keep taps from reaching the scene, and coin and strength values persisted through PlayerPrefs.
 * Static fields reset on each launch, while only the PlayerPrefs keys survive.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 
public class PlayerPrefsKey : MonoBehaviour {

    public delegate void EventHandle();
    /// <summary>
    /// Raised after every AddGameCoins, even when the clamped total is unchanged.
    /// </summary>
    public static event EventHandle OnCoinChange;

    public static bool IsFirstLoad = true;
    public static bool IsShowAdsBefore;
    public static bool IsShowNativeMore;
    public static bool IsShowNetMore;

    /// <summary>
    /// Gap and counter used by AnimalAniSet to pace interstitials; the gap starts at 2.
    /// </summary>
    public static int GameSceneAdsShowNumMax = 2;
    public static int GameSceneAdsShowNum;//游戏中介绍点击换装次数

    public static string NextScene = "WalkScene";

    /// <summary>
    /// IsMouseOveUGUI treats the 0.5 s after this time as over UI.
    /// </summary>
    public static float MoreCloseTime;//点击MOrE向返回图标时间    
    public static int changeMoreNumber;
    public static int changeMoreShowAdsNumber;

    /// <summary>
    /// 判断是否点击到UI界面，以免跳转
    /// </summary>
    public static bool IsMouseOverUI {
        get {
            Vector3 mousePos = Input.mousePosition;
            // True whenever UICamera.Raycast reports a hit at the pointer.
            GameObject obj = UICamera.Raycast(mousePos) ? UICamera.lastHit.collider.gameObject : null;
            if (obj != null) {
                return true;
            } else {
                return false;
            }
        }
    }

    public static bool IsMouseOveUGUI {
        get {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
                return true ;
            }
            if (Time.time - MoreCloseTime < 0.5f) {
                return true;
            }
            return false;
        }
    }

    #region 金币操作
    /// <summary>
    /// Negative totals clamp to 0: with the default 50 coins, adding -80 stores 0.
    /// </summary>
    public static void AddGameCoins(int Coins) {
        int newcoins = GetGameCoins() + Coins;
        if (newcoins < 0) {
            PlayerPrefs.SetInt("GameCoins", 0);
        } else {
            PlayerPrefs.SetInt("GameCoins", newcoins);
        }
        if (OnCoinChange != null)
            OnCoinChange();
    }
    public static int GetGameCoins() {
        // An unset key reads as 50.
        return PlayerPrefs.GetInt("GameCoins", 50);
    }
    #endregion

    #region 体力操作

    public static int GetStrength() {
        return GetStrengthValue();
    }

    public static int timeChangeToSecond(int day, int hour, int minute, int second) {
        // A day counts as 24 hours, so day 2, 01:00:00 gives 2*86400 + 3600 = 176400.
        return second + minute * 60 + hour * 3600 + day * 24 * 3600;
    }

    public static string getStrengthTime() {
        return PlayerPrefs.GetString("StrengthTime", "0");
    }

    /// <summary>
    /// Stores the month, a dash, and the seconds from timeChangeToSecond in local time; the day of
    /// month is used as is, so day 1 already adds 86400.
    /// </summary>
    public static void SetStrengthTime()
    {
        string currentTime = string.Empty;
        int currentMonth = DateTime.Now.Month;
        int currentDay = DateTime.Now.Day;
        int currentHour = DateTime.Now.Hour;
        int currentMinute = DateTime.Now.Minute;
        int currentSecond = DateTime.Now.Second;
        currentTime = currentMonth + "-"
            + timeChangeToSecond(currentDay, currentHour, currentMinute, currentSecond);
        PlayerPrefs.SetString("StrengthTime", currentTime);
    }

    public static void SetStrengthValue(int value) {
        // Only the upper end is capped at 100; negative values are stored unchanged.
        if (value > 100) {
            value = 100;
        }
        PlayerPrefs.SetInt("StrengthValue", value);
    }

    public static int GetStrengthValue() {
        return PlayerPrefs.GetInt("StrengthValue", 100);
    }

    public static bool CanShowMore {
        get {
            int changeNum = changeMoreShowAdsNumber;
            // With n changeMoreShowAdsNumber, the threshold is 0 for n = 0, else (n+2)(n+1)/2: n =
            // 1 needs 3 changes, n = 2 needs 6, n = 3 needs 10.
            if (changeMoreShowAdsNumber == 0) {
                changeNum = changeMoreShowAdsNumber;
            } else {
                changeNum = (changeMoreShowAdsNumber + 2) * (changeMoreShowAdsNumber + 1) / 2;
            }

            if (changeMoreNumber >= changeNum) {
                return true;
            } else {
                return false;
            }
        }
    }

    public static int DestroyAdsNumber;

    public static int DestroyShowAdsNumber = 1;

    public static bool CanshowDestroyAds {
        get {
            // Threshold is twice DestroyShowAdsNumber, so 2 with the starting value 1.
            int num = DestroyShowAdsNumber * 2;
            if (DestroyAdsNumber >= num) {
                return true;
            } else {
                return false;
            }
        }
    }

    #endregion

}
