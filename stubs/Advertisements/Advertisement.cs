// Stand-in for Unity Ads: a rewarded video that is asked for plays to its end and reports Finished on the next frame.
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
        /// <summary>Called once with the outcome of the ad, on a later frame.</summary>
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        /// <summary>Plays the ad to its end and reports Finished on the next frame.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Finished;
            Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
            global::UnityEngine.Debug.Log("Advertisement: showing \"" + placementId + "\" -> " + result);
            if (callback != null)
                global::UnityEngine.PlayerLoop.Post(() => callback(result));
        }
    }
}
