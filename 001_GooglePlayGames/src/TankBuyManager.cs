/*
 * Runs the purchase dialog for the hangar's current tank. Open shows the localized name and cost
 * and enables buying only when the coins cover tankCost. Buy deducts the price, marks the tank
 * owned both in memory and in PlayerPrefs, refreshes the coin display and reports an achievement
 * if the user is signed in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class TankBuyManager : MonoBehaviour {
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

	public void Open(){
		int gameLanguage = PlayerPrefs.GetInt ("GameLanguage");
		string coins = hangar.coins.coinsPrefs;
		int coinsCount = PlayerPrefs.GetInt (coins);
		int hangarIndex = hangar.tankIndex;
		string tankName = hangar.tanks [hangarIndex].tankName;
		nameText.text = nameString [gameLanguage] + "\"" + tankName + "\"";
		// Unlike the fire and upgrade prices, tankCost is not scaled by costMultiple.
		costText.text = costString [gameLanguage] + hangar.tanks [hangarIndex].tankCost;
		if (coinsCount >= hangar.tanks[hangarIndex].tankCost) {
			infoText.text = infoString [gameLanguage];
			infoText.color = normalColor;
			buyButton.interactable = true;
		} 
		if (coinsCount < hangar.tanks[hangarIndex].tankCost) {
			infoText.text = notEnoughMoneyString [gameLanguage];
			infoText.color = redColor;
			buyButton.interactable = false;
		}
	}

	public void Buy(){
		string coins = hangar.coins.coinsPrefs;
		int hangarIndex = hangar.tankIndex;
		PlayerPrefs.SetInt (coins, PlayerPrefs.GetInt (coins) - hangar.tanks [hangarIndex].tankCost);
		// Setting tankBuyed directly lets HangarManager.Update disable the buy button and enable
		// upgrades on the next frame without reloading prefs.
		hangar.tanks [hangarIndex].tankBuyed = true;
		PlayerPrefs.SetInt (hangar.tanks [hangarIndex].tankPrefs, 1);
		hangar.UpdateCoinsCount ();
		if (Social.localUser.authenticated) {
			Social.ReportProgress ("TANK_BUY_ACHIEVEMENT_ID", 100.0f, (bool success) => {
				if (success) {
					Debug.Log ("You've successfully logged in");
				} else {
					Debug.Log ("Login failed for some reason");
				}
			});
		}
	}
}
