/*
 * Drives one enemy soldier that either fires rockets or shoots a rifle and throws grenades at the
 * tank, then plays one of three deaths. Each frame, Update measures the horizontal gap to the
 * tank, keeps the soldier at range through Move and fires when a random timer runs out. Death,
 * GunDeath and FireDeath set the shared dead flag, swap colliders, stop tank collisions and
 * schedule a coin. While the soldier is dying, Update feeds the death state to the Animator and
 * lets a rifleman keep firing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HumanEnemyController : MonoBehaviour
{
    public Animator a;
    public Rigidbody2D r;
    [Header("Rocket Enemy")]
    public Collider2D capsuleCollider;
    public Collider2D deathCollider;
    public Collider2D fireDeathCollider;
    public enum WeaponType { Rifle, Rocket };
    public WeaponType weaponType = WeaponType.Rocket;
    public float moveSpeed;
    [HideInInspector]
    public int hp;
    /// <summary>
    /// Preferred horizontal band (near, far) around the tank that Move steers toward.
    /// </summary>
    public Vector2 distLimits = new Vector2(10, 30);
    /// <summary>
    /// The soldier attacks and moves only while the tank is closer than this horizontally.
    /// </summary>
    public float minDist = 50;
    public int health = 80;
    public float minCollisionVelocity = 5;
    TankController player;
    [Header("Shooting")]
    public Vector2 shotTime = new Vector2(3, 4);
    public AnimationClip shotAnim;
    public Transform shotTransform;
    public GameObject rocket;
    public Vector2 bulletForce = new Vector2(6000, 0);
    public float fireDefaultDuration = 25;
    public float fireHitDuration = 3;
    /// <summary>
    /// Weight of Animator layer 1, which carries the shooting and throwing clips; after death it
    /// fades to zero.
    /// </summary>
    float weaponLayerWeight = 1;
    float walkBlend;
    float walkSmooth;
    float dist;
    /// <summary>
    /// Absolute Time.time of the next rocket or grenade attack. Because Awake sets it to a value of
    /// only a few seconds, a soldier spawned later in play may attack as soon as it is in range.
    /// </summary>
    float ShotTime;
    /// <summary>
    /// True from the start of an attack until ShotEnd clears it; it feeds the Animator and blocks
    /// rifle fire in Move.
    /// </summary>
    bool shot;
    [HideInInspector]
    public bool dead;
    [Header("Death")]
    public GameObject coin;
    public GameObject bloodExplosion;
    public Transform bloodTransform;
    public AnimationClip death1Anim;
    public AnimationClip death2Anim;
    public GameObject deathSound;
    public AnimationClip fireDeathAnim;
    public ParticleSystem[] fireParticles;
    public GameObject fireDeathSound;
    public float fireDeathTime;
    /// <summary>
    /// Stays at the default Fall until a death sets it; DeathAnimation later sets it to None.
    /// </summary>
    DeathAnim deathAnim;
    public enum DeathAnim { Fall, BulletDeath, FireDeath, None }
    [Header("Rifle Enemy")]
    public float bulletShotTime;
    /// <summary>
    /// Absolute time of the next rifle shot, shared by normal fire and the shots fired while dying.
    /// </summary>
    float BulletShotTime;
    public AnimationClip bulletShotAnim;
    public float grenadeTime;
    public GameObject grenade;
    public Transform grenadeTransform;
    public Vector2 grenadeForce = new Vector2(6000, 0);
    public Vector2 rifleBulletForce = new Vector2(6000, 0);
    public float distMultiple;
    public float velocityMultiple;
    public Vector2 multipleLimits = new Vector2(1, 2);
    public LookAtTarget shotLookAt;
    public Transform weapon;
    public GameObject rifleBullet;
    public GameObject muzzleFlash;

    void Awake()
    {
        if (FindObjectOfType<TankController>())
        {
            player = FindObjectOfType<TankController>();
        }
        ShotTime = Random.Range(shotTime.x, shotTime.y);
        hp = health;
    }

    // Update is called once per frame
    void Update()
    {
        if (!player && FindObjectOfType<TankController>())
        {
            player = FindObjectOfType<TankController>();
        }
        if (player)
        {
            if (!dead)
            {
                // Only the x gap counts, because the tank's position is projected onto the
                // soldier's own height.
                dist = Vector2.Distance(transform.position, new Vector2(player.transform.position.x, transform.position.y));
                if (weaponType == WeaponType.Rocket)
                {
                    if (dist < minDist)
                    {
                        if (Time.time >= ShotTime)
                        {
                            // Adding the clip length makes the next wait start after this clip
                            // ends. With shotTime (3, 4) and a 1 s clip, the next rocket comes 4
                            // to 5 s later.
                            ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y) + shotAnim.length;
                            shot = true;
                            // Clears the shot flag once the clip has played.
                            StartCoroutine("ShotEnd", shotAnim.length);
                            RocketShot();
                            a.Play(shotAnim.name);
                        }

                        Move();
                    }
                    else
                    {
                        // Out of range, the timer is pushed forward so the rocket doesn't fire the
                        // instant the tank returns.
                        if (Time.time >= ShotTime)
                        {
                            ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y);
                        }
                    }
                }
                else
                {
                    if (dist < minDist)
                    {
                        //grenade

                        if (Time.time >= ShotTime)
                        {
                            ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y) + shotAnim.length;
                            shot = true;
                            // The grenade is spawned after grenadeTime, so the throw lines up with
                            // the clip. The shot flag stays set for one second longer than that.
                            Invoke("GrenadeThrow", grenadeTime);
                            StartCoroutine("ShotEnd", grenadeTime + 1);
                            // Plays on layer 1, so the legs can keep walking on the base layer.
                            a.Play(shotAnim.name, 1);
                        }

                        Move();
                    }
                }
            }
            else
            {
                // For an int-backed enum GetHashCode is its numeric value, so DeathState gets Fall
                // 0, BulletDeath 1, FireDeath 2 or None 3.
                a.SetInteger("DeathState", deathAnim.GetHashCode());

                weaponLayerWeight = Mathf.Lerp(weaponLayerWeight, 0, Time.deltaTime * 7);
                a.SetLayerWeight(1, weaponLayerWeight);
                //look at target
                shotLookAt.enabled = false;
                // Aiming is switched off and the aim bone eases back to zero rotation so the
                // corpse doesn't keep pointing at the tank.
                Quaternion r = shotLookAt.transform.localRotation;
                shotLookAt.transform.localRotation = Quaternion.Lerp(r, Quaternion.Euler(Vector3.zero), Time.deltaTime * 10);
                if (deathAnim == DeathAnim.FireDeath)
                {
                    shotLookAt.enabled = false;
                    // A burning soldier keeps running until DeathAnimation sets None after
                    // fireDeathTime. A rifleman also keeps firing every bulletShotTime until then.
                    transform.Translate(transform.TransformDirection(Vector3.right) * moveSpeed * Time.deltaTime);
                    if (weaponType == WeaponType.Rifle && Time.time >= BulletShotTime)
                    {
                        BulletShotTime = Time.time + bulletShotTime;
                        RifleShot();
                        MuzzleFlash();
                    }
                }
                if (deathAnim == DeathAnim.BulletDeath)
                {
                    shotLookAt.enabled = false;
                    // A shot rifleman keeps firing until death2Anim.length passes and
                    // DeathAnimation ends this state.
                    if (weaponType == WeaponType.Rifle && Time.time >= BulletShotTime)
                    {
                        BulletShotTime = Time.time + bulletShotTime;
                        RifleShot();
                        MuzzleFlash();
                    }
                }
            }
        }
        walkSmooth = Mathf.Lerp(walkSmooth, walkBlend, Time.deltaTime * 7);
        a.SetFloat("WalkBlend", walkSmooth);
        a.SetBool("Shot", shot);
    }

    void Move()
    {
        // With limits (10, 30), a gap of 5 backs away with blend 2, and a gap of 40 advances with
        // blend 0. A gap of 20 holds position with blend 1. A gap of exactly 10 or 30 leaves the
        // blend unchanged.
        if (dist < distLimits.x)
        {
            transform.Translate(transform.TransformDirection(Vector3.left) * moveSpeed * Time.deltaTime);
            walkBlend = 2;
        }
        if (dist > distLimits.y)
        {
            transform.Translate(transform.TransformDirection(Vector3.right) * moveSpeed * Time.deltaTime);
            walkBlend = 0;
        }
        if (dist > distLimits.x && dist < distLimits.y)
        {
            walkBlend = 1;
        }
        //rifle
        if (!shot && weaponType == WeaponType.Rifle && dist < minDist && Time.time >= BulletShotTime)
        {
            BulletShotTime = Time.time + bulletShotTime;
            RifleShot();
            MuzzleFlash();
            a.Play(bulletShotAnim.name);
        } 
    }

    void RocketShot()
    {
        GameObject rs = Instantiate(rocket, shotTransform.position, shotTransform.rotation);
        rs.GetComponent<Rigidbody2D>().AddForce(rs.transform.TransformVector(bulletForce));
    }
    void RifleShot()
    {
        GameObject rs = Instantiate(rifleBullet, shotTransform.position, shotTransform.rotation);
        rs.GetComponent<Rigidbody2D>().AddForce(rs.transform.TransformVector(rifleBulletForce));
    }
    void GrenadeThrow()
    {
        // A soldier killed while winding up throws nothing.
        if (dead)
        {
            return;
        }
        GameObject g = Instantiate(grenade, grenadeTransform.position, grenadeTransform.rotation);
        // Scales the throw by distance and tank speed, clamped to multipleLimits. For example, a
        // distance of 20 with distMultiple 0.05, plus velocity 4 with velocityMultiple 0.1, gives
        // 1.4, which stays within (1, 2).
        float multiple = Mathf.Clamp(Vector2.Distance((Vector2)transform.position, (Vector2)player.transform.position) * distMultiple + player.GetVelocity().x * velocityMultiple, multipleLimits.x, multipleLimits.y);
        g.GetComponent<Rigidbody2D>().AddForce(g.transform.TransformVector(grenadeForce * multiple));
    }

    IEnumerator ShotEnd(float time)
    {
        yield return new WaitForSeconds(time);
        shot = false;
    }

    void MuzzleFlash()
    {
        // Parented to the muzzle, so the flash follows the weapon.
        Instantiate(muzzleFlash, shotTransform.position, shotTransform.rotation, shotTransform);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any part of the tank hitting the soldier faster than minCollisionVelocity kills him at
        // once.
        if (collision.relativeVelocity.magnitude > minCollisionVelocity && collision.transform.GetComponentInParent<TankController>())
        {
            Death();
        }
    }

    /// <summary>
    /// Run-over death. It calls DeathAnimation at once, so the Animator goes straight to None while
    /// death1Anim plays directly. The coin appears when that clip ends.
    /// </summary>
    public void Death()
    {
        if (!dead)
        {
            hp = 0;
            dead = true;
            DeathAnimation();
            Instantiate(deathSound, transform.position, transform.rotation, transform);
            // The living capsule is swapped for a corpse collider, and rotation is freed so the
            // body can topple.
            capsuleCollider.gameObject.SetActive(false);
            deathCollider.gameObject.SetActive(true);
            r.freezeRotation = false;
            a.Play(death1Anim.name);
            Invoke("Coin", death1Anim.length);
            IgnoreCollision();
        }
    }

    public void BloodExplosion()
    {
        Instantiate(bloodExplosion, bloodTransform.position, bloodTransform.rotation, bloodTransform);
    }

    /// <summary>
    /// Restarts the fire particles with the short fireHitDuration. Each system is paused first,
    /// because its duration can't be changed while it is playing.
    /// </summary>
    public void FireHit()
    {
        if (!dead)
        {
            for (int i = 0; i < fireParticles.Length; i++)
            {
                fireParticles[i].Pause();
                var main = fireParticles[i].main;
                main.duration = fireHitDuration;
                fireParticles[i].Play();
            }
        }
    }

    /// <summary>
    /// The fire death keeps the FireDeath state for fireDeathTime, which drives the running and
    /// shooting in Update. Meanwhile the particles are restarted with the long fireDefaultDuration.
    /// </summary>
    public void FireDeath()
    {
        if (!dead)
        {
            hp = 0;
            dead = true;
            deathAnim = DeathAnim.FireDeath;
            Instantiate(fireDeathSound, transform.position, transform.rotation, transform);
            Invoke("DeathAnimation", fireDeathTime);
            Invoke("Coin", fireDeathAnim.length);
            a.CrossFade(fireDeathAnim.name, 0.2f);
            for (int i = 0; i < fireParticles.Length; i++)
            {
                fireParticles[i].Pause();
                var main = fireParticles[i].main;
                main.duration = fireDefaultDuration;
                fireParticles[i].Play();
            }
            r.freezeRotation = false;
            capsuleCollider.gameObject.SetActive(false);
            fireDeathCollider.gameObject.SetActive(true);
            IgnoreCollision();
        }
    }

    /// <summary>
    /// The coin and the end of the BulletDeath state both come after death2Anim.length.
    /// </summary>
    public void GunDeath()
    {
        if (!dead)
        {
            hp = 0;
            dead = true;
            deathAnim = DeathAnim.BulletDeath;
            Instantiate(deathSound, transform.position, transform.rotation, transform);
            Invoke("DeathAnimation", death2Anim.length);
            Invoke("Coin", death2Anim.length);
            a.CrossFade(death2Anim.name, 0.2f);
            r.freezeRotation = false;
            capsuleCollider.gameObject.SetActive(false);
            deathCollider.gameObject.SetActive(true);
            IgnoreCollision();
        }
    }

    /// <summary>
    /// Needs player to be set, because the tank's colliders are read from it. All three colliders
    /// stop touching the tank and move to the DestroyedEnemy layer.
    /// </summary>
    void IgnoreCollision()
    {
        for (int c = 0; c < player.colliders.Length; c++)
        {
            Physics2D.IgnoreCollision(capsuleCollider, player.colliders[c]);
            Physics2D.IgnoreCollision(deathCollider, player.colliders[c]);
            Physics2D.IgnoreCollision(fireDeathCollider, player.colliders[c]);
        }
        capsuleCollider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
        deathCollider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
        fireDeathCollider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
    } 

    void DeathAnimation()
    {
        deathAnim = DeathAnim.None;
    }

    void Coin()
    {
        // Takes x and y from the soldier, but keeps the prefab's own z and rotation.
        Instantiate(coin, new Vector3(transform.position.x, transform.position.y, coin.transform.position.z), coin.transform.rotation);
    }

    /// <summary>
    /// This only lowers hp. A death starts only through Death, FireDeath or GunDeath.
    /// </summary>
    public void ApplyDamage(int dmg)
    {
        if (!dead)
        {
            hp -= dmg;
        }
    }
}
