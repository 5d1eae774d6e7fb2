// The example: plays the host's part. It builds the talking-pet scene and a breakout scene the way
// Unity would (objects made inactive, fields set, then activated), runs frames, hands in input, and
// prints what the scripts did.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs two scenes in turn, a talking pet and then a breakout round. Each scene is built under a
/// root object kept inactive while its children and fields are set, and activating the root wakes
/// the scripts with their references already in place. Each scene starts with Host.Reset.
/// Host.Frame and Host.Run then advance time, with Input calls placing taps and keys between
/// frames. After each step it prints what the scripts left in the animator, audio source, panels,
/// score texts and saved coins.
/// </summary>
static class Program {
    static void Main() {
        TalkingPet();
        Breakout();
    }

    /// <summary>
    /// With worldPositionStays false the child keeps its own zero local position instead of being
    /// offset to hold its world position.
    /// </summary>
    static GameObject Make(string name, Transform parent) {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// One channel, 1000 samples at 1000 Hz, so each clip lasts one second; the prints later read
    /// these names back.
    /// </summary>
    static AudioClip Clip(string name) {
        return AudioClip.Create(name, 1000, 1, 1000, false);
    }

    static void TalkingPet() {
        Host.Reset();
        var scene = new GameObject("GameScene");
        scene.SetActive(false);

        var camera = Make("Main Camera", scene.transform);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1, -10);
        camera.AddComponent<Camera>();

        var pet = Make("Cat", scene.transform);
        Animator animator = pet.AddComponent<Animator>();
        AudioSource voice = pet.AddComponent<AudioSource>();
        RepeatStateMachine repeat = pet.AddComponent<RepeatStateMachine>();
        // A second AudioSource on the same object goes to the repeat state machine, so it stays
        // apart from voice, which the controller is given.
        repeat.AudioSouceSet = pet.AddComponent<AudioSource>();
        PlayerAniController controller = pet.AddComponent<PlayerAniController>();
        pet.AddComponent<PlayerSoundControl>();
        controller.CurrentPlayerType = PlayerAniController.PlayerType.Cat;
        controller.AudioSet = voice;
        controller.PlayerPos = Make("PlayerPos", scene.transform).transform;
        controller.HeadPos = Make("HeadPos", pet.transform).transform;
        controller.BigActions = new AudioClip[7];
        controller.TouchActions = new AudioClip[8];
        // One loop fills both arrays: action1 to action7 and touch1 to touch8, with the i < 7
        // guard keeping the shorter array in bounds.
        for (int i = 0; i < 8; i++) {
            if (i < 7) controller.BigActions[i] = Clip("action" + (i + 1));
            controller.TouchActions[i] = Clip("touch" + (i + 1));
        }
        string[] parts = { "Head", "Belly", "LeftFeet", "RightFeet", "Tail" };
        for (int i = 0; i < parts.Length; i++) {
            var part = Make(parts[i], pet.transform);
            // Parts go on the PlayerAni layer at local x -4, -2, 0, 2, 4 (i * 2 - 4), each with
            // its own collider.
            part.layer = LayerMask.NameToLayer("PlayerAni");
            part.transform.localPosition = new Vector3(i * 2 - 4, 1, 0);
            part.AddComponent<BoxCollider>();
        }

        var jump = Make("FoxJump", scene.transform).AddComponent<MoveFoxJump>();
        jump.playerControl = controller;
        jump.Clips = new AudioClip[0];
        jump.ClipTime = new float[0];

        var ui = Make("UIOutDoor", scene.transform).AddComponent<UIOutDoor>();
        ui.playerSet = controller;
        ui.repeatSet = repeat;
        ui.MainPanel = Make("MainPanel", ui.transform);
        ui.MoreAppPanel = Make("MoreAppPanel", ui.transform);
        ui.RatePanel = Make("RatePanel", ui.transform);
        ui.ExitPanel = Make("ExitPanel", ui.transform);
        // Only the main panel starts visible, so a later activeSelf of true on another panel shows
        // something the UI turned on.
        ui.MoreAppPanel.SetActive(false);
        ui.RatePanel.SetActive(false);
        ui.ExitPanel.SetActive(false);
        ui.ScreenShot = Make("ScreenShot", ui.transform).AddComponent<ScreenShotControl>();
        ui.ScreenShot.ScreenShotPanel = Make("ScreenShotPanel", ui.transform);
        ui.ScreenShot.ScreenShotPanel.SetActive(false);

        // Activating the root last wakes the scripts with every field above already assigned.
        scene.SetActive(true);
        Host.Run(0.5f);
        animator.SetState("Idle", "Idle");

        // Projects the head's world position through the camera tagged MainCamera to get the
        // screen point for the pointer.
        Vector3 head = Camera.main.WorldToScreenPoint(pet.transform.Find("Head").position);
        Input.SetPointer(head);
        // Press in one frame and release in the next, so the scripts see a complete tap rather
        // than a held button.
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
        Console.WriteLine("Tap on the head: TouchType " + animator.GetInteger("TouchType") + ", EnterTouch "
            + animator.IsTriggerSet("EnterTouch") + ", clip " + voice.clip.name + " playing " + voice.isPlaying);

        // The action number is passed as a string, the way a button handler receives it.
        ui.ClickPlayerAni("4");
        Console.WriteLine("Action button 4: ActionType " + animator.GetInteger("ActionType") + ", clip " + voice.clip.name);
        // Over 300 frames this keeps the highest and lowest local y and ORs in Fall and Land,
        // since either bool may be set for only a few frames.
        float top = pet.transform.localPosition.y, bottom = top;
        bool fell = false, landed = false;
        for (int i = 0; i < 300; i++) {
            Host.Frame();
            top = Math.Max(top, pet.transform.localPosition.y);
            bottom = Math.Min(bottom, pet.transform.localPosition.y);
            fell |= animator.GetBool("Fall");
            landed |= animator.GetBool("Land");
        }
        Console.WriteLine("The jump: up to local y " + top.ToString("F2") + " (Fall " + fell + "), down to "
            + bottom.ToString("F2") + " (Land " + landed + "), reset after: Land " + animator.GetBool("Land"));

        // Escape stands for the back key; the print shows whether the exit panel opened and what
        // the time scale became.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Console.WriteLine("Back key: exit panel shown " + ui.ExitPanel.activeSelf + ", timeScale " + Time.timeScale);
    }

    static void Breakout() {
        Host.Reset();
        var scene = new GameObject("Breakout");
        scene.SetActive(false);

        var camera = Make("Main Camera", scene.transform);
        camera.tag = "MainCamera";
        // Raised 30 units and tilted 80 degrees down to look over the x-z plane the game plays on.
        camera.transform.position = new Vector3(0, 30, -5);
        camera.transform.rotation = Quaternion.Euler(80, 0, 0);
        camera.AddComponent<Camera>();

        var manager = Make("GameBreakManager", scene.transform).AddComponent<GameBreakManager>();
        manager.ScoreText = Make("Score", scene.transform).AddComponent<Text>();
        manager.CoinText = Make("Coins", scene.transform).AddComponent<Text>();

        var paddle = Make("Paddle", scene.transform);
        paddle.AddComponent<Paddle>();
        paddle.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);

        var woggle = new AnimationClip { name = "Woggle", length = 0.3f };
        for (int i = 0; i < 2; i++) {
            var block = Make("Block" + i, scene.transform);
            // Blocks sit at x 0 and x 6 with z 10, so Block0 lies straight ahead of the ball at
            // the origin.
            block.transform.position = new Vector3(i * 6, 0, 10);
            block.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
            block.AddComponent<Block>();
            block.GetComponent<Animation>().AddClip(woggle, "Woggle");
            block.AddComponent<MeshRenderer>();
        }
        var coinBlock = Make("CoinBlock", scene.transform);
        coinBlock.transform.position = new Vector3(-6, 0, 10);
        // The effect prefab is loaded from Resources as CoinEffect; the last print looks for its
        // clone by that name.
        coinBlock.AddComponent<DropPowerUpOnHit>().effect_obj = Resources.Load<GameObject>("CoinEffect");

        var ball = Make("Ball", scene.transform);
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<Ball>().startDirection = new Vector3(0, 0, 1);

        scene.SetActive(true);
        // Ball.Update launches on the release, at speed 20 along +z, so the ball reaches z 10
        // about 0.5 s into the 1.5 s run.
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Run(1.5f);
        Console.WriteLine("Ball through block 0: score " + manager.ScoreText.text + ", block hidden "
            + !GameObject.Find("Breakout/Block0").GetComponent<Renderer>().enabled);

        // Puts the ball at x -6, z 0, in line with the coin block at z 10.
        ball.transform.position = new Vector3(-6, 0, 0);
        Host.Run(1.5f);
        Console.WriteLine("Ball on the coin block: coins " + manager.CoinText.text + " (saved " + PlayerPrefsKey.GetGameCoins()
            + "), effect spawned " + (GameObject.Find("CoinEffect(Clone)") != null));
    }
}
