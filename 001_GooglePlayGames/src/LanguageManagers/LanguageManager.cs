/*
 * Applies the saved language index to localized UI. LanguageManager gathers the TextLanguage,
 * DropdownLanguage and SpriteLanguage components under itself, plus a HangarManager, and
 * ChangeLanguage passes the index to each of them and to an assigned GameManager. Translation data
 * lives in three inspector lists. UpdateEditor copies it out of the components, and UpdateManagers
 * copies it back by position, which Awake does in play mode before applying the language.
 */
using UnityEngine;
using System.Collections.Generic;
using LanguageManagers;

namespace LanguageManagers{
	[System.Serializable]
	public class OptionsTranslation {
		public string[] translations;
	}
	
	[RequireComponent(typeof(UnityEngine.UI.Dropdown))]
	public class DropdownLanguage : MonoBehaviour {
		private UnityEngine.UI.Dropdown dropdown;
		public List<OptionsTranslation> options = new List<OptionsTranslation> ();

		void Awake () {
			dropdown = GetComponent<UnityEngine.UI.Dropdown>();
			ChangeLanguage(PlayerPrefs.GetInt("GameLanguage"));
		}

		/// <summary>
		/// Rebuilds the dropdown entries from the translation set for this language, so index must
		/// be below options.Count.
		/// </summary>
		public void ChangeLanguage(int index){
			if (dropdown != null) {
				dropdown.ClearOptions ();
				for (int i = 0; i < options[index].translations.Length; i ++) {
					dropdown.options.Add(new UnityEngine.UI.Dropdown.OptionData(){text = options[index].translations[i]});
				}
				// Makes the caption show the new text of the selected entry.
				dropdown.RefreshShownValue ();
			}
		}
	}
}

/// <summary>
/// ExecuteInEditMode makes Awake run in the editor too, so Awake checks isPlaying before touching
/// components.
/// </summary>
[ExecuteInEditMode]
public class LanguageManager : MonoBehaviour {
	private TextLanguage[] texts;
	private DropdownLanguage[] dropdowns;
	private SpriteLanguage[] sprites;
	private HangarManager hangar;
	public GameManager gameManager;
	[System.Serializable]
	public class TextManager {
		[HideInInspector] public string name;
		public TextLanguage component;
		public string[] translations;
	}
	[System.Serializable]
	public class DropdownManager {
		[HideInInspector] public string name;
		public DropdownLanguage component;
		public List<OptionsTranslation> options = new List<OptionsTranslation> ();
	}
	[System.Serializable]
	public class SpriteManager {
		[HideInInspector] public string name;
		public SpriteLanguage component;
		public Sprite[] sprites;
	}
	
	public List<TextManager> textManager = new List<TextManager> ();
	public List<DropdownManager> dropdownManager = new List<DropdownManager> ();
	public List<SpriteManager> spriteManager = new List<SpriteManager> ();

	void Awake () {
		if (Application.isPlaying) {
			GetLanguageComponents ();
			UpdateManagers ();
			ChangeLanguage (PlayerPrefs.GetInt ("GameLanguage"));	
		}
	}

	public void UpdateEditor(){
		GetLanguageComponents ();
		// Each list is rebuilt from scratch in child order, and its arrays and lists are shared by
		// reference with the components rather than copied.
		textManager.Clear ();
		for (int i = 0; i < texts.Length; i ++) {
			textManager.Add(new TextManager());
			textManager[i].name = texts[i].gameObject.name;
			textManager[i].component = texts[i];
			textManager[i].translations = texts[i].translations;
		}
		
		dropdownManager.Clear ();
		for (int i = 0; i < dropdowns.Length; i ++) {
			dropdownManager.Add(new DropdownManager());
			dropdownManager[i].name = dropdowns[i].gameObject.name;
			dropdownManager[i].component = dropdowns[i];
			dropdownManager[i].options = dropdowns[i].options;
		}
		
		spriteManager.Clear ();
		for (int i = 0; i < sprites.Length; i ++) {
			spriteManager.Add(new SpriteManager());
			spriteManager[i].name = sprites[i].gameObject.name;
			spriteManager[i].component = sprites[i];
			spriteManager[i].sprites = sprites[i].sprites;
		}
	}

	public void UpdateManagers(){
		GetLanguageComponents ();
		// Entries are paired by position, so child order and counts must match those captured by
		// UpdateEditor; a list longer than the found components indexes out of range.
		for (int i = 0; i < textManager.Count; i ++) {
			texts[i].translations = textManager[i].translations;
		}
		
		for (int i = 0; i < dropdownManager.Count; i ++) {
			dropdowns[i].options = dropdownManager[i].options;
		}
		
		for (int i = 0; i < spriteManager.Count; i ++) {
			sprites[i].sprites = spriteManager[i].sprites;
		}
	}

	[ContextMenu("Get Language Components")]
	void GetLanguageComponents(){
		// Passing true includes inactive children.
		texts = GetComponentsInChildren<TextLanguage> (true);
		dropdowns = GetComponentsInChildren<DropdownLanguage> (true);
		sprites = GetComponentsInChildren<SpriteLanguage> (true);
		hangar = GetComponentInChildren<HangarManager> (true);
	}

	public void ChangeLanguage(int index){
		// Unity's object bool check skips a GameManager that is unassigned or destroyed.
		if (gameManager) {
			gameManager.ChangeLanguage(index);
		}
		for (int i = 0; i < texts.Length; i ++) {
			texts[i].ChangeLanguage(index);
		}
		for (int i = 0; i < dropdowns.Length; i ++) {
			dropdowns[i].ChangeLanguage(index);
		}
		for (int i = 0; i < sprites.Length; i ++) {
			sprites[i].ChangeLanguage(index);
		}
		if (hangar) {
			hangar.ChangeLanguage(index);
		}
	}
}
