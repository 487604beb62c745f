/*
 * Runs the upgrade purchase dialog. Open targets the next level of one hangar upgrade, and Up and
 * Down choose a target level. UpdateInfo prices every step from the current level to the target,
 * and DoUpdate spends the coins and saves the target level through HangarManager.UpdateTank.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateManager : MonoBehaviour {
	public HangarManager hangar;
	/// <summary>
	/// This limit is separate from HangarManager.updatesLimit, and Up and Down cycle up to this
	/// value.
	/// </summary>
	public int updatesLimit = 6;
	public Button buyButton;
	[Header("Texts")]
	public Text nameText;
	public Text amountText;
	public string[] amountString;
	public Text costText;
	public string[] costString;
	public Text infoText;
	public int updateAmount;
	public int updateIndex;
	public float cost;

	public void Open(int UpdateIndex){
		int gameLanguage = PlayerPrefs.GetInt ("GameLanguage");
		updateIndex = UpdateIndex;
		updateAmount = hangar.updates [updateIndex].amount + 1;
		// Prices one step as updateCost[amount] times the tank's costMultiple, rounded, so amount
		// must be below the cost array length.
		cost = Mathf.RoundToInt(hangar.updates [updateIndex].updateCost [updateAmount-1] * hangar.tanks[hangar.tankIndex].costMultiple);
		costText.text = costString [gameLanguage] + cost;
		nameText.text = hangar.updates [updateIndex].updateName [gameLanguage];
		amountText.text = amountString [gameLanguage] + updateAmount;
		infoText.text = hangar.updates [updateIndex].updateInfo [gameLanguage];
		string coins = hangar.coins.coinsPrefs;
		if (PlayerPrefs.GetInt (coins) >= cost) {
			buyButton.interactable = true;
		}
		else {
			buyButton.interactable = false;
		}
	}

	public void DoUpdate(){
		string coins = hangar.coins.coinsPrefs;
		PlayerPrefs.SetInt (coins, PlayerPrefs.GetInt(coins) - Mathf.RoundToInt(cost));
		hangar.UpdateCoinsCount ();
		hangar.UpdateTank (updateIndex, updateAmount);
	}

	public void Up(){
		// Wraps from the limit back to the next level, while Down wraps the other way.
		if (updateAmount < updatesLimit) {
			updateAmount ++;
		}
		else {
			updateAmount = hangar.updates [updateIndex].amount + 1;
		}
		UpdateInfo ();
	}
	
	public void Down(){
		if (updateAmount > hangar.updates [updateIndex].amount + 1) {
			updateAmount --;
		}
		else {
			updateAmount = updatesLimit;
		}
		UpdateInfo ();
	}

	public void UpdateInfo(){
		int gameLanguage = PlayerPrefs.GetInt ("GameLanguage");
		amountText.text = amountString [gameLanguage] + updateAmount;
		cost = 0f;
		// Sums the steps from the current level to the target; for example, level 2 to 4 with
		// costs 100 and 150 gives 250, and times 1.2 gives 300.
		for (int i = hangar.updates[updateIndex].amount; i < updateAmount; i ++) {
			cost += hangar.updates [updateIndex].updateCost [i];
		}
		cost *= hangar.tanks [hangar.tankIndex].costMultiple;
		cost = Mathf.RoundToInt (cost);
		costText.text = costString [gameLanguage] + cost;
		infoText.text = hangar.updates [updateIndex].updateInfo [gameLanguage];
		string coins = hangar.coins.coinsPrefs;
		if (PlayerPrefs.GetInt (coins) >= cost) {
			buyButton.interactable = true;
		}
		else {
			buyButton.interactable = false;
		}
	}
}
