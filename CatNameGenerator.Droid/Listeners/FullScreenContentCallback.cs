/*
 * Handles the full-screen events of an interstitial ad, keeping the static state on
 * InterstitialAdManager in step and running the command it was given once the ad is out of the
 * way. When the ad shows, it sets the showing flag and records the display time in UTC. When the
 * ad is dismissed, it clears the stored ad and the flag, then runs the command. A failure to show
 * also runs the command, so the waiting flow always continues.
 */
using System;
using Microsoft.Extensions.Logging;
using CatNameGenerator.Model;
using MvvmCross;
using MvvmCross.Commands;
using CatNameGenerator.Service;
using CatNameGenerator.Droid.Common;

namespace CatNameGenerator.Droid.Listeners
{
    public class FullScreenContentCallback : Android.Gms.Ads.FullScreenContentCallback
    {
        private const string TAG = nameof(FullScreenContentCallback);
        private readonly ILogger _logger;
        private readonly IMvxCommand _command;

        public FullScreenContentCallback(IMvxCommand command) : base()
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
            _command = command;
        }

        public override void OnAdDismissedFullScreenContent()
        {
            base.OnAdDismissedFullScreenContent();
            _logger.LogInformation($"{TAG}.{nameof(OnAdDismissedFullScreenContent)}");
            // The stored ad is cleared after one showing, so another ad has to be assigned before
            // the next interstitial can be shown through this reference.
            InterstitialAdManager.InterstitialAd = null;
            InterstitialAdManager.IsShowingAd = false;
            _command.Execute();
        }

        public override void OnAdFailedToShowFullScreenContent(Android.Gms.Ads.AdError adError)
        {
            base.OnAdFailedToShowFullScreenContent(adError);
            var exception = new Exception($"{TAG}.{nameof(OnAdFailedToShowFullScreenContent)}: {adError.Message}");
            _logger.LogError(exception, "");
            // A failed show leaves IsShowingAd and the stored ad unchanged but still executes the
            // command, so whatever waits on the ad still goes ahead.
            _command.Execute();
        }

        public override void OnAdShowedFullScreenContent()
        {
            base.OnAdShowedFullScreenContent();
            _logger.LogInformation($"{TAG}.{nameof(OnAdShowedFullScreenContent)}");
            InterstitialAdManager.IsShowingAd = true;
            SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow;
        }
    }
}
