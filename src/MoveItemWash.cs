/*
 * Lets the player drag a washing item over the character once the player controller reports the
 * matching move code. The event handler shows the item at its saved start position and locks the
 * controller through isMove. Update then starts a drag when the pointer presses on a collider
 * named Wash, moves the item with the pointer and ends the drag on release. Ending hides the item
 * and its effect, stops the wash animation and audio, frees the controller and resets the player
 * to idle; body effects appear 1.5 s after a drag starts and vanish 1.5 s after it ends.
 */
using UnityEngine;

public class MoveItemWash : MonoBehaviour {
	void Awake(){
		if(playerControl == null){
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		// ChildItem must be assigned at this point; its starting local position is restored each
		// time the item is shown.
		BallPos = ChildItem.transform.localPosition;
	}
	// Use this for initialization
	void Start () {
		playerControl.MoveComplete +=HandleMoveComplete;
	}
	
	void HandleMoveComplete (object sender, int e) {
		if(e == -1 && IsMove){
			HideChildItem();
			return;
		}
		if(e ==CurrentAniType && !IsMove){
			IsMove = true;
			IsItemMove = false;
			if(ChildItem != null){
				ChildItem.SetActive(true);
				GuideHand.SetActive(true);
				ChildItem.transform.localPosition = BallPos;
				
			}
			if(Effect.activeSelf) Effect.SetActive(false);
			playerControl.isMove = true;
		}
		else if(e !=CurrentAniType && IsMove){
			HideChildItem();
		}
	}
	
	void Update(){
		if(IsMove){
			if(Input.GetMouseButton(0) && !IsItemMove){
				_ray =Camera.main.ScreenPointToRay(Input.mousePosition);
				// Raycasts up to 100 units from the main camera; the drag starts only on a hit
				// whose collider is named exactly Wash.
				if(Physics.Raycast(_ray,out objhit,100f)){
					if(objhit.collider.name.CompareTo("Wash")==0){
						IsItemMove = true;
						Effect.SetActive(true);
						GuideHand.SetActive(false);
						Invoke("DelayShowEffect",1.5f);
						playerControl.playerAni.SetBool("Wash",true);
						WashAudio.Play();
					}
				}
			}
			if(Input.GetMouseButton(0) && IsItemMove){
				// Uses the item's own screen depth so the pointer converts to a world point at
				// that depth, then restores its z. Example: a pointer mapping to x 0.9, y 1.5
				// places the item at x 0.6, y 1.8.
				Vector3 ItemScreenPos =Camera.main.WorldToScreenPoint(ChildItem.transform.position);
				SetVec.Set(Input.mousePosition.x,Input.mousePosition.y,ItemScreenPos.z);
				SetVec2 = Camera.main.ScreenToWorldPoint(SetVec);
				SetVec2.Set(SetVec2.x,SetVec2.y,ChildItem.transform.position.z);
				SetVec2.x = Mathf.Clamp(SetVec2.x,-0.6f,0.6f);
				SetVec2.y = Mathf.Clamp(SetVec2.y,1.8f,2.5f);
				ChildItem.transform.position = SetVec2;
			}
			if(Input.GetMouseButtonUp(0) && IsItemMove){
				HideChildItem();
			}
		}
	}
	void DelayShowEffect(){
		for(int i = 0; i < BodyEffect.Length;i++){
			BodyEffect[i].SetActive(true);
		}
	}
	/// <summary>
	/// Called both from the event handler and on pointer release.
	/// </summary>
	void HideChildItem()
	{
			IsMove = false;
			playerControl.playerAni.SetBool("Wash",false);
			Invoke("DelayHideEffect",1.5f);
			Effect.SetActive(false);
			ChildItem.SetActive(false);
			WashAudio.Stop();
			playerControl.isMove = false;
			playerControl.ResetPlayerIdlePos ();
	}
	void DelayHideEffect(){
		for(int i = 0; i < BodyEffect.Length;i++){
			BodyEffect[i].SetActive(false);
		}
	}
	public PlayerAniController playerControl;
	public GameObject ChildItem;
	public GameObject Effect;
	public GameObject [] BodyEffect;
	public GameObject GuideHand;
	public Transform StartPos;
	public AudioSource WashAudio;
	[SerializeField]bool IsMove = false;
	[SerializeField] bool IsItemMove = false;
	public int CurrentAniType = 4;
	Vector3 BallPos = Vector3.zero;
	Vector3 SetVec = Vector3.zero;
	Vector3 SetVec2 = Vector3.zero;
	
	private Ray _ray;
	private RaycastHit objhit;
	void OnDestroy(){
		playerControl.MoveComplete -=HandleMoveComplete;
	}
}
