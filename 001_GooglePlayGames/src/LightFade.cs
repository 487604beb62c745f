/*
 * Sets a light's intensity from fadeCurve, sampled at a time that grows by speed per second from
 * when the component starts.
 */
using UnityEngine;

public class LightFade : MonoBehaviour {

	public Light lighting;
	public AnimationCurve fadeCurve;
	private float time;
	public float speed = 1, intensityMultiple = 1;
	public bool destroyOnEnd = true;

	void Start () {

	}

	private void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		time += Time.deltaTime * speed;
		lighting.intensity =  fadeCurve.Evaluate(time);
	}
}
