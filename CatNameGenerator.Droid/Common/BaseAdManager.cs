/*
 * Base for the ad managers. It takes a logger from the MvvmCross container and registers with the
 * application for activity lifecycle callbacks, so it can track the activity that ads are shown
 * over. It also builds the shared ad request. GetAdRequest reads the stored Npa setting, passes
 * the matching consent state to the AppLovin and Vungle SDKs, and attaches the same extras bundle
 * for the AdMob, AppLovin and Vungle mediation adapters.
 */
using Android.App;
using MvvmCross;
using Microsoft.Extensions.Logging;
using Android.Gms.Ads;

using Android.OS;

using Com.Applovin.Mediation.Adapters;
using Com.Applovin.Sdk;
using Com.Vungle.Warren;
using Google.Ads.Mediation.Admob;
using Com.Google.Ads.Mediation.Vungle;
using CatNameGenerator.Service;

namespace CatNameGenerator.Droid.Common
{
    public class BaseAdManager : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
    {
        protected readonly ILogger _logger;
        protected MainApplication _mainApplication;

        protected Activity currentActivity;

        public BaseAdManager(MainApplication mainApplication)
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            // The logger category is the runtime type's name, so subclasses log under their own
            // name.
            _logger = loggerFactory.CreateLogger(GetType().Name);
            _mainApplication = mainApplication;
            // Tracking starts only when a manager is constructed; an activity started earlier is
            // recorded only once it resumes.
            _mainApplication.RegisterActivityLifecycleCallbacks(this);
        }


        public void OnActivityCreated(Activity activity, Bundle? savedInstanceState)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
            // Cleared only when the destroyed activity is the tracked one, so destroying some
            // other activity keeps the current reference.
            if (currentActivity == activity)
            {
                currentActivity = null;
            }
        }

        public void OnActivityResumed(Activity activity)
        {
            // Both started and resumed record the activity, so ads go over the one most recently
            // brought forward.
            currentActivity = activity;
        }

        public void OnActivityStarted(Activity activity)
        {
            currentActivity = activity;
        }
        public static Android.Gms.Ads.AdRequest GetAdRequest()
        {
            var extras = new Bundle();
            extras.PutString("npa", SettingsService.Npa);
            // Consent is granted to these SDKs only when Npa is exactly "0"; any other value, null
            // included, opts out.
            AppLovinPrivacySettings.SetHasUserConsent(SettingsService.Npa == "0", Android.App.Application.Context);
            Vungle.UpdateConsentStatus(SettingsService.Npa == "0" ? Vungle.Consent.OptedIn : Vungle.Consent.OptedOut, "1.0.0");
            // One bundle instance is attached for all three adapters, each keyed by its adapter
            // class.
            return new AdRequest.Builder()
                .AddNetworkExtrasBundle(Java.Lang.Class.FromType(typeof(AdMobAdapter)), extras)
                .AddNetworkExtrasBundle(Java.Lang.Class.FromType(typeof(AppLovinMediationAdapter)), extras)
                .AddNetworkExtrasBundle(Java.Lang.Class.FromType(typeof(VungleMediationAdapter)), extras)
                .Build();
        }
    }
}
