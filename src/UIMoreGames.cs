/*
 * Opens a given app link, and on close records Time.time in PlayerPrefsKey.MoreCloseTime, then
 * after 0.5 s shows UIOutDoor's ads and hides the panel.
 */
using UnityEngine;

public class UIMoreGames : MonoBehaviour
{
    public void ClickMoreApp(string AppUrl)
    {
        Application.OpenURL(AppUrl);
    }
    public void CloseMoreApp()
    {
        PlayerPrefsKey.MoreCloseTime = Time.time;
        Invoke("WaitToCloseMoreApp", 0.5f);
    }

    void WaitToCloseMoreApp()
    {
        if (UIOutDoor.instance)
        {
            UIOutDoor.instance.ShowAds();
        }
        gameObject.SetActive(false);
    }
}
