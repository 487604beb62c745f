/*
 * Mirrors a slider's value in a float PlayerPrefs key, loading it in Awake and saving it through
 * ChangePrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPrefs : MonoBehaviour {

    public string prefsName;
    public Slider slider;

    void Awake()
    {
        if (slider != null)
        {
            slider.value = PlayerPrefs.GetFloat(prefsName);
        }
    }

    public void ChangePrefs()
    {
        PlayerPrefs.SetFloat(prefsName, slider.value);
    }
}
