// Stand-in for Unity's Social API (UnityEngine.Social): hands every call to the active platform, or to the local one.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? LocalPlatform.Instance; }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        // Host setting: sign-in succeeds only while an account is present (false by default).
        public static bool accountPresent
        {
            get { return LocalPlatform.Instance.accountPresent; }
            set { LocalPlatform.Instance.accountPresent = value; }
        }

        // Host hook: the progress last reported for an achievement, or null if none was.
        public static double? GetProgress(string achievementID)
        {
            return LocalPlatform.Instance.GetProgress(achievementID);
        }

        // Host hook: signs out, clears progress and the account, and drops the active platform.
        public static void Reset()
        {
            LocalPlatform.Instance.Reset();
            active = null;
        }
    }
}
