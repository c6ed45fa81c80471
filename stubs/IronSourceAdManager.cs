// Stand-in for the rewarded-ad network, which is not here: it counts and logs the ads asked for,
// and calls the reward callback when one is given.
using System;
using UnityEngine;

public class IronSourceAdManager
{
    public static IronSourceAdManager Instance { get; } = new IronSourceAdManager();

    public int rewardedAdsShown;

    public void ShowRewardedAd(Action onRewarded)
    {
        rewardedAdsShown++;
        Debug.Log("Ads: rewarded ad " + rewardedAdsShown + " shown");
        onRewarded?.Invoke();
    }
}
