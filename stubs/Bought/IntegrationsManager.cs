// Stand-in for the bought ad and rate-us service: no ads are shown. Rate-us is asked for only when
// the host or a test sets showRateUs.
using UnityEngine;

namespace Bought
{
    public class IntegrationsManager
    {
        public static IntegrationsManager Instance = new IntegrationsManager();

        public bool showRateUs;

        public void ShowRewardedAd()
        {
            Debug.Log("Ad service stand-in: rewarded ad shown");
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
