/*
 * Handles map selection: SetScene reads the selector's map index and the chosen tank, shows the
 * localized map name and sets whether play can start, and LoadScene loads that map's scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapsManager : MonoBehaviour {
	public LoadSceneASync loader;
	public Selector mapSelector;
	public Text mapNameText;
	public TankSelector tanks;
	public Button startButton;
	public List<Maps> maps = new List<Maps> ();
	public string[] tanksPref;
	public string playerTankPref = "PlayerTank";
	public int scene;

	void Start(){
		SetScene ();
	}

	public void SetScene(){
		scene = mapSelector.index;
		int tankIndex = tanks.tankIndex;
		mapNameText.text = maps [scene].mapName [PlayerPrefs.GetInt ("GameLanguage")];
		// Start is allowed only when the tank's pref is 1 and the map is enabled, and only an
		// owned tank is saved as PlayerTank.
		if (PlayerPrefs.GetInt (tanksPref[tankIndex]) == 1) {
			PlayerPrefs.SetInt (playerTankPref, tanks.tankIndex);
			startButton.interactable = true;
			if(!maps[scene].sceneEnable){
				startButton.interactable = false;
			}
		} else {
			startButton.interactable = false;
		}
	}

	public void LoadScene(){
		loader.DoLoadScene (maps [scene].sceneName);
	}

	[System.Serializable] public class Maps{
		public string[] mapName;
		public string sceneName;
		public bool sceneEnable = true;
	}
}
