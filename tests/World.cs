using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for the tests: a fresh world, objects built as a scene would, taps on the screen.</summary>
static class World {
    /// <summary>A new world: the engine's and the scripts' static state start over.</summary>
    public static void Reset() {
        Host.Reset();
        PlayerPrefsKey.GameSceneAdsShowNumMax = 2;
        PlayerPrefsKey.GameSceneAdsShowNum = 0;
        PlayerPrefsKey.MoreCloseTime = -1f;
        PlayerPrefsKey.IsShowNetMore = false;
        PlayerPrefsKey.NextScene = "WalkScene";
        PlayerPrefsKey.changeMoreNumber = PlayerPrefsKey.changeMoreShowAdsNumber = PlayerPrefsKey.DestroyAdsNumber = 0;
        PlayerPrefsKey.DestroyShowAdsNumber = 1;
        PlaySoundOnHit_Pitch.pitch = 1f;
        Random.InitState(1);
    }

    /// <summary>An object under a parent, inactive when no parent is given, so its fields can be set before Awake.</summary>
    public static GameObject Make(string name, Transform parent = null) {
        var go = new GameObject(name);
        if (parent == null) {
            go.SetActive(false);
        } else {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>A main camera at (0, 1, -10) looking along +z.</summary>
    public static Camera MainCamera() {
        var go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 1, -10);
        return go.AddComponent<Camera>();
    }

    public static AudioClip Clip(string name, float seconds = 1f) {
        var clip = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        return clip;
    }

    /// <summary>The pet as the talking scene has it: Animator, AudioSource, RepeatStateMachine, PlayerAniController,
    /// PlayerSoundControl, and body colliders on layer "PlayerAni" in front of the camera. Not yet active.</summary>
    public static PlayerAniController Pet(PlayerAniController.PlayerType type) {
        MainCamera();
        GameObject pet = Make("Pet");
        pet.AddComponent<Animator>();
        AudioSource audio = pet.AddComponent<AudioSource>();
        RepeatStateMachine repeat = pet.AddComponent<RepeatStateMachine>();
        repeat.AudioSouceSet = pet.AddComponent<AudioSource>();
        PlayerAniController pac = pet.AddComponent<PlayerAniController>();
        pet.AddComponent<PlayerSoundControl>();
        pac.CurrentPlayerType = type;
        pac.AudioSet = audio;
        pac.PlayerPos = new GameObject("PlayerPos").transform;
        pac.HeadPos = Make("HeadPos", pet.transform).transform;
        pac.BigActions = new AudioClip[8];
        pac.TouchActions = new AudioClip[8];
        for (int i = 0; i < 8; i++) {
            pac.BigActions[i] = Clip("Big" + (i + 1));
            pac.TouchActions[i] = Clip("Touch" + (i + 1));
        }
        string[] parts = { "Head", "Belly", "LeftFeet", "RightFeet", "Leg" };
        for (int i = 0; i < parts.Length; i++) {
            GameObject part = Make(parts[i], pet.transform);
            part.layer = LayerMask.NameToLayer("PlayerAni");
            part.transform.localPosition = new Vector3(i * 2 - 4, 1, 0);
            part.AddComponent<BoxCollider>();
        }
        return pac;
    }

    /// <summary>Where an object is on the screen of the main camera.</summary>
    public static Vector3 OnScreen(Transform t) {
        return Camera.main.WorldToScreenPoint(t.position);
    }

    /// <summary>A short tap: press at a point, a frame, release, a frame.</summary>
    public static void Tap(Vector3 screenPoint) {
        Input.SetPointer(screenPoint);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
    }

    /// <summary>A swipe from one point to another within one short press.</summary>
    public static void Swipe(Vector3 from, Vector3 to) {
        Input.SetPointer(from);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetPointer(to);
        Input.SetMouseButton(0, false);
        Host.Frame();
    }
}
