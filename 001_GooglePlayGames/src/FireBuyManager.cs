/*
 * Runs the purchase dialog for the current hangar tank's fire weapon. Open fills the localized
 * name, cost and status texts and enables the buy button only when the stored coins cover the
 * price. Buy spends the coins, marks fire as bought with gun type 1 for that tank, refreshes the
 * hangar, then reports an achievement if the user is signed in. The price is cost scaled by the
 * tank's costMultiple and rounded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class FireBuyManager : MonoBehaviour {
	public HangarManager hangar;
	public Text nameText;
	public string[] nameString;
	public Text costText;
	public string[] costString;
	public Text infoText;
	public string[] infoString;
	public string[] notEnoughMoneyString;
	public Color normalColor;
	public Color redColor;
	public Button buyButton;
	public float cost = 8000f;

	public void Open(){
		int gameLanguage = PlayerPrefs.GetInt ("GameLanguage");
		string coins = hangar.coins.coinsPrefs;
		int coinsCount = PlayerPrefs.GetInt (coins);
		int hangarIndex = hangar.tankIndex;
		nameText.text = nameString [gameLanguage];
		costText.text = costString [gameLanguage] + Mathf.RoundToInt (cost * hangar.tanks[hangarIndex].costMultiple);
		// Price example: cost 8000 with costMultiple 1.5 gives 12000. The two ifs are
		// complementary, so exactly one of them runs.
		if (coinsCount >= Mathf.RoundToInt (cost * hangar.tanks[hangarIndex].costMultiple)) {
			infoText.text = infoString [gameLanguage];
			infoText.color = normalColor;
			buyButton.interactable = true;
		} 
		if (coinsCount < Mathf.RoundToInt (cost * hangar.tanks[hangarIndex].costMultiple)) {
			infoText.text = notEnoughMoneyString [gameLanguage];
			infoText.color = redColor;
			buyButton.interactable = false;
		}
	}

	public void Buy(){
		string coins = hangar.coins.coinsPrefs;
		int hangarIndex = hangar.tankIndex;
		// Subtracts without checking the balance, relying on Open having disabled the button when
		// coins fall short.
		PlayerPrefs.SetInt (coins, PlayerPrefs.GetInt (coins) - Mathf.RoundToInt (cost * hangar.tanks[hangarIndex].costMultiple));
		PlayerPrefs.SetInt (hangar.tanks [hangarIndex].tankPrefs + hangar.fireBuyPref, 1);
		PlayerPrefs.SetInt (hangar.tanks [hangarIndex].tankPrefs + hangar.gunTypePrefs, 1);
		hangar.UpdateCoinsCount ();
		// With the fire buy flag now 1, this caches the saved gun type 1 in the hangar.
		hangar.SetPrefs ();
		if (Social.localUser.authenticated) {
			Social.ReportProgress ("FIRE_BUY_ACHIEVEMENT_ID", 100.0f, (bool success) => {
				if (success) {
					Debug.Log ("You've successfully logged in");
				} else {
					Debug.Log ("Login failed for some reason");
				}
			});
		}
	}
}
