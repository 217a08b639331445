/*
 * Handles the full-screen events of an app-open ad, copying its state onto the static fields of
 * AppOpenAdManager and using an optional ContinueEvent to let the app resume afterwards. Showing
 * sets the showing flag and records the display time in the same setting the interstitial callback
 * writes, so both kinds of ad share one last-display timestamp. Dismissal clears the stored ad and
 * the flag, asks the manager instance to fetch the next ad, then raises ContinueEvent. A failure
 * to show only logs the error and raises ContinueEvent.
 */
using System;
using Microsoft.Extensions.Logging;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using MvvmCross;
using CatNameGenerator.Droid.Common;

namespace CatNameGenerator.Droid.Listeners
{
    public class FullScreenOpenAppContentCallback : Android.Gms.Ads.FullScreenContentCallback
    {
        private readonly ILogger _logger;
        private readonly AppOpenAdManager _appOpenManager;
        public EventHandler ContinueEvent { get; set; }
        private readonly string TAG = nameof(FullScreenOpenAppContentCallback);

        public FullScreenOpenAppContentCallback(AppOpenAdManager appOpenManager)
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
            _appOpenManager = appOpenManager;
        }

        /// <summary>
        /// ContinueEvent is also a public settable property, so a callback built with the
        /// one-argument constructor can be given a handler later. When no handler is set, the
        /// null-conditional raise does nothing.
        /// </summary>
        public FullScreenOpenAppContentCallback(AppOpenAdManager appOpenManager, EventHandler continueEvent) : this(appOpenManager)
        {
            ContinueEvent = continueEvent;
        }

        public override void OnAdDismissedFullScreenContent()
        {
            base.OnAdDismissedFullScreenContent();
            _logger.LogInformation($"{TAG}.{nameof(OnAdDismissedFullScreenContent)}");
            AppOpenAdManager.AppOpenAd = null;
            AppOpenAdManager.IsShowingAd = false;
            // FetchAd is called before ContinueEvent is raised, so the next ad is requested even
            // if a handler throws.
            _appOpenManager.FetchAd();
            ContinueEvent?.Invoke(this, EventArgs.Empty);
        }

        public override void OnAdFailedToShowFullScreenContent(Android.Gms.Ads.AdError adError)
        {
            base.OnAdFailedToShowFullScreenContent(adError);
            var exception = new Exception($"{TAG}.{nameof(OnAdFailedToShowFullScreenContent)}: {adError.Message}");
            _logger.LogError(exception, "");
            ContinueEvent?.Invoke(this, EventArgs.Empty);
        }

        public override void OnAdShowedFullScreenContent()
        {
            base.OnAdShowedFullScreenContent();
            _logger.LogInformation($"{TAG}.{nameof(OnAdShowedFullScreenContent)}");
            SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow;
            AppOpenAdManager.IsShowingAd = true;
        }
    }
}
