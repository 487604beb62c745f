/*
 * Drives an enemy tank. Awake sets health and the first shot time, gives the tread renderer its
 * own material copies, and can schedule DisablePhysics. FixedUpdate scrolls the tread texture by
 * the tank's horizontal speed. Update fires at the player when it is in range and the cooldown is
 * over, and eases the gun back after each shot. Once ApplyDamage sets destroyed, Update runs the
 * wreck effects once and then keeps adjusting collisions with the player every frame.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	[Header("Main")]
	public bool       destroyPhysics = true;
	public float      physicsTime;
	public Collider2D[] colliders;
	public Rigidbody2D[] rigidbodies;
	public WheelJoint2D[] joints;
	public int         damage = 20;
	public int        health;

	[Header("Shooting")]
	public float      minDist = 20;
	public Vector2    shotTime = new Vector2(2, 2.8f);
	public Vector3    shotOffset = new Vector3(0, 0, -1);
	public float      shotSpeed = 2;

	[Header("Look At Player")]
	public LookAtTarget[] lookAtScripts;
	public Transform  defaultTarget;

	private int       hp;

	[Header("Gun Animation")]
	public Transform  gun;
	public AnimationCurve shotCurve;
	private Vector3   startPos;
	private float     shotAnimTime;

	[Header("Caterpillar")]
	public Renderer   caterpillar;
	public Material[] caterpillarMat;
	public float      caterpillatSpeed = 0.002f;

	public GameObject coin;
	[Header("Destroying")]
	public int        minCoinsSpawn = 9;
	public int        maxCoinsSpawn = 12;
	public GameObject tankGun;
	public bool       destroyGun = true;
	public float      tankGunMass;
	public GameObject destroyParticle;
	public Vector2    destroyForce;
	public float      destroyTorqueForce;

	[Header("Shooting")]
	public GameObject bullet;
	public GameObject shotParticle;
	public Transform  shotTransform;
	public Vector2    bulletForce = new Vector2(6000, 0);
	public Vector3    shotForce = new Vector3(0, 0, -25000);

	private TankController player;
	private float     ShotTime;

	[HideInInspector]
	public bool       destroyed;
	private float     currentOffset;
	private Vector2   velocity;
	private Vector3   previousVelocity;
	private bool      destroy;
	private CameraShaking cameraShaking;
	private AudioSource source;

	void Awake () {
		if (destroyPhysics) {
			Invoke ("DisablePhysics", physicsTime);
		}

		hp = health;

		// shotTime is read as (min, max) seconds, so the defaults put the first shot 2 to 2.8 s
		// after Awake.
		ShotTime = Time.time + Random.Range (shotTime.x, shotTime.y);
		if (!player && FindObjectOfType<TankController> ()) {
			player = FindObjectOfType<TankController> ();
		}

		cameraShaking = FindObjectOfType<CameraShaking> ();
		source = GetComponent <AudioSource> ();

		// Starting at 1 keeps the gun at startPos until the first shot sets this to 0.
		shotAnimTime = 1;
		if (caterpillar) {
			// Renderer.materials returns copies, so the edits only take effect once the array is
			// assigned back below; slot i must exist for every caterpillarMat entry.
			Material[] _materials = caterpillar.materials;
			for (int i = 0; i < caterpillarMat.Length; i++)
			{
				_materials [i] = new Material (caterpillarMat [i]);
				_materials [i].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
			}
			caterpillar.materials = _materials;
		}
		startPos = gun.localPosition;
	}

	void FixedUpdate () {
		// previousVelocity holds the last position, so displacement over deltaTime is world
		// velocity; the first step measures from the origin.
		velocity = (transform.position - previousVelocity) / Time.deltaTime;
		previousVelocity = transform.position;

		if (caterpillar) {
			// The offset accumulates, so the tread scroll follows distance travelled: velocity.x 5
			// at 0.002 adds 0.01 per physics step.
			currentOffset += velocity.x * caterpillatSpeed;
			for (int i = 0; i < caterpillarMat.Length; i++)
			{
				caterpillar.materials [i].SetTextureOffset ("_MainTex", new Vector2 (currentOffset, 0));
			}
		}
	}

	void Update () {
		if (!player && FindObjectOfType<TankController> ()) {
			player = FindObjectOfType<TankController> ();
		}

		// Every pair, each collider with itself included, is ignored, so the tank's own parts
		// never collide with one another.
		for (int i = 0; i < colliders.Length; i++)
		{
			for (int i2 = 0; i2 < colliders.Length; i2++)
			{
				Physics2D.IgnoreCollision (colliders [i], colliders [i2]);
			}
		}

		if (!destroyed) {
			// The next shot time is re-rolled at once, so at most one shot fires per interval.
			if (Vector2.Distance(transform.position, player.transform.position) < minDist && Time.time >= ShotTime) {
				ShotTime = Time.time + Random.Range (shotTime.x, shotTime.y);
				// Zero snaps the gun to startPos + shotOffset, and the lerp at the end of Update
				// eases it back.
				shotAnimTime = 0;
				GameObject _shotparticle = Instantiate(shotParticle, shotTransform.position, shotTransform.rotation) as GameObject;
				_shotparticle.transform.parent = shotTransform;

				GameObject _bullet = Instantiate (bullet, shotTransform.position, shotTransform.rotation) as GameObject;
				// Rigidbody2D.AddForce takes a Vector2, so only x and y of the transformed recoil
				// force are applied; once DisablePhysics has removed the body there is no recoil.
				Rigidbody2D _body = GetComponent<Rigidbody2D> ();
				if (_body) {
					_body.AddForce (transform.TransformVector (shotForce));
				}
				_bullet.GetComponent<Rigidbody2D> ().AddForce (_bullet.transform.TransformVector (bulletForce));
				_bullet.GetComponent<BulletPhysics> ().damage = damage;
			}
		} else {
			// destroy latches, so the wreck effects run once while the player collision rules
			// below still update each frame.
			if (!destroy) {
				destroy = true;
				if (destroyGun) {
					// A new body lets the gun fly off; destroyForce is turned into world space by
					// the gun's own transform.
					Rigidbody2D _r = tankGun.AddComponent<Rigidbody2D> ();
					_r.mass = tankGunMass;
					_r.AddForce (tankGun.transform.TransformVector (destroyForce));
					_r.AddTorque (destroyTorqueForce);
				}
				GameObject _particle = Instantiate (destroyParticle, tankGun.transform.position, tankGun.transform.rotation) as GameObject;
				_particle.transform.parent = tankGun.transform;

				Collider2D[] _colider = GetComponentsInChildren<Collider2D> ();
				for (int i = 0; i < _colider.Length; i++)
				{
					_colider [i].gameObject.layer = LayerMask.NameToLayer ("DestroyedEnemy");
				}
				this.gameObject.layer = LayerMask.NameToLayer ("DestroyedEnemy");


				cameraShaking.Shake (16, 1);
				source.Play ();
				for (int i = 0; i < lookAtScripts.Length; i++)
				{
					lookAtScripts [i].ChangeTarget (defaultTarget);
					lookAtScripts [i].enabled = false;
				}
				// The int bound excludes the max and is re-drawn each iteration, so the loop ends
				// at the first i not below a fresh draw.
				for (int i = 0; i < Random.Range(minCoinsSpawn, maxCoinsSpawn); i++)
				{
					Instantiate (coin, new Vector3 (tankGun.transform.position.x, tankGun.transform.position.y, coin.transform.position.z), coin.transform.rotation);
				}
			}
			// The wreck ignores the player's colliders while the player lives and collides with
			// them again after the player is destroyed.
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int i2 = 0; i2 < player.colliders.Length; i2++)
				{
					if (!player.destroyed) {
						Physics2D.IgnoreCollision (colliders [i], player.colliders [i2]);
					} else {
						Physics2D.IgnoreCollision(colliders[i], player.colliders[i2], false);
					}
				}
			}
		}

		// At shotSpeed 2 the recoil returns in 0.5 s; the clamp holds the gun at rest afterwards.
		shotAnimTime += Time.deltaTime * shotSpeed;
		shotAnimTime = Mathf.Clamp (shotAnimTime, 0, 1);
		gun.localPosition = Vector3.Lerp (startPos + shotOffset, startPos, shotAnimTime);
	}

	/// <summary>
	/// Damage only lowers hp while alive; reaching 0 or below sets destroyed, which Update reads to
	/// start the wreck.
	/// </summary>
	public void ApplyDamage(int dmg) {
		if (!destroyed) {
			hp -= dmg;
		}
		if (hp <= 0) {
			hp = 0;
			destroyed = true;
		}
	}

	[ContextMenu("Get Colliders")]
	void GetColliders () {
		colliders = GetComponentsInChildren<Collider2D> ();
	}

	[ContextMenu("Get Physic Components")]
	void GetPhysicComponents () {
		rigidbodies = GetComponentsInChildren<Rigidbody2D> ();
		joints = GetComponents<WheelJoint2D> ();
	}

	/// <summary>
	/// Called from Awake after physicsTime; removes the joints, then the listed bodies, then this
	/// object's own Rigidbody2D.
	/// </summary>
	void DisablePhysics () {
		for (int i = 0; i < joints.Length; i++)
		{
			Destroy (joints[i]);
		}
		for (int i = 0; i < rigidbodies.Length; i++)
		{
			Destroy (rigidbodies[i]);
		}
		Destroy (GetComponent<Rigidbody2D> ());
	}
}
