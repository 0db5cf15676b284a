using System;
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    /// <summary>
    /// Stand-in for the ad service and its ads popup: ads are not rebuilt, no ad is ever shown, so there is never a
    /// shop ad to wait for, and asking to show one (ShowAdsPopupCommand) gets "no ad": the fail callback runs, the
    /// success callback (the reward) never does.
    /// </summary>
    public class AdsService : SystemServiceMonoBehavior
    {
        /// <summary>The time left before the next shop ad may be watched.</summary>
        public static TimeSpan GetShopAdsWaitingTimeSpan()
        {
            return TimeSpan.Zero;
        }

        public override void Setup()
        {
            base.Setup();

            // Disposed with this service, so the subscription ends when the service does.
            this.OnEvent<ShowAdsPopupCommand>().Subscribe(OnShowAdsPopup).DisposeWith(this);
        }

        private void OnShowAdsPopup(ShowAdsPopupCommand command)
        {
            UnityEngine.Debug.Log("[AdsService] no ad to show : " + command.AdsType);

            // A command without a fail callback is only logged, and nothing else runs.
            if (command.CallbackOnFail != null)
            {
                command.CallbackOnFail();
            }
        }
    }
}
