// The host's part, as Unity would play it: builds the garage and battle scenes from the game's classes (as their
// scene files would), runs the player loop, acts as the player and prints what the screen's texts show.
using System;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the scenes and plays them from Main, which the static fields connect: the Garage and
/// Battle builders store the components Main has to press or read. hud and enemy stay null until
/// the Battle builder has run, which is why Main waits for the Battle scene before touching them.
/// </summary>
static class Program
{
    /// <summary>
    /// One string serves as the player tank's object name, TankController.tankName, the first
    /// hangar entry's tankPrefs and tankName, and the first entry of maps.tanksPref, so changing it
    /// here changes all of them together.
    /// </summary>
    const string Tank = "T-34";
    // What the player reaches on the screen.
    static CoinsPrefs coins;
    static UpdateManager upgrade;
    static Selector mapSelector;
    static MapsManager maps;
    static LoadSceneASync loader;
    static GameManager hud;
    static EnemyController enemy;

    /// <summary>
    /// Returns the exit code: 0 once the enemy tank is destroyed within ten shots, 1 if it still
    /// stands after them.
    /// </summary>
    static int Main()
    {
        // Each scene name is registered with its builder before the first LoadScene names one;
        // only "Garage" and "Battle" are registered.
        EngineHost.AddScene("Garage", Garage);
        EngineHost.AddScene("Battle", Battle);
        SceneManager.LoadScene("Garage");
        EngineHost.Frame(2); // first launch: the tutorial writes the start coins
        Console.WriteLine("Garage, first launch: coins " + coins.text.text);

        // Index 0 is the first update that Garage adds to hangar.updates, and kinds lists Engine
        // first.
        upgrade.Open(0); // the Engine upgrade's button, then the dialog's buy button
        // The offer is read before buying, so the printed name, level and price are the ones shown
        // before the purchase.
        string offer = upgrade.nameText.text + " " + upgrade.amountText.text + ", " + upgrade.costText.text;
        // Buys only when the dialog's buy button is enabled, as a player could only press it then.
        if (upgrade.buyButton.interactable)
            upgrade.DoUpdate();
        EngineHost.Frame();
        Console.WriteLine("Upgrade " + offer + ": bought, coins " + coins.text.text);

        string seen = "";
        for (int i = 0; i < 2; i++)
        {
            // Each step moves the carousel and then calls SetScene, so the map name and start
            // button are read after MapsManager has refreshed them for the new card.
            mapSelector.ChangeValue(false);
            maps.SetScene();
            // The separator goes only between entries, so two steps print "A: start open, B: start
            // locked" with no leading comma.
            seen += (i > 0 ? ", " : "") + maps.mapNameText.text + (maps.startButton.interactable ? ": start open" : ": start locked");
        }
        Console.WriteLine("Maps, right arrow twice: " + seen);

        // Whether loading starts depends on the map the carousel ended on after the two steps; of
        // the two maps, only the one with sceneName "Battle" has a registered builder.
        if (maps.startButton.interactable) // the start button; the play button once loaded
            maps.LoadScene();
        seen = "";
        // Steps at most 60 frames, stopping as soon as the loader's play button is active;
        // ActivateScene below is called either way.
        for (int i = 0; i < 60 && !loader.activateSceneButton.activeSelf; i++)
        {
            EngineHost.Frame();
            // Keeps what follows the last space of the loading text, so "Loading 40" adds " 40";
            // with no space LastIndexOf gives -1, the start index is 0 and the whole text is kept.
            seen += " " + loader.loadText.text.Substring(loader.loadText.text.LastIndexOf(' ') + 1);
        }
        Console.WriteLine("Loading:" + seen + ", play button shown");
        loader.ActivateScene();
        // Steps at most 600 frames until the active scene is "Battle", so that hud and enemy have
        // been set by the Battle builder before they are read.
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != "Battle"; i++)
            EngineHost.Frame();
        EngineHost.Frame(30);
        Console.WriteLine("Battle: " + Screen());

        // The axis stays at 1 until it is set again; nothing resets it here, so the tank keeps
        // driving through the firing loop below.
        CnInputManager.SetAxis("Horizontal", 1);
        seen = "";
        for (int i = 0; i < 3; i++)
        {
            // Three readings, 40 frames apart, show how the distance text changes while driving.
            EngineHost.Frame(40);
            seen += (i > 0 ? ", " : "") + hud.distText.text;
        }
        Console.WriteLine("Stick right: " + seen);

        // Still driving, fire at the enemy: press, release, wait out the cannon's 1 s cooldown.
        for (int shot = 1; shot <= 10 && !enemy.destroyed; shot++)
        {
            // SetButton marks the press as down for the frame that Frame() starts next, so
            // GetButtonDown("Fire1") is true during that one frame only.
            CnInputManager.SetButton("Fire1", true);
            EngineHost.Frame();
            // Releasing is needed before the next shot: SetButton records a new down frame only
            // when the button was not already held.
            CnInputManager.SetButton("Fire1", false);
            EngineHost.Frame(65);
            Console.WriteLine("Fire " + shot + ": " + Screen());
        }
        if (!enemy.destroyed)
            return 1;
        // The coin prefab built in EnemyTank carries the "Coin" tag, so this counts the objects
        // tagged as it is.
        Console.WriteLine("Enemy tank destroyed: " + GameObject.FindGameObjectsWithTag("Coin").Length + " coins dropped");
        return 0;
    }

    static string Screen()
    {
        // Health is the slider value as a whole percentage, e.g. 0.754 × 100 = 75.4, rounded to
        // 75.
        return hud.distText.text + ", ammo " + hud.ammoText.text + ", health " + Mathf.RoundToInt(hud.healthSlider.value * 100) + "%, coins " + hud.coinsText.text;
    }

    /// <summary>
    /// Builds the garage scene and fills the static coins, upgrade, mapSelector, maps and loader
    /// fields that Main uses.
    /// </summary>
    static void Garage()
    {
        // The canvas root is a RectTransform, so every object that Make creates under ui gets a
        // RectTransform too.
        Transform ui = new GameObject("Canvas", typeof(RectTransform)).transform;
        VolumeManager volume = Make<VolumeManager>("Volume");
        volume.music = volume.gameObject.AddComponent<AudioSource>();
        volume.musicPrefs = "MusicVolume";
        volume.volumePrefs = "SoundVolume";
        Make<TutorialManager>("Tutorial").volumeManager = volume;
        coins = Make<CoinsPrefs>("Coins", ui);
        coins.text = Make<Text>("CoinsText", ui);

        HangarManager hangar = Make<HangarManager>("Hangar", ui);
        hangar.coins = coins;
        // Seven values from 0 to 1 in steps of one sixth; each update added below has six costs.
        hangar.fillOffset = new[] { 0, 1 / 6f, 2 / 6f, 3 / 6f, 4 / 6f, 5 / 6f, 1 };
        hangar.updateGradient = new Gradient();
        hangar.tankBuyButton = Btn("BuyTank", ui);
        hangar.priceText = Make<Text>("TankPrice", ui);
        hangar.priceString = new[] { "coins" };
        hangar.fireButton = Btn("Flamethrower", ui);
        hangar.gunButton = Btn("MachineGun", ui);
        hangar.buyFireMenu = Menu("BuyFireMenu", ui, false);
        hangar.tanks.Add(new HangarManager.Tanks { tankPrefs = Tank, defaultTank = true, useSecondaryGuns = true, name = Make<Text>("T34Name", ui), tankName = Tank, info = Make<Text>("T34Info", ui), tankInfo = new[] { "Medium tank" }, tankCost = 0 });
        hangar.tanks.Add(new HangarManager.Tanks { tankPrefs = "Tiger", name = Make<Text>("TigerName", ui), tankName = "Tiger", info = Make<Text>("TigerInfo", ui), tankInfo = new[] { "Heavy tank" }, tankCost = 15000, costMultiple = 1.5f });
        // The two arrays are paired by index (Engine with TankSpeed, Cannon with TankDamage, Armor
        // with TankHealth), so they must keep the same length and order.
        string[] kinds = { "Engine", "Cannon", "Armor" }, saved = { "TankSpeed", "TankDamage", "TankHealth" };
        // Each update's level is saved under its kind plus "Level", e.g. "EngineLevel", and its
        // bar, icon and button names start with the kind.
        for (int i = 0; i < kinds.Length; i++)
            hangar.updates.Add(new HangarManager.Updates { updatePrefs = kinds[i] + "Level", playerPrefs = saved[i], mask = Make<Image>(kinds[i] + "Bar", ui), image = Make<Image>(kinds[i] + "Icon", ui), updateButton = Btn(kinds[i], ui), updateCost = new[] { 500, 1000, 1500, 2500, 4000, 6000 }, updateName = new[] { kinds[i] }, updateInfo = new[] { kinds[i] + " upgrade" } });

        upgrade = Make<UpdateManager>("UpgradeMenu", ui);
        upgrade.hangar = hangar;
        upgrade.buyButton = Btn("Upgrade", ui);
        upgrade.nameText = Make<Text>("UpgradeName", ui);
        upgrade.amountText = Make<Text>("UpgradeLevel", ui);
        upgrade.amountString = new[] { "level " };
        upgrade.costText = Make<Text>("UpgradePrice", ui);
        upgrade.costString = new[] { "price " };
        upgrade.infoText = Make<Text>("UpgradeInfo", ui);

        // Only its scene objects reach this menu; no static field keeps it, so Main never uses it.
        TankBuyManager tankBuy = Make<TankBuyManager>("BuyTankMenu", ui);
        tankBuy.hangar = hangar;
        tankBuy.nameText = Make<Text>("BuyTankName", ui);
        tankBuy.nameString = new[] { "Buy " };
        tankBuy.costText = Make<Text>("BuyTankPrice", ui);
        tankBuy.costString = new[] { "price " };
        tankBuy.infoText = Make<Text>("BuyTankInfo", ui);
        tankBuy.infoString = new[] { "Ready to buy" };
        tankBuy.notEnoughMoneyString = new[] { "Not enough coins" };
        tankBuy.normalColor = Color.white;
        tankBuy.redColor = new Color(1, 0, 0);
        tankBuy.buyButton = Btn("BuyTankConfirm", ui);

        // The chained assignment puts the same component in hangar.fireBuyManager and in fireBuy.
        FireBuyManager fireBuy = hangar.fireBuyManager = Make<FireBuyManager>("BuyFire", ui);
        fireBuy.hangar = hangar;
        fireBuy.nameText = Make<Text>("BuyFireName", ui);
        fireBuy.nameString = new[] { "Flamethrower" };
        fireBuy.costText = Make<Text>("BuyFirePrice", ui);
        fireBuy.costString = new[] { "price " };
        fireBuy.infoText = Make<Text>("BuyFireInfo", ui);
        fireBuy.infoString = new[] { "Ready to buy" };
        fireBuy.notEnoughMoneyString = new[] { "Not enough coins" };
        fireBuy.normalColor = Color.white;
        fireBuy.redColor = new Color(1, 0, 0);
        fireBuy.buyButton = Btn("BuyFireConfirm", ui);

        // It has no parent, so Make gives it a plain Transform; the arrows it holds still go under
        // the canvas.
        TankSelector models = Make<TankSelector>("TankSelector");
        models.manager = hangar;
        models.defaultPos = Make<Transform>("Podium");
        // Listed in the same order as hangar.tanks and maps.tanksPref: T-34 first, Tiger second.
        models.tanks = new[]
        {
            new TankSelector.Tanks { tanks = Make<Transform>("T34Model"), arrow = Make<Image>("T34Arrow", ui) },
            new TankSelector.Tanks { tanks = Make<Transform>("TigerModel"), arrow = Make<Image>("TigerArrow", ui) }
        };

        loader = Make<LoadSceneASync>("Loader", ui);
        // The main menu is the only loader menu built as shown; the loading and loaded menus start
        // hidden.
        loader.controller = Menu("MainMenu", ui, true);
        loader.loadMenu = Menu("LoadingMenu", ui, false);
        loader.loadDoneMenu = Menu("LoadedMenu", ui, false);
        loader.loadText = Make<Text>("LoadingText", ui);
        loader.loadString = new[] { "Loading" };
        loader.loadFade = Make<UIFade>("Fade", ui);
        loader.loadFade.gameObject.AddComponent<Image>();
        loader.loadFade.colorGradient = new Gradient();
        loader.loadFade.speed = 2;
        loader.loadFade.gameObject.SetActive(false);
        loader.loadTime = 0.5f;
        // The play button starts inactive; Main polls activeSelf on this object to know when
        // loading has finished.
        loader.activateSceneButton = Btn("Play", ui).gameObject;
        loader.activateSceneButton.SetActive(false);
        loader.loadingIcon = Make<Animator>("LoadingIcon", ui);
        loader.loadingClip = "Spin";
        loader.loadingFadeClip = "FadeOut";
        loader.loadDoneText = Make<Animator>("LoadedText", ui);
        loader.loadDoneTextStart = "Show";

        mapSelector = Make<Selector>("MapCarousel", ui);
        mapSelector.xOffset = -800;
        // The cards are children of the carousel, which sits under the canvas, so they get
        // RectTransforms; they are listed in the same order as the maps added below.
        mapSelector.prefabs = new[] { Make<RectTransform>("ForestCard", mapSelector.transform), Make<RectTransform>("WinterCard", mapSelector.transform) };
        maps = Make<MapsManager>("Maps", ui);
        maps.loader = loader;
        maps.mapSelector = mapSelector;
        maps.mapNameText = Make<Text>("MapName", ui);
        maps.tanks = models;
        maps.startButton = Btn("Start", ui);
        maps.tanksPref = new[] { Tank, "Tiger" };
        // Forest loads "Battle", the only battle scene registered in Main; Winter names "Winter",
        // which has no builder, and has sceneEnable false.
        maps.maps.Add(new MapsManager.Maps { mapName = new[] { "Forest" }, sceneName = "Battle" });
        maps.maps.Add(new MapsManager.Maps { mapName = new[] { "Winter" }, sceneName = "Winter", sceneEnable = false });

        LanguageManager language = Make<LanguageManager>("Language");
        // LanguagePrefs sits on the manager's own object and is pointed back at it.
        language.gameObject.AddComponent<LanguagePrefs>().manager = language;
        Make<GooglePlayActivate>("PlayGames").errorMenu = Menu("SignInErrorMenu", ui, false);
    }

    /// <summary>
    /// The shell prefab is built once and handed to both tanks; the camera is built first because
    /// Hud needs it.
    /// </summary>
    static void Battle()
    {
        int enemyLayer = LayerMask.NameToLayer("Enemy");
        // Tagged MainCamera on the next line, with a Blur and a CameraShaking added to the same
        // object.
        Camera camera = Make<Camera>("Main Camera", null, 0, 2);
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<Blur>();
        camera.gameObject.AddComponent<CameraShaking>();
        GameObject shell = Shell("Shell");
        PlayerTank(shell, enemyLayer);
        Hud(camera, enemyLayer);
        EnemyTank(shell, enemyLayer);
        Soldier(enemyLayer);
        Make<PlayerBlock>("PlayerBlock").offset = new Vector3(-10, 0, 0);
    }

    // The garage's default tank: hull and turret, rolled by a wheel motor; its upgrades are saved under its name.
    static void PlayerTank(GameObject shell, int enemyLayer)
    {
        // The hull collider sits on the tank's root, next to its Rigidbody2D and AudioSource.
        GameObject tank = new GameObject(Tank, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource));
        CircleCollider2D hull = tank.GetComponent<CircleCollider2D>();
        hull.radius = 1.5f;
        // The wheel body hangs 1 unit below the hull and is linked to it by the WheelJoint2D added
        // below.
        Rigidbody2D wheel = Make<Rigidbody2D>("Wheel", tank.transform, 0, -1);
        CircleCollider2D tyre = wheel.gameObject.AddComponent<CircleCollider2D>();
        tyre.radius = 0.3f;
        WheelJoint2D joint = tank.AddComponent<WheelJoint2D>();
        joint.connectedBody = wheel;
        TankController player = tank.AddComponent<TankController>();
        player.tankName = Tank;
        // Both the hull and the tyre collider are handed to the controller.
        player.colliders = new Collider2D[] { hull, tyre };
        player.joints = new[] { joint };
        // Main fires at most ten shots, as many as this starting ammo.
        player.startAmmo = 10;
        // A 1 s cooldown, which Main waits out with 65 frames after each release.
        player.shotTime = 1;
        player.sliderSmooth = 5;
        Transform turret = Make<Transform>("Turret", tank.transform, 0, 1);
        // The same LookAtTarget on the turret is the auto-aim component and the only entry in
        // lookAtScript.
        player.autoAimComponent = turret.gameObject.AddComponent<LookAtTarget>();
        player.lookAtScript = new[] { player.autoAimComponent };
        // The chained assignment makes the aim point, 20 units ahead at height 1, both
        // defaultTarget and the turret script's followRect.
        player.defaultTarget = player.autoAimComponent.followRect = Make<Transform>("AimPoint", tank.transform, 20, 1);
        player.rayTransform = Make<Transform>("AimRay", tank.transform, 0, 1);
        // One bit per layer, e.g. layer 8 gives 256; the HUD's crosshairMask uses the same bit.
        player.enemyMask = 1 << enemyLayer;
        player.gun = Make<Transform>("Barrel", turret, 1, 0);
        // The muzzle is 2.6 units along the turret's x axis, ahead of the barrel's 1.
        player.shotTransform = Make<Transform>("Muzzle", turret, 2.6f, 0);
        player.bullet = shell;
        player.shotParticle = Fx("MuzzleFlash");
        player.explosionParticle = Fx("Explosion");
        player.explosionPosition = tank.transform;
        player.firstState = Make<ParticleSystem>("LightSmoke", tank.transform);
        player.secondState = Make<ParticleSystem>("Smoke", tank.transform);
        player.endState = Make<ParticleSystem>("Fire", tank.transform);
        player.caterpillar = Make<Renderer>("Tracks", tank.transform);
        // The chained assignment puts the same one-material array in the renderer's
        // sharedMaterials and in caterpillarMat.
        player.caterpillar.sharedMaterials = player.caterpillarMat = new[] { new Material() };
        player.caterpillatSpeed = 0.002f;
        // An empty array rather than null.
        player.gunPivot = new Transform[0];
    }

    static void Hud(Camera camera, int enemyLayer)
    {
        // The battle scene gets its own canvas root, again a RectTransform, so the HUD objects
        // under it get RectTransforms.
        Transform ui = new GameObject("Canvas", typeof(RectTransform)).transform;
        hud = Make<GameManager>("GameManager", ui);
        hud.worldCamera = camera;
        hud.distText = Make<Text>("Distance", ui);
        hud.distString = new[] { "Distance " };
        hud.coinsText = Make<Text>("Coins", ui);
        hud.coinsTextSpeed = 600;
        hud.ammoText = Make<Text>("Ammo", ui);
        hud.emptyAmmoAnim = Make<Animation>("AmmoWarning", ui);
        hud.emptyAmmoClip = new AnimationClip { name = "EmptyAmmo" };
        hud.timeSpeed = 1;
        hud.crosshair = Make<SpriteRenderer>("Crosshair");
        hud.crosshairMask = 1 << enemyLayer;
        hud.crosshairDistance = 30;
        hud.crosshairColor = new Color(1, 0.3f, 0.3f);
        hud.buttonsMachineGun = Make<RectTransform>("MachineGunButtons", ui).gameObject;
        hud.buttonsFire = Make<RectTransform>("FlamethrowerButtons", ui).gameObject;
        hud.buttonsOnlyShot = Make<RectTransform>("CannonButtons", ui).gameObject;
        hud.gameOverMenu = Menu("GameOverMenu", ui, false);
        hud.healthGradient = new Gradient();
        hud.healthSlider = Make<Slider>("HealthBar", ui);
        // Starts full, so Screen() shows 100% until the tank takes damage.
        hud.healthSlider.value = 1;
        hud.healthImage = Make<Image>("HealthFill", ui);
        PauseController pause = Make<PauseController>("PauseMenu", ui);
        // The cast works because the pause menu is made under the canvas and so has a
        // RectTransform.
        pause.rect = (RectTransform)pause.transform;
        Make<Image>("ResumeButton", pause.transform);
        Make<Text>("PausedLabel", pause.transform);
        // Called after the resume image and paused label exist, so both are already among the
        // menu's children when these run.
        pause.GetImagesInChildren();
        pause.GetTextsInChildren();
        pause.blurImage = Make<Image>("PauseBlur", ui);
        // One linear curve from (0,0) to (1,1) is shared by all three fields.
        pause.scaleCurve = pause.fadeCurve = pause.blurCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        pause.maxTime = pause.scaleAmount = 1;
        pause.speed = 2;
    }

    // An enemy tank ahead, its turret facing the player; its wheel joint and wheel body are removed when it wakes.
    static void EnemyTank(GameObject shell, int enemyLayer)
    {
        GameObject foe = new GameObject("EnemyTank", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource));
        // Only the root object is put on the Enemy layer; the wheel and turret children keep the
        // default layer.
        foe.layer = enemyLayer;
        // 30 units along x, ahead of the player tank, which starts at the origin.
        foe.transform.position = new Vector3(30, 0, 0);
        foe.GetComponent<CircleCollider2D>().radius = 1.5f;
        Rigidbody2D wheel = Make<Rigidbody2D>("Wheel", foe.transform, 0, -1);
        WheelJoint2D joint = foe.AddComponent<WheelJoint2D>();
        joint.connectedBody = wheel;
        enemy = foe.AddComponent<EnemyController>();
        enemy.colliders = new Collider2D[] { foe.GetComponent<CircleCollider2D>() };
        enemy.rigidbodies = new[] { wheel };
        enemy.joints = new[] { joint };
        enemy.health = 50;
        enemy.lookAtScripts = new LookAtTarget[0];
        Transform foeTurret = Make<Transform>("Turret", foe.transform, 0, 1);
        // Turned 180°, so the barrel's and muzzle's +x offsets point toward negative x, back at
        // the player.
        foeTurret.localRotation = Quaternion.Euler(0, 0, 180);
        enemy.gun = Make<Transform>("Barrel", foeTurret, 1, 0);
        enemy.shotTransform = Make<Transform>("Muzzle", foeTurret, 2.6f, 0);
        enemy.tankGun = foeTurret.gameObject;
        enemy.tankGunMass = 1;
        enemy.destroyTorqueForce = 200;
        enemy.destroyParticle = Fx("EnemyExplosion");
        enemy.bullet = shell;
        enemy.shotParticle = Fx("EnemyMuzzleFlash");
        // Coins come from this prefab, which gets the "Coin" tag that Main counts.
        enemy.coin = EngineHost.Prefab(new GameObject("Coin", typeof(Rigidbody2D), typeof(CircleCollider2D)));
        enemy.coin.tag = "Coin";
        Coin coin = enemy.coin.AddComponent<Coin>();
        // The coin's own Rigidbody2D is set to r.
        coin.r = enemy.coin.GetComponent<Rigidbody2D>();
        coin.translateCurve = new AnimationCurve();
        coin.fadeParticle = Make<ParticleSystem>("Sparkle", enemy.coin.transform);
        coin.pickupSound = EngineHost.Prefab(new GameObject("CoinSound", typeof(AudioSource)));
    }

    // A rocket soldier further on.
    static void Soldier(int enemyLayer)
    {
        GameObject soldier = new GameObject("Soldier", typeof(Rigidbody2D), typeof(Animator));
        // 80 units along x, beyond the enemy tank at 30.
        soldier.transform.position = new Vector3(80, 0, 0);
        HumanEnemyController human = soldier.AddComponent<HumanEnemyController>();
        human.a = soldier.GetComponent<Animator>();
        human.r = soldier.GetComponent<Rigidbody2D>();
        // A CircleCollider2D on a child at height 1 is what goes into capsuleCollider, and only
        // that child is put on the Enemy layer.
        human.capsuleCollider = Make<CircleCollider2D>("Body", soldier.transform, 0, 1);
        human.capsuleCollider.gameObject.layer = enemyLayer;
        human.moveSpeed = 1.5f;
        human.shotAnim = new AnimationClip { name = "RocketShot", length = 1 };
        // Turned 180° like the enemy turret, so the launcher faces negative x.
        human.shotTransform = Make<Transform>("Launcher", soldier.transform, -0.8f, 1.2f);
        human.shotTransform.localRotation = Quaternion.Euler(0, 0, 180);
        // Built by Shell like the tank shells, so the rocket also carries BulletPhysics.
        human.rocket = Shell("Rocket");
    }

    // An object under parent (a UI object under a RectTransform) at (x, y), with component T.
    static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        // A null parent is not a RectTransform, so root objects get a plain Transform.
        GameObject g = new GameObject(name, parent is RectTransform ? typeof(RectTransform) : typeof(Transform));
        // worldPositionStays is false, so the local position set next is measured from the parent,
        // or from the world origin when there is none.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        // For T of Transform or RectTransform the object already has one and it is returned, e.g.
        // Make<Transform>("Podium"); for any other T the component is added.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    static Button Btn(string name, Transform ui)
    {
        Button button = Make<Button>(name, ui);
        // The button's object gets an Image as well.
        button.gameObject.AddComponent<Image>();
        return button;
    }

    static MenuController Menu(string name, Transform ui, bool shown)
    {
        MenuController menu = Make<MenuController>(name, ui);
        // Both flags are false for menus built as shown and true for menus that start hidden.
        menu.switchOnAwake = menu.maxTimeOnAwake = !shown;
        return menu;
    }

    static GameObject Fx(string name)
    {
        return EngineHost.Prefab(new GameObject(name, typeof(ParticleSystem)));
    }

    static GameObject Shell(string name)
    {
        // Shells and rockets share this setup, each a prefab with a small collider of radius 0.1.
        GameObject shell = EngineHost.Prefab(new GameObject(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BulletPhysics)));
        shell.GetComponent<CircleCollider2D>().radius = 0.1f;
        return shell;
    }
}
