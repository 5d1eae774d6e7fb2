/*
 * Manages a special-action button and a Christmas hat toggle for the scene's PlayerAniController.
 * The action stays locked behind a rewarded video until PlayerPrefs "HaveBuyAction" becomes
 * nonzero. OnEnable shows that state through the button sprite, badge and visibility, and
 * ClickButton either plays the ad or runs the action at once. StartAction loads DanceScene for
 * SweetGirl and otherwise asks UIOutDoor to play animation "6". For Dog and Mouse players, Awake
 * finds the hat and restores its visibility from PlayerPrefs "ChristmasHat", which
 * ChristmasButtonClick toggles.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIOtherAction : MonoBehaviour
{
    public GameObject Button;
    public GameObject ButtonPoint;
    public GameObject UpgradeLight;
    public UISprite buttonBg;
    public string[] buttonSpriteName;

    public PlayerAniController playerSet;

    private bool isShowChristmas = false;
    public GameObject christmasHat;
    public DOTweenAnimation christmasTween;

    void Awake()
    {
        if (playerSet == null)
        {
            playerSet = FindObjectOfType<PlayerAniController>();
        }
        if (playerSet.CurrentPlayerType == PlayerAniController.PlayerType.Dog || playerSet.CurrentPlayerType == PlayerAniController.PlayerType.Mouse)
        {
            if (christmasHat == null)
            {
                // The hat is the first child of the object named "ItemChristmasHat";
                // GameObject.Find only finds active objects.
                christmasHat = GameObject.Find("ItemChristmasHat").transform.GetChild(0).gameObject;
            }

            if (christmasTween == null && christmasHat != null)
            {
                christmasTween = christmasHat.GetComponent<DOTweenAnimation>();
            }

            // Only a saved 1 shows the hat; 0, no key or any other value hides it.
            if (PlayerPrefs.GetInt("ChristmasHat", 0) == 1)
            {
                isShowChristmas = true;
                christmasHat.SetActive(true);
            }
            else
            {
                isShowChristmas = false;
                christmasHat.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        if (Button == null) return;
        // While locked, the button appears only if a rewarded video is ready and uses sprite 0.
        // Once unlocked, it always shows with sprite 1 and no badge.
        if (PlayerPrefs.GetInt("HaveBuyAction", 0) == 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                ButtonPoint.SetActive(true);
                Button.SetActive(true);
            }
            else
            {
                Button.SetActive(false);
            }
            if (buttonBg != null)
            {
                buttonBg.spriteName = buttonSpriteName[0];
            }
        }
        else
        {
            if (buttonBg != null)
            {
                buttonBg.spriteName = buttonSpriteName[1];
            }
            ButtonPoint.SetActive(false);
            Button.SetActive(true);
        }
        // Turning the light off here keeps the glow from an earlier unlock from showing again when
        // the panel reopens.
        if (UpgradeLight.activeSelf)
        {
            UpgradeLight.SetActive(false);
        }
    }
    public void ClickButton()
    {
        if (PlayerPrefs.GetInt("HaveBuyAction", 0) != 0)
        {
            StartAction();
            return;
        }
        // If no rewarded video is ready, the click does nothing.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result =>
                {
                    // Only a finished video unlocks the action; skipped or failed results leave it
                    // locked. The unlock is saved, the action runs once, and the light shows for 3
                    // seconds through HideLight.
                    if (result == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("HaveBuyAction", 1);
                        StartAction();
                        ButtonPoint.SetActive(false);
                        UpgradeLight.SetActive(true);
                        Invoke("HideLight", 3.0f);
                    }
                }
            });
        }
    }

    public void StartAction()
    {
        // SweetGirl hides the banner and leaves for DanceScene; every other type stays and plays
        // animation "6".
        if (playerSet.CurrentPlayerType == PlayerAniController.PlayerType.SweetGirl)
        {
            MobileAdsManager.Instance.HideBannerAds();
            SceneManager.LoadScene("DanceScene");
        }
        else
        {
            //play animation
            UIOutDoor.instance.ClickPlayerAni("6");

        }

    }

    void HideLight()
    {
        UpgradeLight.SetActive(false);
    }

    public void ChristmasButtonClick()
    {
        // Showing saves 1, replays the hat tween from its start and plays animation "7". Hiding
        // saves 0, starts the tween backwards and deactivates the hat at once.
        if (!isShowChristmas)
        {
            PlayerPrefs.SetInt("ChristmasHat", 1);
            isShowChristmas = true;
            christmasHat.SetActive(true);
            christmasTween.DORestart(false);
            christmasTween.DOPlay();

            UIOutDoor.instance.ClickPlayerAni("7");
        }
        else
        {
            PlayerPrefs.SetInt("ChristmasHat", 0);
            isShowChristmas = false;
            christmasTween.DOPlayBackwards();
            christmasHat.SetActive(false);
        }

    }
}
