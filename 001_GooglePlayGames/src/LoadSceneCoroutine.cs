/*
 * Loads sceneName after waiting loadTime real seconds, starting on Awake when loadOnAwake is set;
 * the wait ignores Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneCoroutine : MonoBehaviour {
    public bool loadOnAwake = true;
    public float loadTime;
    public string sceneName;

    AsyncOperation async;
    // Use this for initialization
    void Awake () {
	    if(loadOnAwake) {
            StartCoroutine(StartLoading());
        }
	}
    IEnumerator StartLoading() {
        yield return new WaitForSecondsRealtime(loadTime);
        SceneManager.LoadScene(sceneName);
    }
}
