/*
 * Plays rewarded video ads through either Unity Ads or Google Mobile Ads, chosen by IsGoogleAd,
 * and grants one of two rewards. The plain show methods grant ReadTextSpeech's ExtraReward, and
 * the variants ending in 1 grant PlayerState's ResetStat plus ResetPointTimer. Unity Ads results
 * arrive in HandleShowResult or HandleShowResult1, which grant at once. On the Google path,
 * RewardNumber records which reward was asked for, the rewarded event turns it into AdReward1 or
 * AdReward2, and Update applies that flag. After a close or a failed load the Google ad is loaded
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdvertSingleton : MonoBehaviour
{

    /// <summary>
    /// Set in Start, so it is null until this component has started; other scripts reach the ad
    /// logic through it.
    /// </summary>
    public static AdvertSingleton Instance;

    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

    private bool rewardBasedEventHandlersSet;
    public int RewardNumber;

    private GoogleMobileAds.Api.AdRequest request;
    private string adUnitId;

    /// <summary>
    /// Set by HandleRewardBasedVideoRewarded, then consumed and cleared by Update.
    /// </summary>
    public bool AdReward1, AdReward2;
    public bool IsGoogleAd;

    public void ShowRewardedAd()
    {
        if (IsGoogleAd)
        {
            ShowGoogleRewardedAd();
        }
        else
        {
            Debug.Log(Advertisement.IsReady("rewardedVideo"));
            // When no Unity ad is ready, ReadTextSpeech.NoVideo is called instead and no reward is
            // given.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                ReadTextSpeech.Instance.NoVideo();
            }
        }
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                ReadTextSpeech.Instance.ExtraReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void ShowRewardedAd1()
    {
        if (IsGoogleAd)
        {
            ShowGoogleRewardedAd1();
        }
        else
        {
            Debug.Log(Advertisement.IsReady("rewardedVideo"));
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult1 };
                Advertisement.Show("rewardedVideo", options);
            }
        }
    }
    void HandleShowResult1(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // As on the Google path in Update, the reset starts ResetPointTimer.
                PlayerState.Instance.ResetStat();
                ResetPointTimer.Instance.StartTimer();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;

        rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

        // Subscribes the handlers to the shared Google video object once per component instance.
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }

        // Only the Google path preloads an ad here; otherwise request and adUnitId stay unset.
        if (IsGoogleAd)
        {
            RequestRewardBasedVideo0();
        }

        AdReward1 = false;
        AdReward2 = false;
    }

    void Update()
    {
        // Each flag is cleared after its reward runs, so one rewarded event grants exactly one
        // reward.
        if (AdReward1)
        {
            ReadTextSpeech.Instance.ExtraReward();
            AdReward1 = false;
        }

        if (AdReward2)
        {
            PlayerState.Instance.ResetStat();
            ResetPointTimer.Instance.StartTimer();
            AdReward2 = false;
        }
    }

    public void RequestRewardBasedVideo0()
    {
        adUnitId = "ca-app-pub-0000000000000000/0000000000";
        if (Debug.isDebugBuild)
            adUnitId = "ca-app-pub-3940256099942544/5224354917";
        // Create an empty ad request.
        request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.

        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowGoogleRewardedAd()
    {
        // Marks the request as the ExtraReward kind, overwriting any RewardNumber copied in by
        // Advert. If no ad is loaded, a load is started and nothing is shown or rewarded on this
        // call.
        RewardNumber = 0;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            rewardBasedVideo.LoadAd(request, adUnitId);
        }
    }
    public void ShowGoogleRewardedAd1()
    {
        RewardNumber = 1;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            rewardBasedVideo.LoadAd(request, adUnitId);
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Retries the load straight away with the same request and unit id.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Loads the next ad as soon as one closes, so a later show call can find it loaded.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        // RewardNumber 0 maps to AdReward1 and 1 maps to AdReward2; any other value grants
        // nothing.
        if (RewardNumber == 0)
        {
            AdReward1 = true;
        }
        else if (RewardNumber == 1)
        {
            AdReward2 = true;
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
}
