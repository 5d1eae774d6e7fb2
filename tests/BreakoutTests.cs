using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zigzag;
using Zigzag.Types;

public class BreakoutTests {
    readonly GameObject scene;

    public BreakoutTests() {
        World.Reset();
        scene = World.Make("Breakout");
    }

    /// <summary>A scene object with a box collider, width wide, at (x, 0, z).</summary>
    GameObject Box(string name, float x, float z, float width = 1) {
        GameObject go = World.Make(name, scene.transform);
        go.transform.position = new Vector3(x, 0, z);
        // Width sets only the x size of the collider, so a width-4 block is 4 across in x but
        // still 1 deep in z.
        go.AddComponent<BoxCollider>().size = new Vector3(width, 1, 1);
        return go;
    }

    /// <summary>Starts the scene with a ball at (x, 0, z), served along dir by a press and release.</summary>
    Ball Play(float x, float z, Vector3 dir) {
        Ball ball = Box("Ball", x, z).AddComponent<Ball>();
        ball.startDirection = dir;
        scene.SetActive(true);
        World.Tap(Input.mousePosition);
        return ball;
    }

    static void RunUntilZ(Transform t, float z) {
        // Stops after 600 frames even if z is never reached, so a stray ball ends the loop instead
        // of hanging the test and the asserts that follow then fail.
        for (int i = 0; i < 600 && t.position.z < z; i++) Host.Frame();
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) {
        // Compares by distance, not per axis: with the 1e-3 default, (0,0,2) against
        // (0.0005,0,2.0005) passes, since their distance is about 0.0007.
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void PaddleFollowsThePointerOnlyAfterTheFirstPress() {
        World.MainCamera();
        Paddle paddle = Box("Paddle", 0, 2).AddComponent<Paddle>();
        paddle.freedom = 5;
        scene.SetActive(true);
        // The world point goes through the main camera into screen coordinates, so the paddle must
        // map it back; its z stays 2 although the point is at z 6.
        Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(3, 0, 6)));
        Input.SetMouseButton(0, true);
        Host.Run(0.1f);
        Near(new Vector3(0, 0, 2), paddle.transform.position);

        Input.SetMouseButton(0, false);
        Host.Frame();
        Input.SetMouseButton(0, true);
        Host.Frame();
        Near(new Vector3(3, 0, 2), paddle.transform.position);
        Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(-9, 0, 6)));
        Host.Frame();
        // A pointer at x -9 with freedom 5 leaves the paddle at -5, so x is held within
        // -freedom..freedom.
        Near(new Vector3(-5, 0, 2), paddle.transform.position);
        Input.SetMouseButton(0, false);
        Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(1, 0, 6)));
        Host.Run(0.1f);
        Near(new Vector3(-5, 0, 2), paddle.transform.position);
    }

    [Fact]
    public void BallLeavingBlocksScoresAlongTheChainAndBlocksGo() {
        GameBreakManager manager = World.Add<GameBreakManager>("GameBreakManager", scene.transform);
        manager.ScoreText = World.Add<Text>("Score", scene.transform);
        var woggle = new AnimationClip { name = "Woggle", length = 0.3f };
        // Blocks sit at z 2, 4, 6 and 8, then at 13 and 15 beyond the wall at z 11, so the 9.5
        // check comes after exactly four blocks.
        float[] zs = { 2, 4, 6, 8, 13, 15 };
        var blocks = new Block[zs.Length];
        for (int i = 0; i < zs.Length; i++) {
            GameObject go = Box("Block" + i, 0, zs[i], 4);
            blocks[i] = go.AddComponent<Block>();
            go.GetComponent<Animation>().clip = woggle;
            go.GetComponent<Animation>().AddClip(woggle, "Woggle");
            go.AddComponent<MeshRenderer>();
        }
        blocks[5].FallDown = true;
        EmitParticlesOnHit wall = Box("Wall", 0, 11, 4).AddComponent<EmitParticlesOnHit>();
        Ball ball = Play(0, 0, new Vector3(0.1f, 0, 1));

        RunUntilZ(ball.transform, 9.5f);
        // Score text reads 35 after four blocks; the later 45 is after all six.
        Assert.Equal("35", manager.ScoreText.text);
        Vector3 flight = ball.GetComponent<Rigidbody>().velocity;
        ball.startDirection = Vector3.right;
        World.Tap(Input.mousePosition);
        // A second tap with a new startDirection must leave the flight unchanged, so a ball is
        // served only once.
        Assert.Equal(flight, ball.GetComponent<Rigidbody>().velocity);
        RunUntilZ(ball.transform, 16.5f);
        Assert.Equal(45, manager.Score);
        Assert.Equal(wall.NumberOfParticles, wall.GetComponent<ParticleSystem>().emittedCount);
        Assert.All(blocks, b => Assert.False(b.GetComponent<Collider>().enabled));
        // The last block hit still plays its 0.3 s Woggle and stays visible; half a second later
        // the first five are hidden.
        Assert.True(blocks[4].GetComponent<Animation>().IsPlaying("Woggle"));
        Assert.True(blocks[4].GetComponent<Renderer>().enabled);

        Host.Run(0.5f);
        Assert.All(blocks.Take(5), b => Assert.False(b.GetComponent<Renderer>().enabled));
        Assert.True(blocks[5].GetComponent<Renderer>().enabled);
        Vector3 from = blocks[5].transform.position, hit = ball.GetComponent<Rigidbody>().velocity;
        Host.Frame();
        // Displacement over one frame times 60 gives units per second, which assumes a 1/60 s
        // frame.
        Vector3 velocity = (blocks[5].transform.position - from) * 60f;
        // The -30 offset is only on z, so the factor is read from x alone; this relies on hit.x
        // not being zero.
        float times = velocity.x / hit.x;
        Assert.InRange(times, 1f, 2f);
        // The falling block moves at the ball's velocity scaled by the factor, plus -30 in z: for
        // a hit of (2,0,20) and a factor of 1.5 it moves at (3,0,0).
        Near(hit * times + new Vector3(0, 0, -30), velocity, 0.01f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachHitOnACoinBlockAddsACoinAndSpawnsTheEffect() {
        GameBreakManager manager = World.Add<GameBreakManager>("GameBreakManager", scene.transform);
        manager.CoinText = World.Add<Text>("Coins", scene.transform);
        // Coins are read before play, so the checks are relative and hold whatever total is
        // already stored.
        int coins = PlayerPrefsKey.GetGameCoins();
        Box("CoinBlock", 0, 3).AddComponent<DropPowerUpOnHit>().effect_obj = Resources.Load<GameObject>("CoinEffect");
        Ball ball = Play(0, 0, Vector3.forward);
        Host.Run(0.5f);
        Assert.Equal(coins + 1, PlayerPrefsKey.GetGameCoins());
        ball.transform.position = Vector3.zero;
        Host.Run(0.5f);
        // The second hit shows as coins + 2, so each hit on the block adds exactly one.
        Assert.Equal((coins + 2).ToString(), manager.CoinText.text);
        var effects = Object.FindObjectsOfType<Transform>().Where(t => t.name == "CoinEffect(Clone)");
        // Vector3 == is the 1e-5 tolerance compare, so both effects must sit at the block's own
        // position.
        Assert.Equal(2, effects.Count(t => t.position == new Vector3(0, 0, 3)));
    }

    /// <summary>
    /// Builds a power-up as a trigger box with a renderer and its own named clip, which the pickup
    /// test checks against the AudioSource.
    /// </summary>
    T PowerUp<T>(string name, float x, float z) where T : PowerUpBase {
        GameObject go = Box(name, x, z);
        go.GetComponent<Collider>().isTrigger = true;
        go.AddComponent<MeshRenderer>();
        T power = go.AddComponent<T>();
        power.Sound = World.Clip(name);
        return power;
    }

    [Fact]
    public void PowerUpsDropAndThePaddlePicksThemUp() {
        GameObject paddle = Box("Paddle", 0, 0, 6);
        paddle.AddComponent<Paddle>();
        ChangeSize size = PowerUp<ChangeSize>("Bigger", -2, 3);
        size.SizeIncrease = new Vector3(2, -0.5f, -0.8f);
        ExtraBall extra = PowerUp<ExtraBall>("Extra", 2, 3);
        extra.BallPrefab = Resources.Load<GameObject>("BallPrefab");
        // Components go onto the loaded prefab itself, so the clone that ExtraBall makes carries
        // the collider and a ball served to the right.
        extra.BallPrefab.AddComponent<BoxCollider>();
        extra.BallPrefab.AddComponent<Ball>().startDirection = Vector3.right;
        scene.SetActive(true);
        Host.Run(0.2f);
        // From z 3 to z 2 in 0.2 s, the power-up falls about 5 units a second.
        Near(new Vector3(-2, 0, 2), size.transform.position);

        // The expected pickup pitch below is this same 0.5.
        Time.timeScale = 0.5f;
        Host.Run(1f);
        AudioSource audio = size.GetComponent<AudioSource>();
        Assert.Equal((size.Sound, 0.5f), (audio.lastOneShotClip, audio.pitch));
        Assert.False(size.GetComponent<Collider>().enabled);
        Assert.False(size.GetComponent<Renderer>().enabled);
        // Although SizeIncrease is (2, -0.5, -0.8), the expected scale is (3, 1, 0.4).
        Near(new Vector3(3, 1, 0.4f), paddle.transform.localScale);
        Rigidbody ball = GameObject.Find("BallPrefab(Clone)").GetComponent<Rigidbody>();
        Near(Vector3.right * 20, ball.velocity);
        // An x beyond 2.5 places the new ball right of the power-up's x 2, moving along its
        // startDirection at 20 units a second.
        Assert.True(ball.transform.position.x > 2.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HitSoundsRaiseTheSharedPitchAndMusicFollowsTimeScale() {
        AudioClip bounce = World.Clip("Bounce");
        var pitched = new AudioSource[3];
        for (int i = 0; i < 3; i++) {
            // The walls stand at z 2, 4 and 6 in front of the edge at 8, so the ball hits them in
            // array order.
            var hit = Box("Wall" + i, 0, 2 + 2 * i).AddComponent<PlaySoundOnHit_Pitch>();
            hit.Sound = bounce;
            hit.PitchStep = 0.1f;
            hit.MaxPitch = 1.25f;
            pitched[i] = hit.GetComponent<AudioSource>();
        }
        var simple = Box("Edge", 0, 8).AddComponent<PlaySoundOnHit_Simple>();
        simple.Sound = bounce;
        PlayMusic music = World.Add<PlayMusic>("Music", scene.transform);
        music.BackgroundMusic = World.Clip("Music", 5);
        // Set before play, so the edge sound and the music are expected at pitch 0.5.
        Time.timeScale = 0.5f;
        Ball ball = Play(0, 0, Vector3.forward);
        RunUntilZ(ball.transform, 9f);

        // Pitch climbs by PitchStep per hit: 1.1, then 1.2, and a third step to 1.3 would pass
        // MaxPitch 1.25, so it falls back to 1. Rounding to three places hides float error from
        // the repeated additions.
        Assert.Equal(new[] { 1.1f, 1.2f, 1f }, pitched.Select(a => (float)System.Math.Round(a.pitch, 3)));
        Assert.All(pitched, a => Assert.Equal(bounce, a.lastOneShotClip));
        AudioSource edge = simple.GetComponent<AudioSource>();
        Assert.Equal((bounce, 0.5f), (edge.lastOneShotClip, edge.pitch));
        AudioSource song = music.GetComponent<AudioSource>();
        Assert.True(song.loop && song.isPlaying && song.clip == music.BackgroundMusic && song.pitch == 0.5f);
        Time.timeScale = 1f;
        Host.Frame();
        // One frame after timeScale goes back to 1, the music pitch follows it.
        Assert.Equal(1f, song.pitch);
    }

    [Fact]
    public void ScreenFlashFlashesOnOffOnOffAndEndsOnTheOriginal() {
        Camera camera = World.MainCamera();
        Color original = camera.backgroundColor;
        ScreenFlash flash = World.Add<ScreenFlash>("Flash", scene.transform);
        flash.FlashDuration = 0.1f;
        flash.FlashColor = Color.red;
        scene.SetActive(true);
        Host.Frame();
        flash.Flash();
        // The first entry is read right after Flash(), before any frame, so the flash must already
        // show red.
        var seen = new List<Color> { camera.backgroundColor };
        for (int i = 0; i < 17; i++) {
            Host.Frame();
            // Only changes are recorded, so the list holds the order of colours however many
            // frames each lasts.
            if (camera.backgroundColor != seen.Last()) seen.Add(camera.backgroundColor);
        }
        Assert.Equal(new[] { Color.red, original, Color.red }, seen);
        Host.Run(0.05f);
        Assert.Equal(original, camera.backgroundColor);
    }

    [Fact]
    public void ShakeCameraKicksAndSpringsBackToZero() {
        ShakeCamera shaker = World.Add<ShakeCamera>("Rig");
        shaker.transform.position = new Vector3(0, 5, 0);
        shaker.Power = new Vector3(6, 3, -6);
        shaker.gameObject.SetActive(true);
        Host.Frame();
        shaker.shake();
        Host.Frame();
        Vector3 kicked = shaker.transform.position;
        // y stays exactly 5 although Power.y is 3, so the kick is only in x and z.
        Assert.True(kicked.x > 0.05f && kicked.z < -0.05f && kicked.y == 5, kicked.ToString());
        // Three seconds in 1/30 s steps must settle the rig back within 1e-3 of its start.
        Host.Run(3f, 1f / 30f);
        Near(new Vector3(0, 5, 0), shaker.transform.position);
    }

    [Fact]
    public void RandomColorGivesEachRendererItsOwnColour() {
        var shared = new Material();
        var renderers = new Renderer[2];
        for (int i = 0; i < 2; i++) {
            GameObject brick = World.Make("Brick" + i, scene.transform);
            renderers[i] = brick.AddComponent<MeshRenderer>();
            renderers[i].sharedMaterial = shared;
            brick.AddComponent<RandomColor>();
        }
        scene.SetActive(true);
        Host.Frame();
        Assert.NotEqual(renderers[0].sharedMaterial.color, renderers[1].sharedMaterial.color);
        // The shared material stays white, so each renderer's colour went onto its own copy.
        Assert.Equal(Color.white, shared.color);
    }

    [Fact]
    public void DestroyAndParticleDestroyRemoveTheirObjectAfterTheirTime() {
        Destroy spark = World.Add<Destroy>("Spark", scene.transform);
        spark.time = 0.5f;
        partical_destory smoke = World.Add<partical_destory>("Smoke", scene.transform);
        smoke.life_time = 0.3f;
        scene.SetActive(true);
        Host.Run(0.25f);
        // The null comparisons rely on UnityEngine.Object equality, which reports a destroyed
        // object as null.
        Assert.True(spark != null && smoke != null);
        Host.Run(0.1f);
        // At 0.35 s the 0.3 s smoke is gone while the 0.5 s spark remains; by 0.55 s the spark is
        // gone too.
        Assert.True(spark != null && smoke == null);
        Host.Run(0.2f);
        Assert.True(spark == null);
    }

    [Fact]
    public void PooledDestroyDespawnsToTheEffectPoolEachTimeItIsEnabled() {
        SpawnPool pool = World.Add<SpawnPool>("EffectPool");
        pool.gameObject.SetActive(true);
        GameObject prefab = Resources.Load<GameObject>("Spark");
        Destroy destroy = prefab.AddComponent<Destroy>();
        destroy.IsUsePools = true;
        destroy.time = 0.5f;
        Transform spark = pool.Spawn(prefab.transform);
        for (int round = 0; round < 2; round++) {
            Host.Run(0.4f);
            // The 0.5 s timer restarts each time the spark is spawned again: active at 0.4 s,
            // despawned by 0.6 s.
            Assert.True(spark.gameObject.activeSelf);
            Host.Run(0.2f);
            Assert.False(spark.gameObject.activeSelf);
            // Respawning gives back the very same instance, and the final check shows it was only
            // deactivated, never destroyed.
            Assert.Same(spark, pool.Spawn(prefab.transform));
        }
        Assert.True(spark != null);
    }

    /// <summary>The game controller receiving the block's touch functions.</summary>
    class Controller : MonoBehaviour {
        public float score;
        public int pings;
        /// <summary>
        /// Both handlers are private, so the block can only reach them by name; the first touch
        /// entry, with only functionParameter 10, must land here.
        /// </summary>
        void ChangeScore(float value) { score += value; }
        void Ping() { pings++; }
    }

    /// <summary>A frame on the block, then one away.</summary>
    static void Touch(GameObject toucher, ZIRBlock block) {
        Vector3 from = toucher.transform.position;
        // Moving onto the block and back away gives one touch per call, so the next Touch counts
        // as a new one.
        toucher.transform.position = block.transform.position;
        Host.Frame();
        toucher.transform.position = from;
        Host.Frame();
    }

    [Theory]
    [InlineData(2)]
    [InlineData(0)]
    public void ZigzagBlockSendsItsTouchFunctionsAndGoesAfterItsTouches(int removeAfterTouches) {
        GameObject controller = World.Make("GameController", scene.transform);
        controller.tag = "GameController";
        Controller receiver = controller.AddComponent<Controller>();
        // The hit sound is expected on the controller's AudioSource, not on the block.
        AudioSource sound = controller.AddComponent<AudioSource>();
        GameObject player = Box("Player", 0, -3);
        player.tag = "Player";
        GameObject stranger = Box("Stranger", 0, -6);
        ZIRBlock block = Box("Block", 0, 4).AddComponent<ZIRBlock>();
        block.GetComponent<Collider>().isTrigger = true;
        block.touchFunctions = new[] {
            new TouchFunction { functionParameter = 10 },
            new TouchFunction { functionName = "Ping" },
            new TouchFunction { targetTag = "" },
        };
        block.hitAnimation = new AnimationClip { name = "Hit", length = 0.5f };
        block.gameObject.AddComponent<Animation>().AddClip(block.hitAnimation, "Hit");
        block.soundHit = World.Clip("Hit");
        block.deathEffect = Resources.Load<GameObject>("Poof").transform;
        block.removeAfterTouches = removeAfterTouches;
        scene.SetActive(true);
        Host.Frame();

        Touch(stranger, block);
        // The untagged stranger's touch sends nothing; only the object tagged "Player" triggers
        // the functions.
        Assert.Equal(0, receiver.pings);
        Touch(player, block);
        // One player touch gives score 10 from the first entry and one ping from the entry named
        // "Ping".
        Assert.Equal((10f, 1), (receiver.score, receiver.pings));
        Assert.True(block.GetComponent<Animation>().IsPlaying("Hit"));
        Assert.Equal(block.soundHit, sound.lastOneShotClip);
        Touch(player, block);
        Assert.Equal((20f, 2), (receiver.score, receiver.pings));
        // With 2, the block is destroyed on its second touch and its Poof clone appears. With 0,
        // the block stays and no clone is found.
        Assert.Equal(removeAfterTouches > 0, block == null);
        GameObject poof = GameObject.Find("Poof(Clone)");
        // The effect appears at the block's x and z but 0.5 higher.
        Assert.Equal(removeAfterTouches > 0, poof != null && poof.transform.position == new Vector3(0, 0.5f, 4));
        Assert.Empty(Host.Errors);
    }
}
