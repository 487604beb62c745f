/*
 * Stores music and overall volume in PlayerPrefs and applies them to the music source and the
 * AudioListener. Awake restores them, and a key that was never saved reads as 0, which is silent.
 */
using UnityEngine;

public class VolumeManager : MonoBehaviour {
    public AudioSource music;
    public string musicPrefs;
    public string volumePrefs;

    private void Awake() {
        if(music)
        music.volume = PlayerPrefs.GetFloat(musicPrefs);
        
        AudioListener.volume = PlayerPrefs.GetFloat(volumePrefs);
    }

    public void SetMusicVolume(float value) {
        PlayerPrefs.SetFloat(musicPrefs, value);

        if(music)
            music.volume = value;
    }

    public void SetAudioVolume(float value) {
        PlayerPrefs.SetFloat(volumePrefs, value);
        AudioListener.volume = value;
    }
}
