/*
 * Fades an Image through colorGradient by moving t at speed per unscaled second, so the fade still
 * runs while the game is paused, with t clamped to maxTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour {
	public Gradient colorGradient;
	public float speed;
	public bool inverse;
	private float t;
	private Image image;
	private Color c;
	public bool destroyWhenTime = true;
	public Vector2 maxTime = new Vector2 (-1f, 1f);

	void Awake(){
		image = GetComponent<Image> ();
		c = image.color;
	}

	void Update () {
		if (!inverse) {
			t += Time.unscaledDeltaTime * speed;
		} else {
			t -= Time.unscaledDeltaTime * speed;
		}
		t = Mathf.Clamp (t, maxTime.x, maxTime.y);
		image.color = colorGradient.Evaluate (t);
		// Destroy(this) removes only this component and leaves the last colour; with maxTime.y
		// below 1 this point is never reached.
		if(destroyWhenTime && t >= 1f){
			Destroy (this);
		}
	}

	public void InverseFade(){
		inverse = !inverse;
	}
}
