/*
 * Loads a named scene or reloads the active one, and resets Time.timeScale to 1 when the object
 * wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadScene : MonoBehaviour {

    private void Awake() {
        Time.timeScale = 1f;
    }

    public void DoLoadScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }

    public void RestartScene() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
