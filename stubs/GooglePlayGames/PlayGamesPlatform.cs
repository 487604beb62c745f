// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): once activated it works over the local platform's account and progress.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser
        {
            get { return LocalPlatform.Instance.localUser; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            LocalPlatform.Instance.ReportProgress(achievementID, progress, callback);
        }

        public void ShowAchievementsUI()
        {
            LocalPlatform.Instance.ShowAchievementsUI();
        }
    }
}
