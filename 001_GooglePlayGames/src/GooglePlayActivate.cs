/*
 * Signs the local user in to the social platform and, on success, activates the Play Games
 * platform and sets the authenticated flag. Authenticate runs in Awake and again every frame from
 * Update, but it only starts a sign-in while the flag is false. ShowAchievementsUI opens the
 * achievements screen only if the flag is already true after its retry. On failure, the error menu
 * gets SetSwitch(false) only while PlayGamesShowing is 0, which ShowingPrefs writes as 1 or 0.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlayActivate : MonoBehaviour {

    private int menuActive;
    private bool authenticated;
    public MenuController errorMenu;

    void Awake()
    {
        Authenticate();
    }

    void Update()
    {
        Authenticate();
    }

    public void ShowAchievementsUI()
    {
        if (!authenticated)
        {
            Authenticate();
        }

        if (authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void Authenticate()
    {
        if (!authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Activate();
                    authenticated = true;
                }
                else
                {
                    if(PlayerPrefs.GetInt("PlayGamesShowing") == 0)
                    {
                        errorMenu.SetSwitch(false);
                    } 
                }
            });
        }
    }

    public void ShowingPrefs(bool i)
    {
        if (i)
        {
            PlayerPrefs.SetInt("PlayGamesShowing", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayGamesShowing", 0);
        }
    }
}
