/*
 * Drives a character's Animator, audio and events from player input and UI calls. Update reads
 * each mouse press and release. A short, still tap on a named collider becomes a touch type, and a
 * longer movement becomes a swipe type; both go to ClickPartsAni. UI buttons reach AnimalAniSet
 * through ClickAniButton, which may show an ad before ActionAnimation sets the action. Animator
 * tags such as BigAction, EnterGame and PartsAni gate each path so new input does not cut into
 * running states, and listeners learn of each step through integer-coded events while
 * RepeatStateMachine is set to PlayAction on most interactions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class PlayerAniController : MonoBehaviour {

    public PlayerType CurrentPlayerType;
    public SceneType CurrentScene;
    public AudioClip[] BigActions;
    public AudioClip[] TouchActions;

    public AudioSource AudioSet;
    public SkinnedMeshRenderer BlendShapes;
    public Transform PlayerPos;
    /// <summary>
    /// Captured with startPosition in Awake and restored by ResetPlayerStartPos when the character
    /// enters the screen.
    /// </summary>
    Quaternion startRotation;

    [HideInInspector]
    public Animator playerAni;

    Vector3 TouchBegin;
    float TouchBeginTime;

    /// <summary>
    /// Every event shares this signature; the int is a code whose meaning depends on the caller,
    /// such as -1 from EnterScreen, 33 for the PrettyGirl guess-game case, an action number, or 20
    /// when a drag starts or ends.
    /// </summary>
    public delegate void EventHandler(object sender, int name);//动画播放事件
    public event EventHandler MoveComplete;
    public event EventHandler MovePrologue;
    public event EventHandler ParticleSet;
    public event EventHandler TouchCall;
    /// <summary>
    /// Raised by SetListenState with 0/1 for listen on/off and by SetSpeakState with 2/3 for speak
    /// on/off.
    /// </summary>
    public event EventHandler ListenCall;

    /// <summary>
    /// Used as an upper bound: a release later than 0.2 s after the press is never treated as a
    /// tap.
    /// </summary>
    const float ClickMinTime = 0.2f;//点击最短时长

    
    [Header("Click Head")]
    public Transform HeadPos;
    public Vector3 EffectOffset;
    public GameObject ClickHeadEffect;
    /// <summary>
    /// Counts rapid successive head taps; ClickHeadDelay fires the head effect once it reaches 5.
    /// </summary>
    public int ClickHeadNumber;
    /// <summary>
    /// Time of the previous head tap; ClickHeadJudge reads 0 as no earlier tap.
    /// </summary>
    public float BeforeTime;

    Vector3 startPosition = Vector3.zero;
    bool isCanClick = true;//是否可以点击

    /// <summary>
    /// Pixel threshold separating taps from swipes; Start replaces this 80 with 38400 /
    /// Screen.width, so a 480-pixel-wide screen keeps 80 and a 1920-pixel one gets 20.
    /// </summary>
    float MoveDistance = 80f;
    /// <summary>
    /// Last requested button action; AnimalAniSet stores it before any gate, and ActionAnimation
    /// reads it later, including from ad callbacks.
    /// </summary>
    int ActionNumber = 1;
    /// <summary>
    /// While true, Update ignores all mouse input; StartDrag and EndDrag toggle it.
    /// </summary>
    public bool isMove;//是否是拖曳到垃圾桶状态
    public RepeatStateMachine repeatSet;

    /// <summary>
    /// Needs an Animator and a RepeatStateMachine on the same GameObject, fetched here before
    /// OnEnable and Start use them; the screen is also kept from dimming.
    /// </summary>
    void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        playerAni = this.gameObject.GetComponent<Animator>();
        repeatSet = this.gameObject.GetComponent<RepeatStateMachine>();

        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
    }

    void Start() {
        MoveDistance = 38400f / Screen.width;

        playerAni.enabled = true;
        // Plays the entrance once the Animator is enabled.
        EnterScreen();
    }

    /// <summary>
    /// Pairs with OnDisable so the Animator only runs while this component is enabled.
    /// </summary>
    void OnEnable() {
        playerAni.enabled = true;
    }

    void OnDisable() {
        playerAni.enabled = false;
    }

    void Update() {
        if (isMove) {
            return;
        }
        // If either the press or the release lands on UI, the whole gesture is voided: isCanClick
        // stays false until the next press off the UI.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0)) {
            if (PlayerPrefsKey.IsMouseOverUI) {
                isCanClick = false;
                return;
            }
        }
        // This check also blocks input for a short time after MoreCloseTime; see IsMouseOveUGUI.
        if (PlayerPrefsKey.IsMouseOveUGUI) {
            return;
        }

        // Without a main camera the press is not recorded, so the release is compared against the
        // previous press.
        if (Input.GetMouseButtonDown(0) && Camera.main) {
            TouchBegin = Input.mousePosition;
            TouchBeginTime = Time.time;//记录点击开始时间
            isCanClick = true;//可以点击
        }

        if (Input.GetMouseButtonUp(0)) {
            float OffsetPosX = Input.mousePosition.x - TouchBegin.x;//点击结束与点击开始点的水平距离
            float OffsetPosY = Input.mousePosition.y - TouchBegin.y;//点击结束与点击开始点的垂直距离

            // Tap test: released within ClickMinTime and moved no more than MoveDistance on each
            // axis. A slow release with little movement fails this test and matches no swipe
            // below, so it does nothing.
            if (Time.time - TouchBeginTime <= ClickMinTime && isCanClick && Math.Abs(OffsetPosX) <= MoveDistance && Math.Abs(OffsetPosY) <= MoveDistance) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);  //起点为摄像头，设置投射到的目标为targetPosition  
                RaycastHit hit;

                // Only colliders on the PlayerAni layer within 800 units count; collider names map
                // to touch types 1 to 4, with Leg and Tail sharing 8.
                if (Physics.Raycast(ray, out hit, 800, 1 << LayerMask.NameToLayer("PlayerAni"))) {
                    if (hit.collider.name == "Head") {
                        ClickPartsAni(1);
                    } else if (hit.collider.name == "Belly") {
                        ClickPartsAni(2);
                    } else if (hit.collider.name == "LeftFeet") {
                        ClickPartsAni(3);
                    } else if (hit.collider.name == "RightFeet") {
                        ClickPartsAni(4);
                    } else if (hit.collider.name == "Leg" || hit.collider.name == "Tail") {
                        ClickPartsAni(8);
                    }
                }
            } else if (isCanClick) {
                // Swipe test: horizontal is checked first, left giving 5 and right 6, so when both
                // axes exceed the threshold the horizontal direction wins; only a mainly vertical
                // move gives 7.
                if (OffsetPosX < -MoveDistance) {
                    ClickPartsAni(5);
                } else if (OffsetPosX > MoveDistance) {
                    ClickPartsAni(6);
                } else if (Math.Abs(OffsetPosY) > MoveDistance) {
                    ClickPartsAni(7);
                }
            }
        }
    }

    /// <summary>
    /// Entry for UI buttons; name must be an integer string, as int.Parse throws on anything else.
    /// </summary>
    public void ClickAniButton(string name) {
        AnimalAniSet(name);
    }

    /// <summary>
    /// Gates a requested action behind the entrance animation and interstitial pacing before
    /// handing it to ActionAnimation.
    /// </summary>
    void AnimalAniSet(string name) {
        ActionNumber = int.Parse(name);
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("EnterGame")) {
            return;
        }
        if (ClickHeadEffect != null && ClickHeadEffect.activeSelf) {
            ClickHeadEffect.SetActive(false);
        }

        // Once the gap has grown to 20 or more, ads stop and actions play at once; this early
        // return also skips the counter increment.
        if (PlayerPrefsKey.GameSceneAdsShowNumMax >= 20) {
            ActionAnimation();
            return;
        }

        // When the counter reaches the gap, the action is deferred. An interstitial plays it from
        // AdsCall on close. Otherwise a video plays it from its result callback whatever the
        // result. Failing both, it runs at once.
        if (PlayerPrefsKey.GameSceneAdsShowNum >= PlayerPrefsKey.GameSceneAdsShowNumMax && MobileAdsManager.Instance) {
            if (MobileAdsManager.Instance.IsInterstitialReady) {
                MobileAdsManager.Instance.InterstitialClosed += AdsCall;
                MobileAdsManager.Instance.ShowInterstitial();
                PlayerPrefsKey.GameSceneAdsShowNum = 0;
                // The gap grows by 1 while at most 5, then by 2, so it runs 2, 3, 4, 5, 6, 8, 10
                // and so on until it reaches 20.
                if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5) {
                    PlayerPrefsKey.GameSceneAdsShowNumMax++;
                } else {
                    PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
                }
            } else {
                // A new interstitial is requested for next time before falling back to video.
                MobileAdsManager.Instance.RequestInterstitial();
                if (MobileAdsManager.Instance.IsVideoAdReady) {
                    ShowOptions reward = new ShowOptions();
                    reward.resultCallback = (ShowResult result) => {
                        ActionAnimation();
                    };
                    Advertisement.Show("video", reward);
                    PlayerPrefsKey.GameSceneAdsShowNum = 0;
                    if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5) {
                        PlayerPrefsKey.GameSceneAdsShowNumMax++;
                    } else {
                        PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
                    }
                } else {
                    ActionAnimation();
                }
            }
        } else {
            ActionAnimation();
        }
        // Counts every request that passes the two early returns, including one that just showed
        // an ad, so after an ad the counter starts again at 1.
        PlayerPrefsKey.GameSceneAdsShowNum++;
    }

    /// <summary>
    /// Unsubscribes itself first so each interstitial close runs the deferred action only once.
    /// </summary>
    void AdsCall() {
        MobileAdsManager.Instance.InterstitialClosed -= AdsCall;
        ActionAnimation();
    }

    void ActionAnimation() {
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        if (CurrentPlayerType == PlayerType.PrettyGirl) {
            // For PrettyGirl, a request during the GuessGame state, or during a transition into
            // it, only reports 33 to MoveComplete and changes nothing else.
            if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("GuessGame") || (playerAni.IsInTransition(0) && playerAni.GetNextAnimatorStateInfo(0).IsTag("GuessGame"))) {
                if (MoveComplete != null)
                    MoveComplete(this, 33);
                Debug.Log("-----------------------");
                return;
            }
        }
        // EnterAction is triggered only when neither the current nor the next state is tagged
        // BigAction, so a running action is not re-entered.
        if (!playerAni.GetCurrentAnimatorStateInfo(0).IsTag("BigAction")) {
            if (!playerAni.IsInTransition(0) || !playerAni.GetNextAnimatorStateInfo(0).IsTag("BigAction"))
                playerAni.SetTrigger("EnterAction");
        }

        if (CurrentPlayerType == PlayerType.Clown || CurrentPlayerType == PlayerType.Mouse || CurrentPlayerType == PlayerType.Cat
           || CurrentPlayerType == PlayerType.Dog || CurrentPlayerType == PlayerType.ThreeLion || CurrentPlayerType == PlayerType.ThreeGiraffe || CurrentPlayerType == PlayerType.ThreeElephant || CurrentPlayerType == PlayerType.Crocodile || CurrentPlayerType == PlayerType.Fox || CurrentPlayerType == PlayerType.KingKong
           || CurrentPlayerType == PlayerType.Tyrannosaurus) {
            // For these types, actions 20 and 21 are only reported to listeners and never touch
            // the Animator.
            if (ActionNumber == 20 || ActionNumber == 21) {
                if (MoveComplete != null)
                    MoveComplete(this, ActionNumber);
                return;
            }
            if (playerAni.IsInTransition(0)) {
                if (playerAni.GetNextAnimatorStateInfo(0).IsTag("BigAction")) {
                    return;
                }
            }
            if (ActionNumber != GetCurrentAniType()) {
                playerAni.SetTrigger("EnterAction");
            }
        }

        // Repeating the action already playing does nothing beyond ExitSleep; requesting 3 while
        // in action3_1 sets no parameter and plays no sound.
        if (ActionNumber != GetCurrentAniType()) {
            if (CurrentPlayerType == PlayerType.Panda || CurrentPlayerType == PlayerType.Fox || CurrentPlayerType == PlayerType.KingKong || CurrentPlayerType == PlayerType.Cat
                || CurrentPlayerType == PlayerType.Tyrannosaurus)
            {
                ResetPlayerIdlePos();
            }
            playerAni.SetInteger("ActionType", ActionNumber);
            // BigActions is indexed from action 1, so action 3 plays BigActions[2]; numbers past
            // the array play no sound, and ActionNumber must be at least 1.
            if (ActionNumber - 1 < BigActions.Length) {
                PlayAudio(BigActions[ActionNumber - 1], true);
            }
            if (MoveComplete != null) {
                MoveComplete(this, ActionNumber);
            }
            if (ParticleSet != null) {
                ParticleSet(this, 0);
            }
        }

        // Any request that gets this far clears the sleep blend shape.
        ExitSleep();
    }

    /// <summary>
    /// Only PrettyGirl reacts, reporting 33 as ActionAnimation does for the guess game.
    /// </summary>
    public void StopBigAction() {
        if (CurrentPlayerType == PlayerType.PrettyGirl)
            if (MoveComplete != null)
                if (MoveComplete != null)
                    MoveComplete(this, 33);
    }

    /// <summary>
    /// Replays the entrance: MoveComplete gets -1 first, then the pose is reset and EnterGame
    /// triggered; while that tagged state plays, AnimalAniSet and ClickPartsAni ignore input.
    /// </summary>
    public void EnterScreen() {
        if (MoveComplete != null) {
            MoveComplete(this, -1);
        }
        ExitSleep();
        ResetPlayerStartPos();
        playerAni.SetTrigger("EnterGame");
        if (MovePrologue != null) {
            MovePrologue(this, 0);
        }
        if (ParticleSet != null) {
            ParticleSet(this, 0);
        }
        // Outside the kitchen scene TouchActions needs at least seven clips, as the seventh is the
        // entrance sound.
        if (CurrentScene != SceneType.KitchenRoom)
            PlayAudio(TouchActions[6], true);

        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
    }

    public void ResetPlayerStartPos() {
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
    }

    /// <summary>
    /// Copies PlayerPos's world position but its local rotation.
    /// </summary>
    public void ResetPlayerIdlePos() {
        transform.position = PlayerPos.position;
        transform.localRotation = PlayerPos.localRotation;
    }

    /// <summary>
    /// Only Tyrannosaurus has a sleep blend shape, index 7, which is set to full weight here; every
    /// other type is left unchanged.
    /// </summary>
    public void EnterSleep() {
        int sleepNumber = -1;
        switch (CurrentPlayerType) {
            case PlayerType.Tyrannosaurus:
                sleepNumber = 7;
                break;
        }
        if (sleepNumber >= 0) {
            if (BlendShapes.GetBlendShapeWeight(sleepNumber) != 100) {
                BlendShapes.SetBlendShapeWeight(sleepNumber, 100);
            }
        }
    }

    /// <summary>
    /// Clears the same blend shape; called on each entrance and accepted action, so any input wakes
    /// the character.
    /// </summary>
    public void ExitSleep() {
        int sleepNumber = -1;
        switch (CurrentPlayerType) {
            case PlayerType.Tyrannosaurus:
                sleepNumber = 7;
                break;
        }
        if (sleepNumber >= 0) {
            if (BlendShapes.GetBlendShapeWeight(sleepNumber) != 0) {
                BlendShapes.SetBlendShapeWeight(sleepNumber, 0);
            }
        }
    }

    /// <summary>
    /// Applies a touch or swipe type from Update; ignored while a big action or the entrance plays,
    /// or while a transition leads into a big action.
    /// </summary>
    public void ClickPartsAni(int type) {
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("BigAction")) {
            return;
        }
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("EnterGame") || (playerAni.IsInTransition(0)&& playerAni.GetNextAnimatorStateInfo(0).IsTag("BigAction"))) {
            return;
        }
        // Panda also ignores touches during its Music1, Music2 and Fight tagged states.
        if (CurrentPlayerType == PlayerType.Panda) {
            if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Music1") || playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Music2")
           || playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Fight")) {
                return;
            }
        }
        
        playerAni.SetInteger("TouchType", type);

        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;

        ResetPlayerIdlePos();
        // These types retrigger EnterTouch on every touch; the rest only when not already in a
        // PartsAni tagged state.
        if (CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Dog
          || CurrentPlayerType == PlayerType.ThreeLion || CurrentPlayerType == PlayerType.ThreeGiraffe || CurrentPlayerType == PlayerType.ThreeElephant
          || CurrentPlayerType == PlayerType.Crocodile || CurrentPlayerType == PlayerType.Fox || CurrentPlayerType == PlayerType.KingKong
          || CurrentPlayerType == PlayerType.Tyrannosaurus)//恐龙
        {
            playerAni.SetTrigger("EnterTouch");
        } else {
            if (!playerAni.GetCurrentAnimatorStateInfo(0).IsTag("PartsAni")) {
                playerAni.SetTrigger("EnterTouch");
            }
        }

        // Sound plays only when a different part animation is playing. GetCurrentPartsType never
        // returns 7, so vertical swipes always play the last TouchActions clip; other types index
        // from 1, so type 8 needs eight clips.
        if (type != GetCurrentPartsType()) {
            if (type == 7) {
                PlayAudio(TouchActions[TouchActions.Length - 1], true);
            }
            else {
                PlayAudio(TouchActions[type - 1], true);
            }
        } 
        if (ParticleSet != null) ParticleSet(this, 0);
        if (TouchCall != null)
            TouchCall(this, type);
        ClickHeadJudge(type);
    }

    /// <summary>
    /// For six types, counts quick head taps and schedules ClickHeadDelay 0.5 s after the latest
    /// one; any other touch cancels the pending call but keeps the count.
    /// </summary>
    void ClickHeadJudge(int type) {
        if (CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Dog
          || CurrentPlayerType == PlayerType.ThreeLion || CurrentPlayerType == PlayerType.ThreeGiraffe || CurrentPlayerType == PlayerType.ThreeElephant || CurrentPlayerType == PlayerType.Crocodile)
        {
            if (type == 1) {
                if (BeforeTime == 0) {
                    ClickHeadNumber = 0;
                } else {
                    // Taps within 2 s of the previous one raise the count from 0, so six rapid
                    // taps give 0, 1, 2, 3, 4, 5 and the sixth reaches the threshold.
                    if (Time.time - BeforeTime <= 2) {
                        ClickHeadNumber++;
                    } else {
                        ClickHeadNumber = 0;
                    }
                }
                // Restarting the invoke makes the check run once, 0.5 s after the last tap of a
                // burst.
                if (IsInvoking("ClickHeadDelay")) {
                    CancelInvoke("ClickHeadDelay");
                }
                Invoke("ClickHeadDelay", 0.5f);
                BeforeTime = Time.time;
            } else {
                if (IsInvoking("ClickHeadDelay"))
                    CancelInvoke("ClickHeadDelay");

            }
        }
    }

    /// <summary>
    /// The count is not reset here, so further taps within 2 s keep it at 5 or more and can fire
    /// the effect again.
    /// </summary>
    void ClickHeadDelay() {
        if (ClickHeadNumber >= 5 && ClickHeadEffect != null) {
            ClickHeadEffect.transform.position = HeadPos.position + EffectOffset;
            ClickHeadEffect.SetActive(true);
            playerAni.SetTrigger("HeadFall");
            repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
            // Requires a PlayerSoundControl on the same GameObject.
            GetComponent<PlayerSoundControl>().HeadStarSound();
        }
    }

    /// <summary>
    /// True only when AudioSet is silent and the Animator is in an Idle or Talk tagged state.
    /// </summary>
    public bool IsCanSpeak() {
        if (AudioSet.isPlaying) {
            return false;
        }
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Idle") || playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Talk")) {
            return true;
        }
        return false;
    }

    public void SetSpeakState(bool IsTalk) {
        playerAni.SetBool("Speak", IsTalk);
        // Particles fire only when speaking starts, not when it stops.
        if (IsTalk && ParticleSet != null) ParticleSet(this, 0);
        if (ListenCall != null)
        {
            if (IsTalk)
                ListenCall(this, 2);
            else
                ListenCall(this, 3);
        }
    }

    public void SetListenState(bool IsListen) {
        playerAni.SetBool("Listen", IsListen);
        if (IsListen && ParticleSet != null) ParticleSet(this, 0);
        if (ListenCall != null)
        {
            if (IsListen)
                ListenCall(this, 0);
            else
                ListenCall(this, 1);
        }
    }

    /// <summary>
    /// OneShot overlays the clip without replacing AudioSet.clip. With Repeat false, the same clip
    /// already playing is left alone. Otherwise the clip replaces whatever plays and restarts from
    /// the beginning.
    /// </summary>
    public void PlayAudio(AudioClip clip, bool Repeat = true, bool OneShot = false) {
        if (clip == null) {
            return;
        }
        if (OneShot) {
            AudioSet.PlayOneShot(clip);
            return;
        }
        if (!Repeat && AudioSet.isPlaying) {
            if (AudioSet.clip == clip) {
                return;
            }
        }
        AudioSet.clip = clip;
        AudioSet.Play();
    }
    //获取播放动作的类型
    int GetCurrentAniType() {
        // Maps the layer-0 state name to an action number, grouping variants such as action4_3
        // under 4; unmatched states give 0.
        AnimatorStateInfo currentAniInfo = playerAni.GetCurrentAnimatorStateInfo(0);
        if (currentAniInfo.IsName("action1") || currentAniInfo.IsName("action1_1") || currentAniInfo.IsName("action1_2"))
            return 1;
        else if (currentAniInfo.IsName("action2") || currentAniInfo.IsName("action2_1") || currentAniInfo.IsName("action2_2"))
            return 2;
        else if (currentAniInfo.IsName("action3") || currentAniInfo.IsName("action3_1") || currentAniInfo.IsName("action3_2"))
            return 3;
        else if (currentAniInfo.IsName("action4") || currentAniInfo.IsName("action4_1") || currentAniInfo.IsName("action4_2") || currentAniInfo.IsName("action4_3") || currentAniInfo.IsName("action4_4") || currentAniInfo.IsName("action4_5"))
            return 4;
        else if (currentAniInfo.IsName("action5") || currentAniInfo.IsName("action5_1") || currentAniInfo.IsName("action5_2") || currentAniInfo.IsName("action5_3") || currentAniInfo.IsName("action5_4") || currentAniInfo.IsName("action5_5") || currentAniInfo.IsName("action5_6"))
            return 5;
        else if (currentAniInfo.IsName("action6") || currentAniInfo.IsName("action6_2") || currentAniInfo.IsName("action6_3") || currentAniInfo.IsName("action6_4"))
            return 6;
        else if (currentAniInfo.IsName("action7"))
            return 7;
        else if (currentAniInfo.IsName("action21") || currentAniInfo.IsName("action21_1") || currentAniInfo.IsName("action21_2"))
            return 21;
        else if (currentAniInfo.IsName("action20"))
            return 20;
        else
            return 0;
    }

    //获取播放模型点击动作的类型
    int GetCurrentPartsType() {
        // Same mapping for touch states; there is no entry for 7.
        AnimatorStateInfo currentAniInfo = playerAni.GetCurrentAnimatorStateInfo(0);

        if (currentAniInfo.IsName("touchHead") || currentAniInfo.IsName("touchHead_1"))
            return 1;
        else if (currentAniInfo.IsName("touchBelly"))
            return 2;
        else if (currentAniInfo.IsName("touchFeet1"))
            return 3;
        else if (currentAniInfo.IsName("touchFeet2"))
            return 4;
        else if (currentAniInfo.IsName("turnLeft"))
            return 5;
        else if (currentAniInfo.IsName("turnRight"))
            return 6;
        else if (currentAniInfo.IsName("touchLeg"))
            return 8;
        else
            return 0;
    }

    /// <summary>
    /// Reports an externally started action to listeners; ParticleSet receives the number too,
    /// where other callers pass 0.
    /// </summary>
    public void StartOtherAction(int number) {
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;

        if (MoveComplete != null) {
            MoveComplete(this, number);
        }
        if (ParticleSet != null) {
            ParticleSet(this, number);
        }
    }

    /// <summary>
    /// Blocks Update's input for the drag and voids any tap in progress.
    /// </summary>
    public void StartDrag() {
        isMove = true;
        isCanClick = false;
        StartOtherAction(20);
        // After StartOtherAction, which sets PlayAction, so the drag stays in Stop.
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
    }

    /// <summary>
    /// isCanClick stays false until the next press, so the release that ends the drag cannot count
    /// as a tap or swipe.
    /// </summary>
    public void EndDrag() {
        isMove = false;
        isCanClick = false;
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        StartOtherAction(20);
    }

    /// <summary>
    /// ParrotCouple, SweetGirl and Rabbit get no type-specific branch in this class.
    /// </summary>
    public enum PlayerType {
        Tyrannosaurus = 0,
        Panda = 1,
        Clown = 2,
        Mouse = 3,
        ParrotCouple = 4,
        Cat = 5,
        Dog = 6,
        SweetGirl = 7,
        ThreeLion = 8,
        ThreeElephant = 9,
        ThreeGiraffe = 10,
        Crocodile = 11,
        Rabbit = 12,
        Fox = 13,
        KingKong = 14,
        PrettyGirl = 15,
    }

    /// <summary>
    /// Only KitchenRoom is checked here, to skip the entrance sound.
    /// </summary>
    public enum SceneType {
        OutDoor = 0,
        KitchenRoom = 1,
        LivingRoom = 2,
        BedRoom = 3,
    }

}
