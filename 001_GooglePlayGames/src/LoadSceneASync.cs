/*
 * Shows a loading screen while a scene loads in the background. DoLoadScene starts the load with
 * activation held back, and Update reports progress until the load is ready. Loaded then either
 * shows a button or calls ActivateScene, which fades the screen and releases activation after
 * loadTime real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadSceneASync : MonoBehaviour {
    [Header("ASync Operation")]
    public bool loadAutomatically;
    public MenuController controller;
    public Text loadText;
    public MenuController loadMenu;
    public MenuController loadDoneMenu;
    public UIFade loadFade;
    public float loadTime;
    public GameObject activateSceneButton;
    AsyncOperation async;
    bool load;
    string scene;
    bool done;
    [Header("Loading Icon")]
    public Animator loadingIcon;
    public string loadingClip;
    public string loadingFadeClip;
    public Animator loadDoneText;
    public string loadDoneTextStart;
    public string loadDoneTextLoop;

    int languageIndex;
    public string[] loadString = new string[2];
    // Use this for initialization
    void Start () {
        Time.timeScale = 1f;
        loadingIcon.Play(loadingClip);
	}
	
	public void DoLoadScene(string sceneName) {
        // The load flag lets only the first call start loading; later calls are ignored.
        if (!load) {
            load = true;
            scene = sceneName;
            controller.SwitchMenu();
            loadMenu.SwitchMenu();
            async = SceneManager.LoadSceneAsync(scene);
            async.allowSceneActivation = false;
            languageIndex = PlayerPrefs.GetInt("GameLanguage");
        }
    }

    void Update() {
        if (async != null) {
            loadText.text = loadString[languageIndex] + " " + 100 + "%";
            // With allowSceneActivation false, Unity stops progress at 0.9, so 0.9 marks a
            // finished load; below it, a progress of 0.456 displays as 46%.
            if (async.progress >= 0.9f) {
                // done keeps Loaded from running again on later frames while progress stays at
                // 0.9.
                if (!done) {
                    done = true;
                    Loaded();
                }
            } else {
                loadText.text = loadString[languageIndex] + " " + Mathf.RoundToInt(async.progress * 100) + "%";
            }
        }
    }

    void Loaded() {
        loadMenu.SwitchMenu();
        loadingIcon.CrossFade(loadingFadeClip, 0.1f);
        if (!loadAutomatically) {
            activateSceneButton.SetActive(true);
            loadDoneMenu.SwitchMenu();
            loadDoneText.Play(loadDoneTextStart);
        } else {
            ActivateScene();
        }
    }

    public void ActivateScene() {
        FadeASync();
        StartCoroutine(LoadScene());
    }

    void FadeASync() {
        loadFade.gameObject.SetActive(true);
        loadFade.InverseFade();

    }

    IEnumerator LoadScene() {
        // The wait uses real time and gives the fade loadTime seconds before the new scene
        // replaces this one.
        yield return new WaitForSecondsRealtime(loadTime);
        async.allowSceneActivation = true;
    }
}
