/*
 * Plays a multi-stage swing stunt through the CurrentStep state machine in Update, started when
 * MoveComplete reports this component's action number. The player walks to MovePos (1), turns to
 * yaw 270 (2), dashes to SwingPos (3), and is parented under PlayerParent with hand IK on while
 * ItemAni swings (4). Near x 0 it is released and drops to height -1.69 (5). After a one-second
 * timer it walks to IdlePos (6) and turns to yaw 180 (7), then ends in HideChildItem.
 * HideChildItem is also the cancel path: it undoes IK, parenting, animator bools, music, timers
 * and effects, and calls the controller's idle reset.
 */
using UnityEngine;

public class MoveKingKong5 : MonoBehaviour {
    public PlayerAniController playerControl;
    public int CurrentAniType = 4;//角色動作
    public MoveKingKongHand HandControl;

    public ShakeCamera CameraShake;
    [SerializeField]
    private int CurrentStep = -1;
    [SerializeField]
    private bool IsMove = false;
    /// <summary>
    /// Step 4's swing ramp value and hold timer; only HideChildItem sets them back to zero.
    /// </summary>
    private float ShakeSpeed;
    private float SwingTime;
    [SerializeField]
    private Transform PlayerTrans;

    public GameObject Item;
    public GameObject ItemEffect;
    public Animator ItemAni;

    public Transform PlayerParent;
    public Transform PlayerIdleParent;

    private float moveSpeed = 2f; // speed in meters/second
    public Transform MovePos;
    public Transform SwingPos;
    public Transform IdlePos;
    /// <summary>
    /// TargetPos is flattened to the player's height each frame for facing, while TargetPos2 keeps
    /// the real point for MoveTowards, so the player can climb or sink toward it yet look level.
    /// </summary>
    private Vector3 TargetPos = Vector3.zero;
    private Vector3 TargetPos2 = Vector3.zero;

    private float rotateSpeed = 4f;
    private Vector3 euler;
    private Vector3 euler2;
    public AudioSource AudioMusic;
    /// <summary>
    /// Indexes 0 to 3 are played at walk-out, swing dash, release and walk-back, so at least four
    /// clips are needed.
    /// </summary>
    public AudioClip[] Clips;

    void Awake()
    {
        if (playerControl == null) { playerControl = FindObjectOfType<PlayerAniController>(); }
    }

    // Use this for initialization
    void Start()
    {
        PlayerTrans = playerControl.transform;
        playerControl.MoveComplete += HandleMoveComplete;
    }	

    void HandleMoveComplete(object sender, int e)
    {
        if (e == -1 && IsMove)
        {
            HideChildItem();
            return;
        }
        // Starting sets step 1 directly through MovePlayer, so the walk begins on the next Update.
        if (e == CurrentAniType && !IsMove)
        {
            IsMove = true;
            Item.SetActive(true);
            AudioMusic.Play();
            MovePlayer();
            return;
        }
        // Repeating the running action is ignored; any other action number while running cancels
        // the stunt.
        if (e == CurrentAniType && IsMove)
            return;
        if (IsMove)
            HideChildItem();
    }

    void PlaySound(AudioClip sound)
    {
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    void MovePlayer()
    {
        PlaySound(Clips[0]);
        moveSpeed = 2f;
        CurrentStep = 1;
        TargetPos = MovePos.position;
        TargetPos2 = MovePos.position;
        playerControl.playerAni.SetBool("action5_move", true);
    }

    void MovePlayerToSwing()
    {
        PlaySound(Clips[1]);
        // The dash to the swing runs at 8 m/s against 2 m/s for the walks.
        moveSpeed = 8f;
        CurrentStep = 3;
        TargetPos = SwingPos.position;
        TargetPos2 = SwingPos.position;
    }

    void MovePlayerBack()
    {
        PlaySound(Clips[3]);
        moveSpeed = 2f;
        CurrentStep = 6;
        TargetPos = IdlePos.position;
        TargetPos2 = IdlePos.position;
    }

    void Update()
    {
        if (IsMove)
        {
            switch (CurrentStep)
            {
                case 1://move
                    if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                    {
                        CurrentStep = 2;
                    }
                    SetMoveRotate();
                    break;
                case 2://rotate first
                    // Advances once yaw is within half a degree of 270; RotatePlayer still runs
                    // this frame, and step 3 takes over from the next.
                    if (PlayerTrans.rotation.eulerAngles.y >= 269.5f)
                        if (PlayerTrans.rotation.eulerAngles.y <= 270.5f)
                        {
                            playerControl.playerAni.SetBool("action5_step", true);
                            MovePlayerToSwing();
                        }
                    RotatePlayer();
                    break;
                case 3://move to swing
                    if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                    {
                        playerControl.playerAni.SetBool("action5_step", false);
                        #region move
                        // Hand IK pins the hands to the swing, and parenting under PlayerParent
                        // makes the player follow it as ItemAni moves.
                        HandControl.IsSetIK = true;

                        PlayerTrans.SetParent(PlayerParent);

                        ItemAni.SetBool("Move",true);
                        CurrentStep = 4;
                        #endregion
                    }
                    SetMoveRotate();
                    break;
                case 4://swing
                    // The ramp adds 0.005 per frame, not per second: 0 to 1.5 takes 300 frames, 5
                    // s at 60 fps, and the 2 s hold starts only after that.
                    if (ShakeSpeed < 1.5f)
                    {
                        ShakeSpeed += 0.005f;
                        ItemAni.SetFloat("MoveSpeed", ShakeSpeed);
                        ItemAni.SetFloat("MoveExtent", ShakeSpeed);
                    }
                    else
                    {
                        SwingTime+=Time.deltaTime;
                        if (SwingTime >= 2)
                        {
                            float PosX = PlayerTrans.position.x;
                            // Release waits until the player's world x is within 1 of 0; outside
                            // that band the check repeats every frame as the swing moves.
                            if (PosX >= -1f && PosX <= 1f)
                            {
                                #region idle
                                HandControl.IsSetIK = false;
                                PlayerTrans.SetParent(PlayerIdleParent);
                                Item.SetActive(false);
                                // A level yaw of 180 and a target straight below at height -1.69
                                // set up the vertical drop of step 5.
                                PlayerTrans.rotation = Quaternion.Euler(0, 180, 0);
                                TargetPos = new Vector3(PlayerTrans.position.x, -1.69f, PlayerTrans.position.z);
                                TargetPos2 = new Vector3(PlayerTrans.position.x, -1.69f, PlayerTrans.position.z);
                                moveSpeed = 1f;
                                CurrentStep = 5;
                                #endregion
                                moveSpeed = 2f;
                                playerControl.playerAni.SetBool("action5_roll", true);
                                PlaySound(Clips[2]);
                            }
                        }
                    }
                    break;
                case 5://下降
                    // Landing fires once: CurrentStep -1 stops further steps, and the timer
                    // resumes at step 6 after one second.
                    if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                    {
                        CurrentStep = -1;
                        playerControl.playerAni.SetBool("action5_land", true);
                        ItemEffect.SetActive(true);
                        ItemEffect.transform.position = PlayerTrans.position;
                        CameraShake.shake();
                        Invoke("MovePlayerBack", 1);
                    }
                    // The drop ignores TargetPos and falls straight down at moveSpeed; the
                    // distance check above is what stops it.
                    SetMoveDown();
                    break;
                case 6://走回去
                    if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                    {
                        CurrentStep = 7;
                    }
                    SetMoveRotate();
                    break;
                case 7://rotate first
                    // Step 7 hands straight to HideChildItem once yaw is within half a degree of
                    // 180, which ends the stunt.
                    if (PlayerTrans.rotation.eulerAngles.y >= 179.5f)
                        if (PlayerTrans.rotation.eulerAngles.y <= 180.5f)
                        {
                            playerControl.playerAni.SetBool("action5_move", false);
                            CurrentStep = -1;
                            HideChildItem();
                        }
                    RotatePlayerIdle();
                    break;
            }
        }
    }
    void SetMoveRotate()
    {
        // Moves straight toward TargetPos2 without overshooting, e.g. at 2 m/s by 0.033 m in a
        // 1/60 s frame, while facing eases toward TargetPos.
        PlayerTrans.position = Vector3.MoveTowards(PlayerTrans.position, TargetPos2, moveSpeed * Time.deltaTime);
        TargetPos.y = PlayerTrans.position.y;
        PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(TargetPos - PlayerTrans.position), rotateSpeed * Time.deltaTime);
    }
    void SetMoveDown()
    {
        PlayerTrans.position += Vector3.down * moveSpeed * Time.deltaTime;
    }
    void RotatePlayer()
    {
        euler = PlayerTrans.rotation.eulerAngles;
        // Moves yaw a 4*deltaTime share of the gap toward 270 each frame, the shorter way round.
        euler.y = Mathf.LerpAngle(euler.y, 270, 4f * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
    }
    void RotatePlayerIdle()
    {
        euler2 = PlayerTrans.rotation.eulerAngles;
        // Uses rate 1 instead of 4, so the final turn to 180 is slower than the step 2 turn.
        euler2.y = Mathf.LerpAngle(euler2.y, 180, 1f * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler2.y, 0);
    }

    void HideChildItem()
    {
        IsMove = false;
        CurrentStep = -1;
        // Undoes whichever step was interrupted: IK, swing state and all four animator bools reset
        // whatever the step.
        if (HandControl.IsSetIK)
            HandControl.IsSetIK = false;
        ShakeSpeed = 0;
        SwingTime = 0;
        CancelInvoke();
        StopAllCoroutines();
        AudioMusic.Stop();
        playerControl.playerAni.SetBool("action5_move", false);
        playerControl.playerAni.SetBool("action5_step", false);
        playerControl.playerAni.SetBool("action5_roll", false);
        playerControl.playerAni.SetBool("action5_land", false);
        // Reparents only if the player is still on the swing, which covers a cancel during step 4.
        if (PlayerTrans.parent == PlayerParent)
            PlayerTrans.SetParent(PlayerIdleParent);
        // Runs after reparenting, so the player is already back under PlayerIdleParent when the
        // controller resets it.
        playerControl.ResetPlayerIdlePos();

        Item.SetActive(false);
        ItemEffect.SetActive(false);
    }
    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
