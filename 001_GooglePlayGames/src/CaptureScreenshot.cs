/*
 * Saves a numbered screenshot under persistent storage and keeps the running count in PlayerPrefs.
 */
using UnityEngine;
using System.IO;

public class CaptureScreenshot : MonoBehaviour {

    public string fileName = "T-34: RFTA ";

    public void Capture()
    {
        // A missing key reads as 0, so the first capture is named with "(0)".
        int s = PlayerPrefs.GetInt("Screenshot");

        var screenshotName = fileName + "(" + s + ")";

        Application.CaptureScreenshot(Path.Combine(Application.persistentDataPath, screenshotName));
          
        PlayerPrefs.SetInt("Screenshot", s + 1);
    }
}
