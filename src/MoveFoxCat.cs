/*
 * Runs a scripted walk-out-and-back performance on the player when the player controller's
 * MoveComplete event reports this component's action number. Starting the performance shows Item
 * and schedules the delayed sounds. It also queues three timers: a walk toward FoxMovePos, a walk
 * back toward FoxIdlePos, and the end. Update steers the player each frame from the two phase
 * flags those timers set. HideChildItem resets flags, timers and coroutines, so a -1 event, a
 * different action and the MoveTime timer all end the performance the same way.
 */
using UnityEngine;
using System.Collections;

public class MoveFoxCat : MonoBehaviour
{
    public PlayerAniController playerControl;
    /// <summary>
    /// Action number from MoveComplete that starts the performance; -1 from the same event cancels
    /// one that is running.
    /// </summary>
    public int CurrentAniType = 4;//角色動作

    private Transform PlayerTrans;
    /// <summary>
    /// Seconds from the start until cleanup; with the defaults 1, 4 and 10, the walk-out begins at
    /// 1 s, the walk-back at 4 s and cleanup at 10 s.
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
    /// Phase flags read by Update, outbound checked first; MovePlayerBack clears the outbound flag
    /// when it raises the return flag, so the return starts at FoxBackTime even if FoxMovePos was
    /// never reached.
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
    /// Delay in seconds for the clip at the same index in Clips; it needs at least as many entries
    /// as Clips.
    /// </summary>
    public float[] ClipTime;

    void Awake()
    {
        // Inspector value wins; otherwise the first PlayerAniController in the scene is used.
        if (playerControl == null) { playerControl = FindObjectOfType<PlayerAniController>(); }
    }

    void Start()
    {
        PlayerTrans = playerControl.transform;
        // Paired with the unsubscribe in OnDestroy.
        playerControl.MoveComplete += HandleMoveComplete;
    }

    void HandleMoveComplete(object sender, int e)
    {
        // A -1 only cancels while a performance is running; otherwise it falls through and is
        // ignored.
        if (e == -1 && IsMove)
        {
            HideChildItem();
            return;
        }
        if (e == CurrentAniType && !IsMove)
        {
            // Each clip waits in its own coroutine, so delays 0 and 2 play at 0 s and 2 s on the
            // shared AudioSet, and the later clip replaces the earlier one.
            if (Clips.Length > 0) for (int i = 0; i < Clips.Length; i++) StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
            IsMove = true;
            Item.SetActive(true);
            Invoke("MovePlayer", FoxMoveTime);
            Invoke("MovePlayerBack", FoxBackTime);
            Invoke("HideChildItem", MoveTime);
            return;
        }
        // Repeating the running action is ignored, while any other action number ends it.
        if (e == CurrentAniType && IsMove)
            return;
        if (IsMove)
            HideChildItem();
    }

    System.Collections.IEnumerator PlaySound(AudioClip sound, float time)
    {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    void MovePlayer()
    {
        PlayerIsMove = true;
        playerControl.playerAni.SetBool("Action2_Move", true);
        TargetPos = FoxMovePos.position;
    }

    void MovePlayerBack()
    {
        TargetPos = FoxIdlePos.position;
        PlayerIsMove = false;
        PlayerIsBack = true;
    }

    void Update()
    {
        if (IsMove)
        {
            if (PlayerIsMove)
            {
                // Arrival clears the outbound flag, but this frame still steps; Update then idles
                // until MovePlayerBack sets the return phase.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f) PlayerIsMove = false;
                SetMoveRotate();
            }
            else if (PlayerIsBack)
            {
                // Within 0.2 m of FoxIdlePos the player stops walking and only turns toward yaw
                // 180; the walk animation ends once yaw is within half a degree of it.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.2f)
                {
                    RotatePlayer();
                    if (PlayerTrans.rotation.eulerAngles.y >= 179.5f)
                        if (PlayerTrans.rotation.eulerAngles.y <= 180.5f)
                        {
                            playerControl.playerAni.SetBool("Action2_Move", false);
                            PlayerIsBack = false;
                        }
                }
                else
                {
                    SetMoveRotate();
                }
            }
        }
    }
    void SetMoveRotate()
    {
        PlayVec = PlayerTrans.position;
        // Walks along the current facing at 3 m/s, e.g. 0.05 m in a 1/60 s frame, while turning
        // toward the target, so the path curves instead of heading straight there.
        PlayVec = PlayVec + PlayerTrans.forward * moveSpeed * Time.deltaTime;
        PlayerTrans.position = PlayVec;

        // Putting the target at the player's height keeps LookRotation level, so the player only
        // turns about the vertical axis.
        TargetPos.y = PlayerTrans.position.y;
        PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(TargetPos - PlayerTrans.position), rotateSpeed * Time.deltaTime);
    }
    void RotatePlayer()
    {
        euler = PlayerTrans.rotation.eulerAngles;
        // Each frame moves yaw a 2*deltaTime fraction of the remaining angle toward 180, taking
        // the shorter way round.
        euler.y = Mathf.LerpAngle(euler.y, 180, 2f * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
    }

    /// <summary>
    /// Shared cleanup, reached by the MoveTime timer, a -1 cancel or another action; it stops all
    /// pending timers and sounds too.
    /// </summary>
    void HideChildItem()
    {
        IsMove = false;
        Item.SetActive(false);
        CancelInvoke();
        StopAllCoroutines();

        PlayerIsMove = false;
        PlayerIsBack = false;
        playerControl.playerAni.SetBool("Action2_Move", false);
    }

    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
