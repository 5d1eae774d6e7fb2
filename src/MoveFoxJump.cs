/*
 * Launches the player straight up and drops it back when MoveComplete reports this component's
 * action number, and starts delayed sounds at launch. While IsMove and IsPlayerMove are both set,
 * Update moves the player by fixed steps. It rises until local height 7, then falls until -0.8. At
 * that point it sets the landing animation and schedules HideChildItem one second later.
 * HideChildItem also runs on a -1 event or a different action, clearing flags, timers, coroutines
 * and animator bools.
 */
using UnityEngine;
using System.Collections;

public class MoveFoxJump : MonoBehaviour {
    public PlayerAniController playerControl;

    public int CurrentAniType = 4;//角色動作

    /// <summary>
    /// Per-frame steps not scaled by time: rising from local y 0 to 7 at 0.15 takes about 47
    /// frames, and falling from 7 to -0.8 at 0.1 takes about 78, so the timing follows frame rate.
    /// </summary>
    Vector3 MoveUp = new Vector3(0, 0.15f, 0);
    Vector3 MoveDown = new Vector3(0, -0.1f, 0);

    [SerializeField]
    private bool IsMove = false;
    private bool IsPlayerMove = false;
    [SerializeField]
    private bool IsFall = false;
    private Transform PlayerTrans;

    public AudioClip[] Clips;
    public float[] ClipTime;

    void Awake() {
        if (playerControl == null) { playerControl = FindObjectOfType<PlayerAniController>(); }
    }

    void Start() {
        PlayerTrans = playerControl.transform;
        playerControl.MoveComplete += HandleMoveComplete;
    }	

    void HandleMoveComplete(object sender, int e) {
        if (e == -1 && IsMove) {
            HideChildItem();
            return;
        }
        if (e == CurrentAniType && !IsMove) {
            // Every clip gets its own delayed coroutine; ClipTime must be at least as long as
            // Clips.
            if (Clips.Length > 0) for (int i = 0; i < Clips.Length; i++) StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
            IsMove = true;
            // Reset before the climb so the rise starts from the upward branch with both animator
            // bools off.
            IsFall = false;
            IsPlayerMove = true;
            playerControl.playerAni.SetBool("Fall", false);
            playerControl.playerAni.SetBool("Land", false);
            return;
        }
        // Repeating the running action is ignored; any other action number while running ends the
        // jump.
        if (e == CurrentAniType && IsMove)
            return;
        if (IsMove)
            HideChildItem();
    }

    System.Collections.IEnumerator PlaySound(AudioClip sound, float time) {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    void Update() {
        if (IsMove && IsPlayerMove) {
            if (IsFall) {
                PlayerTrans.localPosition += MoveDown;
                // Landing stops movement but leaves IsMove set until the one-second timer fires,
                // so a repeat of this action in that second is still ignored.
                if (PlayerTrans.localPosition.y <= -0.8f) {
                    IsFall = false;
                    IsPlayerMove = false;
                    playerControl.playerAni.SetBool("Land", true);
                    Invoke("HideChildItem", 1);
                }
            }
            else {
                PlayerTrans.localPosition += MoveUp;
                if (PlayerTrans.localPosition.y >= 7f) {
                    IsFall = true;
                    playerControl.playerAni.SetBool("Fall", true);
                }
            }
        }
    }

    void HideChildItem() {
        IsMove = false;
        IsPlayerMove = false;
        CancelInvoke();
        StopAllCoroutines();
        playerControl.playerAni.SetBool("Fall", false);
        playerControl.playerAni.SetBool("Land", false);
    }

    void OnDestroy() {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
