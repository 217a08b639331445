/*
 * Listens to the load and click events of a Google Mobile Ads banner and logs each one through a
 * logger taken from the MvvmCross container. A successful load makes the banner visible. A failed
 * load is logged as an exception. If the device reports internet access at that moment, a
 * background task waits one minute and then reloads the ad once, with the reload sent back to the
 * activity's UI thread.
 */
using System;
using CatNameGenerator.Droid.Common;
using Google.Android.UserMessagingPlatform;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;
using MvvmCross;

namespace CatNameGenerator.Droid.Listeners
{
    public class BannerAdListener : Android.Gms.Ads.AdListener
    {
        private readonly ILogger _logger;
        private readonly string TAG = nameof(BannerAdListener);

        private readonly Android.Gms.Ads.AdView _banner;
        private readonly Android.App.Activity _context;

        public BannerAdListener(Android.Gms.Ads.AdView banner, Android.App.Activity context)
        {
            // The logger is resolved from the MvvmCross IoC container, so the container must be
            // set up before any listener is constructed.
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
            _banner = banner;
            _context = context;
        }

        public override void OnAdClicked()
        {
            base.OnAdClicked();
            _logger.LogInformation($"{TAG}.{nameof(OnAdClicked)}");
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            _logger.LogInformation($"{TAG}.{nameof(OnAdLoaded)}");
            // Visibility is changed only when it differs, so the banner can start out hidden in
            // the layout and appear once an ad has filled it.
            if (_banner.Visibility != Android.Views.ViewStates.Visible)
            {
                _banner.Visibility = Android.Views.ViewStates.Visible;
            }

        }

        public override void OnAdFailedToLoad(Android.Gms.Ads.LoadAdError loadAdError)
        {
            base.OnAdFailedToLoad(loadAdError);
            var exception = new Exception($"{TAG}.{nameof(OnAdFailedToLoad)}: {loadAdError.Message}");
            _logger.LogError(exception, "");
            Task.Run(async () =>
            {
                try
                {
                    // Connectivity is checked before the one-minute wait, so a failure while
                    // offline gets no retry at all. The reload has to run on the UI thread because
                    // AdView is an Android view.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        await Task.Delay(TimeSpan.FromMinutes(1));
                        _context.RunOnUiThread(() =>
                        {
                            _banner.LoadAd(BaseAdManager.GetAdRequest());
                        });
                    }
                }
                catch { /*do nothing*/ }
            });

        }
    }
}
