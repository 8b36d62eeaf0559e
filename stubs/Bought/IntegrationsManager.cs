// Stand-in for the bought ad and rate-us service: no ads are shown. A rewarded ad counts as watched to
// its end, and its reward is given, unless the host or a test clears rewardedAdWatched (the player
// closed it early or it failed to load). Rate-us is asked for only when the host or a test sets
// showRateUs.
using System;
using UnityEngine;

namespace Bought
{
    public class IntegrationsManager
    {
        public static IntegrationsManager Instance = new IntegrationsManager();

        public bool showRateUs;
        public bool rewardedAdWatched = true;

        public void ShowRewardedAd(Action onRewarded)
        {
            Debug.Log("Ad service stand-in: rewarded ad shown");
            if (rewardedAdWatched)
            {
                onRewarded();
            }
        }

        public bool HasToShowRateUs()
        {
            return showRateUs;
        }

        public void ShowBanner()
        {
        }

        public void HideBanner()
        {
        }
    }
}
