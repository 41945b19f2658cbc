/*
 * Shows a rewarded ad through the Ads library and reports the outcome to the caller as an int, 1
 * when the ad finished and 0 otherwise.
 */
using System;
using Ads;

public class AdsController
{
    public static readonly AdsController Instance = new AdsController();

    public void ShowRewarded(Action<int> callback)
    {
        RewardedAd.Show((finished) =>
        {
            callback(finished ? 1 : 0);
        });
    }
}
