/*
 * Runs the same item, sound and camera act as a timed response to action CurrentAniType, but
 * everything starts DelayStart seconds after the event, through DelayStartSet. Start records the
 * camera pose for resets and the return tween. An event of -1, or another action number while
 * running, cancels pending Invokes, coroutines and camera tweens and snaps the camera back.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MoveItems3 : MonoBehaviour {
	public PlayerAniController playerControl;
	public int CurrentAniType = 4;
	public GameObject ChildItem;
	public Animator ChildAni;
	public float DelayStart;
	[SerializeField]
	private bool IsMove;
	public AudioClip[] Clips;
	public float[] ClipTime;
	public float MoveTime = 10f;
	
	public bool IsCameraMove;
	public Transform Movetarget;
	public float DelayTime;
	public float MoveCameraTime;
	
	public float DelayBackTime;
	
	Vector3 StartPos = Vector3.zero;
	Quaternion StartRot = Quaternion.identity;
	
	void Awake () {
		if (playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		
	}

	void Start () {
		playerControl.MoveComplete += HandleMoveComplete;
		if (IsCameraMove) {
			StartPos = Camera.main.transform.position;
			StartRot = Camera.main.transform.rotation;
		}
	}
	
	void HandleMoveComplete (object sender, int e)
	{
		// Because IsMove is already true during the DelayStart wait, a reset in that window also
		// cancels the pending DelayStartSet.
		if (e == -1 && IsMove) {
			IsMove = false;
			CancelInvoke();
			StopAllCoroutines();
			if (ChildItem != null) {
				ChildItem.SetActive(false);
			}
			if (IsCameraMove) {
				// DOKill(false) halts the tweens where they are rather than finishing them, then
				// the saved pose is written directly.
				Camera.main.transform.DOKill(false);
				Camera.main.transform.position = StartPos;
				Camera.main.transform.rotation = StartRot;
			}
		}
		else if (e == CurrentAniType) {
			if (!IsMove) {
	            // IsMove is set at once, so a second matching event during the wait does not queue
	            // another start.
	            IsMove = true;
				Invoke("DelayStartSet", DelayStart);
			}
		}
		else  {
			if (ChildItem != null && ChildItem.activeSelf){
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
				ChildItem.SetActive(false);
				if (IsCameraMove) {
					Camera.main.transform.DOKill(false);
					Camera.main.transform.position = StartPos;
					Camera.main.transform.rotation = StartRot;
				}
			}
			else if (IsMove) {
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
				if (IsCameraMove) {
					Camera.main.transform.DOKill(false);
					Camera.main.transform.position = StartPos;
					Camera.main.transform.rotation = StartRot;
				}
			}
		}
	}
	
	IEnumerator PlaySound(AudioClip sound, float time)
	{
		yield return new WaitForSeconds(time);
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play();
	}
	
	void DelayStartSet(){
		if (Clips.Length > 0) {
			for (int i=0; i < Clips.Length; i++) {
				// ClipTime needs an entry for every clip; each delay counts from here, not from
				// the event.
				StartCoroutine( PlaySound(Clips[i], ClipTime[i]));
			}
		}
		if (ChildItem != null) {
			ChildItem.SetActive(true);
			ChildAni.SetTrigger("Play");
		}
		// MoveTime and DelayTime start after DelayStart: DelayStart 1 and MoveTime 10 hide the
		// child 11 s after the event.
		Invoke("HideChildItem", MoveTime);
		
		if (IsCameraMove) {
			Invoke("MoveCamera", DelayTime);
		}
	}
	
	void MoveCamera(){
		Camera.main.transform.DOMove( Movetarget.position, MoveCameraTime).SetAutoKill();
		Camera.main.transform.DORotate( Movetarget.rotation.eulerAngles, MoveCameraTime).SetAutoKill();
		// DelayBackTime counts from the start of the outgoing tween, so the camera holds at the
		// target for DelayBackTime minus MoveCameraTime.
		Invoke("MoveCameraBack", DelayBackTime);
	}
	
	void MoveCameraBack(){
		// The return tween's end hides the child and clears IsMove, which can come before or after
		// the MoveTime timer.
		Camera.main.transform.DOMove( StartPos, MoveCameraTime).SetAutoKill().OnComplete(HideChildItem);
		Camera.main.transform.DORotate( StartRot.eulerAngles, MoveCameraTime).SetAutoKill();
	}
	
	void HideChildItem(){
		IsMove = false;
		if (ChildItem != null) {
			ChildItem.SetActive(false);
		}
	}
	
	void OnDestroy(){
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
