// Stand-in for Google Mobile Ads: a rewarded video that loads on the next frame and, shown, plays to its end.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        private bool loaded;
        private bool loading;

        private RewardBasedVideoAd()
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // a load never fails, and the video never sends the player out of the app
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        /// <summary>
        /// Loads an ad; on the next frame it is loaded (OnAdLoaded). One load runs at a time: asking
        /// again while a load is under way adds nothing.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (loading || IsLoaded())
                return;
            loading = true;
            global::UnityEngine.PlayerLoop.Post(FinishLoad);
        }

        private void FinishLoad()
        {
            loading = false;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>True once a load has finished, until the ad is shown.</summary>
        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows the loaded ad: on the next frame it opens, starts, plays to its end (OnAdRewarded)
        /// and closes. The ad is used up; it must be loaded again. Does nothing when none is loaded.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                global::UnityEngine.Debug.Log("RewardBasedVideoAd: Show called with no ad loaded.");
                return;
            }
            loaded = false;
            global::UnityEngine.PlayerLoop.Post(Play);
        }

        private void Play()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
