/*
 * Tests for PlayerAniController's pet behaviour. They cover taps and swipes on body parts, touches
 * blocked by UI or by busy states, the six-tap head-star streak, and head sounds. They also cover
 * big-action buttons and their ad counting, the RepeatStateMachine microphone loop, the prologue
 * entry path, drags, other actions, sleep, AnimationEvent forwarding, and the random animator
 * behaviours. Most tests first call Ready, which activates the pet, lets it settle for half a
 * second and then forces an "Idle" state tagged "Idle". At finds a named part of the pet and
 * projects it to the screen so that World.Tap and World.Swipe can hit it. Events such as
 * TouchCall, MoveComplete, ParticleSet and ListenCall are captured in lists and compared after
 * each action.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Pet = PlayerAniController.PlayerType;
using States = RepeatStateMachine.AnimalsStates;

public class PetTests {
    public PetTests() {
        World.Reset();
    }

    [Fact]
    public void TapOnHeadPlaysTheHeadTouch() {
        PlayerAniController pet = World.Pet(PlayerAniController.PlayerType.Cat);
        Animator animator = pet.GetComponent<Animator>();
        pet.gameObject.SetActive(true);
        Host.Run(0.5f);
        // Forcing Idle is what allows the touch; busy states such as BigAction block it, as the
        // blocking test shows.
        animator.SetState("Idle", "Idle");

        World.Tap(World.OnScreen(pet.transform.Find("Head")));

        // A head tap gives touch type 1 and plays the first touch clip.
        Assert.Equal(1, animator.GetInteger("TouchType"));
        Assert.True(animator.IsTriggerSet("EnterTouch"));
        Assert.Equal(pet.TouchActions[0], pet.AudioSet.clip);
        Assert.True(pet.AudioSet.isPlaying);
    }

    [Theory]
    [InlineData("Belly", 0, 0, 2, 1)]
    [InlineData("LeftFeet", 0, 0, 3, 2)]
    [InlineData("RightFeet", 0, 0, 4, 3)]
    [InlineData("Leg", 0, 0, 8, 7)]
    [InlineData("Tail", 0, 0, 8, 7)]
    [InlineData("Belly", -200, 0, 5, 4)]
    [InlineData("Belly", 200, 0, 6, 5)]
    [InlineData("Belly", 0, -200, 7, 7)]
    public void TapsOnPartsAndSwipesGiveTheirTouchType(string part, float dx, float dy, int type, int clip) {
        PlayerAniController pet = World.Pet(Pet.Dog);
        // Renaming Leg to Tail reuses the same collider under the name the controller checks for,
        // so the Tail row can be told apart from the Leg row.
        if (part == "Tail") pet.transform.Find("Leg").name = "Tail";
        var calls = new List<int>();
        pet.TouchCall += (s, n) => calls.Add(n);
        Ready(pet);

        Vector3 from = At(pet, part);
        // A zero offset acts as a tap. A move of 200 to the left gives type 5, to the right type
        // 6, and downward type 7.
        World.Swipe(from, from + new Vector3(dx, dy, 0));

        Assert.Equal(type, pet.playerAni.GetInteger("TouchType"));
        Assert.True(pet.playerAni.IsTriggerSet("EnterTouch"));
        Assert.Equal(pet.TouchActions[clip], pet.AudioSet.clip);
        // TouchCall fires exactly once, with the same type written to the animator.
        Assert.Equal(new[] { type }, calls);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("NGUI")]
    [InlineData("UGUI")]
    [InlineData("BigAction")]
    [InlineData("ToBigAction")]
    [InlineData("EnterGame")]
    [InlineData("LongPress")]
    public void NoTouchOverUIOrDuringBigActionOrEnterGame(string when) {
        PlayerAniController pet = Ready(World.Pet(Pet.Cat));
        Vector3 head = At(pet, "Head");
        if (when == "NGUI") {
            int ui = LayerMask.NameToLayer("NGUI");
            // The receiver mask limits UICamera to the NGUI layer, which the button is on.
            Camera.main.gameObject.AddComponent<UICamera>().eventReceiverMask = 1 << ui;
            var button = new GameObject("Button");
            button.layer = ui;
            // At 80% of the way from the camera to the head, the button lies in front of the head
            // on the same screen ray, so it catches the press first.
            button.transform.position = Vector3.Lerp(Camera.main.transform.position, pet.transform.Find("Head").position, 0.8f);
            button.AddComponent<BoxCollider>();
        }
        EventSystem.current.PointerOverGameObject = when == "UGUI";
        // These states are set directly; ToBigAction covers a pending transition into BigAction
        // rather than the current state.
        if (when == "BigAction" || when == "EnterGame") pet.playerAni.SetState("s", when);
        if (when == "ToBigAction") pet.playerAni.SetNextState("action1", "BigAction");

        Input.SetPointer(head);
        Input.SetMouseButton(0, true);
        // A 0.3 s hold counts as a long press rather than a tap, so it must not start a touch
        // either.
        Host.Run(when == "LongPress" ? 0.3f : 0.02f);
        Input.SetMouseButton(0, false);
        Host.Frame();

        Assert.Equal(0, pet.playerAni.GetInteger("TouchType"));
        Assert.False(pet.playerAni.IsTriggerSet("EnterTouch"));
    }

    [Fact]
    public void SixQuickHeadTapsShowTheStars() {
        PlayerAniController pet = StarPet();
        Ready(pet);

        HeadTaps(pet, 6);
        // After the sixth tap the stars are still hidden at 0.4 s but shown by 0.55 s.
        Host.Run(0.4f);
        Assert.False(pet.ClickHeadEffect.activeSelf);
        Host.Run(0.15f);

        Assert.True(pet.ClickHeadEffect.activeSelf);
        // The stars are placed at the head position plus EffectOffset.
        Assert.True(pet.ClickHeadEffect.transform.position == pet.HeadPos.position + pet.EffectOffset);
        Assert.True(pet.playerAni.IsTriggerSet("HeadFall"));
        Assert.Equal(pet.GetComponent<PlayerSoundControl>().HeadStarAudio, pet.AudioSet.clip);
        Assert.True(pet.AudioSet.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnotherTouchCancelsTheStarsAndAPauseRestartsTheStreak() {
        PlayerAniController pet = Ready(StarPet());

        HeadTaps(pet, 6);
        // The belly tap arrives before the stars appear and cancels them.
        World.Tap(At(pet, "Belly"));
        Host.Run(1f);
        Assert.False(pet.ClickHeadEffect.activeSelf);

        Host.Run(2f);
        // After the pause, five taps alone are not enough. A sixth tap one second later still
        // counts, so a one-second gap keeps the streak alive.
        HeadTaps(pet, 5);
        Host.Run(1f);
        Assert.False(pet.ClickHeadEffect.activeSelf);
        HeadTaps(pet, 1);
        Host.Run(0.5f);
        Assert.True(pet.ClickHeadEffect.activeSelf);
    }

    [Theory]
    [InlineData(Pet.Cat, true)]
    [InlineData(Pet.Dog, false)]
    public void HeadSoundEventsPlayTheirClips(Pet type, bool cutsTheStars) {
        PlayerAniController pet = Ready(StarPet(type));
        PlayerSoundControl sound = pet.GetComponent<PlayerSoundControl>();

        sound.ClickHeadSound();
        Assert.Equal(sound.ClickHeadAudio, pet.AudioSet.lastOneShotClip);
        sound.HeadStarSound();
        sound.HeadSound();

        // For the cat, HeadSound replaces the playing star clip with HeadAudio1; for the dog, the
        // star clip keeps playing.
        Assert.Equal(cutsTheStars ? sound.HeadAudio1 : sound.HeadStarAudio, pet.AudioSet.clip);
        Assert.True(pet.AudioSet.isPlaying);
    }

    [Fact]
    public void ActionButtonPlaysTheBigAction() {
        PlayerAniController pet = Ready(World.Pet(Pet.Cat));
        var heard = new List<int>();
        int particles = 0;
        pet.MoveComplete += (s, n) => heard.Add(n);
        pet.ParticleSet += (s, n) => particles++;

        // Button "3" selects the third big action: ActionType 3 and clip BigActions[2].
        // MoveComplete and ParticleSet each fire once.
        pet.ClickAniButton("3");

        Assert.Equal(3, pet.playerAni.GetInteger("ActionType"));
        Assert.True(pet.playerAni.IsTriggerSet("EnterAction"));
        Assert.Equal(pet.BigActions[2], pet.AudioSet.clip);
        Assert.True(pet.AudioSet.isPlaying);
        Assert.Equal(new[] { 3 }, heard);
        Assert.Equal(1, particles);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ActionsCountTowardTheAdsAndPlayAtOnceWhenNoAdIsReady() {
        MobileAdsManager ads = new GameObject("Ads").AddComponent<MobileAdsManager>();
        PlayerAniController pet = Ready(World.Pet(Pet.Cat));

        // Actions 1, 2 and 4 each play immediately. They raise GameSceneAdsShowNum to 3 against a
        // maximum of 2, and with no interstitial ready, one request is made.
        foreach (int action in new[] { 1, 2, 4 }) {
            pet.ClickAniButton(action.ToString());
            Assert.Equal(pet.BigActions[action - 1], pet.AudioSet.clip);
        }
        Assert.Equal(3, PlayerPrefsKey.GameSceneAdsShowNum);
        Assert.Equal(2, PlayerPrefsKey.GameSceneAdsShowNumMax);
        Assert.Equal(1, ads.InterstitialRequests);

        ads.IsInterstitialReady = true;
        // With an ad ready, action 5 shows it and still plays its own clip. The counter restarts
        // at 1 and the maximum rises to 3.
        pet.ClickAniButton("5");
        Assert.Equal(1, ads.InterstitialsShown);
        Assert.Equal(pet.BigActions[4], pet.AudioSet.clip);
        Assert.Equal(1, PlayerPrefsKey.GameSceneAdsShowNum);
        Assert.Equal(3, PlayerPrefsKey.GameSceneAdsShowNumMax);
    }

    [Theory]
    [InlineData(Pet.Cat, "action3", "BigAction", "3", null)]
    [InlineData(Pet.PrettyGirl, "guess", "GuessGame", "3", 33)]
    [InlineData(Pet.Cat, "Idle", "Idle", "20", 20)]
    [InlineData(Pet.Fox, "Idle", "Idle", "21", 21)]
    public void SomeActionButtonsOnlyNotify(Pet type, string state, string tag, string button, int? notice) {
        PlayerAniController pet = Ready(World.Pet(type));
        pet.playerAni.SetState(state, tag);
        var heard = new List<int>();
        int particles = 0;
        pet.MoveComplete += (s, n) => heard.Add(n);
        pet.ParticleSet += (s, n) => particles++;

        pet.ClickAniButton(button);

        // A button during BigAction does nothing at all. Buttons 20 and 21, and "3" during
        // GuessGame, only report a notice, and no action or particles start.
        Assert.Equal(notice.HasValue ? new[] { notice.Value } : new int[0], heard);
        Assert.Equal(0, pet.playerAni.GetInteger("ActionType"));
        Assert.Equal(0, particles);
        Assert.Equal(pet.TouchActions[6], pet.AudioSet.clip);
    }

    [Fact]
    public void IdlePetListensToTheMicrophoneAndRepeats() {
        PlayerAniController pet = World.Pet(Pet.Cat);
        RepeatStateMachine repeat = pet.GetComponent<RepeatStateMachine>();
        // The microphone reads 0.5 between 1 s and 2 s and is silent otherwise.
        Microphone.PlugIn(t => t >= 1f && t < 2f ? 0.5f : 0f);
        var calls = new List<int>();
        pet.ListenCall += (s, n) => calls.Add(n);
        Ready(pet);

        // After one second the pet is still idle; by two seconds the sound has put it into Listen,
        // and ListenCall reports 0.
        Host.Run(1f);
        Assert.Equal(States.Idle, repeat.currentState);
        Host.Run(1f);
        Assert.Equal(States.Listen, repeat.currentState);
        Assert.True(pet.playerAni.GetBool("Listen"));
        Assert.Equal(0, calls[calls.Count - 1]);

        // 1.6 s later the pet plays back what it heard.
        Host.Run(1.6f);
        Assert.Equal(States.Speak, repeat.currentState);
        Assert.True(pet.playerAni.GetBool("Speak"));
        Assert.False(pet.playerAni.GetBool("Listen"));
        Assert.True(repeat.AudioSouceSet.isPlaying);
        float[] take = new float[15000];
        repeat.AudioSouceSet.clip.GetData(take, 0);
        // Early samples are silent and later ones carry the 0.5 level.
        Assert.Equal(0f, take[4500]);
        Assert.Equal(0.5f, take[5000]);
        Assert.Equal(0.5f, take[14000]);

        // When the playback ends, both the state and the Speak flag return to idle.
        Host.Run(2.2f);
        Assert.Equal(States.Idle, repeat.currentState);
        Assert.False(pet.playerAni.GetBool("Speak"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(PlayerAniController.SceneType.OutDoor)]
    [InlineData(PlayerAniController.SceneType.KitchenRoom)]
    public void PetEntersTheScreenAlongTheProloguePath(PlayerAniController.SceneType scene) {
        PlayerAniController pet = World.Pet(Pet.Cat);
        pet.CurrentScene = scene;
        // PlayerPos is the resting spot where the pet must end up. StartPos and the path waypoints
        // lie elsewhere.
        pet.PlayerPos.position = new Vector3(1, 0, 0);
        MovePrologue prologue = World.Add<MovePrologue>("Prologue");
        prologue.playerControl = pet;
        prologue.StartPos = World.Make("StartPos").transform;
        prologue.StartPos.position = new Vector3(-6, 0, 0);
        prologue.Path = prologue.gameObject.AddComponent<DOTweenPath>();
        prologue.Path.wps.AddRange(new[] { new Vector3(-3, 0, 5), new Vector3(3, 0, 5), new Vector3(6, 0, 0) });
        prologue.MoveTime = 2f;
        var heard = new List<int>();
        pet.MoveComplete += (s, n) => heard.Add(n);
        prologue.gameObject.SetActive(true);
        pet.gameObject.SetActive(true);

        Host.Frame();
        // MoveComplete −1 signals the start of the prologue. Only the OutDoor scene plays
        // TouchActions[6] on entry.
        Assert.Equal(new[] { -1 }, heard);
        Assert.True(pet.playerAni.IsTriggerSet("EnterGame"));
        Assert.True(pet.playerAni.GetBool("Prologue"));
        bool outDoor = scene == PlayerAniController.SceneType.OutDoor;
        Assert.Equal(outDoor, pet.AudioSet.isPlaying && pet.AudioSet.clip == pet.TouchActions[6]);
        Host.Run(1f);
        // Halfway through the 2 s path, the pet is out near the waypoints at z 5.
        Assert.True(pet.transform.position.z > 3f);
        pet.EnterScreen();
        // Prologue stays set for 1.1 s after EnterScreen and clears within the following second,
        // once the pet is at PlayerPos.
        Host.Run(1.1f);
        Assert.True(pet.playerAni.GetBool("Prologue"));

        Host.Run(1f);
        Assert.False(pet.playerAni.GetBool("Prologue"));
        Assert.True(pet.transform.position == pet.PlayerPos.position);
        Assert.Empty(Host.Errors);
        pet.gameObject.SetActive(false);
        // The pet is reactivated to check that the animator is enabled after re-enabling.
        pet.gameObject.SetActive(true);
        Assert.True(pet.playerAni.enabled);
    }

    [Fact]
    public void MachineWithoutAPetStillListensAndRepeats() {
        Microphone.PlugIn(t => t >= 1f && t < 2f ? 0.5f : 0f);
        RepeatStateMachine repeat = World.Add<RepeatStateMachine>("Repeat");
        repeat.AudioSouceSet = repeat.gameObject.AddComponent<AudioSource>();
        repeat.gameObject.SetActive(true);
        // The state is set after activation. The 3.6 s run covers the same 1 + 1 + 1.6 s as the
        // pet test, which ends in Speak.
        repeat.currentState = States.Idle;
        Host.Run(3.6f);
        Assert.Equal(States.Speak, repeat.currentState);
    }

    [Fact]
    public void DragOtherActionsAndSleep() {
        PlayerAniController pet = World.Pet(Pet.Tyrannosaurus);
        pet.BlendShapes = World.Add<SkinnedMeshRenderer>("Body", pet.transform);
        RepeatStateMachine repeat = pet.GetComponent<RepeatStateMachine>();
        var heard = new List<int>();
        var particles = new List<int>();
        pet.MoveComplete += (s, n) => heard.Add(n);
        pet.ParticleSet += (s, n) => particles.Add(n);
        Ready(pet);
        heard.Clear();

        // While dragging, the machine is stopped and taps produce no touch. After EndDrag it plays
        // an action, MoveComplete reports 20 twice, and taps work again.
        pet.StartDrag();
        Host.Run(1f);
        Assert.Equal(States.Stop, repeat.currentState);
        World.Tap(At(pet, "Head"));
        Assert.Equal(0, pet.playerAni.GetInteger("TouchType"));
        pet.EndDrag();
        Assert.Equal(States.PlayAction, repeat.currentState);
        Assert.Equal(new[] { 20, 20 }, heard);
        World.Tap(At(pet, "Head"));
        Assert.Equal(1, pet.playerAni.GetInteger("TouchType"));

        // StartOtherAction reports its number through both MoveComplete and ParticleSet.
        pet.StartOtherAction(9);
        Assert.Equal(9, heard[2]);
        Assert.Equal(9, particles[particles.Count - 1]);

        // Sleep sets blend shape 7 to 100, and waking sets it back to 0.
        pet.EnterSleep();
        Assert.Equal(100f, pet.BlendShapes.GetBlendShapeWeight(7));
        pet.ExitSleep();
        Assert.Equal(0f, pet.BlendShapes.GetBlendShapeWeight(7));
    }

    [Fact]
    public void AnimationEventForwardsTriggersAndBools() {
        AnimationEvent events = World.Add<AnimationEvent>("Model");
        events.animator = events.gameObject.AddComponent<Animator>();
        events.gameObject.SetActive(true);

        events.EventCallTrigger("Jump");
        events.EventCallBool("Happy");

        Assert.True(events.animator.IsTriggerSet("Jump"));
        Assert.True(events.animator.GetBool("Happy"));
    }

    [Theory]
    [InlineData(false, 3)]
    [InlineData(true, 3)]
    [InlineData(false, 1)]
    [InlineData(true, 1)]
    public void RandomBehavioursNeverRepeatAValue(bool onState, int range) {
        Animator animator = World.Add<Animator>("Model");
        var onMachine = ScriptableObject.CreateInstance<RandomBehavior>();
        var onEntry = ScriptableObject.CreateInstance<RandomBehavior2>();
        onMachine.Range = onEntry.Range = range;
        var seen = new List<int>();

        // Sixty entries are enough to see every value and to check each consecutive pair.
        for (int i = 0; i < 60; i++) {
            if (onState) onEntry.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            else onMachine.OnStateMachineEnter(animator, 0);
            seen.Add(animator.GetInteger("PrologueType"));
        }

        for (int i = 0; i < seen.Count; i++) {
            Assert.InRange(seen[i], 0, range - 1);
            // With range 1 the only value is 0, so repeats are allowed; with a larger range, no
            // two consecutive draws may match.
            if (range > 1 && i > 0) Assert.NotEqual(seen[i - 1], seen[i]);
        }
        // Every value in the range appears at least once.
        Assert.Equal(range, new HashSet<int>(seen).Count);
    }

    static PlayerAniController Ready(PlayerAniController pet) {
        pet.gameObject.SetActive(true);
        // Half a second lets the pet finish its start-up before Idle is forced.
        Host.Run(0.5f);
        pet.playerAni.SetState("Idle", "Idle");
        return pet;
    }

    static Vector3 At(PlayerAniController pet, string part) {
        return World.OnScreen(pet.transform.Find(part));
    }

    static PlayerAniController StarPet(Pet type = Pet.Cat) {
        PlayerAniController pet = World.Pet(type);
        // The stars' expected position is HeadPos plus EffectOffset, checked in
        // SixQuickHeadTapsShowTheStars.
        pet.HeadPos.localPosition = new Vector3(0, 3, 0);
        pet.EffectOffset = new Vector3(0, 1, -1);
        pet.ClickHeadEffect = World.Make("Stars");
        PlayerSoundControl sound = pet.GetComponent<PlayerSoundControl>();
        sound.ClickHeadAudio = World.Clip("Click");
        sound.HeadAudio1 = World.Clip("Head");
        sound.HeadStarAudio = World.Clip("Star");
        return pet;
    }

    static void HeadTaps(PlayerAniController pet, int count) {
        for (int i = 0; i < count; i++) {
            World.Tap(At(pet, "Head"));
            // Taps are 0.3 s apart, with no wait after the last one, so the caller's Host.Run
            // measures time from the final tap.
            if (i < count - 1) Host.Run(0.3f);
        }
    }
}
