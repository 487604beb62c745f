/*
 * Displays the coin total kept in PlayerPrefs under coinsPrefs, cached on Start and refreshed by
 * UpdateCoinsCount, while Update redraws it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsPrefs : MonoBehaviour {
	public string coinsPrefs = "CoinsCount";
	public Text text;
	private float coinsCount;
	private float previousCount;

	void Start () {
		coinsCount = PlayerPrefs.GetInt (coinsPrefs);
		coinsCount = Mathf.Clamp (coinsCount, 0f, Mathf.Infinity);
	}

	void Update () {
		text.text = "" + Mathf.RoundToInt(coinsCount);
	}

	public void UpdateCoinsCount(){
		coinsCount = PlayerPrefs.GetInt (coinsPrefs);
		// A negative stored total is written back to PlayerPrefs as 0.
		if(coinsCount < 0){
			PlayerPrefs.SetInt(coinsPrefs, 0);
		}
		coinsCount = Mathf.Clamp (coinsCount, 0f, Mathf.Infinity);
		text.text = "" + Mathf.RoundToInt(coinsCount);
	}
}
