// Stand-in for Google Mobile Ads: the arguments of the reward and load-failure events.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>The reward granted when a rewarded video has been watched.</summary>
    public class Reward : EventArgs
    {
    }

    /// <summary>Sent with OnAdFailedToLoad.</summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
