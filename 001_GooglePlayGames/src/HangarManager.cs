/*
 * Drives the tank hangar screen by tracking the selected tank index and loading each tank's
 * ownership, upgrade levels and secondary gun choice from PlayerPrefs keys built as tankPrefs plus
 * a suffix. ChangeTank, SetScrollIndex and the buy managers change that state, then SetPrefs
 * reloads the per-tank values that Update animates every frame. The gun choice is stored per tank
 * as 1 to highlight the fire button or 0 for the gun button, and 2 is written for tanks without
 * secondary guns.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HangarManager : MonoBehaviour {
	public CoinsPrefs coins;
	public int updatesLimit = 6;
	public float[] fillOffset;
	public string languagePrefs = "GameLanguage";
	public List<Updates> updates = new List<Updates> ();
	public List<Tanks> tanks = new List<Tanks> ();
	public Gradient updateGradient;
	public Button tankBuyButton;
	public Text priceText;
	public string[] priceString;
	[SerializeField] public int tankIndex;
	[Header("Tanks Secondary Gun")]
	public string gunTypePrefs = "GunType";
	public string fireBuyPref = "FireBuy";
	/// <summary>
	/// Cached gun type of the current tank, read by Update and SetGunPrefs; SetPrefs reloads it and
	/// forces 0 while fire is not bought.
	/// </summary>
	private int gunPref;
	public MenuController buyFireMenu;
	public FireBuyManager fireBuyManager;
	public Button fireButton;
	public Button gunButton;
	private Image fireImage;
	private Image gunImage;
	public Color selectedColor;
	public Color fadeColor;
	public Color disabledColor;
	public float colorSmooth;
	
	void Awake(){
		// Restores the saved tank first, but the SetPrefs inside ChangeTank runs before the
		// ownership defaults below are written, so SetPrefs is called again at the end.
		ChangeTank (PlayerPrefs.GetInt ("TankIndex"));
		fireImage = fireButton.GetComponent<Image> ();
		gunImage = gunButton.GetComponent<Image> ();
		for (int i = 0; i < tanks.Count; i ++) {
			// Default tanks are marked owned on every start, so they come back owned even after
			// Delete Tanks Prefs.
			if(tanks[i].defaultTank){
				PlayerPrefs.SetInt(tanks[i].tankPrefs, 1);
			}
			int checkTank = PlayerPrefs.GetInt(tanks[i].tankPrefs);
			if(checkTank == 1){
				tanks[i].tankBuyed = true;
			}
			else {
				tanks[i].tankBuyed = false;
			}
			// This local string shadows the int field gunPref only inside the loop; the code below
			// uses the field.
			string gunPref = tanks[i].tankPrefs + gunTypePrefs;
			if(!tanks[i].useSecondaryGuns){
				// Tanks without secondary guns get gun type 2, which matches neither the 0 nor the
				// 1 branch elsewhere.
				PlayerPrefs.SetInt(gunPref, 2);
			}
		}
		if(!tanks[tankIndex].useSecondaryGuns){
			fireButton.interactable = false;
			gunButton.interactable = false;
		} else {
			gunPref = PlayerPrefs.GetInt(tanks[tankIndex].tankPrefs + gunTypePrefs);
			fireButton.interactable = true;
			gunButton.interactable = true;
			if(gunPref == 1){
				fireImage.color = selectedColor;
				gunImage.color = fadeColor;
			}
			if(gunPref == 0){
				fireImage.color = fadeColor;
				gunImage.color = selectedColor;
			}
		}
		SetPrefs ();
	}

	[ContextMenu("Delete Tanks Prefs")]
	void DeleteTanksPrefs(){
		for (int i = 0; i < tanks.Count; i ++) {
			PlayerPrefs.DeleteKey(tanks[i].tankPrefs);
		}
	}
		
	[ContextMenu("Delete Updates Prefs")]
	void DeleteUpdatesPrefs(){
		for (int i = 0; i < updates.Count; i ++) {
			for(int id = 0; id < tanks.Count; id ++){
				string updatePrefs = tanks[id].tankPrefs + updates[i].updatePrefs;
				PlayerPrefs.DeleteKey(updatePrefs);
			}
		}
	}

	public void AddCoins(int count){
		string coinsPrefs = coins.coinsPrefs;
		PlayerPrefs.SetInt (coinsPrefs, PlayerPrefs.GetInt(coinsPrefs) + count);
		coins.UpdateCoinsCount ();
	}

	public void UpdateCoinsCount(){
		coins.UpdateCoinsCount ();
	}

	void Update () {
		for (int i = 0; i < updates.Count; i ++) {
			int amount = updates[i].amount;
			// fillOffset is indexed by level, so it needs updatesLimit + 1 entries; the bar eases
			// toward its target and its colour follows the gradient at the current fill.
			updates[i].mask.fillAmount = Mathf.Lerp (updates[i].mask.fillAmount, fillOffset[amount], Time.deltaTime * updates[i].fillSmooth);
			updates[i].image.color = Color.Lerp (updates[i].image.color, updateGradient.Evaluate(updates[i].mask.fillAmount), Time.deltaTime * colorSmooth);
			// Upgrade buttons work only on an owned tank whose upgrade is below the level limit.
			if(tanks[tankIndex].tankBuyed){
				if(updates[i].amount == updatesLimit){
					updates[i].updateButton.interactable = false;
				}
				else{
					updates[i].updateButton.interactable = true;
				}
			} else {
				updates[i].updateButton.interactable = false;
			}
		}
		if(tanks[tankIndex].tankBuyed){
			tankBuyButton.interactable = false;
		} else {
			tankBuyButton.interactable = true;
		}
		// Gun buttons ease toward the selected or faded colour by gunPref when the tank is owned,
		// both to selected while it is unowned, and to disabledColor for tanks without secondary
		// guns.
		if (tanks [tankIndex].useSecondaryGuns) {
						if (tanks [tankIndex].tankBuyed) {
								fireButton.interactable = true;
								gunButton.interactable = true;
								if (gunPref == 1) {
										fireImage.color = Color.Lerp (fireImage.color, selectedColor, Time.deltaTime * colorSmooth);
										gunImage.color = Color.Lerp (gunImage.color, fadeColor, Time.deltaTime * colorSmooth);
								}
								if (gunPref == 0) {
										fireImage.color = Color.Lerp (fireImage.color, fadeColor, Time.deltaTime * colorSmooth);
										gunImage.color = Color.Lerp (gunImage.color, selectedColor, Time.deltaTime * colorSmooth);
								}
						} else {
								fireImage.color = Color.Lerp (fireImage.color, selectedColor, Time.deltaTime * colorSmooth);
								gunImage.color = Color.Lerp (gunImage.color, selectedColor, Time.deltaTime * colorSmooth);
								fireButton.interactable = false;
								gunButton.interactable = false;
						}
				} else {
						fireImage.color = Color.Lerp (fireImage.color, disabledColor, Time.deltaTime * colorSmooth);
						gunImage.color = Color.Lerp (gunImage.color, disabledColor, Time.deltaTime * colorSmooth);
						fireButton.interactable = false;
						gunButton.interactable = false;
				}
	}
	
	public void SetGunPrefs(){
		string fireBuy = tanks [tankIndex].tankPrefs + fireBuyPref;
		// Until fire is bought for this tank, pressing opens the fire purchase menu instead of
		// toggling.
		if(PlayerPrefs.GetInt(fireBuy) == 0){
			buyFireMenu.SwitchMenu();
			fireBuyManager.Open();
		} else {
			string gunTypePrefs = tanks[tankIndex].tankPrefs + this.gunTypePrefs;
			gunPref = PlayerPrefs.GetInt(gunTypePrefs);
			// Toggles between 0 and 1. The second if still sees the old field value, so one call
			// flips only once, and type 2 is left unchanged.
			if(gunPref == 1){
				PlayerPrefs.SetInt(gunTypePrefs, 0);
			}
			if(gunPref == 0){
				PlayerPrefs.SetInt(gunTypePrefs, 1);
			}
			gunPref = PlayerPrefs.GetInt(gunTypePrefs);
		}
	}
	
	public void UpdateTank(int updateIndex, int amount){
		string updatePrefs = tanks [tankIndex].tankPrefs + updates [updateIndex].updatePrefs;
		string playerPrefs = tanks [tankIndex].tankPrefs + updates [updateIndex].playerPrefs;
		// Stores the new level and, under the playerPrefs key, the fill value for that level; for
		// example, level 3 saves fillOffset[3].
		PlayerPrefs.SetInt (updatePrefs, amount);
		updates [updateIndex].amount = amount;
		PlayerPrefs.SetFloat (playerPrefs, fillOffset [updates [updateIndex].amount]);
	}

	public void SetPrefs(){
		priceText.text = tanks [tankIndex].tankCost + " " + priceString[PlayerPrefs.GetInt("GameLanguage")];
		for (int i = 0; i < updates.Count; i ++) {
			string updatePrefs = tanks [tankIndex].tankPrefs + updates [i].updatePrefs;
			// Missing keys read as 0, so an upgrade that was never bought starts at fillOffset[0].
			updates[i].amount = PlayerPrefs.GetInt(updatePrefs);
		}
		string fireBuy = tanks [tankIndex].tankPrefs + fireBuyPref;
		if(PlayerPrefs.GetInt(fireBuy) == 0){
			gunPref = 0;
		} else {
			string gunTypePrefs = tanks[tankIndex].tankPrefs + this.gunTypePrefs;
			gunPref = PlayerPrefs.GetInt(gunTypePrefs);
		}
	}
	
	public void SetScrollIndex(float value){
		// Maps the scroll value to an index by rounding value * 1.5; for example, 0.5 gives 0.75
		// and tank 1. Unlike ChangeTank, this does not save TankIndex.
		tankIndex = Mathf.RoundToInt (value * 1.5f);
		tanks[tankIndex].name.text = tanks[tankIndex].tankName;
		tanks[tankIndex].info.text = tanks[tankIndex].tankInfo[PlayerPrefs.GetInt(languagePrefs)];
		SetPrefs ();
	}

	public void ChangeLanguage(int index){
		// Only the current tank's info text is relocalized here; other tanks get theirs when they
		// are selected.
		tanks [tankIndex].info.text = tanks [tankIndex].tankInfo [index];
	}

	public void ChangeTank(int index){
		tankIndex = index;
		tanks[tankIndex].name.text = tanks[tankIndex].tankName;
		tanks[tankIndex].info.text = tanks[tankIndex].tankInfo[PlayerPrefs.GetInt(languagePrefs)];
		PlayerPrefs.SetInt ("TankIndex", index);
		SetPrefs ();
	}

	[System.Serializable] public class Updates{
		public string updatePrefs;
		public string playerPrefs;
		public Image mask;
		public Image image;
		public Button updateButton;
		/// <summary>
		/// Cost of each step, where index 0 is the step to level 1; UpdateManager sums these.
		/// </summary>
		public int[] updateCost;
		public string[] updateName;
		public string[] updateInfo;
		public int amount;
		public float fillSmooth = 5f;

	}
	
	[System.Serializable] public class Tanks{
		public string tankPrefs;
		public bool defaultTank;
		[HideInInspector] public bool tankBuyed;
		public bool useSecondaryGuns;
		[Header("Tank Text Info")]
		public Text name;
		public string tankName;
		public Text info;
		public string[] tankInfo;
		public int tankCost = 10000;
		/// <summary>
		/// Scales the upgrade and fire prices, but not tankCost.
		/// </summary>
		public float costMultiple = 1f;
	}
}
