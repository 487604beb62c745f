/*
 * Tests the coin shop, rewarded ads, sign-in, language, settings, map choice, scene loading and
 * splash video through EngineHost, checking saved PlayerPrefs, shown menus and logged text. Menu
 * gives a MenuController whose active blocker marks it as shown. Hangar gives a HangarManager with
 * one default T34 tank and a coins text. Gfx gives a main camera with bloom, sun shafts and a
 * grass blade. Maps gives two maps tied to a tank selector. Log captures Console output from an
 * action and restores the previous writer even if the action throws.
 */
using System;
using System.IO;
using CompleteProject;
using GooglePlayGames;
using LanguageManagers;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static UnityEngine.EngineHost;
using static UnityEngine.PlayerPrefs;
using static Xunit.Assert;

public class ServicesTests : SceneTest
{
    // A menu hidden on Awake; its blocker is on while it shows.
    static MenuController Menu()
    {
        var m = Make<MenuController>();
        m.disableParent = new GameObject("Block");
        return m;
    }
    static bool Shown(MenuController m) => m.disableParent.activeSelf;
    static string Scene => SceneManager.GetActiveScene().name;
    static Button Btn() => Make<Image>().gameObject.AddComponent<Button>();
    static HangarManager Hangar(Component parent = null)
    {
        var h = Make<HangarManager>("Hangar", parent);
        h.coins = Make<CoinsPrefs>();
        // The coins display and the price text are one Text, so coin totals can be read from
        // coins.text.
        h.coins.text = h.priceText = Make<Text>();
        h.priceString = new[] { "c", "m" };
        // One button serves as the buy, fire and gun button.
        h.tankBuyButton = h.fireButton = h.gunButton = Btn();
        // tankInfo holds one string per language index; J10 expects "Tank" at index 0.
        h.tanks.Add(new HangarManager.Tanks { tankPrefs = "T34", defaultTank = true, name = Make<Text>(), info = Make<Text>(), tankInfo = new[] { "Tank", "Tanq" } });
        return h;
    }
    static string Log(Action a)
    {
        var old = Console.Out; var w = new StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(old); }
        return w.ToString();
    }
    static ShowAds Ads()
    {
        var s = Make<ShowAds>();
        s.manager = Hangar(); s.button = Btn(); s.errorMenu = Menu(); s.notReadyMenu = Menu();
        return s;
    }
    static GraphicsManager Gfx(out GameObject blade)
    {
        var c = Make<Camera>();
        c.tag = "MainCamera";
        c.gameObject.AddComponent<FlareLayer>();
        var g = Make<GraphicsManager>();
        g.bloom = c.gameObject.AddComponent<FastMobileBloom>();
        g.lightShafts = c.gameObject.AddComponent<SunShafts>();
        g.vignetteImage = Make<Image>();
        g.lightingSettings = new[] { RenderingPath.Forward, RenderingPath.DeferredShading };
        blade = Make<Transform>("Blade", new GameObject("Grass") { tag = "Grass" }.transform).gameObject;
        return g;
    }
    static MapsManager Maps()
    {
        var ts = Make<TankSelector>();
        ts.manager = Hangar(); ts.defaultPos = Make<Transform>();
        ts.tanks = new[] { new TankSelector.Tanks { tanks = Make<Transform>(), arrow = Make<Image>() } };
        var m = Make<MapsManager>();
        m.tanks = ts; m.mapSelector = Make<Selector>(); m.mapSelector.prefabs = new RectTransform[2];
        m.mapNameText = Make<Text>(); m.startButton = Make<Button>(); m.tanksPref = new[] { "T34" };
        foreach (var n in new[] { "Desert", "Forest" })
            m.maps.Add(new MapsManager.Maps { mapName = new[] { n, n + "-ru" }, sceneName = n });
        return m;
    }

    [Fact]
    public void J7_CoinShop_UnpaidShowsErrorPaidAddsProductCoins()
    {
        // Purchaser keeps its store in static fields: every Purchaser check lives in this one test.
        string log = Log(() =>
        {
            var p = Make<Purchaser>();
            p.manager = Hangar(); p.successMenu = Menu(); p.errorMenu = Menu();
            p.coins.Add(new Purchaser.Coins { productName = "coins.small", addCoins = 1000 });
            p.coins.Add(new Purchaser.Coins { productName = "coins.big", addCoins = 5000 });
            Frame();
            // Index 1 is coins.big, worth 5000. With no paid purchase queued, the error menu
            // should show and no coins should be added.
            p.BuyCoins(1);
            Frame();
            True(Shown(p.errorMenu));
            False(Shown(p.successMenu));
            Equal(0, GetInt("CoinsCount"));
            // PayNextPurchase makes the next purchase succeed, so 5000 coins should be saved and
            // shown.
            UnityPurchasing.PayNextPurchase();
            p.BuyCoins(1);
            Frame();
            True(Shown(p.successMenu));
            Equal(5000, GetInt("CoinsCount"));
            Equal("5000", p.manager.coins.text.text);
            // The platform message asserted below should come from this call.
            p.RestorePurchases();
        });
        Contains("OnInitialized: PASS", log);
        Contains("Not supported on this platform", log);
    }

    [Fact]
    public void J8_RewardedVideo_FinishedAddsCoinsAndButtonRests()
    {
        var s = Ads();
        // The button should stay off 50 frames after a finished ad and be back by 65.
        s.activateTime = 1;
        Frame();
        Advertisement.SetNextResult(ShowResult.Finished);
        s.ShowAd();
        Frame(50);
        // A finished ad should raise the count from 0 to 500.
        Equal("500", s.manager.coins.text.text);
        False(s.button.interactable);
        Frame(15);
        True(s.button.interactable);
        False(Shown(s.errorMenu));
    }

    [Fact]
    public void J8_RewardedVideo_FailedShowsErrorSkippedOrRepeatGivesNothing()
    {
        var s = Ads();
        Frame();
        s.ShowAd();
        Advertisement.SetNextResult(ShowResult.Skipped);
        s.ShowAd();
        Frame();
        // After an unset result and then a skipped one, the not-ready menu should show, with no
        // error and the button still usable.
        True(Shown(s.notReadyMenu));
        False(Shown(s.errorMenu) || !s.button.interactable);
        Advertisement.SetNextResult(ShowResult.Failed);
        s.ShowAd();
        Frame();
        True(Shown(s.errorMenu));
        Equal(0, GetInt("CoinsCount"));
        // Two finished ads without a frame between them should pay once: 500, not 1000.
        for (int i = 0; i < 2; i++)
        {
            Advertisement.SetNextResult(ShowResult.Finished);
            s.ShowAd();
        }
        Equal(500, GetInt("CoinsCount"));
    }

    [Fact]
    public void J9_SignIn_ActivatesPlayGamesAndListsTankAchievement()
    {
        // With an account present, two frames should make Play Games the active social platform
        // with no error.
        Social.accountPresent = true;
        var g = Make<GooglePlayActivate>();
        g.errorMenu = Menu();
        var b = Make<TankBuyManager>();
        b.hangar = Hangar();
        var f = Make<FireBuyManager>();
        f.hangar = b.hangar;
        Frame(2);
        IsType<PlayGamesPlatform>(Social.Active);
        False(Shown(g.errorMenu));
        b.Buy();
        f.Buy();
        // The tank and fire purchases should appear in the achievements log at 100%.
        var log = Log(g.ShowAchievementsUI);
        Contains("TANK_BUY_ACHIEVEMENT_ID: 100%", log);
        Contains("FIRE_BUY_ACHIEVEMENT_ID: 100%", log);
    }

    [Fact]
    public void J9_SignIn_RefusedShowsErrorByShowingPrefsAndReportsNothing()
    {
        var g = Make<GooglePlayActivate>();
        g.errorMenu = Menu();
        var b = Make<TankBuyManager>();
        b.hangar = Hangar();
        // ShowingPrefs(true) keeps the error menu hidden, while ShowingPrefs(false) shows it.
        g.ShowingPrefs(true);
        Frame(2);
        False(Shown(g.errorMenu));
        g.ShowingPrefs(false);
        Frame();
        True(Shown(g.errorMenu));
        b.Buy();
        // With sign-in refused, a tank purchase should record no progress and log nothing about
        // tanks.
        Null(Social.GetProgress("TANK_BUY_ACHIEVEMENT_ID"));
        DoesNotContain("TANK", Log(g.ShowAchievementsUI));
        IsNotType<PlayGamesPlatform>(Social.Active);
    }

    [Fact]
    public void J10_Language_ChangeSwitchesTextsSpritesDropdownsAndHangar()
    {
        // Language 1 is saved before anything wakes, so each translated item should start on its
        // second entry.
        SetInt("GameLanguage", 1);
        SetInt("Record", 42);
        var m = Make<LanguageManager>();
        var t = Make<TextLanguage>("Title", m);
        t.translations = new[] { "Play", "Igrat" };
        var s = Make<SpriteLanguage>("Flag", m);
        s.sprites = new[] { new Sprite(), new Sprite() };
        var d = Make<DropdownLanguage>("Quality", m);
        foreach (var o in new[] { "Low", "Nizko" })
            d.options.Add(new OptionsTranslation { translations = new[] { o } });
        var h = Hangar(m);
        m.UpdateEditor();
        // Editing the collected entry after UpdateEditor should change the title's text to
        // "Igraj", so the list holds that same TextLanguage.
        m.textManager[0].translations = new[] { "Play", "Igraj" };
        var lp = Make<LanguagePrefs>();
        lp.manager = m; lp.languageDropdown = Make<Dropdown>();
        var tp = Make<TextPrefs>();
        tp.translations = new[] { "Record ", "Rekord " }; tp.prefsName = "Record"; tp.UIText = Make<Text>();
        var gm = m.gameManager = Make<GameManager>();
        gm.distText = Make<Text>(); gm.coinsText = Make<Text>(); gm.distString = new[] { "Dist ", "Put " };
        Frame();
        // distString is chosen by language: "Put 0" at index 1.
        Equal("Put 0", gm.distText.text);
        var tt = t.GetComponent<Text>();
        Equal(1, lp.languageDropdown.value);
        Equal("Igraj", tt.text);
        Equal("Rekord 42", tp.UIText.text);
        // Switching to 0 should update the saved index, title, sprite, dropdown and hangar info at
        // once. The TextPrefs line is refreshed by ChangeText.
        lp.ChangeLanguagePrefs(0);
        tp.ChangeText();
        Equal(0, GetInt("GameLanguage"));
        Equal("Play", tt.text);
        Same(s.sprites[0], s.GetComponent<Image>().sprite);
        Equal("Low", d.GetComponent<Dropdown>().shownText);
        Equal("Tank", h.tanks[0].info.text);
        Equal("Record 42", tp.UIText.text);
        Frame();
        // The distance text should switch to "Dist 0" only after a frame.
        Equal("Dist 0", gm.distText.text);
    }

    [Fact]
    public void J11_Settings_SavedOptionsApplyAndChangesAreSaved()
    {
        foreach (var (k, v) in new[] { ("GrassEnable", 1), ("GlowPrefs", 2), ("VignetteEnable", 1), ("LightShaftsEnable", 1), ("LightingType", 1), ("AntiAliasingType", 4) })
            SetInt(k, v);
        SetFloat("Music", .3f); SetFloat("Volume", .5f); SetFloat("Sens", .6f); SetFloat("SizePrefs", 1); SetFloat("AlphaPrefs", .5f);
        var g = Gfx(out var blade);
        var tg = Make<TogglePrefs>();
        tg.prefsName = "GrassEnable"; tg.toggle = Make<Toggle>();
        var dp = Make<DropdownPrefs>();
        dp.prefsName = "GlowPrefs"; dp.dropdown = Make<Dropdown>();
        var sp = Make<SliderPrefs>();
        sp.prefsName = "Sens"; sp.slider = Make<Slider>();
        var vm = Make<VolumeManager>();
        vm.music = Make<AudioSource>(); vm.musicPrefs = "Music"; vm.volumePrefs = "Volume";
        var bp = Make<ButtonPrefs>();
        bp.sizeTarget = Make<RectTransform>(); bp.alphaTarget = new[] { Make<Image>() }; bp.joystick = Make<CnControls.SensitiveJoystick>();
        Frame();
        var c = Camera.main;
        var fl = c.GetComponent<FlareLayer>();
        True(tg.toggle.isOn && blade.activeSelf && fl.enabled && g.bloom.enabled && g.lightShafts.enabled && g.vignetteImage.gameObject.activeSelf);
        Equal(2, dp.dropdown.value);
        Equal(.6f, sp.slider.value);
        Equal(.3f, vm.music.volume);
        Equal(.5f, AudioListener.volume);
        // LightingType 1 should select lightingSettings[1], which is deferred shading.
        Equal(RenderingPath.DeferredShading, c.renderingPath);
        Equal(4, QualitySettings.antiAliasing);
        // Size and alpha both map a preference p to 0.85 + 0.4 × p. For example, p = 1 gives 1.25,
        // 0.5 gives 1.05, and 0 gives 0.85.
        Equal(1.25f, bp.sizeTarget.localScale.x, 3);
        Equal(1.05f, bp.alphaTarget[0].color.a, 3);
        Equal(1.05f, bp.joystick.normalColor.a, 3);
        tg.toggle.isOn = false; tg.ChangePrefs();
        dp.dropdown.value = 1; dp.ChangePrefs();
        sp.slider.value = .9f; sp.ChangePrefs();
        vm.SetMusicVolume(.8f); vm.SetAudioVolume(.2f);
        bp.SetSizePrefs(0); bp.SetAlphaPrefs(1);
        // After the grass toggle is turned off and glow is set to 1, SetPrefs should turn grass
        // and bloom off while keeping the flare layer on.
        g.SetPrefs();
        False(blade.activeSelf || g.bloom.enabled);
        True(fl.enabled);
        Equal(.8f, GetFloat("Music"));
        Equal(.9f, GetFloat("Sens"));
        Equal(.8f, vm.music.volume);
        Equal(.2f, GetFloat("Volume"));
        Equal(.2f, AudioListener.volume);
        Equal(.85f, bp.sizeTarget.localScale.x, 3);
        Equal(1.25f, bp.joystick.normalColor.a, 3);
        Equal(1f, GetFloat("AlphaPrefs"));
    }

    [Fact]
    public void J11_Settings_GlowLevelsAndOnlyOneCountsAsOn()
    {
        // A saved 2 should not count as on. The grass toggle should read off and rewrite
        // GrassEnable to 0.
        foreach (var k in new[] { "GrassEnable", "VignetteEnable", "LightShaftsEnable" })
            SetInt(k, 2);
        var g = Gfx(out var blade);
        var tg = Make<TogglePrefs>();
        tg.prefsName = "GrassEnable"; tg.toggle = Make<Toggle>(); tg.toggle.isOn = true;
        Frame();
        False(tg.toggle.isOn);
        Equal(0, GetInt("GrassEnable"));
        False(blade.activeSelf || g.vignetteImage.gameObject.activeSelf || g.lightShafts.enabled);
        var fl = Camera.main.GetComponent<FlareLayer>();
        False(fl.enabled || g.bloom.enabled);
        // Glow level 1 should enable only the flare layer, and level 0 neither. In J11, level 2
        // enabled both.
        SetInt("GlowPrefs", 1);
        g.ChangeGlowSettings();
        True(fl.enabled);
        False(g.bloom.enabled);
        SetInt("GlowPrefs", 0);
        g.ChangeGlowSettings();
        False(fl.enabled || g.bloom.enabled);
    }

    [Fact]
    public void J12_Maps_ChosenMapLoadsWithProgressAndDoneMenu()
    {
        // Registers a Forest scene that contains one Trees object.
        AddScene("Forest", () => new GameObject("Trees"));
        // PlayerTank 9 has no matching tank; it should reset to 0 once start is allowed, and stay
        // 9 while start is locked.
        SetInt("PlayerTank", 9);
        var m = Maps();
        // With two maps, either direction of ChangeValue should land on Forest.
        m.mapSelector.ChangeValue(false);
        var l = m.loader = Make<LoadSceneASync>();
        l.controller = Menu(); l.loadMenu = Menu(); l.loadDoneMenu = Menu(); l.loadText = Make<Text>();
        // One Animator serves as both loading icon and done text. With loadTime 0.5, the text
        // should show 50% after 5 frames and 100% after 9.
        l.loadingIcon = l.loadDoneText = Make<Animator>(); l.loadString = new[] { "Loading", "Zagruzka" }; l.loadTime = .5f;
        var go = l.activateSceneButton = new GameObject("Go");
        go.SetActive(false);
        var f = l.loadFade = Make<Image>().gameObject.AddComponent<UIFade>();
        f.colorGradient = new Gradient();
        f.gameObject.SetActive(false);
        Frame();
        Equal("Forest", m.mapNameText.text);
        True(m.startButton.interactable);
        Equal(0, GetInt("PlayerTank"));
        m.LoadScene();
        Frame(5);
        Equal("Loading 50%", l.loadText.text);
        True(Shown(l.loadMenu));
        Frame(4);
        Equal("Loading 100%", l.loadText.text);
        True(Shown(l.loadDoneMenu) && go.activeSelf);
        // ActivateScene should show the fade in inverse, and the scene should change within 10
        // more frames, destroying the maps manager.
        l.ActivateScene();
        Frame(25);
        True(f.gameObject.activeSelf && f.inverse);
        NotEqual("Forest", Scene);
        Frame(10);
        Equal("Forest", Scene);
        True(m == null);
    }

    [Fact]
    public void J12_Maps_StartLockedForUnownedTankOrDisabledMap()
    {
        SetInt("PlayerTank", 9);
        var m = Maps();
        // A KV2 requirement the player doesn't own should lock start and keep PlayerTank at 9. The
        // disabled Forest map should stay locked even once the tank matches.
        m.tanksPref[0] = "KV2";
        m.maps[1].sceneEnable = false;
        Frame();
        False(m.startButton.interactable);
        Equal(9, GetInt("PlayerTank"));
        m.tanksPref[0] = "T34";
        m.mapSelector.ChangeValue(true);
        m.SetScene();
        Equal("Forest", m.mapNameText.text);
        False(m.startButton.interactable);
        Equal(0, GetInt("PlayerTank"));
        m.mapSelector.ChangeValue(true);
        m.SetScene();
        True(m.startButton.interactable);
    }

    [Fact]
    public void J12_Loading_SplashWaitsRealSecondsThenRestartAndLoad()
    {
        LoadScene ls = null;
        // Splash should wait one real second with time scale at zero. It should still be Splash
        // after 56 frames and Menu by 66, with time scale back to 1.
        AddScene("Splash", () => { var c = Make<LoadSceneCoroutine>(); c.loadTime = 1; c.sceneName = "Menu"; });
        AddScene("Menu", () => ls = Make<LoadScene>());
        SceneManager.LoadScene("Splash");
        Frame();
        Time.timeScale = 0;
        Frame(55);
        Equal("Splash", Scene);
        Frame(10);
        Equal("Menu", Scene);
        Equal(1, Time.timeScale);
        var first = ls;
        // Reloading Menu should destroy the old LoadScene, and the scene action then points ls at
        // the new one.
        ls.RestartScene();
        Frame();
        True(first == null && ls);
        Equal("Menu", Scene);
        ls.DoLoadScene("Splash");
        Frame();
        Equal("Splash", Scene);
    }

    [Fact]
    public void J14_Splash_ClipsPlayWithSoundThenLoopAndObjectsSwitch()
    {
        var lp = Make<LogosPlayer>();
        var p = lp.player = Make<VideoPlayer>();
        var a = lp.source = Make<AudioSource>();
        var v = lp.clips = new[] { new VideoClip { length = 1 }, new VideoClip { length = 2 } };
        var s = lp.audioClips = new[] { new AudioClip(), new AudioClip() };
        lp.loopClip = new VideoClip { length = 3 };
        lp.clipTime = .5f;
        var on = new GameObject("Menu");
        on.SetActive(false);
        lp.activeObjects = new[] { on };
        var off = new GameObject("Logo");
        lp.disableObjects = new[] { off };
        var f = Make<Image>().gameObject.AddComponent<UIFade>();
        f.colorGradient = new Gradient();
        lp.fade = new[] { f };
        // The video and its audio should follow this timeline. Clip 0 plays with sound at frame
        // 50, and both are stopped by frame 60. Clip 1 plays by frame 90. By frame 240 the loop
        // clip plays at speed 1.8, the menu is on, the logo is off and the fade is inverted.
        Frame(50);
        True(p.clip == v[0] && p.isPlaying && a.clip == s[0] && a.isPlaying);
        Frame(10);
        False(p.isPlaying || a.isPlaying);
        Frame(30);
        True(p.clip == v[1] && p.isPlaying && a.clip == s[1] && a.isPlaying);
        Frame(150);
        True(p.clip == lp.loopClip && p.isPlaying && p.isLooping && on.activeSelf && f.inverse);
        False(off.activeSelf || a.isPlaying);
        Equal(1.8f, p.playbackSpeed);
    }
}
