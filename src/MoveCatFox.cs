/*
 * Plays a scripted walk when PlayerAniController reports action CurrentAniType. Sounds are
 * scheduled, Item is shown, and timed Invokes send the player toward FoxMovePos, then back to
 * FoxIdlePos, and finally end the act. Update steers the walk each frame from the PlayerIsMove and
 * PlayerIsBack flags and finishes by turning the player to face 180 degrees. An event of -1, or
 * any other action number while running, stops everything through HideChildItem; only the timed
 * end also calls UIShowMore.
 */
using UnityEngine;
using System.Collections;

public class MoveCatFox : MonoBehaviour {
	public PlayerAniController playerControl;
	public int CurrentAniType = 4;
	Transform PlayerTrans;
	public GameObject Item;
	public Transform FoxMovePos;
	public Transform FoxIdlePos;
	
	bool PlayerIsMove;
	bool PlayerIsBack;
	
	[SerializeField]
	private bool IsMove;

	public AudioClip[] Clips;
	public float[] ClipTime;
	public float MoveTime = 10f;
	
	public float FoxMoveTime = 1f;
	public float FoxBackTime = 4f;
	float moveSpeed = 3f;
	float rotateSpeed = 4f;
	
	Vector3 PlayVec;
	Vector3 TargetPos;
	
	Vector3  euler;
	
	void Awake () {
		if (playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
	}

	void Start () {
		PlayerTrans = playerControl.transform;
		playerControl.MoveComplete += HandleMoveComplete;
	}

	void HandleMoveComplete (object sender, int e)
	{
		if (e == -1 && IsMove) {
			HideChildItem(false);
		}
		else if (e == CurrentAniType) {
			if (!IsMove) {
				if (Clips.Length > 0) {
					for (int i=0; i < Clips.Length; i++) {
						// ClipTime is read at the same index as Clips, so it needs at least as
						// many entries. Each delay counts from this event.
						StartCoroutine( PlaySound(Clips[i], ClipTime[i]));
					}
				}
	            IsMove = true;
				Item.SetActive(true);
				// All three delays count from this event, so FoxMoveTime < FoxBackTime < MoveTime
				// keeps walk out, walk back and end in that order.
				Invoke("MovePlayer", FoxMoveTime);
				Invoke("MovePlayerBack", FoxBackTime);
	            Invoke("HideHideChildItemCol", MoveTime);
			}
		}
		else  {
			if (IsMove){
				HideChildItem(false);
			}
		}
	}
	
	IEnumerator PlaySound(AudioClip sound, float time)
	{
		yield return new WaitForSeconds(time);
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play();
	}
	
	void MovePlayer(){
		PlayerIsMove = true;
		playerControl.playerAni.SetBool("Action2_Move", true);
		TargetPos = FoxMovePos.position;
	}
	
	void MovePlayerBack(){
		TargetPos = FoxIdlePos.position;
		PlayerIsMove = false;
		PlayerIsBack = true;
	}
	
	void Update(){
		if (IsMove) {
			if (PlayerIsMove) {
				// Within 0.1 units the player stops and stands there until MovePlayerBack gives a
				// new target.
				if(Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
				{
					PlayerIsMove = false;
				}
				SetMoveRotate();
			}
			else if(PlayerIsBack)
			{
				if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.2f) {
					RotatePlayer();
					// The walk animation is switched off only once the yaw settles within half a
					// degree of 180.
					if (PlayerTrans.rotation.eulerAngles.y >= 179.5f && PlayerTrans.rotation.eulerAngles.y <= 180.5f) {
						playerControl.playerAni.SetBool("Action2_Move", false);
						PlayerIsBack = false;
					}
				}
				else {
					SetMoveRotate();
				}
			}
		}
	}
	
	void SetMoveRotate(){
		// Steps along the current facing at moveSpeed units per second while easing the facing
		// toward the target, so the path curves. At 60 fps that is 0.05 units and a lerp factor of
		// about 0.067 per frame. Copying the player's height into TargetPos keeps LookRotation
		// level.
		PlayVec = PlayerTrans.position + PlayerTrans.forward * moveSpeed * Time.deltaTime;
		PlayerTrans.position = PlayVec;
		TargetPos.y = PlayerTrans.position.y;
		PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(TargetPos - PlayerTrans.position),
		                                  rotateSpeed * Time.deltaTime);
	}
	
	void RotatePlayer(){
		euler = PlayerTrans.rotation.eulerAngles;
		euler.y = Mathf.LerpAngle(euler.y, 180f, 2f * Time.deltaTime);
		// Pitch and roll are forced to zero, so only the yaw survives.
		PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
	}
	
	void HideHideChildItemCol(){
		HideChildItem(true);
	}
	
	void HideChildItem(bool IsComplete = true){
		IsMove = false;
		Item.SetActive(false);
		// Cancelling here drops the pending MovePlayer, MovePlayerBack and end calls and any
		// unplayed sounds, so an interrupted act cannot resume later.
		CancelInvoke();
		StopAllCoroutines();
		PlayerIsMove = false;
        PlayerIsBack = false;
		playerControl.playerAni.SetBool("Action2_Move", false);
		if (IsComplete) {
			UIShowMore.Instance.ShowMore();
		}
	}
	
	void OnDestroy(){
		// Unsubscribing stops the controller from calling into this component after it is
		// destroyed.
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
