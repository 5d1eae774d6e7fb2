/*
 * Drives the main screen's menus: opening the more-apps, rate or exit panel hides the banner and
 * the more-apps button, closing one shows them again, and the rate and exit panels also pause the
 * game by setting Time.timeScale to 0. Start fills any unset references by searching the scene,
 * keeps the screen awake, shows the banner, and shows the cross-promotion window on launches after
 * the first. The Escape key closes whichever panel is open, checked in a fixed order, or opens the
 * exit panel when none is.
 */
using UnityEngine;
using UnityEngine.UI;
using DeadMosquito.AndroidGoodies;
using Area730.CrossPromo;
using UnityEngine.SceneManagement;

public class UIOutDoor : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest instance, with no check for an existing one.
	/// </summary>
	public static UIOutDoor instance;

	public PlayerAniController playerSet;
	public ScreenShotControl ScreenShot;
	public RepeatStateMachine repeatSet;

	public GameObject MainPanel;
	public GameObject MoreAppPanel;
	public GameObject RatePanel;
	public GameObject ExitPanel;

	/// <summary>
	/// Store pages opened by ClickMoreApp, indexed by the pressed button's name.
	/// </summary>
	private string[] moreApp=new string[]{
		"market://details?id=talking.toy.funny.pumpkin",
		"market://details?id=talking.toy.funny.elephant",
		"market://details?id=talking.toy.funny.donkey",
		"market://details?id=talking.toy.funny.chicken",
		"market://details?id=talking.toy.funny.giraffe",
		"market://details?id=talking.toy.funny.monkey",
		"market://details?id=talking.toy.funny.scarecrow",
		"market://details?id=talking.toy.bear.plush",
		"market://details?id=talking.toy.dog.crazy",
		"market://details?id=talking.toy.santa.claus",
		"market://details?id=talking.toy.pretty.girl",
		"market://details?id=talking.toy.funny.couple",
		"market://details?id=talking.toy.funny.ostrich",
		"market://details?id=talking.toy.funny.panda",
		"market://details?id=talking.toy.funny.lion",
		"market://details?id=talking.toy.teddy.bear",
		"market://details?id=talking.toy.sweet.girl",
		"market://details?id=talking.toy.tyrannosaurus.rex",
		"market://details?id=toy.funny.panda.bubble",
		"market://details?id=game.funny.match.candy",
		"market://details?id=talking.toy.pet.match",
		"market://details?id=talking.toy.panda.run",
		"market://details?id=toy.funny.parrot.bubble",
		"market://details?id=talking.myasia.girl",
		"market://details?id=talking.santa.claus.run",
		"market://details?id=talking.girl.friend",
		"market://details?id=talking.toy.parrot"
	};

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void  Start (){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(playerSet == null)
		{
			playerSet = FindObjectOfType<PlayerAniController>();
		}
		if(repeatSet == null)
		{
			repeatSet = FindObjectOfType<RepeatStateMachine>();
		}
		if(ScreenShot == null)
		{
			ScreenShot = FindObjectOfType<ScreenShotControl>();
		}
		// Time.timeScale is global and survives scene loads, so this undoes any pause left by the
		// rate or exit panel.
		Time.timeScale=1.0f;
		ShowBannerAds();
		// The first launch only stores the flag; later launches show the promo window unless
		// PlayerPrefsKey.IsShowNetMore is set.
		if(PlayerPrefs.GetInt("FirstLoadMore",0)!=0 && !PlayerPrefsKey.IsShowNetMore){
			if(CrossPromoController.Instance!=null){
				CrossPromoController.Instance.ShowPromoWindow();
			}
		}else{
			PlayerPrefs.SetInt("FirstLoadMore",1);
		}

	}
	void ShowBannerAds(){
		if(MobileAdsManager.Instance!=null){
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
	}

	public void ClickPlayerAni(string name)
	{
        // Ignored while PlayerPrefsKey.IsMouseOveUGUI is set, as in ShowMoreApp and SmallGames.
        if (PlayerPrefsKey.IsMouseOveUGUI)
            return;
        playerSet.ClickAniButton (name);
	}

	public void ShowMoreApp()
	{
		// Not opened while a screenshot is being taken or its panel is showing.
		if (ScreenShot.IsTakeShot || ScreenShot.ScreenShotPanel.activeSelf)
			return;
        if (PlayerPrefsKey.IsMouseOveUGUI)
            return;
		HideAds ();
		MoreAppPanel.SetActive (true);
	}

	public void CloseMoreApp(){
		// Stores the closing time in PlayerPrefsKey.MoreCloseTime.
		PlayerPrefsKey.MoreCloseTime = Time.time;
		ShowAds ();
		MoreAppPanel.SetActive (false);
	}

	public void ClickMoreApp(string ButtonName)
	{
		// The button name must be a decimal index into moreApp; a non-number makes int.Parse
		// throw, and an index past the end throws as well.
		int i = int.Parse(ButtonName);
		Application.OpenURL (moreApp[i]);
	}

	public void ClickMoreApp2(string url)
	{
		Application.OpenURL (url);
	}

	public void ShowRatePanel()
	{
		Time.timeScale=0f;
		HideAds ();
		RatePanel.SetActive (true);
	}

	public void CloseRatePanel(){
		Time.timeScale=1.0f;
		ShowAds ();
		RatePanel.SetActive (false);
	}

	/// <summary>
	/// Closes the rate panel first so time resumes and ads return, then opens the system share
	/// chooser with this app's store page.
	/// </summary>
	public void Share(){
		CloseRatePanel ();
		AGShare.ShareText ("Share to Friends", "I find a cool Talking Game, the link is " + "market://details?id=" + Application.identifier + " . Wish play with you.Come join me! ",true, "Share via...");
	}

	public void Rate(){
		CloseRatePanel ();
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}

	void HideAds()
	{
		if(MoreAppsHandler.Instance!=null){
			MoreAppsHandler.Instance.HideButton();
		}
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds ();
		}

	}

	public void ShowAds()
	{
		if(MoreAppsHandler.Instance!=null){
			MoreAppsHandler.Instance.ShowButton();
		}

		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds (TextAnchor.LowerCenter);
		}
	}

	public void SmallGames(){
		if (PlayerPrefsKey.IsMouseOveUGUI)
			return;
		// With an ads manager, the banner is hidden and an interstitial is shown with the "Games"
		// tag; only without one is the Games scene loaded here directly.
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds ();
		}
		if(MobileAdsManager.Instance){
			MobileAdsManager.Instance.ShowInterstitialAds("Games");
		}else{
			SceneManager.LoadScene ("Games");
		}
	}

	public void GoDress(){
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds ();
		}
		SceneManager.LoadScene ("DressScene");
	}
	public void ShowExitPanel(){
		Time.timeScale=0;
		HideAds ();
		ExitPanel.SetActive (true);
	}
	public void HideExitPanel(){
		Time.timeScale=1.0f;
		ShowAds ();
		ExitPanel.SetActive (false);
	}
	public void Exit(){
		Time.timeScale = 1.0f;

		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.DestroyBanner ();
		}
		// Application.Quit has no effect in the editor, so only the time reset and banner removal
		// are visible there.
		Application.Quit ();
	}

	void Update()
	{
		// In Unity, Escape also reports the Android back button; panels are checked as more-apps,
		// rate, exit, then screenshot, so each press closes only the first open one.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (MoreAppPanel.activeSelf) {
				CloseMoreApp ();
			}else if(RatePanel.activeSelf){
				CloseRatePanel ();
			}else if(ExitPanel.activeSelf){
				HideExitPanel ();
			}else if(ScreenShot.ScreenShotPanel.activeSelf){
				ScreenShot.CloseScreenShot ();
			}else{
				ShowExitPanel ();
			}
		}
	}
}
