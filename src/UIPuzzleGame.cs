/*
 * Drives a puzzle scene's UI panels and time scale. Pausing sets Time.timeScale to 0, while
 * resume, reset, peek and exit set it back to 1. On start it reads the chosen puzzle texture name
 * from PlayerPrefs and maps it to an icon index, display name and link, which GameFinished and
 * DownLoad later use. Exiting defers to an ad manager when one exists, otherwise it loads the
 * puzzle menu scene directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIPuzzleGame : MonoBehaviour
{
	public GameObject PausePanel;
	public GameObject FailedPanel;
	public GameObject SuccessPanel;
	public GameObject PeekPanel;
	public GameObject FireWorks;

	public Text GameNameText;
	public Image GameIconImage;
	public AudioSource MusicSource;
	public Sprite[] GameIcons;
	/// <summary>
	/// Stays 0 when the texture name matches no case, so GameFinished then shows the first icon;
	/// GameIcons needs at least 23 entries for the highest index set.
	/// </summary>
	private int IconId;
	private string LinkUrl = string.Empty;
	/// <summary>
	/// Stays empty for an unmatched texture name, leaving GameNameText blank on success.
	/// </summary>
	private string GameName = string.Empty;

	private void Start ()
	{
		GetLinkID ();
	}

	public void PauseGame ()
	{
		// A time scale of 0 halts time-scaled motion and WaitForSeconds, so each way out of the
		// pause panel sets it back to 1.
		Time.timeScale = 0;
		PausePanel.SetActive (true);
	}

	public void ResumeGame ()
	{
		Time.timeScale = 1;
		PausePanel.SetActive (false);
	}

	public void ResetGame ()
	{
		// Only unfreezes time and hides open panels; it reloads no scene and resets no puzzle
		// state.
		Time.timeScale = 1;

		if (PausePanel.activeSelf)
			PausePanel.SetActive (false);

		if (FailedPanel.activeSelf)
			FailedPanel.SetActive (false);

	}

	public void ShowPeek ()
	{
		// Time goes back to 1 and the pause panel is swapped for the peek panel, so play runs
		// while peeking.
		Time.timeScale = 1;
		PausePanel.SetActive (false);
		PeekPanel.SetActive (true);
	}

	public void HidePeek ()
	{
		PeekPanel.SetActive (false);
	}

	public void ExitGame ()
	{
		// Time.timeScale carries across scene loads, so it is reset here or the menu would open
		// frozen after exiting from pause.
		Time.timeScale = 1;

		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowInterstitialAds("PuzzleMenu");
		} else {
			SceneManager.LoadScene ("PuzzleMenu");
		}



	}

	public void GameFailed ()
	{
		FailedPanel.SetActive (true);
	}

	public void GameFinished ()
	{
		SuccessPanel.SetActive (true);
		// Relies on Start having run GetLinkID; for example "Bunny" gives IconId 1, the second
		// sprite.
		GameIconImage.sprite = GameIcons [IconId];
		GameNameText.text = GameName;
		MusicSource.Stop ();
		FireWorks.SetActive (true);
	}

	public void DownLoad ()
	{
		// Opens whatever link GetLinkID chose, or the fallback set before its switch.
		Application.OpenURL (LinkUrl);
	}

	private void GetLinkID ()
	{
		// A missing key reads as "Panda", which maps to icon 16.
		var TextureName = PlayerPrefs.GetString ("PuzzleTextureName", "Panda");
		LinkUrl = "market://details?id=talking.toy.funny.cat";
		switch (TextureName) {
		case "BearPlush":
			LinkUrl = "market://details?id=talking.toy.bear.plush";
			IconId = 0;
			GameName = "Talking Bear Plush";
			break;
		case "Bunny":
			LinkUrl = "market://details?id=talking.toy.funny.bunny";
			IconId = 1;
			GameName = "Talking Bunny";
			break;
		case "Cat":
			LinkUrl = "market://details?id=talking.toy.funny.cat";
			IconId = 2;
			GameName = "Talking Cat";
			break;
		case "Chicken":
			LinkUrl = "market://details?id=talking.toy.funny.chicken";
			IconId = 3;
			GameName = "Talking Chicken";
			break;
		case "Crocodile":
			LinkUrl = "market://details?id=talking.toy.funny.crocodile";
			IconId = 4;
			GameName = "Talking Bath Crocodile";
			break;
		case "Crown":
			LinkUrl = "market://details?id=talking.toy.funny.clown";
			IconId = 5;
			GameName = "Talking Crown";
			break;
		case "Dog":
			LinkUrl = "market://details?id=talking.toy.funny.dog";
			IconId = 6;
			GameName = "Talking Dog";
			break;
		case "DogCrazy":
			LinkUrl = "market://details?id=talking.toy.dog.crazy";
			IconId = 7;
			GameName = "Talking Dog Crazy";
			break;
		case "Donkey":
			LinkUrl = "market://details?id=talking.toy.funny.donkey";
			IconId = 8;
			GameName = "Talking Donkey";
			break;
		// These three names share one branch, so they all get icon 9 and the same link and name.
		case "Elephant_Zoo":
		case "Giraffe_Zoo":
		case "Lion_Zoo":
			LinkUrl = "market://details?id=talking.toy.funny.circus";
			IconId = 9;
			GameName = "Talking Circus Friends";
			break;
		case "Fox":
			LinkUrl = "market://details?id=talking.toy.funny.fox";
			IconId = 10;
			GameName = "Talking Fox";
			break;
		case "Giraffe":
			LinkUrl = "market://details?id=talking.toy.funny.giraffe";
			IconId = 11;
			GameName = "Talking Giraffe";
			break;
		case "Lion":
			LinkUrl = "market://details?id=talking.toy.funny.lion";
			IconId = 12;
			GameName = "Talking Lion";
			break;
		case "MonkeyBoy":
			LinkUrl = "market://details?id=talking.toy.funny.monkey";
			IconId = 13;
			GameName = "Talking Monkey Boy";
			break;
		case "Mouse":
			LinkUrl = "market://details?id=talking.toy.funny.mouse";
			IconId = 14;
			GameName = "Talking Mouse";
			break;
		case "Ostrich":
			LinkUrl = "market://details?id=talking.toy.funny.ostrich";
			IconId = 15;
			GameName = "Talking Ostrich";
			break;
		case "Panda":
			LinkUrl = "market://details?id=talking.toy.funny.panda";
			IconId = 16;
			GameName = "Talking Panda";
			break;
		case "Parrot":
			LinkUrl = "market://details?id=talking.toy.parrot";
			IconId = 17;
			GameName = "Talking Parrot";
			break;
		case "PrettyGirl":
			LinkUrl = "market://details?id=talking.toy.pretty.girl";
			IconId = 18;
			GameName = "Talking Pretty Girl";
			break;
		case "PumpkinWizard":
			LinkUrl = "market://details?id=talking.toy.funny.pumpkin";
			IconId = 19;
			GameName = "Talking Pumpkin Wizard";
			break;
		case "SantaClaus":
			LinkUrl = "market://details?id=talking.toy.santa.claus";
			IconId = 20;
			GameName = "Talking Santa Claus";
			break;
		case "Scarecrow":
			LinkUrl = "market://details?id=talking.toy.funny.scarecrow";
			IconId = 21;
			GameName = "Talking Scarecrow";
			break;
		case "TyrannosaurusRex":
			LinkUrl = "market://details?id=talking.toy.tyrannosaurus.rex";
			IconId = 22;
			GameName = "Talking Tyrannosaurus Rex";
			break;
		// Unmatched names keep the fallback link, icon 0 and an empty name.
		default:
			break;
		}
	}
}
