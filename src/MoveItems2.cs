/*
 * Shows ChildItem with its "Play" trigger and scheduled sounds when PlayerAniController reports
 * action CurrentAniType, then hides it after MoveTime. When IsCameraMove is set, it also tweens
 * the main camera to Movetarget and back with DOTween. Start records the camera pose that every
 * reset and the return tween use. An event of -1, or another action number during a run, cancels
 * Invokes, coroutines and camera tweens and snaps the camera back.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MoveItems2 : MonoBehaviour {
	public PlayerAniController playerControl;
	public int CurrentAniType = 4;
	public GameObject ChildItem;
	public Animator ChildAni;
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
		// DOKill(false) stops the tweens without jumping them to their end, then the saved pose is
		// set directly.
		if (e == -1 && IsMove) {
			IsMove = false;
			CancelInvoke();
			StopAllCoroutines();
			if (ChildItem != null) {
				ChildItem.SetActive(false);
			}
			if (IsCameraMove) {
				Camera.main.transform.DOKill(false);
				Camera.main.transform.position = StartPos;
				Camera.main.transform.rotation = StartRot;
			}
		}
		else if (e == CurrentAniType) {
			if (!IsMove) {
				if (Clips.Length > 0) {
					for (int i=0; i < Clips.Length; i++) {
						StartCoroutine( PlaySound(Clips[i], ClipTime[i]));
					}
				}
                IsMove = true;
				if (ChildItem != null) {
					ChildItem.SetActive(true);
					// ChildAni must be assigned whenever ChildItem is.
					ChildAni.SetTrigger("Play");
				}
	            // MoveTime and DelayTime both count from this event, so the child can hide while
	            // the camera is still away or on its way back.
	            Invoke("HideChildItem", MoveTime);
				
				if (IsCameraMove) {
					Invoke("MoveCamera", DelayTime);
				}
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
	
	void MoveCamera(){
		Camera.main.transform.DOMove( Movetarget.position, MoveCameraTime).SetAutoKill();
		Camera.main.transform.DORotate( Movetarget.rotation.eulerAngles, MoveCameraTime).SetAutoKill();
		// DelayBackTime counts from the start of the outgoing tween, so it includes
		// MoveCameraTime. For example, 2 s out with DelayBackTime 5 leaves the camera at the
		// target for 3 s.
		Invoke("MoveCameraBack", DelayBackTime);
	}
	
	void MoveCameraBack(){
		// Finishing the return move also clears IsMove, whichever of this and the MoveTime timer
		// comes first.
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
