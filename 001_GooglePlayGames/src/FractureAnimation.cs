/*
 * Plays a one-shot fracture animation and particle effect the first time a tank hits this object
 * at a relative speed of at least minCollisionVelocity, or when Fracture is called. A collision
 * counts only if the other object or one of its parents has a TankController.
 */
using UnityEngine;

public class FractureAnimation : MonoBehaviour {

	public float minCollisionVelocity;
	public Animation anim;
	public AnimationClip fractureAnim;

	public ParticleSystem fractureParticle;
	private bool destroyed;

	void OnCollisionEnter2D(Collision2D collision) {

		if (collision.transform.GetComponentInParent<TankController>())
        {
            if (collision.relativeVelocity.magnitude >= minCollisionVelocity)
                Fracture();
		}
    }

	public void Fracture()
    {
		if (!destroyed)
        {
			destroyed = true;
			anim.Play(fractureAnim.name);
			fractureParticle.Play();
		}
    }
}
