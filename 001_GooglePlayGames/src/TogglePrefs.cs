/*
 * Keeps a toggle and an integer pref in step, storing on as 1 and off as 0; any other stored value
 * loads as off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePrefs : MonoBehaviour {

    public string prefsName;
    private int prefs;
    public Toggle toggle;

    void Awake()
    {
        prefs = PlayerPrefs.GetInt(prefsName);

        if (toggle != null)
        {
            if(prefs == 1)
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }

            // Writing back right after loading turns a missing or other stored value into an
            // explicit 0 or 1.
            ChangePrefs();
        }
    }

    public void ChangePrefs()
    {
        if (toggle.isOn)
        {
            PlayerPrefs.SetInt(prefsName, 1);
        }
        else
        {
            PlayerPrefs.SetInt(prefsName, 0);
        }

        prefs = PlayerPrefs.GetInt(prefsName);
    }
}
