/*
 * Fades a RawImage through colorGradient as t moves at speed per scaled second, clamped to -1..1,
 * and InverseFade reverses the direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRawFade : MonoBehaviour {
	public Gradient colorGradient;
	public float speed;
	private bool inverse;
	private float t;
	private RawImage image;
	private Color c;
	public bool destroyWhenTime = true;
	
	void Awake(){
		image = GetComponent<RawImage> ();
		c = image.color;
	}
	
	void Update () {
		if (!inverse) {
			t += Time.deltaTime * speed;
		} else {
			t -= Time.deltaTime * speed;
		}
		t = Mathf.Clamp (t, -1f, 1f);
		image.color = colorGradient.Evaluate (t);
		// Here the whole GameObject is destroyed once t reaches 1.
		if(destroyWhenTime && t >= 1f){
			Destroy (gameObject);
		}
	}
	
	public void InverseFade(){
		inverse = !inverse;
	}
}
