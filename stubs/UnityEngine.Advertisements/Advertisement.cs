// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ready until the host says what the next ad will report.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static ShowResult? nextResult;

        public static bool isInitialized
        {
            get { return true; }
        }

        // Host hook: makes one ad ready; showing it reports this result.
        public static void SetNextResult(ShowResult result)
        {
            nextResult = result;
        }

        internal static void Reset()
        {
            nextResult = null;
        }

        public static bool IsReady()
        {
            return nextResult.HasValue;
        }

        // With no ad ready nothing is shown and no result is reported.
        public static void Show(string placementId, ShowOptions options)
        {
            if (!nextResult.HasValue)
            {
                return;
            }
            ShowResult result = nextResult.Value;
            nextResult = null;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
