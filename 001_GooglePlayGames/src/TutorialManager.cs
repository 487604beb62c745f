/*
 * Writes default settings on the first run. A GameStartPrefs value of 0, which a missing key also
 * reads as, triggers the defaults, and the value is then set to 1. With restart set, the flag is
 * cleared first, so the defaults are written on every Awake.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
    public bool restart;
    public VolumeManager volumeManager;
    public string newGamePrefs = "GameStartPrefs";
    public string coinsPrefs = "CoinsCount";
    public int coinsCount = 2000;

    int gameStart;
    int index;
    private void Awake() {
        if(restart)
            PlayerPrefs.SetInt(newGamePrefs, 0);
        gameStart = PlayerPrefs.GetInt(newGamePrefs);
        if (gameStart == 0) {
            PlayerPrefs.SetInt(newGamePrefs, 1);
            gameStart = 1;

            PlayerPrefs.SetInt("GrassEnable", 1);
            PlayerPrefs.SetInt(coinsPrefs, coinsCount);
            PlayerPrefs.SetFloat("ControlsSizePrefs", 0.5f);
            PlayerPrefs.SetFloat("ButtonsSizePrefs", 0.5f);
            PlayerPrefs.SetInt("GrassEnable", 1);
            PlayerPrefs.SetInt("AutoAimEnable", 1);
            // volumeManager must be assigned, since it both stores and applies the volumes.
            volumeManager.SetAudioVolume(0.5f);
            volumeManager.SetMusicVolume(0.5f);
        }
        
    }

    [ContextMenu("Delete All Prefs")]
    void DeleteAllPrefs() {
        PlayerPrefs.DeleteAll();
    }
}
