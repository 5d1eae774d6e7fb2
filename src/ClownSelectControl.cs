/*
 * Runs a clown outfit shop in which each DressSet entry is a full outfit with a price, material
 * and prefab paths, and save names for its five parts. Ownership, the worn outfit and coins live
 * in PlayerPrefs, so ShowSelect rebuilds the panel from there each time it opens. A click wears an
 * owned outfit, buys and wears an affordable one, or shows the no-coin panel. Wearing swaps the
 * clown's materials and hair and tie prefabs, and when saved also marks each part bought and
 * selected in the furniture catalogs of the five reactions.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClownSelectControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();

		// DressSet, SelectState, BuyState and BuyPrice are parallel lists matched by index, and
		// this loop runs over BuyPrice.Count, so DressSet must hold at least that many entries.
		for (int i = 0; i < BuyPrice.Count; i++) {
			BuyPrice[i].text = DressSet[i].Price.ToString();
		}
		// Only the first reaction of each collection is used; its furnituredatas list is walked
		// later to set the per-part IsSelect flags.
		replaceHairReaction = HairReaction.reactions[0] as ReplacFurnitureReaction;
		replaceFaceReaction = FaceReaction.reactions[0] as ReplacFurnitureReaction;
		replaceBodyReaction = BodyReaction.reactions[0] as ReplacFurnitureReaction;
		replaceTieReaction = TieReaction.reactions[0] as ReplacFurnitureReaction;
		replaceFeetReaction = FeetReaction.reactions[0] as ReplacFurnitureReaction;
	}
	
	/// <summary>
	/// Order matters: the current index is read from PlayerPrefs before the markers and the clown's
	/// look are refreshed. Passing false changes only the visuals and writes nothing.
	/// </summary>
	public void ShowSelect(){
		if(!Panel_Select.activeSelf){
			Panel_Select.SetActive(true);
			BackButton.SetActive(true);
		}
		Panel_Dress.SetActive(false);
		Panel_FurnitureInfo.SetActive(false);
		InitPlayerDress();
		InitDressState();
		SetPlayerDress(false);
	}
	void InitPlayerDress(){
		string CurrentFullSaveName = PlayerPrefs.GetString("ClownFullDress","ClownSave_1");
		// When no entry matches the saved name, the loop leaves CurrentIndex at its previous
		// value, which is 0 on first use.
		for(int i = 0; i < DressSet.Count; i++){
			if(DressSet[i].ItemSaveName.CompareTo(CurrentFullSaveName)==0){
				CurrentIndex = i;
				break;
			}
		}
	}
	void SetPlayerDress(bool SetData = false){
		// The materials array must be assigned back to the renderer for the change to show; slot 2
		// is left as it is.
		Material[] changeMat = ClownRender.materials;
		changeMat[0]= Resources.Load(DressSet[CurrentIndex].FacePath,typeof(Material)) as Material;
		changeMat[1]= Resources.Load(DressSet[CurrentIndex].BodyPath,typeof(Material)) as Material;
		changeMat[3]= Resources.Load(DressSet[CurrentIndex].FeetPath,typeof(Material)) as Material;
		ClownRender.materials = changeMat;
		
		// Old children are destroyed first so only one tie, and below one hair, prefab sits under
		// each parent; the new one is zeroed in local space so it sits exactly on the anchor.
		NGUITools.DestroyChildren(TieParent);
		GameObject tempTie = Instantiate(Resources.Load(DressSet[CurrentIndex].TiePath,typeof(GameObject))) as GameObject;
		tempTie.SetActive(true);
		tempTie.transform.parent = TieParent;
		tempTie.transform.localPosition = Vector3.zero;
		tempTie.transform.localScale = Vector3.one;
		tempTie.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		NGUITools.DestroyChildren(HairParent);
		GameObject tempHair = Instantiate(Resources.Load(DressSet[CurrentIndex].HairPath,typeof(GameObject))) as GameObject;
		tempHair.SetActive(true);
		tempHair.transform.parent = HairParent;
		tempHair.transform.localPosition = Vector3.zero;
		tempHair.transform.localScale = Vector3.one;
		tempHair.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		// Saving marks the outfit as worn and each of its five parts as bought. In each part's
		// catalog, the entry whose save name matches gets IsSelect 1 and the part's resource path
		// is stored, while all other entries get IsSelect 0. If no entry matches, every entry ends
		// up deselected and no path is written for that part.
		if(SetData){
			PlayerPrefs.SetString("ClownFullDress",DressSet[CurrentIndex].ItemSaveName);
			
			PlayerPrefs.SetInt(DressSet[CurrentIndex].HairSaveName+"IsBuy",1);
			for(int i = 0; i < replaceHairReaction.furnituredatas.Length;i++){
				if(replaceHairReaction.furnituredatas[i].furniture_save_name.CompareTo(DressSet[CurrentIndex].HairSaveName)==0){
					PlayerPrefs.SetInt(DressSet[CurrentIndex].HairSaveName+"IsSelect",1);
					PlayerPrefs.SetString("PlayerHair",DressSet[CurrentIndex].HairPath);
				}
				else{
					PlayerPrefs.SetInt(replaceHairReaction.furnituredatas[i].furniture_save_name+"IsSelect",0);
				}
			}
			
			PlayerPrefs.SetInt(DressSet[CurrentIndex].FaceSaveName+"IsBuy",1);
			for(int i = 0; i < replaceFaceReaction.furnituredatas.Length;i++){
				if(replaceFaceReaction.furnituredatas[i].furniture_save_name.CompareTo(DressSet[CurrentIndex].FaceSaveName)==0){
					PlayerPrefs.SetInt(DressSet[CurrentIndex].FaceSaveName+"IsSelect",1);
					PlayerPrefs.SetString("PlayerFace",DressSet[CurrentIndex].FacePath);
				}
				else{
					PlayerPrefs.SetInt(replaceFaceReaction.furnituredatas[i].furniture_save_name+"IsSelect",0);
				}
			}
			
			PlayerPrefs.SetInt(DressSet[CurrentIndex].BodySaveName+"IsBuy",1);
			for(int i = 0; i < replaceBodyReaction.furnituredatas.Length;i++){
				if(replaceBodyReaction.furnituredatas[i].furniture_save_name.CompareTo(DressSet[CurrentIndex].BodySaveName)==0){
					PlayerPrefs.SetInt(DressSet[CurrentIndex].BodySaveName+"IsSelect",1);
					PlayerPrefs.SetString("PlayerSkin",DressSet[CurrentIndex].BodyPath);
				}
				else{
					PlayerPrefs.SetInt(replaceBodyReaction.furnituredatas[i].furniture_save_name+"IsSelect",0);
				}
			}
			PlayerPrefs.SetInt(DressSet[CurrentIndex].TieSaveName+"IsBuy",1);
			for(int i = 0; i < replaceTieReaction.furnituredatas.Length;i++){
				if(replaceTieReaction.furnituredatas[i].furniture_save_name.CompareTo(DressSet[CurrentIndex].TieSaveName)==0){
					PlayerPrefs.SetInt(DressSet[CurrentIndex].TieSaveName+"IsSelect",1);
					PlayerPrefs.SetString("PlayerTie",DressSet[CurrentIndex].TiePath);
				}
				else{
					PlayerPrefs.SetInt(replaceTieReaction.furnituredatas[i].furniture_save_name+"IsSelect",0);
				}
			}
			
			PlayerPrefs.SetInt(DressSet[CurrentIndex].FeetSaveName+"IsBuy",1);
			for(int i = 0; i < replaceFeetReaction.furnituredatas.Length;i++){
				if(replaceFeetReaction.furnituredatas[i].furniture_save_name.CompareTo(DressSet[CurrentIndex].FeetSaveName)==0){
					PlayerPrefs.SetInt(DressSet[CurrentIndex].FeetSaveName+"IsSelect",1);
					PlayerPrefs.SetString("PlayerFeet",DressSet[CurrentIndex].FeetPath);
				}
				else{
					PlayerPrefs.SetInt(replaceFeetReaction.furnituredatas[i].furniture_save_name+"IsSelect",0);
				}
			}
		}
	}
	/// <summary>
	/// The index arrives as a string from the UI and must parse as an integer within DressSet.
	/// Example: with 100 coins, a price of 80 is paid and leaves 20, while a price of 120 opens the
	/// no-coin panel and changes nothing.
	/// </summary>
	public void ClickButton(string index){
		int iIndex = int.Parse(index);
		if(HaveBuy(iIndex)){
			CurrentIndex = iIndex;
			SetPlayerDress(true);
			InitDressState();
			PlaySound(ClickClip);
		}
		else{
			int Price = DressSet[iIndex].Price;
			if(Price <= PlayerPrefsKey.GetGameCoins()){
				PlaySound(BuyClip);
				PlayerPrefsKey.AddGameCoins(-Price);
				// The HaveBuy flag is written before InitDressState runs, so this item's buy
				// marker is hidden in the same pass.
				PlayerPrefs.SetInt("HaveBuy"+DressSet[iIndex].ItemSaveName,1);
				CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
				
				CurrentIndex = iIndex;
				SetPlayerDress(true);
				
				InitDressState();
			}
			else{
				PlaySound(ClickClip);
				Panel_NoCoin.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Only the current index keeps its select marker on. A buy marker is hidden when the item is
	/// free or its HaveBuy flag is 1; its price label is rewritten only when the marker is turned
	/// back on.
	/// </summary>
	void InitDressState(){
		for(int i = 0; i < SelectState.Count; i++){
			if(CurrentIndex == i){
				SelectState[i].SetActive(true);
			}
			else{
				if(SelectState[i].activeSelf){
					SelectState[i].SetActive(false);
				}
			}
		}
		for(int i = 0; i < BuyState.Count; i++){
            int iPrice = DressSet[i].Price;
            if ((iPrice == 0) || (PlayerPrefs.GetInt("HaveBuy" + DressSet[i].ItemSaveName, 0) == 1))
            {
                if(BuyState[i].activeSelf){
					BuyState[i].SetActive(false);
				}
			}
			else{
				if(!BuyState[i].activeSelf){
					BuyState[i].SetActive(true);
					BuyPrice[i].text = DressSet[i].Price.ToString();
				}
			}
		}
	}
	/// <summary>
	/// An item counts as owned when its price is 0, even without a HaveBuy flag.
	/// </summary>
	bool HaveBuy(int saveIndex){
		string SaveKey = DressSet[saveIndex].ItemSaveName;
		int Price = DressSet[saveIndex].Price;
		if(PlayerPrefs.GetInt("HaveBuy"+SaveKey,0)==0&&Price!=0) return false;
		return true;
	}
	public void ClickHideSelect(){
		PlaySound(ClickClip);
		Panel_Select.SetActive(false);
		BackButton.SetActive(false);
		Panel_Dress.SetActive(true);
	}
	/// <summary>
	/// All sounds share one AudioSource, so a new clip cuts off the one playing.
	/// </summary>
	void PlaySound(AudioClip clip){
		AudioSet.clip = clip;
		AudioSet.Play();
	}
	public List<ClownDressItems> DressSet;
	public GameObject Panel_Select;
	public GameObject Panel_Dress;
	public GameObject Panel_NoCoin;
	public GameObject Panel_FurnitureInfo;
	public GameObject BackButton;
	public UILabel CoinLabel;
	public UILabel DressNameLabel;
	public AudioSource AudioSet;
	public AudioClip ClickClip;
	public AudioClip BuyClip;
	
	public SkinnedMeshRenderer ClownRender;
	public Transform TieParent;
	public Transform HairParent;
	public ReactionCollection HairReaction;
	public ReactionCollection FaceReaction;
	public ReactionCollection BodyReaction;
	public ReactionCollection TieReaction;
	public ReactionCollection FeetReaction;
	
	ReplacFurnitureReaction replaceHairReaction = null;
	ReplacFurnitureReaction replaceFaceReaction = null;
	ReplacFurnitureReaction replaceBodyReaction = null;
	ReplacFurnitureReaction replaceTieReaction = null;
	ReplacFurnitureReaction replaceFeetReaction = null;
	
	public List<GameObject> SelectState;
	public List<GameObject> BuyState;
	public List<UILabel> BuyPrice;
	/// <summary>
	/// Index into DressSet of the outfit shown, and saved after a click.
	/// </summary>
	int CurrentIndex = 0;
}
