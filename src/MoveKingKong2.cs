/*
 * Drives a timed walk-out-and-back on the player when MoveComplete reports this component's action
 * number. Starting it shows Item, schedules the delayed sounds, and queues three timers. One sends
 * the player toward FoxMovePos, one turns it back toward FoxIdlePos, and one ends everything.
 * Update reads the two phase flags those timers set and steers the player each frame.
 * HideChildItem is the single exit for the end timer, a -1 event or another action, and clears
 * every flag, timer and coroutine.
 */
using UnityEngine;
using System.Collections;

public class MoveKingKong2 : MonoBehaviour {
    public PlayerAniController playerControl;
    public int CurrentAniType = 4;//角色動作

    private Transform PlayerTrans;
    /// <summary>
    /// Seconds from the start until cleanup; the defaults give walk-out at 1 s, walk-back at 4 s
    /// and the end at 10 s.
    /// </summary>
    public float MoveTime = 10;

    public GameObject Item;

    public Transform FoxMovePos;
    public Transform FoxIdlePos;

    public float FoxMoveTime = 1;
    public float FoxBackTime = 4;

    private float moveSpeed = 3f; // speed in meters/second
    private float rotateSpeed = 4f;
    /// <summary>
    /// Outbound and return flags for Update; the outbound one is checked first, so MovePlayerBack
    /// clears it when raising the return flag.
    /// </summary>
    private bool PlayerIsMove = false;
    private bool PlayerIsBack = false;

    private Vector3 PlayVec;
    private Vector3 TargetPos;
    private Vector3 euler;

    [SerializeField]
    private bool IsMove = false;

    public AudioClip[] Clips;
    /// <summary>
    /// Delay per clip, matched by index to Clips.
    /// </summary>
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
            // Clips with delays 0 and 2 start at 0 s and 2 s on the shared AudioSet; a later clip
            // replaces an earlier one still playing.
            if (Clips.Length > 0) for (int i = 0; i < Clips.Length; i++) StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
            IsMove = true;
            Item.SetActive(true);
            Invoke("MovePlayer", FoxMoveTime);
            Invoke("MovePlayerBack", FoxBackTime);
            Invoke("HideChildItem", MoveTime);
            return;
        }
        if (e == CurrentAniType && IsMove)
            return;
        // Any action other than this one, while running, ends the performance.
        if (IsMove)
            HideChildItem();
    }

    System.Collections.IEnumerator PlaySound(AudioClip sound, float time) {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    void MovePlayer() {
        PlayerIsMove = true;
        playerControl.playerAni.SetBool("Action2_Move", true);
        TargetPos = FoxMovePos.position;
    }

    void MovePlayerBack() {
        TargetPos = FoxIdlePos.position;
        PlayerIsMove = false;
        PlayerIsBack = true;
    }

    void Update() {
        if (IsMove) {
            if (PlayerIsMove) {
                // Reaching FoxMovePos only clears the flag; the step still runs this frame, and
                // Update idles until the return timer fires.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f) PlayerIsMove = false;
                SetMoveRotate();
            }
            else if (PlayerIsBack) {
                // Inside 0.2 m of FoxIdlePos walking stops and the player eases toward yaw 180;
                // within half a degree the walk animation is switched off.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.2f) {
                    RotatePlayer();
                    if (PlayerTrans.rotation.eulerAngles.y >= 179.5f)
                        if (PlayerTrans.rotation.eulerAngles.y <= 180.5f) {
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
    void SetMoveRotate() {
        PlayVec = PlayerTrans.position;
        // Moves along the current facing at 3 m/s, 0.05 m in a 1/60 s frame, while easing rotation
        // toward the target, so the player arcs toward it.
        PlayVec = PlayVec + PlayerTrans.forward * moveSpeed * Time.deltaTime;
        PlayerTrans.position = PlayVec;

        // Flattening the target to the player's height keeps the look rotation level.
        TargetPos.y = PlayerTrans.position.y;
        PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(TargetPos - PlayerTrans.position), rotateSpeed * Time.deltaTime);
    }
    void RotatePlayer() {
        euler = PlayerTrans.rotation.eulerAngles;
        // Moves yaw a 2*deltaTime share of the gap toward 180 each frame, the shorter way round.
        euler.y = Mathf.LerpAngle(euler.y, 180, 2f * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
    }

    void HideChildItem() {
        IsMove = false;
        Item.SetActive(false);
        // Cancelling here stops any walk or end timer still queued, so a cancelled run cannot
        // restart movement later.
        CancelInvoke();
        StopAllCoroutines();

        PlayerIsMove = false;
        PlayerIsBack = false;
        playerControl.playerAni.SetBool("Action2_Move", false);
    }
    void OnDestroy() {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
