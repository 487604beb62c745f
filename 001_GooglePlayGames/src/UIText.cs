/*
 * Fades a Text's colour through colorGradient as t moves at speed per scaled second within -1..1,
 * and InverseFade reverses the direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIText : MonoBehaviour {
	public Gradient colorGradient;
	public float speed;
	private bool inverse;
	private float t;
	private Text text;
	private Color c;
	public bool destroyWhenTime = true;
	
	void Awake(){
		text = GetComponent<Text> ();
		c = text.color;
	}
	
	void Update () {
		if (!inverse) {
			t += Time.deltaTime * speed;
		} else {
			t -= Time.deltaTime * speed;
		}
		t = Mathf.Clamp (t, -1f, 1f);
		text.color = colorGradient.Evaluate (t);
		if(destroyWhenTime && t >= 1f){
			// Removes only this component once t reaches 1, so the text keeps its last colour.
			Destroy (this);
		}
	}
	
	public void InverseFade(){
		inverse = !inverse;
	}
}
