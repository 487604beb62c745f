/*
 * Works the garage menus through their public methods. Each fact seeds PlayerPrefs and builds a
 * HangarManager with Hangar (three tanks, a health track and a damage track), buy dialogs with
 * Dlg, the upgrade dialog with Um, or components such as TutorialManager, CoinsPrefs, TankSelector
 * and Selector. It runs EngineHost.Frame so they start, calls the methods UI buttons would call,
 * and asserts on saved prefs, texts, interactable buttons and colours. Saved keys are expected to
 * join a tank's tankPrefs with a suffix, as T34 with DamageUpdate gives T34DamageUpdate. Text
 * arrays hold one entry per language, chosen by GameLanguage, as in J3's "Tiger ru" and "5000
 * monet".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : SceneTest
{
    /// <summary>
    /// The three colours are distinct, so Near can tell the selected, faded and disabled states
    /// apart.
    /// </summary>
    static readonly Color Sel = new Color(0, 1, 0), Fade = new Color(.5f, .5f, .5f), Off = new Color(1, 0, 0);

    // Tanks: T34 (default, cost 0, x1), Tiger (5000, x1.35), KV (10000, x1.6, no secondary guns).
    static HangarManager Hangar()
    {
        var h = Make<HangarManager>("Hangar");
        h.coins = Make<CoinsPrefs>();
        h.coins.text = Make<Text>();
        // One fill per upgrade level from 0 to 6: J5 expects level 2 to save .35, and the Rules
        // fact expects level 3 to save .5.
        h.fillOffset = new[] { 0f, .2f, .35f, .5f, .65f, .8f, 1f };
        h.updateGradient = new Gradient();
        string[] n = { "T34", "Tiger", "KV" };
        float[] m = { 1, 1.35f, 1.6f };
        for (int i = 0; i < 3; i++)
            h.tanks.Add(new HangarManager.Tanks { tankPrefs = n[i], tankName = n[i] + "-1", defaultTank = i == 0, useSecondaryGuns = i < 2, name = Make<Text>(), info = Make<Text>(), tankInfo = new[] { n[i] + " en", n[i] + " ru" }, tankCost = 5000 * i, costMultiple = m[i] });
        foreach (string u in new[] { "Health", "Damage" })
            h.updates.Add(new HangarManager.Updates { updatePrefs = u + "Update", playerPrefs = "Tank" + u, mask = Make<Image>(), image = Make<Image>(), updateButton = Make<Button>(), updateCost = new[] { 100, 155, 245, 400, 600, 900 }, updateName = new[] { u, "" }, updateInfo = new[] { u + " info", "" } });
        h.tankBuyButton = Make<Button>();
        h.priceText = Make<Text>();
        h.priceString = new[] { "coins", "monet" };
        h.buyFireMenu = Make<MenuController>("FireMenu");
        h.fireBuyManager = Dlg<FireBuyManager>(h);
        h.fireButton = Make<Button>();
        // Img reads the colour back from the Image added to each gun button.
        h.fireButton.gameObject.AddComponent<Image>();
        h.gunButton = Make<Button>();
        h.gunButton.gameObject.AddComponent<Image>();
        h.selectedColor = Sel;
        h.fadeColor = Fade;
        h.disabledColor = Off;
        h.colorSmooth = 10;
        return h;
    }

    static T Dlg<T>(HangarManager h) where T : Component
    {
        // dynamic lets one builder fill the same-named fields of any dialog type T; a field that T
        // lacks throws at run time instead of failing to compile.
        dynamic d = Make<T>();
        d.hangar = h;
        d.nameText = Make<Text>();
        d.costText = Make<Text>();
        d.infoText = Make<Text>();
        d.buyButton = Make<Button>();
        // Only the first-language strings are filled, so the facts read text with GameLanguage
        // left at 0.
        d.nameString = new[] { "Buy ", "" };
        d.costString = new[] { "Price: ", "" };
        d.infoString = new[] { "Ok", "" };
        d.notEnoughMoneyString = new[] { "Need coins", "" };
        d.normalColor = Color.white;
        d.redColor = Off;
        return (T)d;
    }

    static UpdateManager Um(HangarManager h)
    {
        var u = Make<UpdateManager>();
        u.hangar = h;
        u.buyButton = Make<Button>();
        u.nameText = Make<Text>();
        u.amountText = Make<Text>();
        u.costText = Make<Text>();
        u.infoText = Make<Text>();
        u.amountString = new[] { "Level: ", "" };
        u.costString = new[] { "Price: ", "" };
        return u;
    }

    static void Near(Color e, Graphic g)
    {
        // Only red, green and blue are compared, each to 2 decimals; alpha is ignored.
        Assert.Equal(e.r, g.color.r, 2);
        Assert.Equal(e.g, g.color.g, 2);
        Assert.Equal(e.b, g.color.b, 2);
    }

    static Image Img(Button b) => b.GetComponent<Image>();

    [Fact]
    public void J1_FirstLaunch_WritesDefaultsOnceAndRestartForcesThem()
    {
        var vm = Make<VolumeManager>();
        vm.music = Make<AudioSource>();
        vm.musicPrefs = "MusicVolume";
        vm.volumePrefs = "AudioVolume";
        // Each launch makes a fresh TutorialManager over the shared volume manager and runs one
        // frame so it starts.
        TutorialManager Launch(bool restart)
        {
            var t = Make<TutorialManager>();
            t.volumeManager = vm;
            t.restart = restart;
            EngineHost.Frame();
            return t;
        }
        Launch(false);
        // The first launch writes 2000 coins, the start flag, the default switches and sizes, and
        // .5 for music and listener volume.
        Assert.Equal(2000, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameStartPrefs"));
        Assert.Equal(1, PlayerPrefs.GetInt("GrassEnable"));
        Assert.Equal(1, PlayerPrefs.GetInt("AutoAimEnable"));
        Assert.Equal(.5f, PlayerPrefs.GetFloat("ControlsSizePrefs"));
        Assert.Equal(.5f, PlayerPrefs.GetFloat("ButtonsSizePrefs"));
        Assert.Equal(.5f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(.5f, vm.music.volume);
        Assert.Equal(.5f, AudioListener.volume);
        PlayerPrefs.SetInt("CoinsCount", 300);
        vm.SetMusicVolume(.2f);
        // A second ordinary launch keeps the changed coins and volume; a restart launch writes the
        // defaults again.
        Launch(false);
        Assert.Equal(300, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal(.2f, vm.music.volume);
        Launch(true);
        Assert.Equal(2000, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal(.5f, vm.music.volume);
    }

    [Fact]
    public void J2_CoinBalance_ShowsSavedAndNegativeAsZero()
    {
        PlayerPrefs.SetInt("CoinsCount", 750);
        var c = Make<CoinsPrefs>();
        c.text = Make<Text>();
        EngineHost.Frame();
        Assert.Equal("750", c.text.text);
        // A negative balance is expected to show as 0 and to be saved back as 0.
        PlayerPrefs.SetInt("CoinsCount", -40);
        c.UpdateCoinsCount();
        EngineHost.Frame();
        Assert.Equal("0", c.text.text);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinsCount"));
        // A new CoinsPrefs that first reads -40 when it starts is expected to show 0 as well.
        var c2 = Make<CoinsPrefs>();
        c2.text = Make<Text>();
        PlayerPrefs.SetInt("CoinsCount", -40);
        EngineHost.Frame();
        Assert.Equal("0", c2.text.text);
    }

    [Fact]
    public void J3_ChooseTank_RestoresIndexOwnsDefaultAndSwitchesView()
    {
        // Starts on Tiger in the second language. Tiger is not owned, so its buy button is on and
        // its upgrade and gun buttons are off, while the default T34 gets marked owned.
        PlayerPrefs.SetInt("TankIndex", 1);
        PlayerPrefs.SetInt("GameLanguage", 1);
        var h = Hangar();
        var ts = Make<TankSelector>();
        ts.manager = h;
        // The selected tank's model is expected at defaultPos (x 5) and shown, the others hidden,
        // with arrows on for the tanks not selected.
        ts.defaultPos = Make<Transform>();
        ts.defaultPos.position = new Vector3(5, 0, 0);
        ts.tanks = new TankSelector.Tanks[3];
        for (int i = 0; i < 3; i++)
            ts.tanks[i] = new TankSelector.Tanks { tanks = Make<Transform>(), arrow = Make<Image>() };
        var s = Make<Selector>();
        s.prefabs = new RectTransform[3];
        s.xOffset = -100;
        s.speed = 1000;
        EngineHost.Frame();
        Assert.Equal("Tiger-1", h.tanks[1].name.text);
        Assert.Equal("Tiger ru", h.tanks[1].info.text);
        Assert.Equal("5000 monet", h.priceText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("T34"));
        Assert.True(h.tankBuyButton.interactable);
        Assert.False(h.updates[0].updateButton.interactable);
        Assert.False(h.fireButton.interactable || h.gunButton.interactable);
        Assert.True(ts.tanks[1].tanks.gameObject.activeSelf);
        Assert.False(ts.tanks[0].tanks.gameObject.activeSelf);
        Assert.Equal(5, ts.tanks[1].tanks.position.x);
        Assert.True(ts.tanks[0].arrow.enabled);
        Assert.False(ts.tanks[1].arrow.enabled);
        ts.ChangeTank(0);
        h.ChangeTank(0);
        s.ChangeValue(false);
        EngineHost.Frame(60);
        Assert.Equal(0, PlayerPrefs.GetInt("TankIndex"));
        Assert.Equal("T34-1", h.tanks[0].name.text);
        Assert.True(ts.tanks[0].tanks.gameObject.activeSelf);
        Assert.False(ts.tanks[1].tanks.gameObject.activeSelf);
        Assert.False(h.tankBuyButton.interactable);
        Assert.True(h.updates[0].updateButton.interactable && h.fireButton.interactable && h.gunButton.interactable);
        Near(Sel, Img(h.gunButton));
        Near(Fade, Img(h.fireButton));
        // The indices asserted here and in the Rules fact fit a start at 0, with
        // ChangeValue(false) stepping +1 and true stepping -1, wrapping over three prefabs, and x
        // = index × xOffset (1 gives -100).
        Assert.Equal(1, s.index);
        Assert.Equal(-100, s.transform.localPosition.x, 0);
    }

    [Fact]
    public void J4_BuyTank_OpenShowsPriceAndBuyTakesCoinsAndOwns()
    {
        PlayerPrefs.SetInt("TankIndex", 1);
        PlayerPrefs.SetInt("CoinsCount", 6000);
        var h = Hangar();
        var tb = Dlg<TankBuyManager>(h);
        EngineHost.Frame();
        tb.Open();
        Assert.Equal("Buy \"Tiger-1\"", tb.nameText.text);
        Assert.Equal("Price: 5000", tb.costText.text);
        Assert.Equal("Ok", tb.infoText.text);
        Assert.True(tb.buyButton.interactable);
        tb.Buy();
        EngineHost.Frame();
        // 6000 - 5000 leaves 1000, saved and shown; Tiger becomes owned, which turns its upgrade
        // and gun buttons on.
        Assert.Equal(1000, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal("1000", h.coins.text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Tiger"));
        Assert.False(h.tankBuyButton.interactable);
        Assert.True(h.updates[0].updateButton.interactable && h.fireButton.interactable);
    }

    [Fact]
    public void J5_UpgradeTank_SavesLevelFractionAndTakesCoins()
    {
        PlayerPrefs.SetInt("CoinsCount", 1000);
        var h = Hangar();
        var um = Um(h);
        EngineHost.Frame();
        // Track 1 is Damage; with no saved level, it offers level 1 for 100.
        um.Open(1);
        Assert.Equal("Damage", um.nameText.text);
        Assert.Equal("Level: 1", um.amountText.text);
        Assert.Equal("Price: 100", um.costText.text);
        um.Up();
        Assert.Equal("Level: 2", um.amountText.text);
        Assert.Equal("Price: 255", um.costText.text);
        um.DoUpdate();
        EngineHost.Frame(90);
        // 1000 - 255 = 745; level 2 saves fillOffset[2] = .35, and health stays at 0.
        Assert.Equal(745, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal("745", h.coins.text.text);
        Assert.Equal(2, PlayerPrefs.GetInt("T34DamageUpdate"));
        Assert.Equal(.35f, PlayerPrefs.GetFloat("T34TankDamage"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("T34TankHealth"));
        Assert.Equal(.35f, h.updates[1].mask.fillAmount, 2);
        um.Open(1);
        // Reopening offers level 3 for just the next step, 245.
        Assert.Equal("Level: 3", um.amountText.text);
        Assert.Equal("Price: 245", um.costText.text);
    }

    [Fact]
    public void J6_Flamethrower_BuyMenuThenBoughtGunIsSelectedThenSwitches()
    {
        PlayerPrefs.SetInt("CoinsCount", 10000);
        var h = Hangar();
        h.buyFireMenu.disableParent = new GameObject("FireMenuPanel");
        var fb = h.fireBuyManager;
        EngineHost.Frame();
        // The fire menu stays closed until SetGunPrefs runs with the flamethrower not yet bought;
        // it then opens at 8000.
        Assert.False(h.buyFireMenu.disableParent.activeSelf);
        h.SetGunPrefs();
        EngineHost.Frame();
        Assert.True(h.buyFireMenu.disableParent.activeSelf);
        Assert.Equal("Price: 8000", fb.costText.text);
        Assert.True(fb.buyButton.interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("T34GunType"));
        fb.Buy();
        EngineHost.Frame(60);
        // The purchase takes 8000 of 10000, marks T34FireBuy and selects gun type 1, so the fire
        // button gets the selected colour.
        Assert.Equal(2000, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal("2000", h.coins.text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("T34FireBuy"));
        Assert.Equal(1, PlayerPrefs.GetInt("T34GunType"));
        Near(Sel, Img(h.fireButton));
        Near(Fade, Img(h.gunButton));
        // With the flamethrower owned, SetGunPrefs switches back to type 0 and charges nothing.
        h.SetGunPrefs();
        EngineHost.Frame(60);
        Assert.Equal(0, PlayerPrefs.GetInt("T34GunType"));
        Near(Fade, Img(h.fireButton));
        Near(Sel, Img(h.gunButton));
        Assert.Equal(2000, PlayerPrefs.GetInt("CoinsCount"));
    }

    [Fact]
    public void Rules_UpgradeCostsSumFromCurrentLevelAndCarouselsWrap()
    {
        PlayerPrefs.SetInt("TankIndex", 1);
        PlayerPrefs.SetInt("Tiger", 1);
        PlayerPrefs.SetInt("TigerHealthUpdate", 1);
        PlayerPrefs.SetInt("CoinsCount", 3105);
        var h = Hangar();
        var um = Um(h);
        var s = Make<Selector>();
        s.prefabs = new RectTransform[3];
        s.xOffset = -100;
        s.speed = 1000;
        EngineHost.Frame();
        // With Tiger at health level 1, level 2 costs 155 × 1.35 = 209.25, shown as 209.
        um.Open(0);
        Assert.Equal("Level: 2", um.amountText.text);
        Assert.Equal("Price: 209", um.costText.text);
        // Down from 2 wraps to 6: (155 + 245 + 400 + 600 + 900) × 1.35 = 3105, exactly the
        // balance, which is enough.
        um.Down();
        Assert.Equal("Level: 6", um.amountText.text);
        Assert.Equal("Price: 3105", um.costText.text);
        Assert.True(um.buyButton.interactable);
        PlayerPrefs.SetInt("CoinsCount", 3104);
        um.UpdateInfo();
        Assert.False(um.buyButton.interactable);
        // Up from 6 wraps to 2; Up, Up, Down then lands on 3, which costs (155 + 245) × 1.35 =
        // 540.
        um.Up();
        Assert.Equal("Level: 2", um.amountText.text);
        Assert.Equal("Price: 209", um.costText.text);
        Assert.True(um.buyButton.interactable);
        um.Up();
        um.Up();
        um.Down();
        Assert.Equal("Level: 3", um.amountText.text);
        Assert.Equal("Price: 540", um.costText.text);
        um.DoUpdate();
        // 3104 - 540 = 2564, and health saves fillOffset[3] = .5.
        Assert.Equal(2564, PlayerPrefs.GetInt("CoinsCount"));
        Assert.Equal(.5f, PlayerPrefs.GetFloat("TigerTankHealth"));
        // From the start, true wraps below 0 to index 2 (x -200); false from 2 wraps to 0 (x 0).
        s.ChangeValue(true);
        Assert.Equal(2, s.index);
        EngineHost.Frame(60);
        Assert.Equal(-200, s.transform.localPosition.x, 0);
        s.ChangeValue(false);
        Assert.Equal(0, s.index);
        EngineHost.Frame(60);
        Assert.Equal(0, s.transform.localPosition.x, 0);
    }

    [Fact]
    public void Rules_BalanceChecksLimitsAndTankWithoutSecondaryGuns()
    {
        PlayerPrefs.SetInt("TankIndex", 1);
        PlayerPrefs.SetInt("CoinsCount", 5000);
        PlayerPrefs.SetInt("T34HealthUpdate", 6);
        var h = Hangar();
        var tb = Dlg<TankBuyManager>(h);
        var fb = h.fireBuyManager;
        EngineHost.Frame();
        tb.Open();
        Assert.True(tb.buyButton.interactable);
        Assert.Equal("Ok", tb.infoText.text);
        // One coin below Tiger's 5000 disables buying and shows the red Need coins text.
        PlayerPrefs.SetInt("CoinsCount", 4999);
        tb.Open();
        Assert.False(tb.buyButton.interactable);
        Assert.Equal("Need coins", tb.infoText.text);
        Near(Off, tb.infoText);
        // Tiger's flamethrower costs 8000 × 1.35 = 10800: one coin short shows red, and the exact
        // amount shows Ok in white.
        PlayerPrefs.SetInt("CoinsCount", 10799);
        fb.Open();
        Assert.Equal("Price: 10800", fb.costText.text);
        Assert.False(fb.buyButton.interactable);
        Near(Off, fb.infoText);
        PlayerPrefs.SetInt("CoinsCount", 10800);
        fb.Open();
        Assert.True(fb.buyButton.interactable);
        Assert.Equal("Ok", fb.infoText.text);
        Near(Color.white, fb.infoText);
        // After SetScrollIndex(0), T34's health track, saved at the top level 6, is expected
        // disabled while damage stays on.
        h.SetScrollIndex(0);
        EngineHost.Frame();
        Assert.False(h.updates[0].updateButton.interactable);
        Assert.True(h.updates[1].updateButton.interactable);
        // After SetScrollIndex(1), KV, which has no secondary guns, is expected to save gun type 2
        // and to show both gun buttons disabled in the Off colour.
        h.SetScrollIndex(1);
        EngineHost.Frame(60);
        Assert.Equal("KV-1", h.tanks[2].name.text);
        Assert.Equal(2, PlayerPrefs.GetInt("KVGunType"));
        Assert.False(h.fireButton.interactable || h.gunButton.interactable);
        Near(Off, Img(h.fireButton));
        Near(Off, Img(h.gunButton));
    }
}
