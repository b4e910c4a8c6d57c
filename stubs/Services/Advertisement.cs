// Stand-in for the ad network (not its SDK): no ad is fetched or shown. Showing an ad takes the
// app's focus, answers Finished and gives the focus back, as a full-screen ad that is watched.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log("Ad shown: " + placementId);
            Engine.Focus(false);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
            Engine.Focus(true);
        }

        internal static void Reset() { initialized = false; }
    }
}
