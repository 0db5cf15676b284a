using System;

namespace Welravia
{
    /// <summary>
    /// Stand-in for the ad service: ads are not rebuilt, no ad is ever shown, so there is never a shop ad to wait
    /// for (asking to show one gets "no ad" from the ads popup).
    /// </summary>
    public static class AdsService
    {
        /// <summary>The time left before the next shop ad may be watched.</summary>
        public static TimeSpan GetShopAdsWaitingTimeSpan()
        {
            return TimeSpan.Zero;
        }
    }
}
