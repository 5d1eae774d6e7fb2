/*
 * Switches the screen between the dress view and the select buttons through DressControl, and
 * loads the scene named Main, first hiding banner ads when the ads manager instance exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class UICrocodile : MonoBehaviour {
    public GameObject ButtonBack, SelectButtons;
    public DressControl3 DressControl;
    public void SelectDress()
	{  
        this.DressControl.ShowDress();
		ButtonBack.SetActive(true);
		SelectButtons.SetActive(false);
	}

    public void HideDress()
    {
        this.DressControl.HideDress();
		ButtonBack.SetActive(false);
		SelectButtons.SetActive(true);
    }
    public void LoadPipesScene()
    { 
        if(MobileAdsManager.Instance!=null)
            MobileAdsManager.Instance.HideBannerAds();
        SceneManager.LoadScene("Main");
    }
}
