/*
 * Tests the scripts of the other scenes one at a time on the engine's own objects: the splash, the
 * gun shop's browsing, buying and equipping, the bonus buttons, the coin-shop menu and the minimap
 * parts. OpenShop builds the shop scene by reflection, giving each public GameObject field of
 * GunManager its own hidden object. Part reads such an object back by field name, so a test can
 * loop over numbered popups. Prices meet the score through ScoreManager, whose Awake loads the
 * saved Score. Purchases set the same GunNLocked flags that the level reads for owned guns.
 */
using System;
using System.IO;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneScriptTests : EngineTest
{
    /// <summary>The shop scene: every popup, button and text starts hidden.</summary>
    static GunManager OpenShop()
    {
        // The ScoreManager is made first so that its Awake, on the first frame, loads any Score
        // saved beforehand, such as the 600 in the sale test.
        new GameObject("GameManager").AddComponent<ScoreManager>();
        var shopObject = new GameObject("GunManager");
        shopObject.AddComponent<AudioSource>();
        var shop = shopObject.AddComponent<GunManager>();
        // Only fields typed exactly GameObject are filled; the WeaponObject and panels arrays
        // don't match and are set below, visible.
        foreach (var field in typeof(GunManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            var part = new GameObject(field.Name);
            part.SetActive(false);
            field.SetValue(shop, part);
        }
        shop.WeaponObject = Enumerable.Range(1, 5).Select(i => new GameObject("Weapon" + i)).ToArray();
        shop.panels = Enumerable.Range(1, 5).Select(i => new GameObject("Panel" + i)).ToArray();
        shop.scoreText = new GameObject("Score").AddComponent<Text>();
        // One frame wakes and starts the shop.
        Engine.Step(0.1f);
        return shop;
    }

    static GameObject Part(GunManager shop, string name) => (GameObject)typeof(GunManager).GetField(name).GetValue(shop);

    [Fact]
    public void SplashLoadsTheMainMenuAfterThreeSecondsOfGameTime()
    {
        // The first frame runs at timeScale 0, so its deltaTime is 0 and game time only starts
        // once the splash restores timeScale 1. Five more 0.5 s frames reach 2.5 s with nothing
        // loaded, and the sixth, at 3.0 s, asks for MainMenu.
        Time.timeScale = 0;
        new GameObject("Splash").AddComponent<LoadSplash>().LevelName = "MainMenu";
        Engine.Step(0.5f);
        Assert.Equal(1, Time.timeScale);
        for (int i = 0; i < 5; i++)
        {
            Engine.Step(0.5f);
        }
        Assert.Empty(Application.requested);
        Engine.Step(0.5f);
        Assert.Equal("MainMenu", Application.requested.Single());
    }

    [Fact]
    public void ShopBrowsesGunsShowsTheScoreAndLeavesOnEscape()
    {
        // Music needs both MusicOn and SoundOn; with MusicOn alone the shop stays silent.
        PlayerPrefs.SetString("MusicOn", "True");
        Assert.False(OpenShop().GetComponent<AudioSource>().isPlaying);

        Engine.Reset();
        PlayerPrefs.SetString("MusicOn", "True");
        PlayerPrefs.SetString("SoundOn", "True");
        var shop = OpenShop();
        Assert.True(shop.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { true, false, false, false, false }, shop.WeaponObject.Select(w => w.activeSelf));
        // Browsing wraps: Previous from weapon 0 goes to 4 and shows the fifth panel, and two Next
        // calls go 4 → 0 → 1.
        shop.Previous();
        Engine.Step(0.1f);
        Assert.Equal(4, shop.CurrentWeapon);
        Assert.Equal(new[] { false, false, false, false, true }, shop.panels.Select(p => p.activeSelf));
        shop.Next();
        shop.Next();
        Assert.Equal(1, shop.CurrentWeapon);

        // The score text follows the static score on the next frame; Escape held through CF2Input
        // leaves for Menu.
        ScoreManager.score = 1234;
        Engine.Step(0.1f);
        Assert.Equal("1234", shop.scoreText.text);
        Assert.Empty(Application.requested);
        CF2Input.heldKeys.Add(KeyCode.Escape);
        Engine.Step(0.1f);
        Assert.Equal("Menu", Application.requested.Single());
    }

    [Fact]
    public void ShopSellsGunsInOrderForTheirPrice()
    {
        // ScoreManager's Awake loads 600. Gun 3 is refused until gun 2 is bought, and gun 2 costs
        // 500, which leaves 100, also saved.
        PlayerPrefs.SetInt("Score", 600);
        var shop = OpenShop();
        shop.BuyG3();
        Assert.True(shop.BuyR2Before.activeSelf);

        shop.BuyG2();
        Assert.True(shop.Successfull.activeSelf);
        Assert.Equal(100, ScoreManager.score);
        Assert.Equal(100, PlayerPrefs.GetInt("Score"));
        Engine.Step(0.1f);
        Assert.Equal((false, false, true), (shop.LockText.activeSelf, shop.BuyButton.activeSelf, shop.EquipButton.activeSelf));

        // At 100 points gun 3 is refused for want of points, and nothing is taken.
        shop.BuyG3();
        Assert.True(shop.NotEnoughG3.activeSelf);
        Assert.False(shop.SuccessfullG3.activeSelf);
        Assert.Equal(100, ScoreManager.score);

        // Each score set to exactly the price drops to 0 on purchase, so guns 3 to 5 cost 10000,
        // 15000 and 20000; bought in order, each is marked True under its GunNLocked key.
        var sales = new (Action buy, int price)[] { (shop.BuyG3, 10000), (shop.BuyG4, 15000), (shop.BuyG5, 20000) };
        for (int gun = 3; gun <= 5; gun++)
        {
            ScoreManager.score = sales[gun - 3].price;
            sales[gun - 3].buy();
            Assert.Equal(0, ScoreManager.score);
            Assert.True(Part(shop, "SuccessfullG" + gun).activeSelf);
            Assert.Equal("True", PlayerPrefs.GetString("Gun" + gun + "Locked"));
        }
        Engine.Step(0.1f);
        Assert.Equal((false, false, true), (shop.LockTextG5.activeSelf, shop.BuyButtonG5.activeSelf, shop.EquipButtonG5.activeSelf));
    }

    [Fact]
    public void EquippingAGunGoesBackToTheMenu()
    {
        // No frame is run here, so the equip buttons and Back work without Awake or Start. Each
        // equip sets GunManager.Gun to its number and sets Selected; the five equips and Back each
        // ask for MainMenu, six requests in all.
        var shop = new GameObject("GunManager").AddComponent<GunManager>();
        var equips = new Action[] { shop.GOne, shop.GTwo, shop.GThree, shop.GFour, shop.GFive };
        for (int gun = 1; gun <= 5; gun++)
        {
            GunManager.Selected = false;
            equips[gun - 1]();
            Assert.Equal((gun, true), (GunManager.Gun, GunManager.Selected));
        }
        shop.Back();
        Assert.False(GunManager.Selected);
        Assert.Equal(Enumerable.Repeat("MainMenu", 6), Application.requested);
    }

    [Fact]
    public void BonusesOpenTheirStorePageAndPayOnce()
    {
        new GameObject("GameManager").AddComponent<ScoreManager>();
        var bonus = new GameObject("Bonus").AddComponent<Bonus>();
        Engine.Step(0.1f);
        // Every click opens a page: three distinct pages over six requests. The six clicks bring
        // 120 points, none before 4.9 s after the clicks.
        for (int round = 0; round < 2; round++)
        {
            bonus.RateUs();
            bonus.DownloadIt();
            bonus.DownlodItOffroad();
        }
        Assert.Equal(3, Application.requested.Distinct().Count());
        Assert.Equal(6, Application.requested.Count);
        Engine.Step(4.9f);
        Assert.Equal(0, ScoreManager.score);
        Engine.Step(0.2f);
        Assert.Equal(120, ScoreManager.score);

        // A fresh Bonus, given two of the buttons, adds 40 more within 5 s.
        var next = new GameObject("Bonus").AddComponent<Bonus>();
        Engine.Step(0.1f);
        next.DownlodItOffroad();
        next.RateUs();
        Engine.Step(5f);
        Assert.Equal(160, ScoreManager.score);
    }

    [Fact]
    public void CoinShopPanelSwitchesTheCanvasMode()
    {
        var menu = new GameObject("Menu").AddComponent<CoinshopMenu>();
        menu.coinshopui = new GameObject("CoinShop");
        menu.canv = new GameObject("Canvas").AddComponent<Canvas>();
        // The coin shop shows with the canvas in overlay mode and hides with it back in camera
        // mode.
        menu.CoinshopButton();
        Assert.Equal((true, RenderMode.ScreenSpaceOverlay), (menu.coinshopui.activeSelf, menu.canv.renderMode));
        menu.BackPressed();
        Assert.Equal((false, RenderMode.ScreenSpaceCamera), (menu.coinshopui.activeSelf, menu.canv.renderMode));
    }

    [Fact]
    public void MinimapPartsReadTheirRectTransform()
    {
        // Built with a RectTransform, so the object has no plain Transform. getMapRadius is half
        // the shorter side: 200 by 100 gives 50, and 80 by 300 gives 40.
        var map = new GameObject("InnerMap", typeof(RectTransform), typeof(Image)).AddComponent<InnerMap>();
        map.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
        Assert.Equal(50f, map.getMapRadius());
        map.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 300);
        Assert.Equal(40f, map.getMapRadius());

        var arrow = new GameObject("Arrow", typeof(RectTransform)).AddComponent<MapArrow>();
        var heading = new Quaternion(0, 0, 0.6f, 0.8f);
        arrow.rotate(heading);
        Assert.Equal(heading, arrow.transform.rotation);

        // Console.Error is swapped for a writer because Debug.LogError writes there; an arrow
        // without a RectTransform logs the message and then throws.
        var errors = new StringWriter();
        var console = Console.Error;
        Console.SetError(errors);
        var loose = new GameObject("Arrow").AddComponent<MapArrow>();
        Assert.Throws<NullReferenceException>(() => loose.rotate(heading));
        Console.SetError(console);
        Assert.Contains("RectTransform not found", errors.ToString());

        var group = new GameObject("Markers", typeof(RectTransform)).AddComponent<MarkerGroup>();
        // MarkerGroupRect is the group's own RectTransform, the same instance.
        Assert.Same(group.GetComponent<RectTransform>(), group.MarkerGroupRect);
    }
}
