/*
 * Counts calls to ShowMore and, when PlayerPrefsKey allows, shows MorePanel; its buttons open a
 * fixed store page or close the panel.
 */
using UnityEngine;

public class UIShowMore : MonoBehaviour {
	public GameObject MorePanel;
	public static UIShowMore Instance;

	void Awake () {
		// Each Awake overwrites Instance, so the last one loaded is the one callers reach.
		Instance = this;
	}
	
	public void ShowMore()
	{
		PlayerPrefsKey.changeMoreNumber ++;
		if (PlayerPrefsKey.CanShowMore) {
			MorePanel.SetActive(true);
			// Showing the panel resets the call counter and adds one to the ads counter.
			PlayerPrefsKey.changeMoreNumber = 0;
			PlayerPrefsKey.changeMoreShowAdsNumber ++;
		}
	}

	public void ClickYes(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.moregames");
	}
	
	public void Later(){
		MorePanel.SetActive(false);
	}
}
