/*
 * Runs a skin shop for one character. It shows coins and prices, lets the player buy or pick a
 * base type and a numbered dress, loads the matching material from Resources onto every renderer,
 * and saves choices and purchases in PlayerPrefs. Start fills in the labels, then ChangeStates
 * restores the saved type and dress and applies them. SelectPlayerType and ClickButton are the
 * button entry points; both charge coins through PlayerPrefsKey only for unowned, non-free items,
 * then refresh the buttons. PlayerType (0-based) and CurrentIndex (1-based) are the shared state
 * that every material path and button refresh reads.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ButtonState
{
	public List<GameObject> SelectState;
	public List<GameObject> BuyState;
	public List<UILabel> BuyPrice;
}

public class DressControl3 : MonoBehaviour {
	public SkinnedMeshRenderer PlayerRender;
	public SkinnedMeshRenderer[] OtherRender;
	public GameObject[] Dresses;
	public int[] PlayerPrice;
	public int[] DressPrice;
	public int PlayerType;
	public int CurrentIndex;
	
	public GameObject Panel_Types;
	public GameObject Panel_Select;
	public GameObject Panel_NoCoin;
	
	public Transform PlayerTrans;
	public List<ButtonState> PlayerButtonState;
	public Transform[] DressTrans;
	public List<ButtonState> DressButtonState;
	
	public UILabel CoinLabel;
	public AudioSource AudioSet;
	public AudioClip ClickClip;
	public AudioClip BuyClip;
	
	public string PlayerName = "PlayerName";
	public string SaveName = "SaveName";
	public bool AutoShowPanel = true;
	
	void Start () {
		CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
		for (int i = 0; i < PlayerButtonState.Count; i++) {
			// Only the first price label of each type group is set, so type i shows
			// PlayerPrice[i].
			PlayerButtonState[i].BuyPrice[0].text = PlayerPrice[i].ToString();
		}
		for (int i = 0; i < DressButtonState.Count; i++) {
			for (int j = 0; j < DressButtonState[i].SelectState.Count; j++) {
				// Every type's dress row reads the same DressPrice list by slot, so slot j costs
				// DressPrice[j] whatever the type, and DressPrice needs an entry for every slot.
				DressButtonState[i].BuyPrice[j].text = DressPrice[j].ToString();
			}
		}
		ChangeStates();
	}
	
	void ChangeStates()
	{
		if(!Panel_Select.activeSelf && AutoShowPanel)
		{
			Panel_Select.SetActive(true);
		}
		GetIndex();
		
		SetPlayerDress();
		SetPlayerTypeState();
	}
	
	public void SelectPlayerType(string type)
	{
		int id = int.Parse(type);
		// A type is bought only when its flag is unset and its price is non-zero. Owned or free
		// types go straight to SetPlayerRender with no sound.
		if ( PlayerPrefs.GetInt("HaveBuy"+ PlayerName + id.ToString(), 0) == 0 && PlayerPrice[id] != 0) {
			if (PlayerPrice[id] <= PlayerPrefsKey.GetGameCoins()) {
				PlaySound(BuyClip);
				PlayerPrefsKey.AddGameCoins(-PlayerPrice[id]);
				PlayerPrefs.SetInt("HaveBuy"+ PlayerName + id.ToString(), 1);
				CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
				SetPlayerRender(id);
			}
			else {
				PlaySound(ClickClip);
				Panel_NoCoin.SetActive(true);
			}
		}
		else {
			SetPlayerRender(id);
		}
			
	}
	
	void SetPlayerRender(int typeSet)
	{
		PlayerType = typeSet;
		// Type 0 loads "<SaveName>_1_1": the type is stored 0-based but named 1-based, and
		// switching type always starts on dress 1.
		string path = SaveName+"_" + (PlayerType+1).ToString() +"_1";
		PlayerRender.material = Resources.Load(path, typeof(Material)) as Material;
		for (int i = 0; i < OtherRender.Length; i++) {
			OtherRender[i].material = Resources.Load(path, typeof(Material)) as Material;
		}
		CurrentIndex = 1;
		// Only the type is saved here. The stored dress index keeps its old value until a dress
		// button saves a new one.
		PlayerPrefs.SetInt(PlayerName, PlayerType);
		SetPlayerTypeState();
	}
	
	void SetPlayerTypeState()
	{
		for (int i = 0; i < PlayerButtonState.Count; i++) {
			if (PlayerType == i) {
				PlayerButtonState[i].SelectState[0].SetActive(true);
			}
			else {
				if (PlayerButtonState[i].SelectState[0].activeSelf) {
					PlayerButtonState[i].SelectState[0].SetActive(false);
				}
			}
		}
		
		// Buy overlays are only ever hidden here, never shown again, so they must start visible in
		// the scene.
		for (int i = 0; i < PlayerButtonState.Count; i++) {
			if (PlayerPrice[i] == 0 || PlayerPrefs.GetInt("HaveBuy"+ PlayerName + i.ToString(), 0) == 1) {
				if (PlayerButtonState[i].BuyState[0].activeSelf) {
					PlayerButtonState[i].BuyState[0].SetActive(false);
				}
			}
		}
	}
	
	public void ShowDress()
	{
		Panel_Types.SetActive(false);
		for (int i = 0; i < Dresses.Length; i++) {
			if (i == PlayerType) {
				Dresses[i].SetActive(true);
			}
			else {
				if (Dresses[i].activeSelf) {
					Dresses[i].SetActive(false);
				}
			}
		}
		SelectDressType();
	}
	
	public void HideDress()
	{
		Panel_Types.SetActive(true);
		for (int i = 0; i < Dresses.Length; i++) {
			if (Dresses[i].activeSelf) {
				Dresses[i].SetActive(false);
			}
		}
	}
	
	public void SelectDressType()
	{
		for (int i = 0; i < DressButtonState[PlayerType].SelectState.Count; i++) {
			// CurrentIndex is 1-based, so CurrentIndex 3 lights the marker in slot 2.
			if (CurrentIndex - 1 == i) {
				DressButtonState[PlayerType].SelectState[i].SetActive(true);
			}
			else {
				if (DressButtonState[PlayerType].SelectState[i].activeSelf) {
					DressButtonState[PlayerType].SelectState[i].SetActive(false);
				}
			}
		}
		
		for (int i = 0; i < DressButtonState[PlayerType].BuyState.Count; i++) {
			// The ownership key holds no type, so buying dress slot i unlocks that slot for every
			// type.
			if (DressPrice[i] == 0 || PlayerPrefs.GetInt("HaveBuy"+ PlayerName + "Dress_" + i.ToString(), 0) == 1) {
				if (DressButtonState[PlayerType].BuyState[i].activeSelf) {
					DressButtonState[PlayerType].BuyState[i].SetActive(false);
				}
			}
		}
	}
	
	void SetPlayerDress(bool SetData = false)
	{
		string path = SaveName+"_" + (PlayerType+1).ToString() +"_"+ CurrentIndex;
		PlayerRender.material = Resources.Load(path, typeof(Material)) as Material;
		for (int i = 0; i < OtherRender.Length; i++) {
			OtherRender[i].material = Resources.Load(path, typeof(Material)) as Material;
		}
		// ChangeStates calls this with no argument, so restoring the saved look does not write
		// PlayerPrefs again.
		if (SetData) {
			PlayerPrefs.SetInt(PlayerName, PlayerType);
			PlayerPrefs.SetInt(PlayerName+"DressIndex", CurrentIndex);
		}
	}
	
	void GetIndex()
	{
		// With nothing saved, this gives type 0 and dress 1.
		PlayerType = PlayerPrefs.GetInt(PlayerName, 0);
		CurrentIndex = PlayerPrefs.GetInt(PlayerName+"DressIndex", 1);
	}
	
	public void ClickButton(string index) {
		int id = int.Parse(index);
		// The button sends a 1-based string. "2" checks slot 1, charges DressPrice[1] if needed,
		// and once owned sets CurrentIndex to 2.
		if (HaveBuy(id -1)) {
			CurrentIndex = id;
			SetPlayerDress(true);
			SelectDressType();
			PlaySound(ClickClip);
		}
		else {
			int price = DressPrice[id-1];
			if (price <= PlayerPrefsKey.GetGameCoins()) {
				PlaySound(BuyClip);
				PlayerPrefsKey.AddGameCoins(-price);
				PlayerPrefs.SetInt("HaveBuy"+ PlayerName + "Dress_" + (id-1).ToString(), 1);
				CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
				CurrentIndex = id;
				SetPlayerDress(true);
				SelectDressType();
			}
			else {
				PlaySound(ClickClip);
				Panel_NoCoin.SetActive(true);
			}
		}
		
	}
	
	bool HaveBuy(int saveIndex)
	{
		// A slot counts as owned when its flag is set or its price is zero.
		if (PlayerPrefs.GetInt("HaveBuy"+ PlayerName + "Dress_" + saveIndex.ToString(), 0) == 0 && DressPrice[saveIndex] != 0) {
			return false;
		}
		return true;
	}
	
	public void ClickHideSelect() {
		PlaySound(ClickClip);
		Panel_Select.SetActive(false);
	}
	
	void PlaySound(AudioClip clip)
	{
		// Assigning a new clip and playing restarts the single source, so a newer sound cuts off
		// the one still playing.
		AudioSet.clip = clip;
		AudioSet.Play();
	}
}
