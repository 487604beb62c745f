using UnityEngine;

/// <summary>
/// A shell: hands its damage to the tank, enemy or soldier it hits, then is removed.
/// </summary>
public class BulletPhysics : MonoBehaviour {

	[HideInInspector]
	public int damage;

	void OnCollisionEnter2D(Collision2D collision)
	{
		TankController tank = collision.transform.GetComponentInParent<TankController>();
		EnemyController enemy = collision.transform.GetComponentInParent<EnemyController>();
		HumanEnemyController human = collision.transform.GetComponentInParent<HumanEnemyController>();
		if (tank)
		{
			tank.ApplyDamage(damage);
		}
		if (enemy)
		{
			enemy.ApplyDamage(damage);
		}
		if (human)
		{
			// A hit that takes the last health kills by GunDeath, as the flamethrower uses FireDeath.
			if (human.hp <= damage)
			{
				human.GunDeath();
				human.BloodExplosion();
			}
			else
			{
				human.ApplyDamage(damage);
			}
		}
		Destroy(gameObject);
	}
}
