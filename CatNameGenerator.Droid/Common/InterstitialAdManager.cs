using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.OS;
using CatNameGenerator.Droid.Common;
using Microsoft.Extensions.Logging;

namespace CatNameGenerator.Droid.Common
{
    public class InterstitialAdManager : BaseAdManager
    {
        private const string TAG = "InterstitialAdManager";

        public static bool IsShowingAd { get; set; }
        public static InterstitialAd? InterstitialAd { get; set; }

        public static bool IsAdAvailable
        {
            get { return InterstitialAd != null; }
        }

        public static bool IsAdLoading { get; set; }

        public InterstitialAdManager(MainApplication mainApplication) : base(mainApplication)
        {
        }

        public void FetchAd()
        {
            if (IsAdAvailable || IsAdLoading)
            {
                return;
            }

            IsAdLoading = true;

            var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity!;
            InterstitialAd.Load(
                activity,
#if DEBUG
                    "ca-app-pub-3940256099942544/1033173712",
#else
                "ca-app-pub-0000000000000000/0000000000",
#endif
                GetAdRequest(),
                new MyInterstitialAdLoadCallback());
        }

        public bool ShowAdIfAvailable(FullScreenContentCallback callback)
        {
            _logger.LogTrace("InterstitialAdManager.ShowAdIfAvailable");

            if (IsShowingAd || !IsAdAvailable)
            {
                _logger.LogInformation("InterstitialAdManager.Can not show ad.");
                FetchAd();
                return false;
            }

            _logger.LogInformation("InterstitialAdManager.Will show ad.");

            InterstitialAd!.FullScreenContentCallback = callback;
            InterstitialAd.Show(currentActivity);

            return true;
        }
    }
}
