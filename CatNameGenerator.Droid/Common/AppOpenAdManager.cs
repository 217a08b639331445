/*
 * Keeps one loaded app-open ad in a static slot that MyAppOpenAdLoadCallback fills when a load
 * succeeds. FetchAd and FetchAdUpdateView start a load only while that slot is empty.
 * ShowAdIfAvailable shows the stored ad over the activity that BaseAdManager last saw started or
 * resumed, and asks for a new load when it cannot show. Because the manager observes the process
 * lifecycle, OnStart runs when the app comes to the foreground and shows an ad unless an
 * interstitial was shown less than two minutes before.
 */
using Android.Gms.Ads.AppOpen;
using MvvmCross;
using Microsoft.Extensions.Logging;
using Android.App;
using AndroidX.Lifecycle;
using Java.Interop;
using CatNameGenerator.Droid.Listeners;
using CatNameGenerator.Service;

namespace CatNameGenerator.Droid.Common
{
    /// <summary>
    /// Inspiration https://developers.google.com/admob/android/app-open
    /// </summary>
    public class AppOpenAdManager : BaseAdManager, ILifecycleObserver
    {
        private const string TAG = "AppOpenManager";
        /// <summary>
        /// Static, so every instance shares it; ShowAdIfAvailable refuses to show while it is true.
        /// </summary>
        public static bool IsShowingAd { get; set; } = false;
        public static AppOpenAd AppOpenAd { get; set; }
        /// <summary>
        /// Availability means only that the static slot holds an ad reference.
        /// </summary>
        public bool IsAdAvailable => AppOpenAd != null;
        public AppOpenAdManager(MainApplication mainApplication) : base(mainApplication)
        {
            // Observing the process lifecycle is what makes the OnStart handler below fire when
            // the app is brought forward.
            ProcessLifecycleOwner.Get().Lifecycle.AddObserver(this);
        }
        /// <summary>
        /// Returns false without loading when an ad is already stored, so the caller must show that
        /// ad itself. Returns true once a load has started; the callback then raises the loaded or
        /// the failed handler.
        /// </summary>
        public bool FetchAdUpdateView(EventHandler? onAdLoadedEvent, EventHandler onAdFailedToLoadEvent)
        {
            _logger.LogTrace($"{TAG}.FetchAdUpdateView");
            if (IsAdAvailable)
            {
                return false;
            }

            var loadCallback = new MyAppOpenAdLoadCallback(onAdLoadedEvent, onAdFailedToLoadEvent);
            AppOpenAd.Load(_mainApplication, "YOUR_APP_OPEN_AD_UNIT_ID", GetAdRequest(), loadCallback);
            return true;
        }
        public void FetchAd()
        {
            _logger.LogTrace($"{TAG}.FetchAd");
            if (IsAdAvailable)
            {
                return;
            }

            // Built without handlers, so a finished load only fills the static slot.
            var loadCallback = new MyAppOpenAdLoadCallback();
            AppOpenAd.Load(_mainApplication, "YOUR_APP_OPEN_AD_UNIT_ID", GetAdRequest(), loadCallback);
        }
        public bool ShowAdIfAvailable(EventHandler? continueEvent = null)
        {
            _logger.LogTrace($"{TAG}.ShowAdIfAvailable");
            if (!IsShowingAd && IsAdAvailable)
            {
                _logger.LogInformation("AppOpenManager.Will show ad.");
                if (continueEvent != null)
                {
                    AppOpenAd.FullScreenContentCallback = new FullScreenOpenAppContentCallback(this, continueEvent);
                }
                else
                {
                    AppOpenAd.FullScreenContentCallback = new FullScreenOpenAppContentCallback(this);
                }
                // currentActivity is kept up to date by the activity lifecycle callbacks in
                // BaseAdManager.
                AppOpenAd.Show(currentActivity);
                return true;
            }
            else
            {
                _logger.LogInformation("AppOpenManager.Can not show ad.");
                // A show that cannot happen starts a load so that an ad may be ready next time.
                // FetchAd returns at once if an ad is already stored.
                FetchAd();
                return false;
            }
        }
        [Export]
        [Lifecycle.Event.OnStart]
        public void OnStart()
        {
            _logger.LogTrace($"{TAG}.OnStart");
            // Example: after an interstitial at 10:00 UTC, a start at 10:01 shows no app-open ad,
            // while a start at 10:02 or later may show one.
            if (SettingsService.LastInterstitialDisplayDate.AddMinutes(2) <= DateTime.UtcNow)
            {
                ShowAdIfAvailable(null);
            }

        }

    }
}
