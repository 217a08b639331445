/*
 * Receives the result of an app-open ad load. On success it stores the ad in AppOpenAdManager's
 * static slot, where IsAdAvailable and ShowAdIfAvailable read it; on failure it logs the error.
 * Either way it then raises the matching handler if one was given. The parameterless form serves
 * background loads that only fill the slot; the two-handler form serves a screen that waits on the
 * result.
 */
using Android.Gms.Ads.AppOpen;
using Android.Gms.Ads.Hack;
using MvvmCross;
using Microsoft.Extensions.Logging;

namespace CatNameGenerator.Droid.Common
{
    public class MyAppOpenAdLoadCallback : FixedAppOpenAdLoadCallback
    {
        private readonly ILogger _logger;
        public EventHandler OnAdLoadedEvent { get; set; }
        public EventHandler OnAdFailedToLoadEvent { get; set; }
        private readonly string TAG = "MyAppOpenAdLoadCallback";
        public MyAppOpenAdLoadCallback()
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
        }

        public MyAppOpenAdLoadCallback(EventHandler onAdLoadedEvent, EventHandler onAdFailedToLoadEvent)
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);

            OnAdLoadedEvent = onAdLoadedEvent;
            OnAdFailedToLoadEvent = onAdFailedToLoadEvent;
        }
        public override void OnAdLoaded(AppOpenAd appOpenAd)
        {
            base.OnAdLoaded(appOpenAd);
            _logger.LogInformation($"{TAG}.OnAdLoaded");
            // The ad is stored before the handler runs, so a handler that calls ShowAdIfAvailable
            // finds it available.
            AppOpenAdManager.AppOpenAd = appOpenAd;
            OnAdLoadedEvent?.Invoke(this, EventArgs.Empty);
        }
        public override void OnAdFailedToLoad(Android.Gms.Ads.LoadAdError loadAdError)
        {
            base.OnAdFailedToLoad(loadAdError);
            // The SDK message is wrapped in an exception so it can be logged through LogError.
            var ex = new Exception($"{TAG}.OnAdFailedToLoad: {loadAdError.Message}");
            _logger.LogError(ex, "");
            OnAdFailedToLoadEvent?.Invoke(this, EventArgs.Empty);
        }

    }
}
