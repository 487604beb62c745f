/*
 * Sets a Text to the translation picked by the saved language index, followed by the integer saved
 * under prefsSecondary plus prefsName; Start runs this once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPrefs : MonoBehaviour {

    public string[] translations;
    public string languagePrefsName = "GameLanguage";
    public string prefsSecondary;
    public string prefsName;
    public Text UIText;

    void Start()
    {
        ChangeText();
    }

    public void ChangeText()
    {
        UIText.text = translations[PlayerPrefs.GetInt(languagePrefsName)] + PlayerPrefs.GetInt(prefsSecondary + prefsName);
    }
}
