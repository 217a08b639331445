/*
 * Receives the result of an interstitial load. A loaded ad goes into InterstitialAdManager's
 * static slot, and on both success and failure the static IsAdLoading flag is cleared.
 */
using Android.Gms.Ads.Hack;
using Android.Gms.Ads.Interstitial;
using MvvmCross;
using Microsoft.Extensions.Logging;

namespace CatNameGenerator.Droid.Common
{
    public class MyInterstitialAdLoadCallback : FixedInterstitialAdLoadCallback
    {
        private readonly ILogger _logger;
        private readonly string TAG = "MyInterstitialAdLoadCallback";
        public MyInterstitialAdLoadCallback()
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
        }
        public override void OnAdLoaded(InterstitialAd interstitialAd)
        {
            base.OnAdLoaded(interstitialAd);
            _logger.LogInformation($"{TAG}.OnAdLoaded");
            InterstitialAdManager.InterstitialAd = interstitialAd;
            // The flag is cleared after the ad is stored, so any reader that sees loading finished
            // also sees the ad.
            InterstitialAdManager.IsAdLoading = false;
        }
        public override void OnAdFailedToLoad(Android.Gms.Ads.LoadAdError loadAdError)
        {
            base.OnAdFailedToLoad(loadAdError);
            var ex = new Exception($"{TAG}.OnAdFailedToLoad: {loadAdError.Message}");
            _logger.LogError(ex, "");
            // Also cleared on failure; otherwise the flag would stay set after a load that failed.
            InterstitialAdManager.IsAdLoading = false;
        }
    }
}
