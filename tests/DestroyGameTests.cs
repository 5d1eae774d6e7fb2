/*
 * Tests for the growing-and-destroying player: XP and levels, the camera that follows growth,
 * forward and downward attacks, and damage on contact. The constructor builds one scene with the
 * player, its attack points, a Cinemachine camera, the XP UI, the AudioManager and the EffectPool.
 * Tests then add targets with Target, raise levels with AddXp or LevelUpTo, and advance time with
 * Host.Frame or Host.Run. Spawned effects are found by name through Effects. Because xUnit creates
 * a new instance for every test, each test starts from a freshly reset world.
 */
using System.Linq;
using Cinemachine;
using DestroySpace;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DestroyGameTests {
    readonly Transform scene;
    readonly PlayerGrowing grow;
    readonly PlayerMoveDestroy move;
    readonly PlayerAttack attack;
    readonly CinemachineTransposer transposer;
    readonly CinemachineComposer composer;
    readonly Image bar;
    readonly Text levelText;

    /// <summary>The destroy scene: the player (layer "Player", left out of PlayerAttack's mask), a virtual
    /// camera framing level 1, the XP bar and level text, the AudioManager and the EffectPool.</summary>
    public DestroyGameTests() {
        World.Reset();
        World.MainCamera();
        scene = World.Make("Scene").transform;
        GameObject player = World.Make("Player", scene);
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>();
        move = player.AddComponent<PlayerMoveDestroy>();
        grow = player.AddComponent<PlayerGrowing>();
        grow.GrowingClip = World.Clip("Growing");
        attack = player.AddComponent<PlayerAttack>();
        // Point parents each point under grow.transform, so grow must be assigned before these
        // calls. Forward points sit 0.6 ahead at heights 0, ±0.2 and ±0.4. Downward points sit 0.6
        // below, at x −0.3 and 0.3.
        attack.Attack_1 = Point("Attack_1", 0, 0, 0.6f);
        attack.Attack_2 = Point("Attack_2", 0, 0.2f, 0.6f);
        attack.Attack_3 = Point("Attack_3", 0, -0.2f, 0.6f);
        attack.Attack_4 = Point("Attack_4", 0, 0.4f, 0.6f);
        attack.Attack_5 = Point("Attack_5", 0, -0.4f, 0.6f);
        attack.AttackDown1_1 = Point("AttackDown1_1", -0.3f, -0.6f, 0);
        attack.AttackDown2_1 = Point("AttackDown2_1", 0.3f, -0.6f, 0);
        attack.AttackDown1_2 = Point("AttackDown1_2", -0.3f, -0.6f, 0.3f);
        attack.AttackDown2_2 = Point("AttackDown2_2", 0.3f, -0.6f, 0.3f);
        GameObject vcam = World.Make("CM vcam", scene);
        CinemachineVirtualCamera virtualCamera = vcam.AddComponent<CinemachineVirtualCamera>();
        virtualCamera.Follow = virtualCamera.LookAt = player.transform;
        transposer = vcam.AddComponent<CinemachineTransposer>();
        // These are the level-1 framing values; the XP test checks that they change only after the
        // player has finished growing.
        transposer.m_FollowOffset = new Vector3(0, 2.5f, -8);
        composer = vcam.AddComponent<CinemachineComposer>();
        composer.m_TrackedObjectOffset = new Vector3(0, 1.5f, 0);
        UIDestroyScene ui = World.Add<UIDestroyScene>("UI", scene);
        bar = ui.ExpBar = World.Add<Image>("ExpBar", ui.transform);
        levelText = ui.LevelText = World.Add<Text>("Level", ui.transform);
        World.Add<AudioManager>("Audio", scene);
        World.Add<SpawnPool>("EffectPool", scene);
        // The scene is activated only after every reference is wired, so the components' Awake and
        // Start see a complete setup; Host.Frame then runs their first update.
        scene.gameObject.SetActive(true);
        Host.Frame();
    }

    Transform Point(string name, float x, float y, float z) {
        Transform t = World.Make(name, grow.transform).transform;
        t.localPosition = new Vector3(x, y, z);
        return t;
    }

    /// <summary>A target on its layer; a vehicle has its Vehicle on the top object and its collider on a child.</summary>
    Damageable Target(string layer, float y, float z) {
        GameObject go = World.Make(layer, scene);
        go.transform.position = new Vector3(0, y, z);
        go.layer = LayerMask.NameToLayer(layer);
        GameObject body = go;
        // A vehicle's collider sits on a child, so a hit on that collider must be traced back to
        // the Vehicle component on the parent.
        if (layer == "Vehicles") {
            body = World.Make("Body", go.transform);
            body.layer = go.layer;
        }
        body.AddComponent<BoxCollider>();
        // Only Props get a Rigidbody, so only they can show the push checked in the contact test.
        // "Human", "Enemies" and any other unlisted layer fall through to a Human.
        switch (layer) {
            case "Props": go.AddComponent<Rigidbody>(); return go.AddComponent<Props>();
            case "Vehicles": return go.AddComponent<Vehicle>();
            case "Buildings": case "Destructibles": return go.AddComponent<Destructible>();
            default: return go.AddComponent<Human>();
        }
    }

    void LevelUpTo(int level) {
        // Each AddXp(1000) raises exactly one level, so this loops level − 1 times from level 1.
        // Since CurrentLevel stops at 10, callers pass 10 or less.
        while (grow.CurrentLevel < level) {
            grow.AddXp(1000);
        }
    }

    /// <summary>The effects spawned so far.</summary>
    static GameObject[] Effects() {
        // Matching on the prefix catches both "Ricochet(Clone)" and "Ricochet2(Clone)".
        return Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Ricochet")).ToArray();
    }

    [Fact]
    public void XpUpToTheThresholdGrowsThePlayerThenMovesTheCamera() {
        // 5 XP fills the bar to 0.5, which puts the level-1 threshold at 10.
        grow.AddXp(5);
        Host.Run(3f);
        Assert.Equal(0.5f, bar.fillAmount, 3);

        // 5 + 7 = 12 reaches the threshold. The player becomes level 2, XP returns to 0 with the
        // surplus 2 dropped, and the bar empties.
        grow.AddXp(7);

        Assert.Equal(2, grow.CurrentLevel);
        Assert.Equal(0, grow.CurrentXp);
        Assert.Equal(0f, bar.fillAmount);
        Assert.Equal("2", levelText.text);
        Assert.Equal(new[] { 10f, 15f, -1.5f, -10f }, new[] { move.velocity, move.jumpVelocity, move.velocityLimitMin, move.velocityLimitMax });
        Assert.Equal(new[] { 0.6f, 0.4f, 0.08f }, new[] { move.GroundedData.maxGroundedRadius, move.GroundedData.maxGroundedHeight, move.GroundedData.maxGroundedDistance });
        Assert.Equal(grow.GrowingClip, AudioManager.Instance.Source.lastOneShotClip);
        // Two seconds in, the scale is partway toward 2 while the camera offset is still the
        // level-1 value; the camera moves only after growth.
        Host.Run(2f);
        Assert.InRange(grow.transform.localScale.x, 1.5f, 1.95f);
        Assert.Equal(new Vector3(0, 2.5f, -8), transposer.m_FollowOffset);

        // After the growth completes, the follow and tracked offsets reach their level-2 values
        // within 0.1.
        Host.Run(12f);
        Assert.Equal(2f, grow.transform.localScale.y, 1);
        Assert.True(Vector3.Distance(transposer.m_FollowOffset, new Vector3(0, 5, -14)) <= 0.1f);
        Assert.True(Vector3.Distance(composer.m_TrackedObjectOffset, new Vector3(0, 3, 0)) <= 0.1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachGainRaisesOneLevelAndLevelTenTakesNoMore() {
        // Even a large gain raises only one level at a time.
        grow.AddXp(1000);
        Assert.Equal(2, grow.CurrentLevel);

        LevelUpTo(10);
        // At level 10, further XP is discarded and the level stays capped.
        grow.AddXp(5);
        Host.Run(1f);

        Assert.Equal(10, grow.CurrentLevel);
        Assert.Equal(0, grow.CurrentXp);
        Assert.Equal("10", levelText.text);
        Assert.Equal(35f, move.velocity);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ForwardAttackDestroysTheFirstTargetInReachForItsXp() {
        // The targets are lined up along z. "Enemies" has no case of its own, so it becomes a
        // Human.
        Damageable man = Target("Human", 0, 2);
        Damageable behind = Target("Enemies", 0, 3.2f);
        Damageable far = Target("Human", 0, 5);

        attack.AttackCall(1);
        // Unity destroys objects at the end of the frame, so a frame must pass before the == null
        // check, which relies on Unity's overloaded equality, can pass.
        Host.Frame();
        Assert.True(man == null);
        Assert.Equal(10, behind.health);
        attack.AttackCall(1);
        Host.Frame();
        Assert.True(behind == null);
        // The target at z 5 is out of level-1 reach and keeps its 10 health. The two kills gave 1
        // XP each.
        attack.AttackCall(1);
        Assert.Equal(10, far.health);
        Assert.Equal(2, grow.CurrentXp);

        // 2 + 8 = 10 reaches level 2, which lengthens the reach enough to hit z 5. The kill then
        // leaves 1 XP.
        grow.AddXp(8);
        attack.AttackCall(1);
        Host.Frame();
        Assert.True(far == null);
        Assert.Equal(1, grow.CurrentXp);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("Props", 1, null)]
    [InlineData("Vehicles", 1, "Ricochet")]
    [InlineData("Buildings", 1, "Ricochet2")]
    [InlineData("Destructibles", 2, "Ricochet2")]
    public void AttackDamagesEachKindWithItsEffect(string layer, int type, string effect) {
        // Type 1 attacks forward, so its target is 2 ahead. Type 2 attacks downward, so its target
        // is 1.2 below.
        Damageable target = type == 1 ? Target(layer, 0, 2) : Target(layer, -1.2f, 0);
        target.health = 1000;

        attack.AttackCall(type);

        Assert.Equal(990, target.health);
        if (effect != null) {
            // A BoxCollider defaults to size 1. The forward target at z 2 therefore has its near
            // face at z 1.5. The lower target at y −1.2 has its top at −0.7, and the hit lands at
            // the x of AttackDown1_1.
            Vector3 point = type == 1 ? new Vector3(0, 0, 1.5f) : new Vector3(-0.3f, -0.7f, 0);
            GameObject spawned = Effects().Single();
            Assert.Equal(effect + "(Clone)", spawned.name);
            Assert.True(Vector3.Distance(point, spawned.transform.position) < 0.001f);
        }
    }

    [Fact]
    public void DownwardAttackReachesHalfTheLevel() {
        // The top face is at −1.2, one unit lower than in the theory above.
        Damageable target = Target("Props", -1.7f, 0);
        attack.AttackCall(2);
        Assert.Equal(20, target.health);

        grow.AddXp(10);
        attack.AttackCall(2);
        Assert.Equal(0, target.health);
    }

    [Theory]
    [InlineData("Props", 1, 800, null, false)]
    [InlineData("Props", 5, 800, null, true)]
    [InlineData("Vehicles", 4, 1000, null, false)]
    [InlineData("Vehicles", 5, 900, "Ricochet", false)]
    [InlineData("Buildings", 7, 1000, null, false)]
    [InlineData("Destructibles", 8, 840, "Ricochet2", false)]
    public void ContactDamagesFromItsLevelWithOneEffect(string layer, int level, int health, string effect, bool pushed) {
        LevelUpTo(level);
        // At z 0.8 the target's box, which starts at 0.3, overlaps the player's box, which ends at
        // 0.5. The two bodies are therefore touching without any attack call.
        Damageable target = Target(layer, 0, 0.8f);
        target.health = 1000;

        // Two frames let the physics step report the contact.
        Host.Frame();
        Host.Frame();

        Assert.Equal(health, target.health);
        // A contact spawns at most one effect, and only for the kinds that have one.
        Assert.Equal(effect == null ? new string[0] : new[] { effect + "(Clone)" }, Effects().Select(g => g.name));
        Rigidbody body = target.GetComponent<Rigidbody>();
        Assert.Equal(pushed, body != null && body.velocity.z > 0);
    }
}
