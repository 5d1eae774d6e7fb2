/*
 * Plays a juggling act when the player controller reports the matching move code. It schedules
 * sounds, shows and animates a child prop, triggers the player's Juggle animation and hides the
 * prop after MoveTime seconds. Any other code, or -1 during the act, cancels pending timers and
 * sounds.
 */
using UnityEngine;
using System.Collections;

public class MoveItemClownJuggle : MonoBehaviour {
	void Awake(){
		if(playerControl == null){
			playerControl = FindObjectOfType<PlayerAniController>();
		}
	}
	// Use this for initialization
	void Start () {
		playerControl.MoveComplete +=HandleMoveComplete;
	}
	
	void HandleMoveComplete (object sender, int e) {
		// A code of -1 stops a running act and returns early, so the branches below never see it.
		if(e == -1 && IsMove){
			IsMove = false;
			CancelInvoke();
			StopAllCoroutines();
			if(ChildItem != null){
				ChildItem.SetActive(false);
			}
			return;
		}
		if(e ==CurrentAniType && !IsMove){
	
			if (Clips.Length > 0) {
				for(int i = 0; i < Clips.Length; i++){
					// Each clip waits for its matching ClipTime entry, so ClipTime needs at least
					// as many entries as Clips.
					StartCoroutine(PlaySound(Clips[i],ClipTime[i]));
				}
	
			}
			
			IsMove = true;
			if(ChildItem != null){
				ChildItem.SetActive(true);
				ChildAni.SetTrigger("Play");
            }
            Invoke("HideChildItem", MoveTime);
            playerControl.playerAni.SetTrigger("Juggle");
        }
		else if(e!=CurrentAniType){
			if(ChildItem != null&&ChildItem.activeSelf){
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
				ChildItem.SetActive(false);
			}
			else if(IsMove){
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
			}
		}
	}

	IEnumerator PlaySound (AudioClip sound, float time) {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play ();
	}
   
    void HideChildItem()
    {
        IsMove = false;
        if (ChildItem != null)
        {
            ChildItem.SetActive(false);
        }
    }
    public PlayerAniController playerControl;
	public GameObject ChildItem;
	public Animator ChildAni;
	[SerializeField]bool IsMove = false;
	public int CurrentAniType = 4;
	
	public float MoveTime = 10.0f;
	
	public AudioClip [] Clips;
	public float [] ClipTime;
	/// <summary>
	/// Unsubscribes so the controller's event stops calling into this destroyed object.
	/// </summary>
	void OnDestroy(){
		playerControl.MoveComplete -=HandleMoveComplete;
	}
}
