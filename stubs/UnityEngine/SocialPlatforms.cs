// Stand-in for Unity's social API types (UnityEngine.SocialPlatforms): the user and platform interfaces and the default local platform.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Only three members here; Unity's ISocialPlatform also declares leaderboard, score,
    /// user-loading and achievement-loading members, and Unity's ILocalUser also lists friends and
    /// underage.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    // Holds the one account and achievement state; Social and PlayGamesPlatform both work over it.
    public class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public static readonly LocalPlatform Instance = new LocalPlatform();

        internal bool accountPresent;
        private bool signedIn;
        private readonly SortedDictionary<string, double> progress = new SortedDictionary<string, double>(StringComparer.Ordinal);

        private LocalPlatform()
        {
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (accountPresent)
            {
                signedIn = true;
            }
            callback(accountPresent);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn)
            {
                this.progress[achievementID] = progress;
            }
            callback(signedIn);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements:");
            foreach (KeyValuePair<string, double> entry in progress)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}: {1}%", entry.Key, entry.Value));
            }
        }

        internal double? GetProgress(string achievementID)
        {
            double value;
            if (progress.TryGetValue(achievementID, out value))
            {
                return value;
            }
            return null;
        }

        internal void Reset()
        {
            accountPresent = false;
            signedIn = false;
            progress.Clear();
        }
    }
}
