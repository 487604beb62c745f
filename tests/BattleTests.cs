/*
 * Plays whole fights in the battle scene. Each fact seeds PlayerPrefs or social sign-in, builds
 * the player's tank, camera, ground and HUD with Scene, and may add enemy tanks from Enemy or
 * soldiers from Soldier. It then advances the engine with Frame while holding buttons and axes,
 * and asserts on health, ammo, smoke, time scale, HUD text and saved scores. Spawned shells,
 * effects and coins are counted by tag with N, which works because P tags each prefab with its own
 * name. Most expected numbers follow from the builder values, so changing one builder value moves
 * the expectations of several facts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static CnControls.CnInputManager;
using static UnityEngine.EngineHost;

public class BattleTests : SceneTest
{
    /// <summary>
    /// Spawned copies are counted by prefab name, but the prefab itself is not expected to count:
    /// J21 asserts N("Coin") is 0 while the Coin prefab exists.
    /// </summary>
    static GameObject P(string tag, params Type[] c) => Prefab(new GameObject(tag, c) { tag = tag });
    static int N(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    /// <summary>
    /// Releases, then holds b, so it counts as a new press even when an earlier step left it held.
    /// </summary>
    static void Press(string b) { SetButton(b, false); SetButton(b, true); }
    /// <summary>
    /// The position is set after Make, so (x, y) is a world position whatever pose p has.
    /// </summary>
    static Transform At(string n, Component p, float x, float y)
    {
        Transform t = Make<Transform>(n, p);
        t.position = new Vector3(x, y, 0);
        return t;
    }

    // The battle scene: main camera, the player's T-34 at the origin (cannon muzzle at x 2, wheels at y -2 over terrain), HUD.
    static TankController Scene(int ammo = 5)
    {
        Camera cam = Make<Camera>("Cam");
        // Tagged so that Camera.main finds it; J20 reads Camera.main to see the shake move it off
        // the origin and back.
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<Blur>().enabled = false;
        cam.gameObject.AddComponent<CameraShaking>();
        // The circle of radius 2.2 centred at y -5 reaches up to y -2.8, under the wheels placed
        // at y -2 below.
        CircleCollider2D ground = Make<CircleCollider2D>("Ground");
        ground.tag = "Terrain";
        ground.radius = 2.2f;
        ground.transform.position = new Vector3(0, -5, 0);
        // The hull's AudioSource is the engine sound whose pitch J16 reads, and its radius-1
        // collider is the only entry in colliders.
        GameObject g = new GameObject("Tank", typeof(Rigidbody2D), typeof(AudioSource), typeof(CircleCollider2D));
        g.GetComponent<CircleCollider2D>().radius = 1;
        TankController t = g.AddComponent<TankController>();
        // With 5 rounds, one cannon shot leaves the 4 asserted in J17, and AddAmmo(3) gives the 8
        // asserted in J18.
        t.startAmmo = ammo;
        t.rotationLimit = new Vector2(-30, 30);
        t.caterpillatSpeed = .01f;
        t.shotTime = .5f;
        t.sliderSmooth = 5;
        // Rule_CollisionSpeedThresholds expects a wheel falling at 4.9 to make no Fall sound and
        // one falling at 5 to make one.
        t.minFallVelocity = 5;
        t.fallAudioTime = 1;
        // enemyMask selects layer 20, where Enemy puts tank hulls; fireMask selects layer 21,
        // where Soldier puts its colliders.
        t.enemyMask = 1 << 20;
        t.fireMask = 1 << 21;
        t.colliders = new Collider2D[] { g.GetComponent<CircleCollider2D>() };
        t.caterpillar = Make<Renderer>("Track", t);
        // One array is both the track's shared materials and caterpillarMat; J16 reads the texture
        // offset of materials[0].
        t.caterpillar.sharedMaterials = t.caterpillarMat = new[] { new Material() };
        t.gun = Make<Transform>("Gun", t);
        t.gunPivot = new[] { Make<Transform>("Pivot", t) };
        // The single point (2, 0) is the cannon muzzle, the machine-gun muzzle and the flame ray
        // origin.
        t.shotTransform = t.gunShotTransform = t.fireRayTransform = At("Muzzle", t, 2, 0);
        t.rayTransform = t.explosionPosition = t.transform;
        LookAtTarget la = Make<LookAtTarget>("Turret", t);
        // The turret's follow target and defaultTarget are the same point (10, 0); J17 expects the
        // turret back along +x once the enemy it aimed at is gone.
        la.followRect = t.defaultTarget = At("Ahead", t, 10, 0);
        t.lookAtScript = new[] { t.autoAimComponent = la };
        t.firstState = Make<ParticleSystem>("Smoke1", t);
        t.secondState = Make<ParticleSystem>("Smoke2", t);
        t.endState = Make<ParticleSystem>("Smoke3", t);
        t.firethrower = Make<ParticleSystem>("Flame", t);
        t.FireSound = Make<AudioSource>("FlameSound", t);
        t.fireSoundCurve = Curve(0, 0, 1, 1);
        // Enemy hands this same prefab to every enemy tank, so J20 finds the enemy's shot by the
        // Shell tag.
        GameObject shell = P("Shell", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BulletPhysics));
        shell.GetComponent<Rigidbody2D>().mass = 10;
        shell.GetComponent<CircleCollider2D>().radius = .2f;
        t.bullet = shell;
        t.shotParticle = t.muzzleFlash = P("Flash");
        t.explosionParticle = P("Boom");
        t.gunBullet = P("MG", typeof(Rigidbody2D));
        t.fireStartSound = P("Sound");
        t.fallAudioPrefab = P("Fall");
        t.joints = new WheelJoint2D[2];
        // i * 2 - 1 places the wheels at x -1 and 1. Each wheel points its WheelCollision back at
        // this tank and is joined to the hull by a WheelJoint2D on the tank.
        for (int i = 0; i < 2; i++)
        {
            GameObject w = At("Wheel", t, i * 2 - 1, -2).gameObject;
            w.AddComponent<CircleCollider2D>();
            w.AddComponent<WheelCollision>().controller = t;
            (t.joints[i] = g.AddComponent<WheelJoint2D>()).connectedBody = w.AddComponent<Rigidbody2D>();
        }
        GameManager m = Make<GameManager>("GameManager");
        m.distText = Make<Text>("Dist");
        m.coinsText = Make<Text>("Coins");
        m.ammoText = Make<Text>("Ammo");
        // With DistScore 3 saved, J19 expects "Dist: 0 / 3": the prefix, then the distance, then
        // the best score.
        m.distString = new[] { "Dist: " };
        // J19 expects the coin text to climb from 300 to 450 in the 15 frames after the saved
        // count becomes 600, which is 10 coins a frame.
        m.coinsTextSpeed = 600;
        m.timeSpeed = 1;
        m.emptyAmmoAnim = Make<Animation>("Warning");
        m.emptyAmmoClip = new AnimationClip { name = "Empty" };
        m.crosshair = Make<SpriteRenderer>("Crosshair");
        // J19 expects the crosshair at x 32: the muzzle's x 2 plus 30.
        m.crosshairDistance = 30;
        m.buttonsMachineGun = new GameObject("MachineGunButtons");
        m.buttonsFire = new GameObject("FireButtons");
        m.buttonsOnlyShot = new GameObject("ShotButtons");
        m.gameOverMenu = Make<MenuController>("GameOver");
        m.gameOverMenu.disableParent = new GameObject("GameOverPanel");
        m.healthGradient = new Gradient();
        // Red at 0 and green at 1; at half health J19 expects the bar's red to be .5.
        m.healthGradient.SetKeys(new[] { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(0, 1, 0), 1) }, new GradientAlphaKey[0]);
        m.healthSlider = Make<Slider>("Health");
        m.healthImage = Make<Image>("HealthBar");
        return t;
    }

    // An enemy tank at (x, y), its barrel facing the player: collider on layer 20, 36 hp, a wheel joint, first shot 3 s after it wakes.
    static EnemyController Enemy(TankController t, float x, float y = 0)
    {
        GameObject g = new GameObject("Enemy", typeof(Rigidbody2D), typeof(AudioSource), typeof(CircleCollider2D)) { layer = 20 };
        g.GetComponent<CircleCollider2D>().radius = 1;
        g.transform.position = new Vector3(x, y, 0);
        EnemyController e = g.AddComponent<EnemyController>();
        e.health = 36;
        e.shotTime = new Vector2(3, 3);
        e.colliders = new Collider2D[0];
        e.joints = new[] { g.AddComponent<WheelJoint2D>() };
        // The enemy's only wheel body hangs from its single joint; J20 expects both to be gone by
        // frame 182.
        e.rigidbodies = new[] { e.joints[0].connectedBody = At("Wheel", e, x, y - 2).gameObject.AddComponent<Rigidbody2D>() };
        e.lookAtScripts = new LookAtTarget[0];
        // The turret sits one unit above the hull, with the barrel as its child; J20 expects it to
        // be thrown more than a unit up and right when the enemy is destroyed.
        e.tankGun = At("Turret", e, x, y + 1).gameObject;
        e.gun = Make<Transform>("Barrel", e.tankGun.transform);
        (e.shotTransform = At("Muzzle", e, x - 2, y)).rotation = Quaternion.Euler(0, 0, 180);
        e.bullet = t.bullet;
        e.shotParticle = P("Flash");
        e.destroyParticle = P("Wreck");
        e.coin = P("Coin");
        e.destroyForce = new Vector2(500, 500);
        e.tankGunMass = 1;
        return e;
    }

    // A rocket soldier at x: collider children on layer 21 (alive, dead, burnt), clips of 0.5 s, first shot at 0.5 s.
    static HumanEnemyController Soldier(float x, int hp)
    {
        HumanEnemyController h = Make<HumanEnemyController>("Soldier");
        h.a = h.gameObject.AddComponent<Animator>();
        h.r = h.gameObject.AddComponent<Rigidbody2D>();
        h.health = hp;
        // Only the first of the three layer-21 colliders, the alive one, starts active; J21
        // expects a crushed soldier to swap it for the death collider.
        Collider2D[] c = new Collider2D[3];
        for (int i = 0; i < 3; i++)
        {
            c[i] = Make<CircleCollider2D>("Body", h);
            c[i].gameObject.layer = 21;
            c[i].gameObject.SetActive(i == 0);
        }
        h.capsuleCollider = c[0];
        h.deathCollider = c[1];
        h.fireDeathCollider = c[2];
        h.transform.position = new Vector3(x, 0, 0);
        // The clip names are the state names that J17 and J21 read back from the Animator.
        AnimationClip A(string n) => new AnimationClip { name = n, length = .5f };
        h.shotAnim = A("Shot");
        h.bulletShotAnim = A("Rifle");
        h.death1Anim = A("Crushed");
        h.death2Anim = A("Shot dead");
        h.fireDeathAnim = A("Burnt");
        h.shotTime = new Vector2(.5f, .5f);
        h.bulletShotTime = .3f;
        h.grenadeTime = .2f;
        h.shotTransform = h.bloodTransform = h.grenadeTransform = h.transform;
        h.rocket = P("Rocket", typeof(Rigidbody2D));
        h.rifleBullet = P("Bullet", typeof(Rigidbody2D));
        h.grenade = P("Grenade", typeof(Rigidbody2D));
        h.muzzleFlash = P("Flash");
        h.coin = P("Coin");
        h.bloodExplosion = P("Blood");
        h.deathSound = h.fireDeathSound = P("Sound");
        h.fireParticles = new[] { Make<ParticleSystem>("Fire", h) };
        (h.shotLookAt = Make<LookAtTarget>("Arm", h)).followRect = h.transform;
        return h;
    }

    [Fact]
    public void J16_Drive_UpgradesWheelsGunTracksEngineAndLanding()
    {
        // Gun type 1 is expected to mean the flamethrower, and health .5 to give 200 hp, against
        // 180 in the facts that leave it at 0.
        PlayerPrefs.SetInt("T-34GunType", 1);
        PlayerPrefs.SetFloat("T-34TankHealth", .5f);
        PlayerPrefs.SetFloat("T-34TankSpeed", 1);
        TankController t = Scene();
        Transform p = t.gunPivot[0];
        p.localRotation = Quaternion.Euler(0, 30, 0);
        Frame(60);
        Assert.Equal(TankController.GunType.Firethrower, t.gunType);
        Assert.Equal(200, t.hp);
        AudioSource engine = t.GetComponent<AudioSource>();
        // Idle engine pitch is expected between .8 and .85; at full throttle below, between .98
        // and 1.
        Assert.InRange(engine.pitch, .8f, .85f);
        // Both wheels drop at 10, above the limit of 5, yet exactly one Fall sound is expected,
        // not one per wheel.
        foreach (WheelJoint2D j in t.joints)
            j.connectedBody.velocity = new Vector2(0, -10);
        Frame(30);
        Assert.Equal(1, N("Fall"));

        SetAxis("Horizontal", 1);
        SetAxis("Vertical", 1);
        Frame(300);
        // 1000 degrees in radians is 17.45, and half of that is about 8.73, checked to 2 decimals.
        Assert.Equal(1000 * Mathf.Deg2Rad * .5f, t.GetVelocity().x, 2);
        float x = t.transform.position.x;
        Assert.InRange(x, 40, 45);
        // The track's texture offset is expected to be about half the distance driven, at most .2
        // below it.
        Assert.InRange(t.caterpillar.materials[0].GetTextureOffset("_MainTex").x, x / 2 - .2f, x / 2);
        Assert.InRange(engine.pitch, .98f, 1);
        // The pivot keeps its 30 on y while x ends at 340, a tilt of -20 degrees; precision 0
        // rounds to whole degrees.
        Assert.Equal(340, p.localEulerAngles.x, 0);
        Assert.Equal(30, p.localEulerAngles.y, 0);
    }

    [Fact]
    public void J17_Weapons_CannonMachineGunFlamethrowerAndAim()
    {
        PlayerPrefs.SetInt("T-34GunType", 1);
        PlayerPrefs.SetFloat("T-34TankDamage", .5f);
        PlayerPrefs.SetInt("AutoAimEnable", 1);
        TankController t = Scene();
        HumanEnemyController s = Soldier(4, 100);
        Frame();
        SetButton("Fire1", true);
        Frame();
        Assert.Equal(1, N("Shell"));
        // Right after the shot the gun is expected to be pulled back to a local z between -1 and
        // -.9.
        Assert.InRange(t.gun.localPosition.z, -1, -.9f);
        Frame(40);
        Assert.Equal(4, t.ammo);
        // One shell takes 21 hp (100 to 79), and holding Fire1 for 41 frames spends only one
        // round.
        Assert.Equal(79, s.hp);
        Press("Fire1");
        Frame();
        // This press comes one frame after the last one, and only one round is expected to be
        // spent (4 to 3), for another 21 hp.
        Press("Fire1");
        Frame(20);
        Assert.Equal(3, t.ammo);
        Assert.Equal(58, s.hp);

        SetButton("Fire2", true);
        Frame();
        // The first flame frame is expected to take 7 hp (58 to 51) and start the soldier's fire
        // particles with the hit duration.
        Assert.Equal(51, s.hp);
        Assert.True(s.fireParticles[0].isPlaying && s.fireParticles[0].duration == s.fireHitDuration);
        Frame(150);
        Assert.True(s.dead);
        Assert.Equal("Burnt", s.a.states[0]);
        Assert.Equal(s.fireDefaultDuration, s.fireParticles[0].duration);
        SetButton("Fire2", false);
        // After release, the flame is expected to be still playing 18 frames later and stopped 42
        // frames later.
        Frame(18);
        Assert.True(t.firethrower.isPlaying);
        Frame(24);
        Assert.False(t.firethrower.isPlaying);

        t.gunType = TankController.GunType.MachineGun;
        SetButton("Fire3", true);
        Frame(30);
        SetButton("Fire3", false);
        Frame(30);
        Assert.Equal(3, N("MG"));

        EnemyController e = Enemy(t, 10, 5);
        Frame(30);
        Transform aim = t.autoAimComponent.transform;
        // The enemy at (10, 5) is √125 ≈ 11.18 from the origin, so the unit vector to it has y 5 /
        // 11.18 ≈ .447.
        Assert.Equal(5 / Math.Sqrt(125), aim.right.y, 2);
        UnityEngine.Object.Destroy(e.gameObject);
        Frame(30);
        Assert.Equal(0, aim.right.y, 2);
    }

    [Fact]
    public void J18_Damage_HealthAmmoSmokeThenGameOverInSlowMotion()
    {
        TankController t = Scene();
        GameManager m = UnityEngine.Object.FindObjectOfType<GameManager>();
        // Time scale curve from 1 down to .2; after game over, J18 expects .5 to .7 at 30 frames
        // and .2 at 70.
        m.timeCurve = Curve(0, 1, 1, .2f);
        Frame();
        t.ApplyDamage(70);
        t.AddAmmo(3);
        Frame(10);
        // 180 - 70 leaves 110 hp, enough for the first smoke, and 5 + 3 gives 8 rounds.
        Assert.Equal(110, t.hp);
        Assert.Equal(8, t.ammo);
        Assert.True(t.firstState.isPlaying);
        t.AddHealth(100);
        Frame();
        // 110 + 100 = 210 is expected to be capped at the full 180.
        Assert.Equal(180, t.hp);
        Assert.False(m.gameOverMenu.disableParent.activeSelf);

        // Destroy is expected to swap the first smoke for the end smoke, spawn one Boom and show
        // the game-over panel.
        t.Destroy();
        Frame();
        Assert.True(t.endState.isPlaying && !t.firstState.isPlaying);
        Assert.Equal(1, N("Boom"));
        Assert.True(m.gameOverMenu.disableParent.activeSelf);
        Frame(30);
        Assert.InRange(Time.timeScale, .5f, .7f);
        Frame(40);
        Assert.Equal(.2f, Time.timeScale, 3);
    }

    [Fact]
    public void J19_HUD_AutoAimButtonsCountersHealthDistanceAndAchievements()
    {
        // The flamethrower gun type is expected to show only the fire buttons; AutoAimEnable is
        // never set here, so auto-aim is expected to stay off.
        PlayerPrefs.SetInt("CoinsCount", 300);
        PlayerPrefs.SetInt("DistScore", 3);
        PlayerPrefs.SetInt("T-34GunType", 1);
        // The account is signed in before the scene so that progress reported during the drive is
        // expected to be kept.
        Social.accountPresent = true;
        Social.localUser.Authenticate(_ => { });
        // With zero ammo the text shows 0, and Fire1 is expected to play the Empty warning clip.
        TankController t = Scene(0);
        GameManager m = UnityEngine.Object.FindObjectOfType<GameManager>();
        Frame();
        Assert.False(t.autoAimComponent.enabled);
        Assert.True(m.buttonsFire.activeSelf && !m.buttonsMachineGun.activeSelf && !m.buttonsOnlyShot.activeSelf);
        Assert.Equal("300", m.coinsText.text);
        Assert.Equal("0", m.ammoText.text);
        Assert.Equal("Dist: 0 / 3", m.distText.text);
        SetButton("Fire1", true);
        Frame();
        Assert.True(m.emptyAmmoAnim.IsPlaying("Empty"));

        PlayerPrefs.SetInt("CoinsCount", 600);
        t.AddAmmo(3);
        // 90 damage leaves 90 of 180 hp, so the slider is expected at .5, and the bar's red,
        // halfway from red to green, at .5.
        t.ApplyDamage(90);
        Frame(15);
        Assert.Equal("450", m.coinsText.text);
        Assert.Equal("3", m.ammoText.text);
        Frame(90);
        Assert.Equal(.5f, m.healthSlider.value, 2);
        Assert.Equal(.5f, m.healthImage.color.r, 2);
        Assert.Equal(0, m.crosshair.color.a, 2);
        Assert.Equal(32, m.crosshair.transform.position.x, 1);

        // Distance is shown in whole units (1500.4 gives 1500), and 1500 beats the saved 3, so it
        // is saved as DistScore.
        t.transform.position = new Vector3(1500.4f, 0, 0); // after a long drive
        Frame();
        Assert.Equal("Dist: 1500 / 3", m.distText.text);
        Assert.Equal(1500, PlayerPrefs.GetInt("DistScore"));
        Frame();
        // One frame later the 1500 achievement is full, while 3500, not yet reached, has no
        // progress at all.
        Assert.True(Social.GetProgress("ACHIEVEMENT_ID_1500") == 100);
        Assert.Null(Social.GetProgress("ACHIEVEMENT_ID_3500"));
        t.transform.position = new Vector3(7000.4f, 0, 0);
        Frame(2);
        Assert.True(Social.GetProgress("ACHIEVEMENT_ID_7000") == 100);
    }

    [Fact]
    public void J20_EnemyTanks_ShootsPlayerAndIsDestroyedByTwoShells()
    {
        TankController t = Scene();
        // By frame 182 the enemy is expected to have dropped its joint and wheel body and to have
        // a shell in flight.
        EnemyController e = Enemy(t, 10);
        Vector3 gun = e.tankGun.transform.position;
        Frame(182);
        Assert.True(e.joints[0] == null && e.rigidbodies[0] == null);
        BulletPhysics shell = GameObject.FindGameObjectsWithTag("Shell")[0].GetComponent<BulletPhysics>();
        Assert.Equal(e.damage, shell.damage);
        Assert.True(shell.GetComponent<Rigidbody2D>().velocity.x < 0);
        Frame(58);
        // The hit is expected to cost the player 20 hp (180 to 160).
        Assert.Equal(160, t.hp);
        Press("Fire1");
        Frame(40);
        // One player shell is not expected to destroy the 36 hp enemy; the loop then waits up to
        // 60 frames for the second.
        Assert.False(e.destroyed);
        Press("Fire1");
        for (int i = 0; i < 60 && !e.destroyed; i++)
            Frame();
        Transform cam = Camera.main.transform;
        // While the enemy dies, the camera is expected off the origin, with one Wreck, 9 to 11
        // coins, the DestroyedEnemy layer and its audio playing.
        Assert.NotEqual(Vector3.zero, cam.position);
        Assert.Equal(1, N("Wreck"));
        Assert.InRange(N("Coin"), 9, 11);
        Assert.Equal(LayerMask.NameToLayer("DestroyedEnemy"), e.gameObject.layer);
        Assert.True(e.GetComponent<AudioSource>().isPlaying);
        Frame(20);
        // 20 frames on, the camera is back at zero, the turret is thrown clear and the player's hp
        // is unchanged.
        Assert.Equal(Vector3.zero, cam.position);
        Assert.True(e.tankGun.transform.position.x > gun.x + 1 && e.tankGun.transform.position.y > gun.y + 1);
        Assert.Equal(160, t.hp);
        // With no joint of its own, DisablePhysics removes the enemy's body too; it still fires.
        EnemyController bare = Enemy(t, 10);
        // DestroyImmediate removes the joint at once, so this enemy starts with no joint.
        UnityEngine.Object.DestroyImmediate(bare.joints[0]);
        bare.joints = new WheelJoint2D[0];
        Frame(222);
        Assert.True(bare.GetComponent<Rigidbody2D>() == null);
        // After 222 frames its body is expected to be gone, and one more 20 hp hit to have landed
        // (160 to 140).
        Assert.Equal(140, t.hp);
    }

    [Fact]
    public void J21_Soldiers_ShootWalkDieByShellAndCrushDropCoins()
    {
        TankController t = Scene();
        // a, behind the tank at x -4, keeps the default weapon and has 80 hp; b, ahead at x 6,
        // carries a rifle and has 10 hp.
        HumanEnemyController a = Soldier(-4, 80), b = Soldier(6, 10);
        b.weaponType = HumanEnemyController.WeaponType.Rifle;
        Frame(50);
        Assert.Equal(1, N("Rocket"));
        Assert.Equal("Shot", a.a.states[0]);
        Assert.InRange(a.a.GetFloat("WalkBlend"), 1.9f, 2);
        Assert.Equal(2, N("Bullet"));
        Assert.Equal(1, N("Grenade"));

        // The shell kills b ahead of the muzzle: Shot dead plays, one blood burst spawns, and its
        // coin appears only 30 frames later.
        Press("Fire1");
        Frame(20);
        Assert.True(b.dead);
        Assert.Equal("Shot dead", b.a.states[0]);
        Assert.Equal(1, N("Blood"));
        Assert.Equal(0, N("Coin"));
        Frame(30);
        Assert.Equal(1, N("Coin"));

        // Reversing onto a crushes it: Crushed plays, the alive collider turns off, the death
        // collider turns on, and a coin follows.
        SetAxis("Horizontal", -1);
        Frame(40);
        Assert.True(a.dead);
        Assert.Equal("Crushed", a.a.states[0]);
        Assert.False(a.capsuleCollider.gameObject.activeSelf);
        Assert.True(a.deathCollider.gameObject.activeSelf);
        Frame(40);
        Assert.Equal(2, N("Coin"));
    }

    [Fact]
    public void Rule_SmokeStatesSwitchAtEachThreshold()
    {
        TankController t = Scene();
        Frame();
        // hp after each hit, from 180: 121 gives no smoke, 120 the first, 80 the second and 40 the
        // end, each state replacing the last.
        bool[] S() => new[] { t.firstState.isPlaying, t.secondState.isPlaying, t.endState.isPlaying };
        t.ApplyDamage(59);
        Frame(10);
        Assert.Equal(new[] { false, false, false }, S());
        t.ApplyDamage(1);
        Frame(10);
        Assert.Equal(new[] { true, false, false }, S());
        t.ApplyDamage(40);
        Frame(10);
        Assert.Equal(new[] { false, true, false }, S());
        t.ApplyDamage(40);
        Frame(10);
        Assert.Equal(new[] { false, false, true }, S());
    }

    [Fact]
    public void Rule_CollisionSpeedThresholds_LandingSoundAndCrush()
    {
        TankController t = Scene();
        HumanEnemyController s = Soldier(4, 80);
        Frame();
        Rigidbody2D[] w = Array.ConvertAll(t.joints, j => j.connectedBody);
        // 4.9 is just under the limit of 5 and spawns no Fall sound; exactly 5 spawns one, so the
        // limit counts as reached.
        w[0].velocity = new Vector2(0, -4.9f);
        Frame(30);
        Assert.Equal(0, N("Fall"));
        w[1].velocity = new Vector2(0, -5);
        Frame(30);
        Assert.Equal(1, N("Fall"));
        // At half throttle the tank is expected to reach x 2.5 to 4, up to the soldier at x 4,
        // without killing it.
        SetAxis("Horizontal", .5f);
        Frame(60);
        Assert.InRange(t.transform.position.x, 2.5f, 4);
        Assert.False(s.dead);
    }

    [Fact]
    public void Rule_EmptyOrDestroyedCannonFiresNothing_DeadTankTakesNoHealOrSecondExplosion()
    {
        TankController t = Scene(0);
        Frame();
        // With no ammo, a press spawns no shell and leaves the gun at local z 0.
        Press("Fire1");
        Frame(5);
        Assert.Equal(0, t.ammo);
        Assert.Equal(0, N("Shell"));
        Assert.Equal(0, t.gun.localPosition.z);
        t.AddAmmo(1);
        // 500 damage destroys the tank and clamps hp at 0 rather than -320.
        t.ApplyDamage(500);
        Assert.True(t.destroyed);
        Assert.Equal(0, t.hp);
        // A destroyed tank fires nothing, so the round added above is still there.
        Press("Fire1");
        Frame(5);
        Assert.Equal(1, t.ammo);
        Assert.Equal(0, N("Shell"));
        // Healing and further damage after death leave hp at 0 and cause no second Boom.
        t.AddHealth(50);
        t.ApplyDamage(10);
        Frame(30);
        Assert.Equal(0, t.hp);
        Assert.Equal(1, N("Boom"));
    }
}
