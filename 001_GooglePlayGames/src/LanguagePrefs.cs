/*
 * Stores the chosen language index under prefsName. Awake shows the saved index in the dropdown,
 * and ChangeLanguagePrefs saves a new index and passes it to the manager when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguagePrefs : MonoBehaviour {

    public LanguageManager manager;
    public Dropdown languageDropdown;
    public string prefsName = "GameLanguage";

    void Awake()
    {
        if(languageDropdown != null)
        {
            languageDropdown.value = PlayerPrefs.GetInt(prefsName);
        }
    }

    public void ChangeLanguagePrefs(int i)
    {
        PlayerPrefs.SetInt(prefsName, i);

        if (manager != null) manager.ChangeLanguage(i);
    }
}
