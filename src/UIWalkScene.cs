/*
 * Goes back to GameScene through MobileAdsManager's interstitial call when the manager exists,
 * otherwise by loading the scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIWalkScene : MonoBehaviour
{
    public void BackToTalking()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
        }
        else
        {
            SceneManager.LoadScene("GameScene");
        }
    }
}
