/*
 * These tests drive the app's screen-level UI components in a simulated world: the main screen,
 * the more-games panel, the special-action button, the parrot, crocodile and walk screens,
 * background and pet selection, the games menu, the loading bar, the puzzle screen and the girl's
 * guessing games. Helpers build each screen from inactive child panels. Start activates a
 * component and runs one frame, and Back presses Escape for one frame. The tests check which
 * panels are shown, Time.timeScale, the active scene, the last opened URL and the ad counters.
 * Most tests begin with Ads, which builds an ads manager next to its more-apps handler and promo
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using Area730.CrossPromo;
using Cinemachine;
using DeadMosquito.AndroidGoodies;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using PT = PlayerAniController.PlayerType;

public class ScreenTests {
    public ScreenTests() {
        World.Reset();
    }

    /// <summary>
    /// The active scene's name, read after each transition.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Only the most recent opened URL, so each check sees the latest call.
    /// </summary>
    static string Url => Application.OpenedURLs.Last();

    /// <summary>
    /// Children start inactive, so seeing them active means the screen showed them.
    /// </summary>
    static GameObject Off(string name, Component parent) {
        GameObject go = World.Make(name, parent.transform);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Activating and then running one frame lets the component's start-up code run before the test
    /// acts. It returns the same component so calls can chain, for example
    /// Start(games).SelectGames("3").
    /// </summary>
    static T Start<T>(T c) where T : Component {
        c.gameObject.SetActive(true);
        Host.Frame();
        return c;
    }

    static void Back() {
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
    }

    // The animator takes the trigger (the host's part).
    static bool Took(Animator a, string trigger) {
        bool set = a.IsTriggerSet(trigger);
        a.ResetTrigger(trigger);
        return set;
    }

    /// <summary>
    /// The more-apps handler and promo controller are added before the manager starts, so they are
    /// already present when it does.
    /// </summary>
    static MobileAdsManager Ads() {
        GameObject go = World.Make("Ads");
        go.AddComponent<MoreAppsHandler>();
        go.AddComponent<CrossPromoController>();
        return Start(go.AddComponent<MobileAdsManager>());
    }

    /// <summary>
    /// Counts as shown only when both the banner and the more-apps button are up.
    /// </summary>
    static bool AdsShown(MobileAdsManager ads) => ads.IsBannerShown && MoreAppsHandler.Instance.IsButtonShown;

    /// <summary>
    /// Every panel, including the screenshot panel on the same object, starts hidden.
    /// </summary>
    static UIOutDoor MainScreen() {
        UIOutDoor ui = World.Add<UIOutDoor>("UI Root");
        ui.MoreAppPanel = Off("More", ui);
        ui.RatePanel = Off("Rate", ui);
        ui.ExitPanel = Off("Exit", ui);
        ui.gameObject.AddComponent<ScreenShotControl>().ScreenShotPanel = Off("Shot", ui);
        return Start(ui);
    }

    /// <summary>
    /// Starting the main screen shows ads and undoes the paused time scale. The more-apps panel
    /// hides both kinds of ad, and the rate panel pauses time. Back closes the topmost panel: first
    /// more-apps, then rate, which restores time and ads. The first ClickPlayerAni("3") right after
    /// the pet starts leaves ActionType at 0, and the same click 0.6 s later sets 3. With the
    /// screenshot and exit panels open, Back closes exit, then the screenshot, then opens exit
    /// again with time paused.
    /// </summary>
    [Fact]
    public void MainScreenPanelsAdsAndBackKey() {
        MobileAdsManager ads = Ads();
        Time.timeScale = 0f;
        UIOutDoor ui = MainScreen();
        GameObject shot = ui.ScreenShot.ScreenShotPanel;
        Assert.True(AdsShown(ads) && Time.timeScale == 1f);
        ui.ShowMoreApp();
        Assert.False(ads.IsBannerShown || MoreAppsHandler.Instance.IsButtonShown);
        ui.ClickMoreApp("3");
        Assert.Equal("market://details?id=talking.toy.funny.chicken", Url);
        ui.ShowRatePanel();
        Assert.Equal(0f, Time.timeScale);
        Back();
        Assert.True(!ui.MoreAppPanel.activeSelf && ui.RatePanel.activeSelf);
        Back();
        Assert.True(!ui.RatePanel.activeSelf && Time.timeScale == 1f && AdsShown(ads));
        Animator pet = (ui.playerSet = Start(World.Pet(PT.Cat))).playerAni;
        ui.ClickPlayerAni("3");
        Assert.Equal(0, pet.GetInteger("ActionType"));
        Host.Run(0.6f);
        ui.ClickPlayerAni("3");
        Assert.Equal(3, pet.GetInteger("ActionType"));
        shot.SetActive(true);
        ui.ShowExitPanel();
        Back();
        Assert.True(!ui.ExitPanel.activeSelf && shot.activeSelf);
        Back();
        Back();
        Assert.True(!shot.activeSelf && ui.ExitPanel.activeSelf && Time.timeScale == 0f);
        ui.Exit();
        Assert.True(Application.QuitRequested && Time.timeScale == 1f);
        ui.Rate();
        Assert.Equal("market://details?id=" + Application.identifier, Url);
        ui.Share();
        Assert.Contains(Url, AGShare.LastText);
        ads.IsInterstitialReady = true;
        ui.SmallGames();
        Assert.True(Scene == "Games" && ads.InterstitialsShown == 1);
        ui.GoDress();
        Assert.Equal("DressScene", Scene);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// ClickMoreApp opens its argument unchanged as the URL. After CloseMoreApp the panel stays up
    /// for 0.45 s with the pointer-over-UI flag set and is gone by 0.55 s, with ads back. Over
    /// three main-screen starts, with IsShowNetMore set before the last, the promo window shows
    /// exactly once. SmallGames still loads Games after the ads manager is destroyed.
    /// </summary>
    [Fact]
    public void MoreGamesPromoFromTheSecondLaunchAndNoAdManager() {
        MobileAdsManager ads = Ads();
        UIOutDoor ui = MainScreen();
        ui.ShowMoreApp();
        UIMoreGames more = Start(World.Add<UIMoreGames>("MoreGames"));
        more.ClickMoreApp("x");
        more.CloseMoreApp();
        Host.Run(0.45f);
        Assert.True(more.gameObject.activeSelf && Url == "x" && PlayerPrefsKey.IsMouseOveUGUI);
        Host.Run(0.1f);
        Assert.True(!more.gameObject.activeSelf && AdsShown(ads));
        MainScreen();
        PlayerPrefsKey.IsShowNetMore = true;
        MainScreen();
        Assert.Equal(1, CrossPromoController.Instance.PromoWindowShownCount);
        Object.Destroy(ads.gameObject);
        Host.Frame();
        ui.SmallGames();
        Assert.Equal("Games", Scene);
    }

    // A pet with its Christmas hat, the main screen bound to it, and the special-action button.
    static UIOtherAction OtherAction(PT type, List<int> actions) {
        PlayerAniController pet = Start(World.Pet(type));
        GameObject hat = World.Make("ItemChristmasHat");
        Off("Hat", hat.transform).AddComponent<DOTweenAnimation>();
        hat.SetActive(true);
        MainScreen().playerSet = pet;
        UIOtherAction ui = World.Add<UIOtherAction>("Other");
        ui.Button = Off("Button", ui);
        ui.ButtonPoint = Off("Point", ui);
        ui.UpgradeLight = Off("Light", ui);
        ui.buttonBg = ui.Button.AddComponent<UISprite>();
        ui.buttonSpriteName = new[] { "locked", "unlocked" };
        pet.MoveComplete += (s, n) => actions.Add(n);
        return Start(ui);
    }

    /// <summary>
    /// The button stays hidden while no ad is ready and shows locked once one is. A skipped video
    /// grants nothing. A finished one saves HaveBuyAction = 1, hides the point and runs action 6,
    /// and the upgrade light is on at 2.9 s and off by 3.1 s. Once bought, the button shows
    /// unlocked even with no ad ready and plays action 6 without a third ad.
    /// </summary>
    [Fact]
    public void OnlyAFinishedVideoUnlocksTheSpecialAction() {
        var actions = new List<int>();
        UIOtherAction ui = OtherAction(PT.Cat, actions);
        Assert.False(ui.Button.activeSelf);
        Advertisement.SetReady(true, ShowResult.Skipped);
        ui.gameObject.SetActive(false);
        Start(ui);
        Assert.True(ui.Button.activeSelf && ui.ButtonPoint.activeSelf && ui.buttonBg.spriteName == "locked");
        ui.ClickButton();
        Assert.True(actions.Count == 0 && PlayerPrefs.GetInt("HaveBuyAction") == 0 && ui.ButtonPoint.activeSelf);

        Advertisement.SetReady(true, ShowResult.Finished);
        ui.ClickButton();
        Assert.True(PlayerPrefs.GetInt("HaveBuyAction") == 1 && !ui.ButtonPoint.activeSelf);
        Host.Run(2.9f);
        Assert.True(ui.UpgradeLight.activeSelf);
        Host.Run(0.2f);
        Assert.False(ui.UpgradeLight.activeSelf);

        Advertisement.SetReady(false);
        ui.gameObject.SetActive(false);
        Start(ui);
        ui.ClickButton();
        Assert.True(ui.Button.activeSelf && ui.buttonBg.spriteName == "unlocked" && Advertisement.ShowCount == 2);
        Assert.Equal(new[] { 6, 6 }, actions);
    }

    /// <summary>
    /// This pet's special action opens the dance scene and hides the banner.
    /// </summary>
    [Fact]
    public void SweetGirlDancesInHerOwnScene() {
        MobileAdsManager ads = Ads();
        OtherAction(PT.SweetGirl, new List<int>()).StartAction();
        Assert.True(Scene == "DanceScene" && !ads.IsBannerShown);
    }

    /// <summary>
    /// The first click shows the hat at zero scale, it grows to full size by 1.1 s, and action 7
    /// runs once. A new UIOtherAction on a later start restores the shown hat. The second click
    /// hides it, that stays hidden on the next start, and hiding runs no action.
    /// </summary>
    [Fact]
    public void ChristmasHatTogglesIsSavedAndRestored() {
        var actions = new List<int>();
        UIOtherAction ui = OtherAction(PT.Dog, actions);
        GameObject hat = ui.christmasHat;
        ui.ChristmasButtonClick();
        Assert.True(hat.activeSelf && hat.transform.localScale == Vector3.zero);
        Host.Run(1.1f);
        Assert.True(hat.transform.localScale == Vector3.one && actions.SequenceEqual(new[] { 7 }));
        Start(World.Add<UIOtherAction>("NextLaunch"));
        Assert.True(hat.activeSelf);
        ui.ChristmasButtonClick();
        Start(World.Add<UIOtherAction>("NextLaunch"));
        Assert.True(!hat.activeSelf && actions.Count == 1);
    }

    /// <summary>
    /// Going to dress hides the banner. The crocodile's dress view shows the back button and the
    /// dress while hiding the selection and type panels, and HideDress reverses all four. The walk
    /// screen's return shows one ready interstitial. The parrot still changes scene after the ads
    /// manager is destroyed.
    /// </summary>
    [Fact]
    public void ParrotCrocodileAndWalkButtons() {
        MobileAdsManager ads = Ads();
        ads.ShowBannerAds(TextAnchor.LowerCenter);
        UIParrot parrot = World.Add<UIParrot>("Parrot");
        parrot.GoDress();
        Assert.True(Scene == "DressScene" && !ads.IsBannerShown);
        parrot.GoFly();
        Assert.Equal("FlyScene", Scene);

        UICrocodile croc = World.Add<UICrocodile>("Croc");
        GameObject back = croc.ButtonBack = Off("Back", croc);
        GameObject select = croc.SelectButtons = World.Make("Select", croc.transform);
        DressControl3 dress = croc.DressControl = croc.gameObject.AddComponent<DressControl3>();
        GameObject types = dress.Panel_Types = World.Make("Types", croc.transform);
        GameObject[] dresses = dress.Dresses = new[] { Off("Dress", croc) };
        dress.DressButtonState = new List<ButtonState> { new ButtonState { SelectState = new List<GameObject>(), BuyState = new List<GameObject>() } };
        croc.SelectDress();
        Assert.True(back.activeSelf && dresses[0].activeSelf && !select.activeSelf && !types.activeSelf);
        croc.HideDress();
        Assert.True(!back.activeSelf && !dresses[0].activeSelf && select.activeSelf && types.activeSelf);
        croc.LoadPipesScene();
        Assert.Equal("Main", Scene);
        ads.IsInterstitialReady = true;
        World.Add<UIWalkScene>("Walk").BackToTalking();
        Assert.True(Scene == "GameScene" && ads.InterstitialsShown == 1);
        Object.Destroy(ads.gameObject);
        Host.Frame();
        parrot.GoDress();
        Assert.Equal("DressScene", Scene);
    }

    /// <summary>
    /// The argument named dynamic picks where sprites come from: Resources by their path names, or
    /// SpriteSet. The saved index 2 is applied at start, and SelectBG("0") shows and saves index 0.
    /// ChangeState alternates between texture 1 with Move and texture 0 with Back.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SavedBackgroundShownAndANewOneSaved(bool dynamic) {
        SpriteRenderer bg = World.Add<SpriteRenderer>("BG");
        bg.tag = "BG";
        bg.gameObject.SetActive(true);
        UISelectBG ui = World.Add<UISelectBG>("SelectBG");
        ui.SpriteSet = new[] { new Sprite(), new Sprite(), new Sprite() };
        ui.SpritePath = ui.WalkButtonSprites = new[] { "0", "1", "2" };
        ui.IsDynamicLoading = dynamic;
        ui.WalkButton = World.Add<UIButton>("Walk", ui.transform);
        ui.DownButton = World.Add<UITexture>("Down", ui.transform);
        ui.TextureSet = new[] { new Texture(), new Texture() };
        ui.UIMove = World.Add<Animator>("Move", ui.transform);
        PlayerPrefs.SetInt("BGIndex", 2);
        Start(ui);
        Sprite Pick(int i) => dynamic ? Resources.Load<Sprite>("" + i) : ui.SpriteSet[i];
        Assert.True(bg.sprite == Pick(2) && ui.WalkButton.normalSprite == "2");
        ui.SelectBG("0");
        Assert.True(bg.sprite == Pick(0) && ui.WalkButton.normalSprite == "0" && PlayerPrefs.GetInt("BGIndex") == 0);
        ui.ChangeState();
        Assert.True(ui.DownButton.mainTexture == ui.TextureSet[1] && Took(ui.UIMove, "Move"));
        ui.ChangeState();
        Assert.True(ui.DownButton.mainTexture == ui.TextureSet[0] && Took(ui.UIMove, "Back"));
    }

    /// <summary>
    /// The chosen pet is testIndex when it is 0 or more, and otherwise the saved one, so (1, 0,
    /// false) picks pet 0. Only the chosen pet is active, and its button panel shows only when move
    /// is false. In the move row, pet 2 stands at (10, 0, 0), so the following camera sits at (10,
    /// 1.3, -4) and looks toward (10, 0.8, 0).
    /// </summary>
    [Theory]
    [InlineData(1, -1, false)]
    [InlineData(1, 0, false)]
    [InlineData(0, 2, false)]
    [InlineData(2, -1, true)]
    public void ChosenPetWithItsButtonsOrTheCameraFollowing(int saved, int testIndex, bool move) {
        int chosen = testIndex < 0 ? saved : testIndex;
        Transform cam = World.MainCamera().transform;
        GameObject vcam = World.Make("VCam");
        vcam.AddComponent<CinemachineVirtualCamera>();
        vcam.AddComponent<CinemachineTransposer>();
        vcam.AddComponent<CinemachineComposer>();
        GameObject root = World.Make("UIReplace");
        GameObject main = World.Make("Panel_Main", World.Make("UI Root", root.transform).transform);
        GameObject[] panels = new[] { "Lion", "Giraffe", "Ele" }.Select(n => Off(n + "Buttons", main.transform)).ToArray();
        root.SetActive(true);
        vcam.SetActive(true);
        PlayerPrefs.SetInt("CurrentPlayer", saved);
        UIInitPlayers ui = World.Add<UIInitPlayers>("Players");
        ui.Animlas = Enumerable.Range(0, 3).Select(i => World.Make("Pet" + i)).ToArray();
        ui.Animlas[2].transform.position = new Vector3(10, 0, 0);
        ui.TestIndex = testIndex;
        ui.IsMove = move;
        Start(ui);
        for (int i = 0; i < 3; i++) {
            Assert.Equal(i == chosen && !move, panels[i].activeSelf);
            Assert.Equal(i == chosen, ui.Animlas[i].activeSelf);
        }
        Assert.Equal(move, cam.position == new Vector3(10f, 1.3f, -4f));
        Assert.Equal(move, Vector3.Distance((new Vector3(10f, 0.8f, 0f) - cam.position).normalized, cam.forward) < 1e-4f);
    }

    /// <summary>
    /// The ready value means 0 for no ad, 1 for an interstitial and 2 for a video through
    /// Advertisement. SelectGames("3") shows the banner, unpauses, shows the loading panel and
    /// opens scene "3". Each of eight Back presses from Games goes to GameScene and shows the ready
    /// ad, so the total is 8 for both 1 and 2, with interstitials only for 1. Destroying the menu
    /// hides the banner.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void GamesMenuLoadsAGameAndGoesBackThroughTheReadyAd(int ready) {
        MobileAdsManager ads = Ads();
        ads.IsInterstitialReady = ready == 1;
        ads.IsVideoAdReady = ready == 2;
        Advertisement.SetReady(ready == 2, ShowResult.Skipped);
        Time.timeScale = 0f;
        UIGames games = World.Add<UIGames>("Games");
        games.LoadingPanel = Off("Loading", games);
        Start(games).SelectGames("3");
        Host.Run(0.05f);
        Assert.True(ads.IsBannerShown && Time.timeScale == 1f && games.LoadingPanel.activeSelf && Scene == "3");
        for (int i = 0; i < 8; i++) {
            SceneManager.LoadScene("Games");
            Back();
            Assert.Equal("GameScene", Scene);
        }
        Assert.Equal(ready == 0 ? 0 : 8, ads.InterstitialsShown + Advertisement.ShowCount);
        Assert.Equal(ready == 1 ? 8 : 0, ads.InterstitialsShown);
        Object.Destroy(games.gameObject);
        Host.Frame();
        Assert.False(ads.IsBannerShown);
    }

    /// <summary>
    /// The tip text is never empty and comes from the destroy tips only for DestroyScene. At 0.25 s
    /// the bar is 40 to 50 percent full and the scene is not yet open; by 0.6 s the bar is full and
    /// the scene is open.
    /// </summary>
    [Theory]
    [InlineData("DestroyScene")]
    [InlineData("WalkScene")]
    public void LoadingBarMovesAtItsSpeedThenTheSceneOpens(string scene) {
        PlayerPrefsKey.NextScene = scene;
        UILoading loading = World.Add<UILoading>("Loading");
        Image bar = loading.LoadingImage = World.Add<Image>("Bar", loading.transform);
        Text tip = loading.LoadingInfo = World.Add<Text>("Tip", loading.transform);
        Start(loading);
        string[] destroyTips = { "Destroy all buildings", "Gorillas can grow", "Destroy cars and trees" };
        Assert.True(tip.text != "" && destroyTips.Contains(tip.text) == (scene == "DestroyScene"));
        Host.Run(0.25f);
        Assert.InRange(bar.fillAmount, 0.4f, 0.5f);
        Assert.NotEqual(scene, Scene);
        Host.Run(0.35f);
        Assert.True(bar.fillAmount == 1f && Scene == scene);
    }

    /// <summary>
    /// The saved name picks the icon index, title and app id; with no saved key the panda entries
    /// are used, and an unknown name gives icon 0, an empty title and the cat app. Pausing sets
    /// time to 0, and resuming, resetting after a failure or opening the peek panel from pause all
    /// restore 1. GameFinished stops the music and shows success and fireworks. ExitGame while
    /// paused restores time, shows one interstitial and opens PuzzleMenu.
    /// </summary>
    [Theory]
    [InlineData("Lion", 12, "Talking Lion", "talking.toy.funny.lion")]
    [InlineData(null, 16, "Talking Panda", "talking.toy.funny.panda")]
    [InlineData("Unknown", 0, "", "talking.toy.funny.cat")]
    public void PuzzlePanelsTimeAndTheFinishedGame(string saved, int icon, string title, string app) {
        MobileAdsManager ads = Ads();
        if (saved != null) {
            PlayerPrefs.SetString("PuzzleTextureName", saved);
        }
        UIPuzzleGame ui = World.Add<UIPuzzleGame>("Puzzle");
        GameObject pause = ui.PausePanel = Off("Pause", ui);
        GameObject failed = ui.FailedPanel = Off("Failed", ui);
        GameObject peek = ui.PeekPanel = Off("Peek", ui);
        ui.SuccessPanel = Off("Success", ui);
        ui.FireWorks = Off("FireWorks", ui);
        ui.GameNameText = World.Add<Text>("Name", ui.transform);
        ui.GameIconImage = World.Add<Image>("Icon", ui.transform);
        AudioSource music = ui.MusicSource = World.Add<AudioSource>("Music", ui.transform);
        ui.GameIcons = Enumerable.Range(0, 23).Select(i => new Sprite()).ToArray();
        Start(ui).PauseGame();
        Assert.True(pause.activeSelf && Time.timeScale == 0f);
        ui.ResumeGame();
        Assert.True(!pause.activeSelf && Time.timeScale == 1f);
        ui.PauseGame();
        ui.GameFailed();
        ui.ResetGame();
        Assert.True(!pause.activeSelf && !failed.activeSelf && Time.timeScale == 1f);
        ui.PauseGame();
        ui.ShowPeek();
        Assert.True(!pause.activeSelf && peek.activeSelf && Time.timeScale == 1f);
        ui.HidePeek();
        Assert.False(peek.activeSelf);

        music.clip = World.Clip("Music");
        music.Play();
        ui.GameFinished();
        ui.DownLoad();
        Assert.True(ui.SuccessPanel.activeSelf && ui.FireWorks.activeSelf && !music.isPlaying);
        Assert.True(ui.GameIconImage.sprite == ui.GameIcons[icon] && ui.GameNameText.text == title);
        Assert.Equal("market://details?id=" + app, Url);
        ui.PauseGame();
        ads.IsInterstitialReady = true;
        ui.ExitGame();
        Assert.True(Scene == "PuzzleMenu" && Time.timeScale == 1f && ads.InterstitialsShown == 1);
    }

    /// <summary>
    /// In the hand game the player picks left on odd rounds. The camera moves to (0, 2, -8) during
    /// a round and returns to (0, 1, -10). won is true when the drop item went into the chosen
    /// hand, and the girl answers GuessYes exactly then. Over 60 rounds the wins must fall between
    /// 31 and 53.
    /// </summary>
    [Fact]
    public void GuessingGamesOfTheGirl() {
        Start(World.Pet(PT.PrettyGirl));
        World.Add<Animator>("DropItem").gameObject.SetActive(true);
        GirlButtonAction g = World.Add<GirlButtonAction>("Buttons");
        g.actionListObj = World.Make("Actions", g.transform);
        g.handSelect = Off("Hands", g);
        g.fingerSelect = Off("Fingers", g);
        g.buttonAnim = g.gameObject.AddComponent<Animator>();
        Animator hand = g.playerFingerAnim = Off("Finger", g).AddComponent<Animator>();
        Start(g);
        Animator girl = g.playerAni.playerAni;
        Transform cam = Camera.main.transform;

        int yes = 0;
        for (int round = 0; round < 60; round++) {
            g.GirlGuessHaneButtonClick();
            Assert.True(!g.actionListObj.activeSelf && Took(girl, "GuessHand") && Took(g.buttonAnim, "Hide") && Took(g.dropItem, "Drop"));
            Host.Run(2.7f, 0.2f);
            Assert.True(cam.position == new Vector3(0, 2, -8) && !g.handSelect.activeSelf);
            Host.Run(0.6f, 0.2f);
            int left = round % 2;
            Assert.True(g.handSelect.activeSelf);
            g.SelectHand(left);
            Assert.True(!g.handSelect.activeSelf && Took(girl, left == 1 ? "GuessLeft" : "GuessRight"));
            Host.Run(7f, 0.2f);
            bool won = Took(g.dropItem, left == 1 ? "InLeft" : "InRight");
            Assert.True(Took(girl, "GuessYes") == won && Took(girl, "GuessNo") != won && Took(g.buttonAnim, "Show"));
            Assert.Equal(new Vector3(0, 1, -10), cam.position);
            yes += won ? 1 : 0;
        }
        Assert.InRange(yes, 31, 53);

        string[] hands = { "Shitou", "Bu", "Jiandao" };
        var seen = new HashSet<int>();
        // The player cycles through the three hands. The girl never shows the player's own hand,
        // so of the 9 possible pairs only the 6 non-draw ones can appear, and all 6 must. She wins
        // when (shown - player + 3) % 3 == 1: for player 0, shown 1 wins, while shown 2 gives 2
        // and loses. The player's hand is shown at 3 s and hidden by 4.6 s.
        for (int round = 0; round < 30; round++) {
            int player = round % 3;
            g.GirlFingerGameButtonClick();
            Assert.True(g.fingerSelect.activeSelf && Took(girl, "GuessFinger"));
            g.SelectFinger(hands[player]);
            int shown = System.Array.FindIndex(hands, h => Took(girl, "Guess" + h));
            Assert.True(!g.fingerSelect.activeSelf && shown != player);
            seen.Add(player * 3 + shown);
            Host.Run(3f, 0.2f);
            Assert.True(hand.gameObject.activeSelf && hand.GetInteger("GuessFinger") == player);
            Host.Run(1.6f, 0.2f);
            bool girlWins = (shown - player + 3) % 3 == 1;
            Assert.True(Took(girl, "GuessYes") == girlWins && Took(girl, "GuessNo") != girlWins && !hand.gameObject.activeSelf);
        }
        Assert.Equal(6, seen.Count);
        Assert.Empty(Host.Errors);
    }
}
