/*
 * Toggles an exit menu on Escape, ignores toggles until workTime seconds after startup, and quits
 * the application on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ExitMenu : MonoBehaviour {
    bool work;
    public float workTime = 0.5f;
    public MenuController exitMenu;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Time.time counts from startup, so a workTime of 0.5 drops any toggle in the first half
        // second.
        if (Time.time >= workTime) {
            work = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnApplicationPause();
        }
    }

    public void OnApplicationPause() {
        if (work) {
            exitMenu.SwitchMenu();
        }
    }

    public void Exit() {
        Application.Quit();
    }

}
