/*
 * Runs a game-selection screen. Start shows a bottom-centre banner and resets the time scale, and
 * OnDestroy hides the banner. ExitGames, called from a button or the Escape key, goes to
 * "GameScene", sometimes through a video or interstitial ad first. SelectGames shows a loading
 * panel and starts loading the chosen scene asynchronously.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGames : MonoBehaviour
{
    public GameObject LoadingPanel;

    void Start()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }
        // Time.timeScale is global and carries over between scenes, so it is reset here in case an
        // earlier scene left it paused or slowed.
        Time.timeScale = 1;
    }
    public void ExitGames()
    {
        if (PlayerPrefsKey.IsMouseOveUGUI) return;
        // The integer Random.Range excludes its upper bound, so temp is 0 or 1 with equal odds. 0
        // tries the video ad first and 1 tries the interstitial first; each falls back to the
        // other ad, then to a plain load.
        int temp = Random.Range(0, 2);
        if (temp == 0)
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
            {
                Advertisement.Show("video", new ShowOptions
                {
                    resultCallback = result =>
                    {
                        // The callback ignores the result, so GameScene loads whether the video
                        // finished, was skipped or failed.
                        SceneManager.LoadScene("GameScene");
                    }
                });
            }
            else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
            {
                MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
            }
            else
            {
                SceneManager.LoadScene("GameScene");
            }
        }
        else
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
            {
                MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
            }
            else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
            {
                Advertisement.Show("video", new ShowOptions
                {
                    resultCallback = result =>
                    {
                        SceneManager.LoadScene("GameScene");
                    }
                });
            }
            else
            {
                SceneManager.LoadScene("GameScene");
            }
        }
    }

    /// <summary>
    /// The string is passed straight to LoadSceneAsync as the scene to load.
    /// </summary>
    public void SelectGames(string number)
    {
        if (PlayerPrefsKey.IsMouseOveUGUI) return;
        LoadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync(number);
    }

    void Update()
    {
        // On Android, Unity reports the system back button as Escape, so back also goes through
        // ExitGames.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGames();
        }
    }
    void OnDestroy()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }
    }

}
