/*
 * Picks a sprite or a text string for the current language. Each component reads the GameLanguage
 * pref in Awake and uses it as an index into its own array, and ChangeLanguage can switch it
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanguageManagers {
    [RequireComponent(typeof(Image))]
    public class SpriteLanguage : MonoBehaviour {
        Image image;
        public Sprite[] sprites;
        void Awake() {
            image = GetComponent<Image>();
            ChangeLanguage(PlayerPrefs.GetInt("GameLanguage"));
        }
        public void ChangeLanguage(int index) {
            // Each array needs an entry for every language index in use.
            if(image != null)
            image.sprite = sprites[index];
        }
    }
    [RequireComponent(typeof(Text))]
    public class TextLanguage : MonoBehaviour {
        Text text;
        public string[] translations;
        void Awake() {
            text = GetComponent<Text>();
            ChangeLanguage(PlayerPrefs.GetInt("GameLanguage"));
        }
        public void ChangeLanguage(int index) {
            if (text != null)
                text.text = translations[index];
        }
    }
}
