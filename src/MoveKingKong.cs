/*
 * Launches the player straight up and drops it back when MoveComplete reports this component's
 * action number, with delayed sounds started at launch. While IsMove and IsPlayerMove are set,
 * Update moves the player by fixed per-frame steps: up until local height 7, then down until -0.8.
 * On landing it shakes the camera, shows Item, and schedules HideChildItem one second later. A -1
 * event or a different action also runs HideChildItem, which clears flags, timers, coroutines,
 * animator bools and Item.
 */
using UnityEngine;
using System.Collections;

public class MoveKingKong : MonoBehaviour {
    public PlayerAniController playerControl;
    /// <summary>
    /// Called once on landing; nothing here fills it in, so it must be set in the inspector.
    /// </summary>
    public ShakeCamera CameraShake;

    public int CurrentAniType = 4;//角色動作

    public GameObject Item;
    /// <summary>
    /// Steps are per frame, not per second: 7 units up at 0.15 is about 47 frames, and 7.8 down at
    /// 0.1 is about 78.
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

    void Awake()
    {
        if (playerControl == null) { playerControl = FindObjectOfType<PlayerAniController>(); }
    }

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
        if (e == CurrentAniType && !IsMove)
        {
            // Each clip waits in its own coroutine for its ClipTime entry, so ClipTime needs at
            // least as many entries as Clips.
            if (Clips.Length > 0) for (int i = 0; i < Clips.Length; i++) StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
            IsMove = true;
            IsFall = false;
            IsPlayerMove = true;
            playerControl.playerAni.SetBool("Fall", false);
            playerControl.playerAni.SetBool("Land", false);
            return;
        }
        // Repeating the running action is ignored; any other action number while running cancels
        // it.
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

    void Update()
    {
        if (IsMove && IsPlayerMove)
        {
            if (IsFall)
            {
                PlayerTrans.localPosition += MoveDown;
                // Landing fires once because IsPlayerMove is cleared, while IsMove stays set until
                // the one-second cleanup.
                if (PlayerTrans.localPosition.y <= -0.8f)
                {
                    IsFall = false;
                    IsPlayerMove = false;
                    playerControl.playerAni.SetBool("Land", true);
                    CameraShake.shake();
                    Item.SetActive(true);
                    Invoke("HideChildItem", 1);
                }
            }
            else
            {
                PlayerTrans.localPosition += MoveUp;
                if (PlayerTrans.localPosition.y >= 7f)
                {
                    IsFall = true;
                    playerControl.playerAni.SetBool("Fall", true);
                }
            }
        }
    }

    void HideChildItem()
    {
        IsMove = false;
        IsPlayerMove = false;
        // Item hides here too, so a cancel before landing or the cleanup after it both leave Item
        // off.
        Item.SetActive(false);
        CancelInvoke();
        StopAllCoroutines();
        playerControl.playerAni.SetBool("Fall", false);
        playerControl.playerAni.SetBool("Land", false);
    }

    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
