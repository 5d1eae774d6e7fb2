/*
 * These tests drive each action prop through the pet's action 4 in a small simulated world. Build
 * creates a pet of the wanted kind, a scene root, a camera shaker and a hidden "more" panel, and a
 * per-prop builder then attaches and wires the prop. Play activates everything and settles the pet
 * in Idle, after which ClickAniButton("4") starts the action. Host.Run and RunUntil advance
 * simulated time while the tests check positions, animator flags and which objects are shown. The
 * cancel tests send StartOtherAction with 4 (a repeat), 5 or -1 and check what the prop does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Kind = PlayerAniController.PlayerType;

// The action props; each listens to the pet's MoveComplete for action 4.
public class PropTests {
    /// <summary>
    /// Set by Build and shared by the helpers below; xUnit makes a new instance for each test case,
    /// so one test never sees another's objects.
    /// </summary>
    PlayerAniController pet;
    Animator ani;
    GameObject scene;
    ShakeCamera shaker;
    GameObject more;

    /// <summary>
    /// Runs before every test case because of the per-case instance, so each test starts from an
    /// empty world.
    /// </summary>
    public PropTests() {
        World.Reset();
    }

    /// <summary>
    /// Order matters: scene must exist before any Obj call, because Obj parents to scene.transform.
    /// The more panel is a child of the "UI" object, and UIShowMore sits on that parent. The panel
    /// starts inactive, so seeing it active later means some code showed it.
    /// </summary>
    void Build(Kind kind) {
        pet = World.Pet(kind);
        ani = pet.GetComponent<Animator>();
        scene = World.Make("Scene");
        shaker = Obj("CameraRig").AddComponent<ShakeCamera>();
        more = World.Make("MorePanel", Obj("UI").transform);
        more.SetActive(false);
        more.transform.parent.gameObject.AddComponent<UIShowMore>().MorePanel = more;
    }

    /// <summary>
    /// Every helper object hangs under scene, so Play's scene.SetActive(true) covers all of them at
    /// once.
    /// </summary>
    GameObject Obj(string name, float x = 0, float y = 0, float z = 0) {
        GameObject go = World.Make(name, scene.transform);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    Transform Pos(float x, float y, float z) {
        return Obj("Pos", x, y, z).transform;
    }

    /// <summary>
    /// Starts inactive, so a test can tell when the prop shows it.
    /// </summary>
    GameObject Hidden(string name, float x = 0, float y = 0, float z = 0) {
        GameObject go = Obj(name, x, y, z);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Returns dynamic so that one helper serves unrelated prop types that share member names. The
    /// empty sound tables are defaults, and builders that test audio replace them.
    /// </summary>
    dynamic Prop(Type type) {
        dynamic prop = Obj("Prop").AddComponent(type);
        prop.Clips = new AudioClip[0];
        prop.ClipTime = new float[0];
        return prop;
    }

    /// <summary>
    /// After the pet and scene are activated and given half a second, the animator is put into Idle
    /// so every action starts from the same known state.
    /// </summary>
    void Play() {
        pet.gameObject.SetActive(true);
        scene.SetActive(true);
        Host.Run(0.5f);
        ani.SetState("Idle", "Idle");
    }

    /// <summary>
    /// The condition is checked before each frame, so no frame runs if it already holds. The test
    /// fails after 3000 frames, so a wait that never ends cannot hang.
    /// </summary>
    static void RunUntil(Func<bool> done) {
        for (int i = 0; !done(); i++) {
            Assert.True(i < 3000, "never happened");
            Host.Frame();
        }
    }

    /// <summary>
    /// Adds the position and rotation weights of both hands. Each weight lies between 0 and 1, so 0
    /// means no hand IK and 4 means both hands fully pinned.
    /// </summary>
    float IK() {
        return ani.GetIKPositionWeight(AvatarIKGoal.LeftHand) + ani.GetIKRotationWeight(AvatarIKGoal.LeftHand)
            + ani.GetIKPositionWeight(AvatarIKGoal.RightHand) + ani.GetIKRotationWeight(AvatarIKGoal.RightHand);
    }

    /// <summary>
    /// Fox pet, with the item hidden at first; the walk should go out to (3, 0, 2) and come back to
    /// (0, 0, 0).
    /// </summary>
    dynamic WalkProp(Type type) {
        Build(Kind.Fox);
        dynamic prop = Prop(type);
        prop.Item = Hidden("Item");
        prop.FoxMovePos = Pos(3, 0, 2);
        prop.FoxIdlePos = Pos(0, 0, 0);
        Play();
        pet.ClickAniButton("4");
        return prop;
    }

    /// <summary>
    /// Timeline after the click: the item shows at once, Action2_Move is on by 1.05 s, the pet is
    /// within 0.3 of FoxMovePos by 3.95 s, and it is back at the idle point facing y = 180 by 8.95
    /// s. The item stays shown a little longer and is gone 1.1 s after that. Only MoveCatFox opens
    /// the more panel when the action ends.
    /// </summary>
    [Theory]
    [InlineData(typeof(MoveFoxCat))]
    [InlineData(typeof(MoveKingKong2))]
    [InlineData(typeof(MoveCatFox))]
    public void WalkOutAndBack(Type type) {
        dynamic prop = WalkProp(type);
        Assert.True(prop.Item.activeSelf);
        Host.Run(1.05f);
        Assert.True(ani.GetBool("Action2_Move"));
        Host.Run(2.9f);
        Assert.True(Vector3.Distance(pet.transform.position, prop.FoxMovePos.position) < 0.3f);
        Host.Run(5f);
        Assert.True(Vector3.Distance(pet.transform.position, prop.FoxIdlePos.position) <= 0.2f);
        Assert.InRange(pet.transform.eulerAngles.y, 179.5f, 180.5f);
        Assert.False(ani.GetBool("Action2_Move"));
        Assert.True(prop.Item.activeSelf);
        Host.Run(1.1f);
        Assert.False(prop.Item.activeSelf);
        Assert.Equal(type == typeof(MoveCatFox), more.activeSelf);
    }

    /// <summary>
    /// A repeated 4 half a second in is ignored, since the walk is still running at 1.1 s. A 5
    /// stops it in the same call. Later, StartOtherAction(4) on its own does not restart the walk:
    /// after the 10 s wait the pet stays where it was, and a stopped run never opens the more
    /// panel.
    /// </summary>
    [Theory]
    [InlineData(typeof(MoveFoxCat))]
    [InlineData(typeof(MoveKingKong2))]
    [InlineData(typeof(MoveCatFox))]
    public void WalkCancelRules(Type type) {
        dynamic prop = WalkProp(type);
        Host.Run(0.5f);
        pet.StartOtherAction(4);
        Host.Run(0.6f);
        Assert.True(ani.GetBool("Action2_Move"));
        pet.StartOtherAction(5);
        Assert.False(prop.Item.activeSelf || ani.GetBool("Action2_Move"));
        pet.StartOtherAction(4);
        Host.Run(1.1f);
        pet.StartOtherAction(-1);
        Assert.False(prop.Item.activeSelf || ani.GetBool("Action2_Move"));
        Vector3 at = pet.transform.position;
        Host.Run(10f);
        Assert.False(more.activeSelf);
        pet.StartOtherAction(4);
        Host.Run(0.5f);
        Assert.Equal(at, pet.transform.position);
    }

    /// <summary>
    /// Only MoveKingKong gets an item and the camera shaker; MoveFoxJump gets neither. The builder
    /// returns once the Fall flag is on, with the pet at the top of the jump.
    /// </summary>
    dynamic JumpProp(Type type) {
        Build(Kind.KingKong);
        dynamic prop = Prop(type);
        if (prop is MoveKingKong) {
            prop.Item = Hidden("Item");
            prop.CameraShake = shaker;
        }
        Play();
        pet.ClickAniButton("4");
        RunUntil(() => ani.GetBool("Fall"));
        return prop;
    }

    /// <summary>
    /// At the top, y lies between 7 and 7.15. A repeated 4 does not freeze the fall, since y drops
    /// within one frame. On landing, y is about -0.85, and one frame later only the kong has moved
    /// the shaker and shown its item. The short-circuits keep MoveFoxJump's unset Item from being
    /// read. Each stop code, 5 and then -1, freezes a new fall in place and clears Fall.
    /// </summary>
    [Theory]
    [InlineData(typeof(MoveFoxJump))]
    [InlineData(typeof(MoveKingKong))]
    public void JumpThenRepeatAndCancels(Type type) {
        dynamic prop = JumpProp(type);
        bool kong = prop is MoveKingKong;
        float y = pet.transform.localPosition.y;
        Assert.InRange(y, 7f, 7.15f);
        pet.StartOtherAction(4);
        Host.Frame();
        Assert.True(pet.transform.localPosition.y < y);
        RunUntil(() => ani.GetBool("Land"));
        Assert.InRange(pet.transform.localPosition.y, -0.9f, -0.8f);
        Host.Frame();
        Assert.Equal(kong, shaker.transform.position.x != 0f);
        Assert.True(!kong || prop.Item.activeSelf);
        Host.Run(1f);
        Assert.False(ani.GetBool("Fall") || ani.GetBool("Land") || kong && prop.Item.activeSelf);
        foreach (int stop in new[] { 5, -1 }) {
            pet.ClickAniButton("4");
            RunUntil(() => ani.GetBool("Fall"));
            pet.StartOtherAction(stop);
            y = pet.transform.localPosition.y;
            Host.Run(0.5f);
            Assert.Equal(y, pet.transform.localPosition.y);
            Assert.False(ani.GetBool("Fall"));
        }
    }

    /// <summary>
    /// The pet starts under PlayerIdleParent with its local pose kept (worldPositionStays false).
    /// Both hand targets and PlayerParent are the one "Seat" under the swing, placed at (2, 2, 0),
    /// the same point as SwingPos. The 60 s music clip keeps playing for the whole test, so
    /// isPlaying reflects the prop's own calls.
    /// </summary>
    MoveKingKong5 Swing() {
        Build(Kind.KingKong);
        MoveKingKong5 kong = Obj("Prop").AddComponent<MoveKingKong5>();
        kong.PlayerIdleParent = Obj("IdleParent").transform;
        pet.transform.SetParent(kong.PlayerIdleParent, false);
        MoveKingKongHand hand = kong.HandControl = pet.gameObject.AddComponent<MoveKingKongHand>();
        hand.animator = ani;
        kong.Item = Hidden("Swing");
        kong.ItemAni = kong.Item.AddComponent<Animator>();
        kong.PlayerParent = hand.LeftHandPos = hand.RightHandPos = World.Make("Seat", kong.Item.transform).transform;
        kong.PlayerParent.position = new Vector3(2, 2, 0);
        kong.ItemEffect = Hidden("Dust");
        kong.CameraShake = shaker;
        kong.MovePos = Pos(3, 0, 0);
        kong.SwingPos = Pos(2, 2, 0);
        kong.IdlePos = Pos(0, 0, 1);
        kong.AudioMusic = Obj("Music").AddComponent<AudioSource>();
        kong.AudioMusic.clip = World.Clip("Music", 60f);
        kong.Clips = new[] { World.Clip("Walk"), World.Clip("Run"), World.Clip("Drop"), World.Clip("Back") };
        Play();
        pet.ClickAniButton("4");
        return kong;
    }

    /// <summary>
    /// The state expected after every end or stop: no hand IK, the pet back under its idle parent
    /// at PlayerPos, and the swing, dust, music and action5_move all off.
    /// </summary>
    void Reset(MoveKingKong5 kong) {
        Assert.Equal(0f, IK());
        Assert.Equal(kong.PlayerIdleParent, pet.transform.parent);
        Assert.Equal(pet.PlayerPos.position, pet.transform.position);
        Assert.False(kong.Item.activeSelf || kong.ItemEffect.activeSelf || kong.AudioMusic.isPlaying || ani.GetBool("action5_move"));
    }

    /// <summary>
    /// Steps: the swing and music start on the click; during action5_step the pet faces y = 270;
    /// then it is reparented to the seat, and one frame later both hands are fully pinned (IK = 4).
    /// After 7.5 s, MoveExtent reads 1.5. The test moves the seat and waits for the roll, which
    /// drops the pet back under the idle parent and hides the swing. The landing puts the pet at y
    /// ≈ -1.7 with dust and a shake, and the end of action5_move leaves the full reset state.
    /// </summary>
    [Fact]
    public void SwingStepsAndReset() {
        MoveKingKong5 kong = Swing();
        Transform seat = kong.PlayerParent;
        Assert.True(kong.Item.activeSelf && kong.AudioMusic.isPlaying);
        RunUntil(() => ani.GetBool("action5_step"));
        Assert.InRange(pet.transform.eulerAngles.y, 269.5f, 270.5f);
        RunUntil(() => pet.transform.parent == seat);
        Host.Frame();
        Assert.Equal(4f, IK());
        Assert.True(kong.ItemAni.GetBool("Move"));
        Host.Run(7.5f);
        Assert.Equal(1.5f, kong.ItemAni.GetFloat("MoveExtent"), 2);
        Assert.Equal(seat, pet.transform.parent);
        seat.position = new Vector3(0.5f, 2, 0);
        RunUntil(() => ani.GetBool("action5_roll"));
        Assert.Equal(kong.PlayerIdleParent, pet.transform.parent);
        Assert.False(kong.Item.activeSelf);
        RunUntil(() => ani.GetBool("action5_land"));
        Host.Frame();
        Assert.InRange(pet.transform.position.y, -1.8f, -1.6f);
        Assert.True(kong.ItemEffect.activeSelf);
        Assert.NotEqual(0f, shaker.transform.position.x);
        RunUntil(() => !ani.GetBool("action5_move"));
        Host.Frame();
        Reset(kong);
    }

    /// <summary>
    /// While the pet is seated, a repeated 4 keeps it on the seat. Either stop code resets
    /// everything within one frame, and the pet stays still afterwards.
    /// </summary>
    [Theory]
    [InlineData(-1)]
    [InlineData(5)]
    public void SwingCancelRules(int stop) {
        MoveKingKong5 kong = Swing();
        RunUntil(() => pet.transform.parent == kong.PlayerParent);
        pet.StartOtherAction(4);
        Host.Frame();
        Assert.Equal(kong.PlayerParent, pet.transform.parent);
        pet.StartOtherAction(stop);
        Host.Frame();
        Reset(kong);
        Vector3 at = pet.transform.position;
        Host.Run(1f);
        Assert.Equal(at, pet.transform.position);
    }

    /// <summary>
    /// Clips play at 0.5 s and 1 s, and the juggle lasts 2 s.
    /// </summary>
    MoveItemClownJuggle Juggle() {
        Build(Kind.Clown);
        MoveItemClownJuggle juggle = Obj("Prop").AddComponent<MoveItemClownJuggle>();
        juggle.ChildItem = Hidden("Balls");
        juggle.ChildAni = juggle.ChildItem.AddComponent<Animator>();
        juggle.Clips = new[] { World.Clip("Toss"), World.Clip("Catch") };
        juggle.ClipTime = new[] { 0.5f, 1f };
        juggle.MoveTime = 2f;
        Play();
        pet.ClickAniButton("4");
        return juggle;
    }

    /// <summary>
    /// The click sets Play on the balls and Juggle on the pet. After Juggle is cleared, a repeat 4
    /// does not set it again while juggling. The toss clip comes at about 0.55 s and the catch at
    /// 1.05 s, and the balls are hidden by 2.05 s. Once the juggle has ended, 4 starts it again.
    /// Stopping it 0.55 s in leaves the toss as the last clip; had the juggle not restarted, the
    /// catch from the first run would still be the last clip.
    /// </summary>
    [Theory]
    [InlineData(-1)]
    [InlineData(5)]
    public void JuggleThenRepeatAndCancel(int stop) {
        MoveItemClownJuggle juggle = Juggle();
        Assert.True(juggle.ChildItem.activeSelf && juggle.ChildAni.IsTriggerSet("Play") && ani.IsTriggerSet("Juggle"));
        ani.ResetTrigger("Juggle");
        pet.StartOtherAction(4);
        Assert.False(ani.IsTriggerSet("Juggle"));
        Host.Run(0.55f);
        Assert.Equal(juggle.Clips[0], pet.AudioSet.clip);
        Host.Run(0.5f);
        Assert.Equal(juggle.Clips[1], pet.AudioSet.clip);
        Host.Run(1f);
        Assert.False(juggle.ChildItem.activeSelf);
        pet.StartOtherAction(4);
        Host.Run(0.55f);
        pet.StartOtherAction(stop);
        Assert.False(juggle.ChildItem.activeSelf);
        Host.Run(1f);
        Assert.Equal(juggle.Clips[0], pet.AudioSet.clip);
    }

    /// <summary>
    /// The "Wash" child carries the pet's only collider here, 2.2 up. PlayerPos is moved to (0, 0,
    /// 0.5) so the return check shows the pet being placed there. The sponge starts hidden at (0.3,
    /// 2.2, -1).
    /// </summary>
    MoveItemWash Wash() {
        Build(Kind.Clown);
        GameObject body = World.Make("Wash", pet.transform);
        body.transform.localPosition = new Vector3(0, 2.2f, 0);
        body.AddComponent<BoxCollider>();
        pet.PlayerPos.position = new Vector3(0, 0, 0.5f);
        MoveItemWash wash = Obj("Prop").AddComponent<MoveItemWash>();
        wash.ChildItem = Hidden("Sponge", 0.3f, 2.2f, -1f);
        wash.GuideHand = Hidden("Hand");
        wash.Effect = Hidden("Foam");
        wash.BodyEffect = new[] { Hidden("Bubbles") };
        wash.WashAudio = Obj("WashAudio").AddComponent<AudioSource>();
        wash.WashAudio.clip = World.Clip("Scrub", 10f);
        Play();
        pet.ClickAniButton("4");
        return wash;
    }

    /// <summary>
    /// Aims the pointer at the screen position of the named pet child, holds the button down and
    /// runs one frame.
    /// </summary>
    void Press(string part) {
        Input.SetPointer(World.OnScreen(pet.transform.Find(part)));
        Input.SetMouseButton(0, true);
        Host.Frame();
    }

    /// <summary>
    /// Pressing the body starts washing and swaps the guide hand for foam and sound. The pointer is
    /// then sent far off to (3, 0, -1), yet after 1.6 s the sponge sits at (0.6, 1.8, -1), only 0.3
    /// right and 0.4 down from its start, and the body bubbles are on. Releasing ends everything
    /// and puts the pet on PlayerPos. The bubbles are off 1.6 s later.
    /// </summary>
    [Fact]
    public void WashDragsTheSpongeInItsBox() {
        MoveItemWash wash = Wash();
        Assert.True(wash.ChildItem.activeSelf && wash.GuideHand.activeSelf);
        Press("Wash");
        Assert.True(ani.GetBool("Wash") && wash.Effect.activeSelf && wash.WashAudio.isPlaying);
        Assert.False(wash.GuideHand.activeSelf || wash.BodyEffect[0].activeSelf);
        Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(3, 0, -1)));
        Host.Run(1.6f);
        Assert.True(Vector3.Distance(new Vector3(0.6f, 1.8f, -1f), wash.ChildItem.transform.position) < 0.001f);
        Assert.True(wash.BodyEffect[0].activeSelf);
        Input.SetMouseButton(0, false);
        Host.Frame();
        Assert.False(ani.GetBool("Wash") || wash.Effect.activeSelf || wash.ChildItem.activeSelf || wash.WashAudio.isPlaying || pet.isMove);
        Assert.Equal(pet.PlayerPos.position, pet.transform.position);
        Host.Run(1.6f);
        Assert.False(wash.BodyEffect[0].activeSelf);
    }

    /// <summary>
    /// A press on "Head" does not start washing. A repeat 4 during a wash neither stops it nor
    /// moves the sponge, and either stop code ends it with the pet back on PlayerPos.
    /// </summary>
    [Theory]
    [InlineData(-1)]
    [InlineData(5)]
    public void WashCancelRules(int stop) {
        MoveItemWash wash = Wash();
        Press("Head");
        Assert.False(ani.GetBool("Wash"));
        Input.SetMouseButton(0, false);
        Host.Frame();
        Press("Wash");
        Vector3 at = wash.ChildItem.transform.position;
        pet.StartOtherAction(4);
        Assert.True(ani.GetBool("Wash") && wash.ChildItem.activeSelf);
        Assert.Equal(at, wash.ChildItem.transform.position);
        pet.StartOtherAction(stop);
        Assert.False(ani.GetBool("Wash") || wash.ChildItem.activeSelf || pet.isMove);
        Assert.Equal(pet.PlayerPos.position, pet.transform.position);
    }

    /// <summary>
    /// Only MoveItems3 gets DelayStart. Timings: the sound at 0.2 s, a camera move that waits 1 s
    /// and takes 0.5 s, and a return after 2 s more.
    /// </summary>
    dynamic CameraProp(Type type, float delayStart) {
        Build(Kind.Cat);
        dynamic prop = Prop(type);
        if (prop is MoveItems3) prop.DelayStart = delayStart;
        prop.ChildItem = Hidden("Item");
        prop.ChildAni = prop.ChildItem.AddComponent<Animator>();
        prop.Clips = new[] { World.Clip("Ring") };
        prop.ClipTime = new[] { 0.2f };
        prop.IsCameraMove = true;
        prop.Movetarget = Pos(2, 3, -5);
        prop.Movetarget.rotation = Quaternion.Euler(20, -10, 0);
        prop.DelayTime = 1f;
        prop.MoveCameraTime = 0.5f;
        prop.DelayBackTime = 2f;
        Play();
        pet.ClickAniButton("4");
        return prop;
    }

    /// <summary>
    /// With delayStart 0 the item shows at the click. With 1 it shows by 1.05 s, along with the
    /// Play trigger. The ring follows 0.2 s later, and by delayStart + 1.55 s the camera is exactly
    /// on the target, which covers the 1 s wait plus the 0.5 s move. Two seconds later the camera
    /// is home at (0, 1, -10) and the item is hidden.
    /// </summary>
    [Theory]
    [InlineData(typeof(MoveItems2), 0f)]
    [InlineData(typeof(MoveItems3), 1f)]
    public void CameraPropOutAndBack(Type type, float delayStart) {
        dynamic prop = CameraProp(type, delayStart);
        Transform cam = Camera.main.transform;
        Assert.Equal(delayStart == 0f, prop.ChildItem.activeSelf);
        Host.Run(delayStart + 0.05f);
        Assert.True(prop.ChildItem.activeSelf && prop.ChildAni.IsTriggerSet("Play"));
        Host.Run(0.2f);
        Assert.Equal(prop.Clips[0], pet.AudioSet.clip);
        Host.Run(1.3f);
        Assert.Equal(prop.Movetarget.position, cam.position);
        Assert.True(Quaternion.Angle(prop.Movetarget.rotation, cam.rotation) < 0.1f);
        Assert.True(prop.ChildItem.activeSelf);
        Host.Run(2f);
        Assert.Equal(new Vector3(0, 1, -10), cam.position);
        Assert.False(prop.ChildItem.activeSelf);
    }

    /// <summary>
    /// A repeat 4 does not set Play again. At 1.25 s the camera has left home, and half a second
    /// after either stop code it is home with identity rotation and the item hidden.
    /// </summary>
    [Theory]
    [InlineData(typeof(MoveItems2), -1)]
    [InlineData(typeof(MoveItems2), 5)]
    [InlineData(typeof(MoveItems3), -1)]
    [InlineData(typeof(MoveItems3), 5)]
    public void CameraPropCancelRules(Type type, int stop) {
        dynamic prop = CameraProp(type, 0f);
        Transform cam = Camera.main.transform;
        Host.Run(0.55f);
        prop.ChildAni.ResetTrigger("Play");
        pet.StartOtherAction(4);
        Assert.False(prop.ChildAni.IsTriggerSet("Play"));
        Host.Run(0.7f);
        Assert.NotEqual(new Vector3(0, 1, -10), cam.position);
        pet.StartOtherAction(stop);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(0, 1, -10), cam.position);
        Assert.Equal(Quaternion.identity, cam.rotation);
        Assert.False(prop.ChildItem.activeSelf);
    }

    /// <summary>
    /// The panel shows on calls 1, 4, 10 and 20 of 20, with Later closing it each time; calls that
    /// show nothing are not followed by Later. ClickYes opens exactly one URL, a store page.
    /// </summary>
    [Fact]
    public void MorePanelOnCalls1And4And10And20() {
        Build(Kind.Cat);
        Play();
        var shownAt = new List<int>();
        for (int call = 1; call <= 20; call++) {
            UIShowMore.Instance.ShowMore();
            if (more.activeSelf) {
                shownAt.Add(call);
                UIShowMore.Instance.Later();
            }
        }
        Assert.Equal(new[] { 1, 4, 10, 20 }, shownAt);
        UIShowMore.Instance.ClickYes();
        Assert.StartsWith("https://play.google.com/", Assert.Single(Application.OpenedURLs));
    }
}
