/*
 * Drives a player tank in a 2D physics scene. Awake turns per-tank settings, saved under keys
 * prefixed with tankName, into the gun type, health, bullet damage and drive speed. FixedUpdate
 * measures velocity from the change in position, scrolls the track texture and eases the gun
 * pivots toward the vertical input. Every frame, Update aims the linked LookAtTarget scripts and
 * pushes health and crosshair state into the scene's GameManager. It also fires the cannon,
 * machine gun or flamethrower and drives the wheel motors. Once ApplyDamage or Destroy sets
 * destroyed, Update plays the explosion once, opens the game-over menu and slows time along a
 * curve.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class TankController : MonoBehaviour {
    /// <summary>
    /// This is a key suffix; the full key is tankName followed by it, as with the speed, damage and
    /// health keys, so each tank name keeps its own settings.
    /// </summary>
    public string gunTypePrefs = "GunType";

    private GameManager manager;

    /// <summary>
    /// Saved gun types 0, 1 and 2 map to these members in declaration order; any other saved value
    /// leaves the serialized choice.
    /// </summary>
    public enum GunType {
        MachineGun,
        Firethrower,
        None
    }

    public GunType gunType;

    [Header("Physics")]
    public Collider2D[] colliders;
    /// <summary>
    /// Update drives these wheel joints from the horizontal input; GetJoints fills the array from
    /// this object.
    /// </summary>
    public WheelJoint2D[] joints;
    public int startAmmo;

    [Header("Look At Enemy")]
    private RaycastHit2D enemyHit;
    public LookAtTarget[] lookAtScript;
    public LookAtTarget autoAimComponent;
    public Transform rayTransform;
    public LayerMask enemyMask;
    public Transform defaultTarget;

    [Header("Audio")]
    public float fallAudioTime;
    public GameObject fallAudioPrefab;
    public float minFallVelocity;
    /// <summary>
    /// This is the earliest Time.time at which FallCollision may play another landing sound.
    /// </summary>
    private float FallAudioTime;
    [HideInInspector]
    public int ammo;

    public float sliderSmooth;

    public Transform explosionPosition;
    public GameObject explosionParticle;
    [Header("State Particles")]
    public ParticleSystem firstState;
    public ParticleSystem secondState;
    public ParticleSystem endState;

    [Header("Properties")]
    public string tankName = "T-34";
    /// <summary>
    /// The drive motor speed range; the saved speed setting from 0 to 1 picks a point in it.
    /// </summary>
    public Vector2 speed = new Vector2(700, 1000);
    public string speedPrefs = "TankSpeed";
    public Vector2 bulletDamage = new Vector2(18, 24);
    public Vector2 StartHealth = new Vector2(180, 220);
    public float lookAtRayRadius = 10;
    public float lookAtRayDist = 50;
    public float audioVelocityMultiple = 0.25f;
    public float moveAudioSmooth = 2.5f;
    public float moveStayVolume = 0.3f;
    public float moveStayPitch = 0.8f;

    [Header("Gun Rotation")]
    public Transform[] gunPivot;
    /// <summary>
    /// The clamp range for the gun's target X angle, with x as the minimum and y as the maximum.
    /// </summary>
    public Vector2 rotationLimit;

    [Header("Caterpillar")]
    public Renderer caterpillar;
    public Material[] caterpillarMat;
    public float caterpillatSpeed;
    private float currentOffset;
    private float gunXRot;
    private float gunXSmooth;

    [Header("Shooting")]
    public GameObject bullet;
    public GameObject shotParticle;
    public Transform shotTransform;
    public float shotTime;
    [Header("Gun Animation")]
    public Transform gun;
    public AnimationCurve shotCurve;
    private Vector3 startPos;
    /// <summary>
    /// Recoil progress: 0 right after a cannon shot and 1 at rest.
    /// </summary>
    private float shotAnimTime;
    public GameObject gunBullet;
    public GameObject muzzleFlash;
    public Transform gunShotTransform;

    [Header("Firethrower")]
    public GameObject fireStartSound;
    public AudioSource FireSound;
    public AnimationCurve fireSoundCurve;
    public Transform fireRayTransform;
    private float FireDamageTime;
    public LayerMask fireMask;
    private RaycastHit2D fireHit;
    public ParticleSystem firethrower;
    /// <summary>
    /// The earliest times for the next cannon shot and for the next flame particle restart.
    /// </summary>
    private float ShotTime;
    private float FireTime;

    private RaycastHit2D hit;
    private RaycastHit2D hitBack;

    private Vector3 velocity;
    /// <summary>
    /// Holds the position from the previous physics step, not a velocity.
    /// </summary>
    private Vector3 previousVelocity;

    private bool turn;
    private float turnDist;
    private float newZ;

    private bool check;

    [HideInInspector]
    public float hp;
    [HideInInspector]
    public bool destroyed;
    private bool destroy;

    private float ParticlesTime;
    [Header("Health")]
    public string healthPrefs = "TankHealth";
    /// <summary>
    /// HP thresholds for the damage particles; each band can only be reached while firstStatePoint
    /// &gt; secondStatePoint &gt; endStatePoint.
    /// </summary>
    public int firstStatePoint = 120;
    public int secondStatePoint = 80;
    public int endStatePoint = 40;
    public float particlesTime = 0.1f;

    /// <summary>
    /// Seconds since destruction, unscaled and multiplied by manager.timeSpeed, used to sample
    /// manager.timeCurve.
    /// </summary>
    private float time;
    private bool doFirethrower;
    private bool fireSound;
    private float fireCurveTime;

    private float SpeedPrefs;

    private float DamagePrefs;
    public string damagePrefs = "TankDamage";
    public Vector2 bulletForce = new Vector2(6000, 0);
    public Vector3 shotForce = new Vector3(0, 0, -25000);
    public Vector3 shotOffset = new Vector3(0, 0, -1);
    public float shotSpeed = 2f;

    public float HealthPrefs;
    private int BulletDamage;
    [HideInInspector]
    public float startHealth;

    [Header("Machine Gun")]
    public float gunShotTime = 0.2f;
    public Vector2 gunBulletForce = new Vector2(12000, 0);
    public float fireStopTime = 0.5f;
    public float fireRadius = 5;
    public float fireDist = 50;
    public int fireDamage = 7;
    public float fireTime = 0.25f;
    private float GunShotTime;
    private AudioSource source;
    /// <summary>
    /// True while no stop after release is pending; holding Fire2 clears it and StopFirethrower
    /// sets it again.
    /// </summary>
    private bool fireCheck = true;
    void Awake()
    {

        // Keys that were never saved read as 0, which selects the machine gun and the low end of
        // every stat range.
        int prefsGunTypeInt = PlayerPrefs.GetInt(tankName + gunTypePrefs);

        // устанавливаем тип оружия на основе сохранённого значения
        if (prefsGunTypeInt == 0) gunType = GunType.MachineGun;
        else if (prefsGunTypeInt == 1) gunType = GunType.Firethrower;
        else if (prefsGunTypeInt == 2) gunType = GunType.None;



        // The track gets fresh copies of caterpillarMat only for gun type 0; otherwise the offset
        // written every physics step works on the renderer's own copies of its materials.
        if (prefsGunTypeInt == 0)
        {
            // Each pass reads the renderer's material array, swaps slot i for a fresh copy of
            // caterpillarMat[i] with zero offset, and writes the array back. caterpillarMat must
            // not have more entries than the renderer has slots.
            for (int i = 0; i < caterpillarMat.Length; i++)
            {
                Material[] materials = caterpillar.materials;
                materials[i] = new Material(caterpillarMat[i]);
                materials[i].SetTextureOffset("_MainTex", new Vector2(0, 0));
                caterpillar.materials = materials;
            }
        }

        if (firethrower != null)
        {
            firethrower.Stop();
        }

        // A GameManager must exist in the scene, because FixedUpdate and Update use manager
        // without a null check.
        if (manager == null && FindObjectOfType<GameManager>() != null)
        {
            manager = FindObjectOfType<GameManager>();
        }

        // The main camera must carry a Blur component.
        Camera.main.GetComponent<Blur>().enabled = true;
        // Starting at 1 leaves the gun at its rest position until the first shot.
        shotAnimTime = 1;
        ammo = startAmmo;

        SpeedPrefs = PlayerPrefs.GetFloat(tankName + speedPrefs);

        DamagePrefs = PlayerPrefs.GetFloat(tankName + damagePrefs);
        HealthPrefs = PlayerPrefs.GetFloat(tankName + healthPrefs);

        // With the defaults, a saved health of 0.5 gives Lerp(180, 220, 0.5) = 200 and a saved
        // damage of 0.5 gives 21.
        startHealth = Mathf.RoundToInt(Mathf.Lerp(StartHealth.x, StartHealth.y, HealthPrefs));
        BulletDamage = Mathf.RoundToInt(Mathf.Lerp(bulletDamage.x, bulletDamage.y, DamagePrefs));
        hp = startHealth;

        source = GetComponent<AudioSource>();

        // Captured before any recoil, so the recoil animation returns to this offset.
        startPos = gun.localPosition;
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so this is world units per
        // second over the last physics step.
        velocity = (transform.position - previousVelocity) / Time.deltaTime;
        previousVelocity = transform.position;

        // The offset follows signed horizontal speed, so the track scrolls backward in reverse.
        // For example, velocity.x 4 with caterpillatSpeed 0.01 adds 0.04 per step.
        currentOffset += velocity.x * caterpillatSpeed;
        for (int i = 0; i < caterpillarMat.Length; i++)
        {
            caterpillar.materials[i].SetTextureOffset("_MainTex", new Vector2(currentOffset, 0));
        }

        // After destruction the gun target stops changing, though the pivots below keep easing
        // toward the last value.
        if (!destroyed)
        {
            gunXRot = CnControls.CnInputManager.GetAxis("Vertical") * manager.rotationMultipler;
            // For example, input 0.5 × a multiplier of 40 = 20, which a limit of (-10, 15) clamps
            // to 15.
            gunXRot = Mathf.Clamp(gunXRot, rotationLimit.x, rotationLimit.y);

            // Moves at most rotationSpeed degrees per second toward the target.
            gunXSmooth = Mathf.MoveTowards(gunXSmooth, gunXRot, Time.deltaTime * manager.rotationSpeed);
        }

        for (int i = 0; i < gunPivot.Length; i++)
        {
            // Only the X angle is replaced; each pivot keeps its own Y and Z angles.
            gunPivot[i].localRotation = Quaternion.Lerp(gunPivot[i].localRotation, Quaternion.Euler(gunXSmooth, gunPivot[i].localEulerAngles.y, gunPivot[i].localEulerAngles.z), Time.fixedDeltaTime * manager.rotationSmooth);
        }
    }

    public Vector3 GetVelocity()
    {
        return velocity;
    }

    public Vector3 GetAbsoluteVelocity()
    {
        // Gives the size on each axis, so (-3, 1, 0) becomes (3, 1, 0).
        return new Vector3(Mathf.Abs(velocity.x), Mathf.Abs(velocity.y), Mathf.Abs(velocity.z));
    }

    void Update()
    {
        if (lookAtScript != null)
        {
            enemyHit = Physics2D.CircleCast(rayTransform.position, lookAtRayRadius, rayTransform.right, lookAtRayDist, enemyMask);
        
            // A hit on something with neither controller leaves every target as it was; no hit at
            // all sends them back to defaultTarget.
            if (enemyHit)
            {
                if (enemyHit.transform.GetComponentInParent<EnemyController>())
                {
                    for (int i = 0; i < lookAtScript.Length; i++)
                    {
                        lookAtScript[i].ChangeTarget(enemyHit.transform.GetComponentInParent<EnemyController>().transform);
                    }
                }

                // This check runs after the EnemyController check, so when both are found the
                // human enemy's transform is the final target.
                if (enemyHit.transform.GetComponentInParent<HumanEnemyController>())
                {
                    for (int i = 0; i < lookAtScript.Length; i++)
                    {
                        lookAtScript[i].ChangeTarget(enemyHit.transform.GetComponentInParent<HumanEnemyController>().transform);
                    }
                }
            }
            else
            {
                for (int i = 0; i < lookAtScript.Length; i++)
                {
                    lookAtScript[i].ChangeTarget(defaultTarget);
                }
            }
        }

        // Engine pitch and volume follow horizontal speed, with floors at moveStayPitch and
        // moveStayVolume. For example, velocity.x 2 × 0.25 = 0.5 gives pitch 0.8 and volume 0.5.
        source.pitch = Mathf.Lerp(source.pitch, Mathf.Clamp((Mathf.Abs(velocity.x * audioVelocityMultiple)), moveStayPitch, 1), Time.fixedDeltaTime * moveAudioSmooth);
        source.volume = Mathf.Lerp(source.volume, Mathf.Clamp((Mathf.Abs(velocity.x * audioVelocityMultiple)), moveStayVolume, 1), Time.fixedDeltaTime * moveAudioSmooth);

        // Cuts any overflow from AddHealth and any negative value, once per frame.
        hp = Mathf.Clamp(hp, 0, startHealth);

        if (manager == null && FindObjectOfType<GameManager>() != null)
        {
            manager = FindObjectOfType<GameManager>();
        }

        // The slider eases toward the health fraction (100 of 200 HP gives 0.5), and the bar
        // colour is read from the gradient at that value.
        manager.healthSlider.value = Mathf.Lerp(manager.healthSlider.value, hp / startHealth, Time.fixedDeltaTime * sliderSmooth);
        manager.healthImage.color = manager.healthGradient.Evaluate(manager.healthSlider.value);

        if(!destroyed)
        {
            // Particle states are re-checked every particlesTime seconds rather than every frame.
            if(Time.time >= ParticlesTime)
            {
                ParticlesTime = Time.time + particlesTime;

                // With the defaults, HP 100 plays the first effect, 60 the second, and 40 or less
                // the last; above 120 no state is changed.
                if (hp <= firstStatePoint && hp > secondStatePoint)
                {
                    firstState.Play();
                    secondState.Stop();
                    endState.Stop();
                }
                if (hp <= secondStatePoint && hp > endStatePoint)
                {
                    firstState.Stop();
                    secondState.Play();
                    endState.Stop();
                }

                if (hp <= endStatePoint)
                {
                    firstState.Stop();
                    secondState.Stop();
                    endState.Play();
                }
            }
        }
        else
        {
            // destroy guards the one-time sequence of explosion, blur and game-over menu.
            if (!destroy)
            {
                destroy = true;
                firstState.Stop();
                secondState.Stop();
                endState.Play();
                GameObject n = Instantiate(explosionParticle, explosionPosition.transform.position, explosionPosition.transform.rotation);
                n.transform.parent = explosionPosition.transform;
                Camera.main.GetComponent<Blur>().enabled = true;
                manager.gameOverMenu.SwitchMenu();
            }

            // Unscaled time is used because timeScale changes on the next line; scaled time would
            // slow its own progress.
            time += Time.unscaledDeltaTime * manager.timeSpeed;
            Time.timeScale = manager.timeCurve.Evaluate(time);
        }

        hit = Physics2D.Raycast(shotTransform.position, shotTransform.right, manager.crosshairDistance, manager.crosshairMask);

        // While the tank is alive and on target, the crosshair eases to the hit point and toward
        // crosshairColor. Otherwise it heads to the ray's far end and fades to transparent.
        if (hit && !destroyed)
        {
            manager.crosshair.transform.position = Vector2.Lerp(manager.crosshair.transform.position, hit.point, Time.fixedDeltaTime * manager.crosshairSmooth);
            manager.crosshair.color = Color.Lerp(manager.crosshair.color, manager.crosshairColor, Time.fixedDeltaTime * manager.crosshairSmooth);
        }
        else
        {
            Color color = manager.crosshairColor;
            manager.crosshair.transform.position = Vector2.Lerp(manager.crosshair.transform.position, shotTransform.transform.position + shotTransform.right * manager.crosshairDistance, Time.fixedDeltaTime * manager.crosshairSmooth);
            manager.crosshair.color = Color.Lerp(manager.crosshair.color, new Color(color.r, color.g, color.b, 0), Time.fixedDeltaTime * manager.crosshairSmooth);
        }

        // GetButtonDown allows one shot per press, further limited by shotTime and by the
        // remaining ammo.
        if (ammo > 0 && CnControls.CnInputManager.GetButtonDown("Fire1") && !destroyed)
        {
            if (Time.time >= ShotTime)
            {
                ammo -= 1;
                ShotTime = Time.time + shotTime;
                shotAnimTime = 0;
                GameObject part = Instantiate(shotParticle, shotTransform.position, shotTransform.rotation);
                part.transform.parent = shotTransform;
                GameObject obj = Instantiate(bullet, shotTransform.position, shotTransform.rotation);
                obj.GetComponent<BulletPhysics>().damage = BulletDamage;
                // bulletForce is applied in the bullet's local space, so it pushes along the
                // barrel; the tank gets shotForce in its own local space as recoil.
                obj.GetComponent<Rigidbody2D>().AddForce(obj.transform.TransformVector(bulletForce));
                GetComponent<Rigidbody2D>().AddForce(transform.TransformVector(shotForce));
            }
        }
        // The reset to 0 above starts the recoil, which returns to 1 in 1 / shotSpeed seconds (0.5
        // s at speed 2). Meanwhile the gun slides from startPos + shotOffset back to startPos.
        shotAnimTime += Time.deltaTime * shotSpeed;
        shotAnimTime = Mathf.Clamp(shotAnimTime, 0, 1);
        gun.localPosition = Vector3.Lerp(startPos + shotOffset, startPos, shotAnimTime);

        if (gunType == GunType.MachineGun)
        {
            if (CnControls.CnInputManager.GetButton("Fire3") && !destroyed)
            {
                // Fires while Fire3 is held, at most once per gunShotTime (five shots a second at
                // 0.2), and uses no ammo.
                if (Time.time >= GunShotTime)
                {
                    GunShotTime = Time.time + gunShotTime;
                    GameObject part = Instantiate(muzzleFlash, gunShotTransform.position, gunShotTransform.rotation);
                    part.transform.parent = gunShotTransform;
                    GameObject obj = Instantiate(gunBullet, gunShotTransform.position, gunShotTransform.rotation);
                    obj.GetComponent<Rigidbody2D>().AddForce(obj.transform.TransformVector(gunBulletForce));
                }
            }
        }

        if (firethrower != null)
        {
            if (gunType == GunType.Firethrower)
            {
                if (!destroyed)
                {
                    // Holding Fire2 keeps the flame on and plays the start sound once per burst,
                    // guarded by fireSound.
                    if (CnControls.CnInputManager.GetButton("Fire2"))
                    {
                        doFirethrower = true;
                        fireCheck = false;
                        if (!fireSound)
                        {
                            fireSound = true;
                            Instantiate(fireStartSound, transform.position, transform.rotation, transform);
                        }
                    }
                    else
                    {
                        // The start sound is re-armed only after a stop and once the volume curve
                        // time has dropped to 1 or below.
                        if (fireCurveTime <= 1 && fireCheck)
                        {
                            fireSound = false;
                        }
                        // While fireCheck stays false, StopFirethrower is scheduled fireStopTime
                        // seconds ahead, so the flame and its damage continue that long after
                        // release.
                        if (!fireCheck)
                        {
                            Invoke("StopFirethrower", fireStopTime);
                        }
                    }
                }

                if (doFirethrower)
                {
                    fireCurveTime += Time.deltaTime;
                    if (Time.time >= FireDamageTime)
                    {
                        FireDamageTime = Time.time + fireTime;
                        // Every fireTime seconds the flame sweeps a circle along
                        // fireRayTransform.forward and damages each living human enemy it touches.
                        RaycastHit2D[] DamageHit = Physics2D.CircleCastAll(fireRayTransform.position, fireRadius, fireRayTransform.forward, fireDist, fireMask);
                        for (int i = 0; i < DamageHit.Length; i++)
                        {
                            if (DamageHit[i].collider.GetComponentInParent<HumanEnemyController>())
                            {
                                HumanEnemyController HumanEnemy = DamageHit[i].collider.GetComponentInParent<HumanEnemyController>();

                                if (!HumanEnemy.dead)
                                {
                                    // Damage that would bring hp to zero or below calls FireDeath
                                    // instead, for example hp 7 with fireDamage 7.
                                    if (HumanEnemy.hp <= fireDamage)
                                    {
                                        HumanEnemy.FireDeath();
                                    }
                                    else
                                    {
                                        HumanEnemy.ApplyDamage(fireDamage);
                                        HumanEnemy.FireHit();
                                    }
                                }
                            }
                        }
                    }
                    if (Time.time >= FireTime)
                    {
                        // Play is re-issued every particlesTime seconds while the flame is on.
                        FireTime = Time.time + particlesTime;
                        firethrower.Play();
                    }
                }
                else
                {
                    // fireSoundCurve.length is the curve's key count, used as both the ceiling and
                    // the fade rate. With 3 keys, the time rises 1 per second while firing, caps
                    // at 3, and falls 3 per second after.
                    fireCurveTime -= Time.deltaTime * fireSoundCurve.length;
                    firethrower.Stop();
                }

                fireCurveTime = Mathf.Clamp(fireCurveTime, 0, fireSoundCurve.length);
                FireSound.volume = fireSoundCurve.Evaluate(fireCurveTime);
            }
        }

        for (int i = 0; i <= joints.Length - 1; i++)
        {
            // Nonzero horizontal input on a live tank turns the motors on; otherwise they are
            // released so the wheels roll freely.
            if (CnControls.CnInputManager.GetAxis("Horizontal") != 0 && !destroyed)
            {
                JointMotor2D jointMotor = joints[i].motor;
                joints[i].useMotor = true;
                // For example, full input of 1 with a saved speed of 0.5 gives -(1 × 850) = -850.
                jointMotor.motorSpeed = (CnControls.CnInputManager.GetAxis("Horizontal") * Mathf.Lerp(speed.x, speed.y, SpeedPrefs)) * -1f;
                joints[i].motor = jointMotor;
            }
            else
            {
                JointMotor2D jointMotor = joints[i].motor;
                joints[i].useMotor = false;
                jointMotor.motorSpeed = 0;
                joints[i].motor = jointMotor;
            }
        }
    }

    void FireSoundTime()
    {
        fireSound = true;
    }

    void StopFirethrower()
    {
        // Runs through Invoke after release; re-arming fireCheck stops the release branch from
        // scheduling more calls.
        doFirethrower = false;
        fireCheck = true;
    }

    public void FallCollision()
    {
        // Plays at most one landing sound per fallAudioTime seconds, however many wheels report a
        // hit.
        if(Time.time >= FallAudioTime)
        {
            FallAudioTime = fallAudioTime + Time.time;

            Instantiate(fallAudioPrefab, transform.position, transform.rotation);
        } 
    }

    [ContextMenu("Get Colliders")]
    void GetColliders()
    {
        // An editor context-menu helper that collects colliders on this object and its children.
        colliders = GetComponentsInChildren<Collider2D>();
    }

    [ContextMenu("Get Joints")]
    void GetJoints()
    {
        // Takes only joints on this object itself, not on its children.
        joints = GetComponents<WheelJoint2D>();
    }

    public void ApplyDamage(int damage)
    {
        // Once destroyed, further damage is ignored. For example, hp 10 hit for 24 ends at 0 with
        // destroyed set, and Update then runs the destruction sequence.
        if(!destroyed)
        {
            hp -= damage;
        }

        if (hp <= 0)
        {
            hp = 0;
            destroyed = true;
        }
    }

    [ContextMenu("Destroy Tank")]
    public void Destroy()
    {
        // A context-menu shortcut that kills the tank whatever its current hp.
        hp = 0;
        destroyed = true;
    }

    public void AddHealth(float health)
    {
        // A dead tank cannot be healed; Update clamps any overflow above startHealth.
        if(hp > 0)
        {
            hp += health;
        }
    }

    public void AddAmmo(int Ammo)
    {
        // No upper limit is applied to ammo.
        ammo += Ammo;
    }
}
