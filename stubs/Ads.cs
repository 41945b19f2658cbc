// Stand-in for the ad network: a rewarded ad that plays through and reports it was watched to the end.
using System;

namespace Ads
{
    public static class RewardedAd
    {
        public static void Show(Action<bool> finished)
        {
            finished(true);
        }
    }
}
