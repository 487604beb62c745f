/*
 * Shows a rewarded ad on request. When the ad finishes, it grants addCoins through HangarManager
 * and locks the button for activateTime real seconds. An ad that is not ready opens notReadyMenu,
 * a failed one opens errorMenu, and a skipped view grants nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ShowAds : MonoBehaviour
{

    public HangarManager manager;
    public Button button;
    public MenuController notReadyMenu;
    public MenuController errorMenu;
    private bool oneTime;

    public float activateTime = 0.5f;
    public int addCoins = 500;
    public bool enableTestMode = true;

    public void ShowAd()
    {
        // If ads are not initialized, the call does nothing at all.
        if (Advertisement.isInitialized)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = HandleAdResult });
            }
            else
            {
                notReadyMenu.SwitchMenu();
            }
        }
    }

    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    // oneTime blocks a second reward until ActivateButton resets it.
                    if (!oneTime)
                    {
                        oneTime = true;
                        button.interactable = false;
                        StartCoroutine(ActivateButton());
                        manager.AddCoins(addCoins);
                    }
                    break;
                }
            case ShowResult.Failed:
                {
                    errorMenu.SwitchMenu();
                    break;
                }
        }
    }


    private IEnumerator ActivateButton()
    {
        // This is a realtime wait, so the button unlocks even while timeScale is 0.
        yield return new WaitForSecondsRealtime(activateTime);
        oneTime = false;
        button.interactable = true;
    }
}
