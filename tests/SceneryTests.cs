/*
 * Builds small scenes from a tank, rocks, coins, a tree, a camera rig, followers, fades and prop
 * scattering, then steps EngineHost frames and checks positions, colours and flags at chosen frame
 * counts. The helpers at the top build the shared pieces. At places a component and returns it for
 * chaining. Tank builds a disabled tank with a layer-9 hull. Fracture builds a breakable rock with
 * a speed threshold of 3. Path builds a three-point LerpTest. Touches and Swipe feed touch input
 * one frame at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;
using Dir = MiniGestureRecognizer.SwipeDirection;

public class SceneryTests : SceneTest
{
    static void F(int n = 1) { EngineHost.Frame(n); }

    /// <summary>
    /// Sets the world position and returns the same component, so placement can sit inside a
    /// declaration.
    /// </summary>
    static T At<T>(T c, float x, float y = 0, float z = 0) where T : Component
    {
        c.transform.position = new Vector3(x, y, z);
        return c;
    }

    static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

    // The player's tank, reduced to what its Awake needs; kept disabled so its Update needs no HUD.
    static TankController Tank(float x, Transform parent = null)
    {
        // Each call adds its own camera tagged MainCamera, carrying a Blur.
        Add<UnityStandardAssets.ImageEffects.Blur>(Make<Camera>("Cam")).tag = "MainCamera";
        TankController t = Make<TankController>("Tank", parent);
        t.enabled = false;
        t.caterpillarMat = new Material[0];
        t.gun = t.transform;
        Add<Rigidbody2D>(t);
        // The hull is a child collider on layer 9, which is the layer matched by TreeFade's
        // overlapMask in J24.
        Make<CircleCollider2D>("Hull", t).gameObject.layer = 9;
        return At(t, x);
    }

    static T Rock<T>(float x, Transform parent = null) where T : Component
    {
        // Any component type can serve as a rock; the rules test also uses this for a Coin and for
        // a bare Rigidbody2D crate.
        T r = At(Make<T>("Rock", parent), x);
        Add<CircleCollider2D>(r);
        return r;
    }

    static FractureAnimation Fracture(float x, Transform parent = null)
    {
        FractureAnimation r = Rock<FractureAnimation>(x, parent);
        r.anim = Add<Animation>(r);
        // The clip is named "Break" because J24 checks for that name with IsPlaying.
        r.fractureAnim = new AnimationClip { name = "Break" };
        r.fractureParticle = Add<ParticleSystem>(r);
        // This threshold is what the speeds 2.9, 3 and 5 in the rules test probe.
        r.minCollisionVelocity = 3;
        return r;
    }

    static LerpTest Path(Transform target, float speed)
    {
        LerpTest l = Make<LerpTest>();
        l.target = target; l.speed = speed;
        // The points sit at x 0, 10 and 20, so the target's progress along the path can be read
        // straight from x.
        l.points = new Transform[3];
        for (int i = 0; i < 3; i++)
            l.points[i] = At(Make<Transform>("P" + i), 10 * i);
        return l;
    }

    static void Touches(int frames, params Vector2[] pd)
    {
        // Each call replaces every touch. The arguments come in pairs of position then delta, so
        // two pairs make two fingers.
        Input.touches.Clear();
        for (int i = 0; i < pd.Length; i += 2)
            Input.touches.Add(new Touch { position = pd[i], deltaPosition = pd[i + 1], phase = TouchPhase.Moved });
        F(frames);
    }

    static Dir Swipe(MiniGestureRecognizer g, float x, float y)
    {
        // Uses three frames: a still touch, a small diagonal move, then position and delta both
        // (x, y). Swipe is read after the last frame.
        Touches(1, Vector2.zero, Vector2.zero);
        Touches(1, Vector2.zero, new Vector2(1, 1));
        Touches(1, new Vector2(x, y), new Vector2(x, y));
        return g.Swipe;
    }

    [Fact]
    public void J15_GarageCamera_OrbitsAndZoomsWithinLimitsOnceUnlockedAndIsPulledIn()
    {
        CameraMove m = Make<CameraMove>("Rig");
        m.camPos = Make<Transform>("View", m);
        m.rotateSpeed = new Vector2(10, 10);
        m.limits = new Vector4(-30, 30, -60, 60);
        m.distLimits = new Vector2(1, 10);
        m.posSmooth = new Vector2(5, 5);
        // The camera ray only hits layer 8, and the car sphere at z 8 is on that layer.
        m.rayMask = 1 << 8;
        At(Make<SphereCollider>("Car"), 0, 0, 8).gameObject.layer = 8;
        MiniGestureRecognizer g = Make<MiniGestureRecognizer>();
        Input.mouseButtons.Add(0);
        Input.axes["Mouse Y"] = Input.axes["Mouse ScrollWheel"] = 1;
        Input.axes["Mouse X"] = -1;
        // With movement and zoom still locked, 120 frames of held mouse input should leave the rig
        // unrotated and the view at z 4.5.
        F(120);
        Assert.Equal(1, m.transform.rotation.w, 4);
        Assert.Equal(4.5f, m.camPos.localPosition.z, 2);
        // Once unlocked, the same input should drive rotation to its limits and zoom to the floor
        // of 1. The limits show as Euler (30, 300), which is x 30 and y -60.
        m.MoveLock(false); m.ZoomLock(false);
        F(120);
        Assert.Equal("(30.00, 300.00, 0.00)", m.transform.localEulerAngles.ToString());
        Assert.Equal(1, m.camPos.localPosition.z, 2);
        Input.mouseButtons.Clear(); Input.axes.Clear();
        // One huge finger drag in the opposite direction should reach the other corner: x -30
        // (shown as 330) and y 60.
        Touches(120, Vector2.zero, new Vector2(1e6f, -1e6f));
        Assert.Equal("(330.00, 60.00, 0.00)", m.transform.localEulerAngles.ToString());
        // Two fingers 100 apart, one moving 1000 along x, should push the distance to its cap of
        // 10.
        Touches(120, Vector2.zero, Vector2.zero, new Vector2(100, 0), new Vector2(1000, 0));
        Assert.Equal(10, m.camPos.localPosition.z, 2);
        // The recognizer built at the start should read a (40, 10) swipe as Right.
        Assert.Equal(Dir.Right, Swipe(g, 40, 10));
    }

    [Fact]
    public void J22_Coins_TossedCoinTouchedByTankAddsCoinsAndGoes()
    {
        Coin p = Make<Coin>("Coin");
        Add<CircleCollider2D>(Add<Rigidbody2D>(p));
        p.fadeParticle = Make<ParticleSystem>("Fade", p);
        // The pickup sound is registered as a prefab, and an AudioSource should exist after the
        // pickup.
        p.pickupSound = EngineHost.Prefab(new GameObject("Pickup", typeof(AudioSource)));
        p.translateCurve = Curve(0, 0, 1, 0);
        p.twoDForce = new Vector4(1, 2, 3, 4);
        // The coin becomes a prefab and a copy is instantiated; every check applies to that copy.
        EngineHost.Prefab(p.gameObject);
        // Starting from 10, the assertion allows 13 to 15, which is a gain of 3 to 5 coins.
        PlayerPrefs.SetInt("CoinsCount", 10);
        // At x 50 the tank is out of reach while the coin flies.
        TankController t = Tank(50);
        Coin c = Object.Instantiate(p, Vector3.zero, Quaternion.identity);
        ParticleSystem f = c.fadeParticle;
        F(30);
        Vector3 at = c.transform.position;
        Assert.True(at.x > 0.4f && at.y > 1.4f);
        // Moving the tank onto the coin's position should trigger the pickup within two frames.
        t.transform.position = at;
        F(2);
        Assert.InRange(PlayerPrefs.GetInt("CoinsCount"), 13, 15);
        Assert.True(c == null && Object.FindObjectOfType<AudioSource>());
        // The fade particle should be detached and still playing after the coin is destroyed, and
        // gone 310 frames later.
        Assert.True(f && f.isPlaying && f.transform.parent == null);
        F(310);
        Assert.True(f == null);
    }

    [Fact]
    public void J23_Pause_BackKeyEasesTimeAndShowsMenuThatSwitchMenuFadesOut()
    {
        PauseController p = Make<PauseController>("Pause");
        p.rect = Make<RectTransform>("Panel", p);
        Image a = Make<Image>("A", p), b = Make<Image>("B", p);
        // B starts with raycasts off and should stay that way when shown, while A and T should
        // gain them.
        b.raycastTarget = false;
        Text t = Make<Text>("T", p);
        p.blurImage = Make<Image>("Blur");
        // Scale and fade curves go from 1 to 0, and the blur curve stays at 1.
        p.scaleCurve = p.fadeCurve = Curve(0, 1, 1, 0);
        p.blurCurve = Curve(0, 1, 1, 1);
        p.scaleAmount = p.speed = p.maxTime = 1;
        p.GetImagesInChildren(); p.GetTextsInChildren();
        // Before any key press the menu should be hidden and time scale should be 1.
        F(120);
        Assert.Equal(1, Time.timeScale, 3);
        Assert.True(a.color.a < 0.01f && !a.raycastTarget && !t.raycastTarget);
        Input.keysDown.Add(KeyCode.Escape);
        F(20);
        Assert.InRange(Time.timeScale, 0.1f, 0.3f);
        // fixedDeltaTime should follow time scale at 0.02 per unit; for example, a time scale of
        // 0.2 gives 0.004.
        Assert.Equal(0.02f * Time.timeScale, Time.fixedDeltaTime, 5);
        F(100);
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(a.color.a > 0.95f && t.color.a > 0.95f && p.blurImage.color.a > 0.95f);
        Assert.True(a.raycastTarget && t.raycastTarget && !b.raycastTarget);
        // SwitchMenu should fade out the images, raycasts and panel scale. Pause then returns time
        // scale to 1 and fixedDeltaTime to 0.02.
        p.SwitchMenu();
        F(120);
        Assert.True(a.color.a < 0.05f && !a.raycastTarget && p.rect.localScale.x < 0.05f);
        p.Pause();
        F(120);
        Assert.True(Time.timeScale > 0.99f);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 3);
    }

    [Fact]
    public void J24_Scenery_TreeFadesBesideTankRockBreaksBlockFollowsForward()
    {
        // The tank is parented under an IgnoreCollision2D object. The "kin" rock below shares that
        // parent and should not break when hit.
        TankController t = Tank(0, Make<IgnoreCollision2D>().transform);
        Rigidbody2D body = t.GetComponent<Rigidbody2D>();
        GameManager gm = Make<GameManager>();
        gm.enabled = false;
        // One Buttons object fills all three GameManager slots, and the manager stays disabled.
        gm.buttonsMachineGun = gm.buttonsFire = gm.buttonsOnlyShot = new GameObject("Buttons");
        t.autoAimComponent = Add<LookAtTarget>(t);
        TreeFade tree = At(Make<TreeFade>("Tree"), 10, -5);
        Renderer r = Add<Renderer>(tree);
        // The tree's default material becomes the renderer's shared material, and _Blend is read
        // back from the renderer's materials.
        r.sharedMaterials = new[] { tree.defaultMaterial = new Material() };
        tree.fadeSpeed = tree.overlapRadius = 1; tree.overlapMask = 1 << 9;
        FractureAnimation rock = Fracture(20), kin = Fracture(30, t.transform.parent);
        TwoDRaycast ray = Make<TwoDRaycast>();
        // The ray starts at (5, 10) and points down at the layer-10 ground circle at x 5. The
        // object should land at y 0.5, the top of that circle's default 0.5 radius.
        ray.rayPoint = At(Make<Transform>("From"), 5, 10);
        ray.rayDirection = new Vector2(0, -1); ray.rayMask = 1 << 10;
        At(Make<CircleCollider2D>("Ground"), 5).gameObject.layer = 10;
        PlayerBlock block = Make<PlayerBlock>();
        // The block sits 2 left of the tank: x -2 with the tank at 0, and 8.5 with the tank at
        // 10.5.
        block.offset = Vector3.left * 2;
        F();
        Assert.Equal(-2, block.transform.position.x, 3);
        Assert.Equal("(5.00, 0.50, 0.00)", ray.transform.position.ToString());
        At(t, 10.5f);
        F(30);
        // With the hull 0.5 from the tree and an overlap radius of 1, _Blend should be near 0.5
        // after 30 frames and settle at 0.85 after 90.
        Assert.InRange(r.materials[0].GetFloat("_Blend"), 0.45f, 0.55f);
        F(60);
        Assert.Equal(0.85f, r.materials[0].GetFloat("_Blend"), 3);
        Assert.Equal(8.5f, block.transform.position.x, 3);
        At(t, 19);
        // Two frames at speed 5 carry the hull into the rock at 20, above the threshold of 3.
        // Meanwhile the tree, now out of range, fades back to 0.3–0.4.
        body.velocity = new Vector2(5, 0); F(2); body.velocity = Vector2.zero;
        F(28);
        Assert.InRange(r.materials[0].GetFloat("_Blend"), 0.3f, 0.4f);
        Assert.True(rock.anim.IsPlaying("Break") && rock.fractureParticle.isPlaying);
        At(t, 29);
        body.velocity = new Vector2(5, 0);
        F(2);
        // The rock that shares the IgnoreCollision2D parent is hit the same way but should not
        // break.
        Assert.False(kin.fractureParticle.isPlaying);
        At(t, 0);
        F();
        At(t, 5);
        F();
        // After jumping back to 0 and then to 5, the block should stay past 26, near the furthest
        // x the tank reached (about 29) less 2, rather than following it back.
        Assert.True(block.transform.position.x > 26);
    }

    [Fact]
    public void J25_Followers_FollowInTheirModesAlongLerpPathWheelAndStick()
    {
        Transform tg = Make<Transform>("Target");
        FollowTarget[] f = new FollowTarget[3];
        for (int i = 0; i < 3; i++)
        {
            f[i] = Make<FollowTarget>("F" + i);
            // Followers get UpdateMode 0, 1 and 2 by index, an offset of one unit forward, scale 2
            // and a 90° yaw.
            f[i].target = tg; f[i].updateMode = (FollowTarget.UpdateMode)i; f[i].offset = Vector3.forward;
            f[i].transform.localScale = Vector3.one * 2;
            f[i].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        Path(tg, 0.6f);
        WheelFollow w = Make<WheelFollow>();
        (w.target = Make<Transform>("Hub")).rotation = Quaternion.Euler(0, 0, 30);
        JoystickLookAt j = Make<JoystickLookAt>();
        j.followRect = At(Make<Transform>("Knob"), 0, 5);
        SetPositionOnAwake s = Make<SetPositionOnAwake>("Spawn", At(Make<Transform>("Parent"), 10));
        s.enable = true; s.position = new Vector3(1, 2, 3);
        Time.timeScale = 0;
        F(2);
        // The 90° yaw turns the forward offset into +x, and scale 2 doubles it, so a follower sits
        // 2 past the target on x. With time at zero, follower 0 stays at 0.
        Assert.Equal("0 22 22", $"{f[0].transform.position.x} {f[1].transform.position.x} {f[2].transform.position.x}");
        Assert.InRange(j.transform.localEulerAngles.z, 20, 60);
        // The wheel should copy the hub's 30° z rotation even with time stopped.
        Assert.Equal(30, w.transform.localEulerAngles.z, 2);
        // The position (1, 2, 3) is checked in world space, regardless of the parent at x 10.
        Assert.Equal("(1.00, 2.00, 3.00)", s.transform.position.ToString());
        Time.timeScale = 1;
        F(15);
        Assert.Equal(5, tg.position.x, 2);
        // Follower 2 should sit exactly at the target's 5 plus 2, while followers 1 and 0 may lag
        // within the asserted ranges.
        Assert.Equal(7, f[2].transform.position.x, 2);
        Assert.InRange(f[1].transform.position.x, 5.99f, 7.01f);
        Assert.InRange(f[0].transform.position.x, 5, 7.01f);
        Assert.InRange(j.transform.localEulerAngles.z, 88, 90.01f);
        F(15);
        Assert.Equal(20, tg.position.x, 2);
    }

    [Fact]
    public void J26_Fades_LightFlareAndUiFadesRunOnTheirClocksAndRemoveThemselves()
    {
        LightFade lf = Make<LightFade>();
        lf.lighting = Add<Light>(lf); lf.fadeCurve = Curve(0, 1, 1, 0);
        LensFlareController lc = Make<LensFlareController>();
        LensFlare fl = Add<LensFlare>(lc);
        lc.brightCurve = Curve(0, 0, 1, 1); lc.curveSpeed = 1;
        UIFade uf = Make<UIFade>();
        Image img = Add<Image>(uf);
        UIRawFade rf = Make<UIRawFade>();
        RawImage raw = Add<RawImage>(rf);
        UIText ut = Make<UIText>();
        Text txt = Add<Text>(ut);
        // One gradient, alpha 0 at time 0 and 1 at time 1, drives all three UI fades at speed 1.
        uf.colorGradient = rf.colorGradient = ut.colorGradient = new Gradient { alphaKeys = new[] { new GradientAlphaKey(0, 0), new GradientAlphaKey(1, 1) } };
        uf.speed = rf.speed = ut.speed = 1;
        UIColorTarget ct = Make<UIColorTarget>();
        Image ci = Add<Image>(ct);
        Text cx = Add<Text>(ct);
        (ct.button = Make<Button>()).interactable = false;
        AudioController au = Make<AudioController>();
        AudioSource src = Add<AudioSource>(au);
        // The controller should pick one of the two clips and play it at a pitch from 0.9 to 1.
        // Once time runs, it should remove itself.
        au.startClips = new[] { new AudioClip { length = 0.3f }, new AudioClip { length = 0.4f } };
        Time.timeScale = 0;
        F(30);
        // With time at zero, only the image fade should reach 0.5 after 30 frames, while the raw
        // image and text stay at 0.
        Assert.Equal("0.50 0.00 0.00", $"{img.color.a:0.00} {raw.color.a:0.00} {txt.color.a:0.00}");
        Assert.True(au && src.isPlaying && src.pitch >= 0.9f && src.pitch <= 1);
        Assert.Contains(src.clip, au.startClips);
        Time.timeScale = 1;
        F(30);
        Assert.InRange(lf.lighting.intensity, 0.45f, 0.55f);
        Assert.InRange(fl.brightness, 0.45f, 0.55f);
        Assert.Equal(0.5f, raw.color.a, 2);
        Assert.True(au == null);
        F(60);
        // After 90 more frames the image and text fades should be gone, leaving alpha 1, and the
        // RawImage itself should be removed.
        Assert.True(uf == null && ut == null && raw == null && img && txt && img.color.a == 1 && txt.color.a == 1 && cx.color.a == 1);
        // The non-interactable button should give the image grey 0.78 at alpha 0.5.
        Assert.Equal("RGBA(0.780, 0.780, 0.780, 0.500)", ci.color.ToString());
        Assert.Equal(1, fl.brightness, 3);
        // InverseFade should run brightness back down from 1, to about 0.5 after 30 frames.
        lc.InverseFade();
        F(30);
        Assert.InRange(fl.brightness, 0.45f, 0.55f);
    }

    [Fact]
    public void J27_PropScattering_GenerateDropsPropsOnHitsAndReplacesTheLastRun()
    {
        EnvironmentGenerator e = Make<EnvironmentGenerator>();
        e.rayMask = 1 << 11;
        // A radius-100 sphere centred at y -100 has its top at y 0, and only layer 11 is hit.
        SphereCollider hill = At(Make<SphereCollider>("Hill"), 0, -100);
        hill.radius = 100; hill.gameObject.layer = 11;
        Transform props = Make<Transform>("Props"), none = Make<Transform>("None");
        GameObject rock = EngineHost.Prefab(new GameObject("Rock"));
        foreach (Transform t in new[] { props, none })
            e.bounds.Add(new EnvironmentGenerator.Bounds { parent = t, objects = new[] { rock }, offset = Vector3.right * (t == none ? 500 : 0), box = new Vector2(5, 5), raysCount = 4, lastRays = new(), lastHits = new(), lastObjects = new() });
        F();
        e.Generate();
        Assert.True(props.childCount == 4 && none.childCount == 0 && e.objectsCount == 4);
        GameObject first = props.GetChild(0).gameObject;
        for (int i = 0; i < 4; i++)
        {
            Vector3 at = props.GetChild(i).position;
            // At x and z of 5, the sphere surface lies at -100 + √(10000 − 50) ≈ -0.25, inside the
            // -0.3 bound.
            Assert.True(at.y > -0.3f && at.y < 0.01f && Mathf.Abs(at.x) <= 5 && Mathf.Abs(at.z) <= 5);
        }
        e.Generate();
        // A second Generate should destroy the first run's objects and place four new ones.
        Assert.True(props.childCount == 4 && first == null);
    }

    [Fact]
    public void Rules_FractureOnceOnlyFromTankAtMinSpeed_CoinIgnoresOtherBodies()
    {
        Rigidbody2D tb = Tank(-10).GetComponent<Rigidbody2D>();
        ParticleSystem ps = Fracture(0).fractureParticle;
        Coin c = Rock<Coin>(5);
        Add<Rigidbody2D>(c); c.translateCurve = Curve(0, 0, 1, 0);
        // The crate spans x -0.5 to 5.5 and moves upward, overlapping both the rock at 0 and the
        // coin at 5. Neither should react, because the crate is not the tank.
        Rigidbody2D crate = Rock<Rigidbody2D>(2.5f);
        crate.GetComponent<CircleCollider2D>().radius = 3;
        crate.velocity = new Vector2(0, 10);
        F(2);
        Assert.True(!ps.isPlaying && c);
        At(crate, 0, 50);
        // Each speed first parks the tank at -10, then places it at -0.95, overlapping the rock
        // since hull and rock radii sum to 1. Only speed 3 should fracture it: 2.9 is too slow,
        // and at 5 the rock has already broken.
        foreach (float v in new[] { 2.9f, 3, 5 })
        {
            At(tb, -10); F(2);
            At(tb, -0.95f).velocity = new Vector2(v, 0); F(2);
            Assert.Equal(v == 3, ps.isPlaying);
            ps.Stop();
        }
        // The coin, touched only by the crate, should have added nothing.
        Assert.Equal(0, PlayerPrefs.GetInt("CoinsCount"));
    }

    [Fact]
    public void Rules_SwipeTakesDominantAxisTiesVertical_LerpTestWrapsBothWays()
    {
        MiniGestureRecognizer g = Make<MiniGestureRecognizer>();
        // (-30, 10) has a dominant x, so Left; (5, -20) has a dominant y, so Down; (10, 10) is a
        // tie, which goes vertical, so Up.
        Assert.Equal(Dir.Left, Swipe(g, -30, 10));
        Assert.Equal(Dir.Down, Swipe(g, 5, -20));
        Assert.Equal(Dir.Up, Swipe(g, 10, 10));
        // A lone moving-touch frame should leave Swipe at Up.
        Touches(1, new Vector2(-99, 0), new Vector2(-1, 0));
        Assert.Equal(Dir.Up, g.Swipe);
        LerpTest l = Path(Make<Transform>("T"), 0.57f);
        F(37);
        // At speed 0.57, 37 frames should bring the target to about 9.7, just short of the point
        // at 10. Six frames at -0.57 should then land it near 19.45.
        Assert.InRange(l.target.position.x, 9.65f, 9.75f);
        l.speed = -0.57f;
        F(6);
        Assert.InRange(l.target.position.x, 19.4f, 19.5f);
    }
}
