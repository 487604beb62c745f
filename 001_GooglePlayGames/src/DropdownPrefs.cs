/*
 * Keeps a dropdown's selected index in an integer PlayerPrefs key: Start loads it, and ChangePrefs
 * saves the current selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownPrefs : MonoBehaviour {

    public string prefsName;
    public Dropdown dropdown;

    void Start()
    {
        if (dropdown != null)
        {
            dropdown.value = PlayerPrefs.GetInt(prefsName);
        }
    }

    public void ChangePrefs()
    {
        PlayerPrefs.SetInt(prefsName, dropdown.value);
    }
}
