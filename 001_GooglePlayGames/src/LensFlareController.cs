/*
 * Animates a LensFlare's brightness from brightCurve at a time that moves by curveSpeed per second
 * in fixed steps, clamped to -1..1, and InverseFade reverses the direction.
 */
using UnityEngine;

public class LensFlareController : MonoBehaviour {

	public AnimationCurve brightCurve;
	public float curveSpeed;
	private LensFlare flare;
	private float time;
	public bool inverse;

	void Start(){
		flare = GetComponent<LensFlare> ();
	}

	void FixedUpdate () {
		if(!inverse){
			time += Time.fixedDeltaTime * curveSpeed;
		}
		else{
			time -= Time.fixedDeltaTime * curveSpeed;
		}
		time = Mathf.Clamp (time, -1f, 1f);
		flare.brightness = brightCurve.Evaluate (time);
	}

	public void InverseFade(){
		inverse = !inverse;
	}
}
