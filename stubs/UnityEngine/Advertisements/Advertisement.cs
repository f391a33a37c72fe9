// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, showing one logs it and reports it finished.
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
        // Only a test sets this, to have a shown ad fail.
        internal static bool fails;

        public static bool IsReady(string placementId = null)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement: showing " + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(fails ? ShowResult.Failed : ShowResult.Finished);
        }
    }
}
