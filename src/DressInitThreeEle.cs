/*
 * Dresses a character at load from saved choices. The stored 0-based type plus one and the dress
 * index (default 1) build the material path; for example, type 2 and dress 3 give
 * "<PathSet>/<PlayerName>_3_3". Elephant and lion types also restore their saved hair state.
 */
using UnityEngine;

public class DressInitThreeEle : MonoBehaviour {
	public SkinnedMeshRenderer Body;
	public GameObject[] ElephantHair;
	public GameObject LionMane;
	public string PlayerSaveName = "ParrotSkinOne";
	public string PlayerName = "ParrotSkinOne";
	public string PathSet = "ParrotSkinOne";
	public PlayerAniController.PlayerType PlayerType = PlayerAniController.PlayerType.ParrotCouple;
	void Start () {
		int id = PlayerPrefs.GetInt(PlayerSaveName, 0) +1;
		int index = PlayerPrefs.GetInt(PlayerSaveName + "DressIndex", 1);
		string path = PathSet+"/"+PlayerName + "_" + id.ToString() +"_" + index.ToString();
		Body.material = Resources.Load<Material>(path);
		if (PlayerType == PlayerAniController.PlayerType.ThreeElephant) {
			// With no saved value, hair piece 8 is shown. An id outside the array leaves every
			// hair piece hidden.
			int hairID = PlayerPrefs.GetInt("ElephantHairState", 8);
			for (int i = 0; i < ElephantHair.Length; i++) {
				if (i == hairID) {
					ElephantHair[hairID].SetActive(true);
				}
				else {
					if (ElephantHair[i].activeSelf) {
						ElephantHair[i].SetActive(false);
					}
					
				}
			}
		}
		else if (PlayerType == PlayerAniController.PlayerType.ThreeLion) {
			// The mane is shown while the saved state is 0, which is also the default.
			if (PlayerPrefs.GetInt("LionHairState", 0) == 0) {
				LionMane.SetActive(true);
			}
			else {
				LionMane.SetActive(false);
			}
		}
		
	}
}
