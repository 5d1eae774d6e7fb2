/*
 * Each handler hides the banner ad when an ad manager instance exists, then loads its scene by
 * name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIParrot : MonoBehaviour
{
    public void GoDress()
    {
        // Without a manager instance, the scene still loads.
        if(MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }
        SceneManager.LoadScene("DressScene");
    }
    public void GoFly()
    {
        if(MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }

        SceneManager.LoadScene("FlyScene");
    }
}
