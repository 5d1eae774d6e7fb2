/*
 * Tests for the clown outfit shop and the elephant dress shop, which spend coins, record purchases
 * and selections in PlayerPrefs, and restyle renderers through material names. Each shop is built
 * by a helper (ClownShop, DressShop), and a second instance of the same shop is used to check what
 * was saved. DressInit reads those saves in the game scene, and the tests also cover the hair and
 * mane it shows. The remaining tests cover PlayerDressRotate's finger turning and PlayerPrefsKey's
 * helpers for coins, strength, stamps and ad thresholds. The world is reset before each test, and
 * a fresh game starts with 50 coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerPrefsKey;

public class DressTests {
    static readonly string[] Parts = { "Hair", "Face", "Body", "Tie", "Feet" };

    public DressTests() {
        World.Reset();
    }

    /// <summary>
    /// The check marks start hidden, so a test can see which one the shop turns on.
    /// </summary>
    static GameObject Off(string name, Transform parent) {
        GameObject go = World.Make(name, parent);
        go.SetActive(false);
        return go;
    }

    static bool[] On(IEnumerable<GameObject> objects) {
        return objects.Select(o => o.activeSelf).ToArray();
    }

    static string Mat(Renderer r) {
        // Only the first material slot is read; in both shops it carries the path-derived name the
        // tests compare.
        return r.materials[0].name;
    }

    // Outfits 1 (free), 2 (30 coins), 3 (100); each part lists items 1 to 3.
    static ClownSelectControl ClownShop() {
        // Panel_Dress and Panel_FurnitureInfo share one object.
        var shop = World.Add<ClownSelectControl>("ClownShop");
        Transform root = shop.transform;
        shop.Panel_Select = Off("Select", root);
        shop.Panel_Dress = shop.Panel_FurnitureInfo = World.Make("Dress", root);
        shop.Panel_NoCoin = Off("NoCoin", root);
        shop.BackButton = Off("Back", root);
        shop.CoinLabel = World.Add<UILabel>("Coins", root);
        shop.AudioSet = shop.gameObject.AddComponent<AudioSource>();
        shop.ClownRender = World.Add<SkinnedMeshRenderer>("Clown", root);
        // The four slots are filled as face, body, eyes and feet; the third slot is named "Eyes"
        // so the tests can check that a purchase leaves it unchanged.
        shop.ClownRender.materials = new[] { new Material(), new Material(), new Material { name = "Eyes" }, new Material() };
        shop.TieParent = World.Make("TieParent", root).transform;
        shop.HairParent = World.Make("HairParent", root).transform;
        // Each part gets a ReactionCollection whose single ReplacFurnitureReaction lists the items
        // part + 1 to part + 3. Those names match the HairSaveName and similar fields of the
        // outfits below.
        var lists = Parts.Select(p => World.Add<ReactionCollection>(p, root)).ToArray();
        foreach (ReactionCollection list in lists) {
            var replace = ScriptableObject.CreateInstance<ReplacFurnitureReaction>();
            replace.furnituredatas = Enumerable.Range(1, 3).Select(n => new FurnitureData { furniture_save_name = list.name + n }).ToArray();
            list.reactions = new Reaction[] { replace };
        }
        (shop.HairReaction, shop.FaceReaction, shop.BodyReaction, shop.TieReaction, shop.FeetReaction) = (lists[0], lists[1], lists[2], lists[3], lists[4]);
        // One set of three buttons is created, one per outfit, and its three lists are copied onto
        // the shop.
        ButtonState marks = Buttons(root, 3);
        (shop.SelectState, shop.BuyState, shop.BuyPrice) = (marks.SelectState, marks.BuyState, marks.BuyPrice);
        // Prices are indexed from 0: outfit n costs {0, 30, 100}[n − 1].
        shop.DressSet = Enumerable.Range(1, 3).Select(n => new ClownDressItems {
            Price = new[] { 0, 30, 100 }[n - 1], ItemSaveName = "ClownSave_" + n,
            HairSaveName = "Hair" + n, FaceSaveName = "Face" + n, BodySaveName = "Body" + n, TieSaveName = "Tie" + n, FeetSaveName = "Feet" + n,
            HairPath = "C/Hair" + n, FacePath = "C/Face" + n, BodyPath = "C/Body" + n, TiePath = "C/Tie" + n, FeetPath = "C/Feet" + n
        }).ToList();
        shop.gameObject.SetActive(true);
        Host.Frame();
        return shop;
    }

    [Fact]
    public void ClownShopBuysAnOutfitAndDressesTheClown() {
        ClownSelectControl shop = ClownShop();
        shop.ShowSelect();
        Assert.True(shop.Panel_Select.activeSelf);
        // Before any purchase, the free outfit 1 is worn, so the face slot reads C/Face1.
        Assert.Equal("C/Face1", Mat(shop.ClownRender));
        // Outfit 1 is free, so its buy tag is off; the tags for outfits 2 and 3 are on.
        Assert.Equal(new[] { false, true, true }, On(shop.BuyState));

        // Button "1" is outfit 2, since buttons count from 0; it costs 30 of the starting 50
        // coins, leaving 20.
        shop.ClickButton("1");

        Assert.Equal("20", shop.CoinLabel.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyClownSave_2"));
        Assert.Equal("ClownSave_2", PlayerPrefs.GetString("ClownFullDress"));
        foreach (string part in Parts) {
            Assert.Equal(1, PlayerPrefs.GetInt(part + "2IsBuy"));
            // The default of −1 shows that the unselected items have an explicit 0 stored rather
            // than no key at all.
            Assert.Equal(new[] { 0, 1, 0 }, Enumerable.Range(1, 3).Select(n => PlayerPrefs.GetInt(part + n + "IsSelect", -1)));
        }
        // The face, body and feet slots are replaced while the eyes slot is kept. The tie is
        // spawned as a clone under TieParent, and the hair is spawned under HairParent.
        Assert.Equal(new[] { "C/Face2", "C/Body2", "Eyes", "C/Feet2" }, shop.ClownRender.materials.Select(m => m.name));
        Assert.Equal("C/Tie2(Clone)", Assert.Single(shop.TieParent.Cast<Transform>()).name);
        Assert.Single(shop.HairParent.Cast<Transform>());
        Assert.Equal(new[] { false, true, false }, On(shop.SelectState));
        Assert.Equal(new[] { false, false, true }, On(shop.BuyState));
        Assert.Empty(Host.Errors);

        // A new shop must pick up the saved full dress from PlayerPrefs.
        ClownSelectControl again = ClownShop();
        again.ShowSelect();
        Assert.Equal("C/Face2", Mat(again.ClownRender));
    }

    [Fact]
    public void ClownShopNeedsCoinsButSelectsOwnedOutfitsAtOnce() {
        PlayerPrefs.SetInt("HaveBuyClownSave_2", 1);
        ClownSelectControl shop = ClownShop();
        shop.ShowSelect();
        // Outfit 3 costs 100, which is more than 50, so the no-coin panel opens and the clown
        // stays dressed as before.
        shop.ClickButton("2");
        Assert.True(shop.Panel_NoCoin.activeSelf);
        Assert.Equal("C/Face1", Mat(shop.ClownRender));

        // Outfit 2 is already owned, so selecting it costs nothing; the coin check below still
        // reads 50.
        shop.ClickButton("1");
        Assert.Equal("C/Face2", Mat(shop.ClownRender));
        shop.ClickButton("0");
        Assert.Equal("ClownSave_1", PlayerPrefs.GetString("ClownFullDress"));
        Assert.Equal(new[] { true, false, false }, On(shop.SelectState));
        Assert.Equal(50, GetGameCoins());
    }

    static List<T> Many<T>(int count, Func<T> make) {
        return Enumerable.Range(0, count).Select(i => make()).ToList();
    }

    static ButtonState Buttons(Transform root, int count) {
        // A check mark starts hidden, a buy tag starts shown, and a price label is added for each
        // button.
        return new ButtonState {
            SelectState = Many(count, () => Off("Check", root)),
            BuyState = Many(count, () => World.Make("Tag", root)),
            BuyPrice = Many(count, () => World.Add<UILabel>("Price", root))
        };
    }

    // Types 1 (free), 2 (20 coins), 3 (40); dresses 1 (free), 2 (30), 3 (100).
    static DressControl3 DressShop() {
        var shop = World.Add<DressControl3>("DressShop");
        Transform root = shop.transform;
        shop.PlayerName = "Ele";
        shop.SaveName = "EleSkin";
        shop.PlayerRender = World.Add<SkinnedMeshRenderer>("Ele", root);
        shop.OtherRender = new[] { World.Add<SkinnedMeshRenderer>("Baby", root) };
        shop.PlayerPrice = new[] { 0, 20, 40 };
        shop.DressPrice = new[] { 0, 30, 100 };
        shop.Panel_Types = World.Make("Types", root);
        shop.Panel_Select = Off("Select", root);
        shop.Panel_NoCoin = Off("NoCoin", root);
        // There is one dress panel per type, and all of them start hidden; ShowDress reveals only
        // the selected type's panel.
        shop.Dresses = Many(3, () => Off("Dresses", root)).ToArray();
        // Each type has a single button, while each type's dress group has three.
        shop.PlayerButtonState = Many(3, () => Buttons(root, 1));
        shop.DressButtonState = Many(3, () => Buttons(root, 3));
        shop.CoinLabel = World.Add<UILabel>("Coins", root);
        shop.AudioSet = shop.gameObject.AddComponent<AudioSource>();
        shop.gameObject.SetActive(true);
        Host.Frame();
        return shop;
    }

    [Fact]
    public void DressShopBuysATypeAndADress() {
        DressControl3 shop = DressShop();
        Assert.Equal("20", shop.PlayerButtonState[1].BuyPrice[0].text);
        Assert.True(shop.Panel_Select.activeSelf);
        // Material names follow SaveName_type_dress with both parts counted from 1, so the
        // defaults read EleSkin_1_1.
        Assert.Equal("EleSkin_1_1", Mat(shop.PlayerRender));

        // Type button "1" is type 2, priced 20: 50 − 20 = 30. The baby renderer follows the
        // selected type as well.
        shop.SelectPlayerType("1");
        Assert.Equal(30, GetGameCoins());
        Assert.Equal("EleSkin_2_1", Mat(shop.OtherRender[0]));
        Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyEle1"));
        Assert.Equal(new[] { false, true, false }, On(shop.PlayerButtonState.Select(b => b.SelectState[0])));

        shop.ShowDress();
        Assert.False(shop.Panel_Types.activeSelf);
        Assert.Equal(new[] { false, true, false }, On(shop.Dresses));

        // The dress costs 30, and 30 − 30 = 0. The material becomes EleSkin_2_2 because both type
        // 2 and dress 2 are now selected.
        shop.ClickButton("2");
        Assert.Equal("0", shop.CoinLabel.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyEleDress_1"));
        Assert.Equal("EleSkin_2_2", Mat(shop.PlayerRender));
        Assert.Equal(new[] { false, true, false }, On(shop.DressButtonState[1].SelectState));

        shop.HideDress();
        Assert.True(shop.Panel_Types.activeSelf);
        Assert.Equal(new[] { false, false, false }, On(shop.Dresses));
        Assert.Empty(Host.Errors);
        // A rebuilt shop restores the saved type and dress.
        Assert.Equal("EleSkin_2_2", Mat(DressShop().PlayerRender));
    }

    [Fact]
    public void DressShopNeedsCoinsButSelectsOwnedTypesAtOnce() {
        PlayerPrefs.SetInt("HaveBuyEle2", 1);
        PlayerPrefs.SetInt("GameCoins", 10);
        DressControl3 shop = DressShop();
        // With 10 coins, type 2 (price 20) is refused and the no-coin panel opens. The panel is
        // hidden again so that the next refusal can be seen on its own.
        shop.SelectPlayerType("1");
        Assert.True(shop.Panel_NoCoin.activeSelf);
        shop.Panel_NoCoin.SetActive(false);
        shop.ClickButton("2");
        Assert.True(shop.Panel_NoCoin.activeSelf);
        // A refused dress purchase stores no dress index and leaves the default material.
        Assert.False(PlayerPrefs.HasKey("EleDressIndex"));
        Assert.Equal("EleSkin_1_1", Mat(shop.PlayerRender));

        // Type button "2" is already owned through HaveBuyEle2. It is selected without charge and
        // shows the material for type 3.
        shop.SelectPlayerType("2");
        Assert.Equal("EleSkin_3_1", Mat(shop.PlayerRender));
        Assert.Equal(10, GetGameCoins());
    }

    static DressInitThreeEle DressInit(PlayerAniController.PlayerType type) {
        var init = World.Add<DressInitThreeEle>("Init");
        init.PlayerSaveName = init.PlayerName = "Ele";
        init.PathSet = "Elephant";
        init.PlayerType = type;
        init.Body = World.Add<SkinnedMeshRenderer>("Body", init.transform);
        return init;
    }

    [Fact]
    public void GameSceneWearsTheDressTheShopSaved() {
        DressControl3 shop = DressShop();
        shop.SelectPlayerType("1");
        shop.ClickButton("2");
        DressInitThreeEle init = DressInit(PlayerAniController.PlayerType.ParrotCouple);
        init.gameObject.SetActive(true);
        Host.Frame();
        // The game scene builds the material name as PathSet/PlayerName_type_dress from what the
        // shop saved.
        Assert.Equal("Elephant/Ele_2_2", Mat(init.Body));
    }

    [Theory]
    [InlineData(-1, 8, true)]
    [InlineData(3, 3, false)]
    public void ElephantHairAndLionManeFollowTheSave(int saved, int shownHair, bool mane) {
        // A negative row stands for "nothing saved", which exercises the defaults: hair 8 is shown
        // and the mane is shown.
        if (saved >= 0) {
            PlayerPrefs.SetInt("ElephantHairState", saved);
            PlayerPrefs.SetInt("LionHairState", saved);
        }
        DressInitThreeEle elephant = DressInit(PlayerAniController.PlayerType.ThreeElephant);
        elephant.ElephantHair = Many(10, () => World.Make("Hair", elephant.transform)).ToArray();
        DressInitThreeEle lion = DressInit(PlayerAniController.PlayerType.ThreeLion);
        lion.LionMane = World.Make("Mane", lion.transform);
        // The mane starts in the opposite of the expected state, so the assert proves that
        // DressInit changed it.
        lion.LionMane.SetActive(!mane);
        elephant.gameObject.SetActive(true);
        lion.gameObject.SetActive(true);
        Host.Frame();
        // Exactly one of the ten hair objects is left active.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i == shownHair), On(elephant.ElephantHair));
        Assert.Equal(mane, lion.LionMane.activeSelf);
    }

    [Theory]
    [InlineData(TouchPhase.Moved, false, 330f)]
    [InlineData(TouchPhase.Stationary, false, 0f)]
    [InlineData(TouchPhase.Moved, true, 0f)]
    public void MovingFingerTurnsTheDressedPetButNotOverNgui(TouchPhase phase, bool overNgui, float turnedY) {
        World.MainCamera().gameObject.AddComponent<UICamera>();
        GameObject button = World.Make("Button");
        button.AddComponent<BoxCollider>();
        // When the button is active, its collider sits under the pointer, so NGUI reports the
        // touch as being over UI.
        button.SetActive(overNgui);
        Input.SetPointer(World.OnScreen(button.transform));
        var turn = World.Add<PlayerDressRotate>("Dressed");
        turn.gameObject.SetActive(true);
        Input.SetTouches(new Touch { phase = phase, deltaPosition = new Vector2(30, 5) });
        Host.Frame();
        // A move of 30 on x turns the pet by −30 degrees. eulerAngles normalises this into the
        // range 0 to 360, so it reads 330. A stationary touch, or a touch over NGUI, leaves the
        // angle at 0.
        Assert.Equal(turnedY, turn.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void CoinsNeverGoBelowZeroStrengthIsCappedAndItsTimeIsMonthAndDaySeconds() {
        int told = 0;
        EventHandle count = () => told++;
        OnCoinChange += count;
        try {
            Assert.Equal(50, GetGameCoins());
            AddGameCoins(-20);
            Assert.Equal(30, GetGameCoins());
            // 30 − 100 clamps to 0. Both changes raise OnCoinChange, so told reaches 2.
            AddGameCoins(-100);
            Assert.Equal(0, GetGameCoins());
            Assert.Equal(2, told);
        } finally {
            OnCoinChange -= count;
        }
        SetStrengthValue(40);
        Assert.Equal(40, GetStrength());
        // Strength is capped at 100.
        SetStrengthValue(150);
        Assert.Equal(100, GetStrength());

        // Days count in full, so day 2 at 1:00 is 2·86400 + 3600 = 176400, and day 1 at 13:00 is
        // 86400 + 46800 = 133200.
        Assert.Equal(176400, timeChangeToSecond(2, 1, 0, 0));
        Assert.Equal(133200, timeChangeToSecond(1, 13, 0, 0));
        Func<DateTime, string> stamp = t => t.Month + "-" + timeChangeToSecond(t.Day, t.Hour, t.Minute, t.Second);
        string before = stamp(DateTime.Now);
        SetStrengthTime();
        // The second can tick over during SetStrengthTime, so a stamp from either side of the call
        // is accepted.
        Assert.Contains(getStrengthTime(), new[] { before, stamp(DateTime.Now) });
    }

    [Theory]
    [InlineData(0, 0, 1, 1, true, false)]
    [InlineData(1, 2, 1, 2, false, true)]
    [InlineData(3, 9, 2, 4, false, true)]
    [InlineData(3, 10, 2, 3, true, false)]
    public void MoreAndDestroyAdsWaitForTheirThresholds(int moreShown, int changes, int destroyShown, int destroys, bool more, bool destroyAds) {
        // Each row places a counter on one side of its threshold. For example, changes of 9 and 10
        // with moreShown 3 give opposite results for CanShowMore.
        changeMoreShowAdsNumber = moreShown;
        changeMoreNumber = changes;
        DestroyShowAdsNumber = destroyShown;
        DestroyAdsNumber = destroys;
        Assert.Equal(more, CanShowMore);
        Assert.Equal(destroyAds, CanshowDestroyAds);
    }
}
