/*
 * Starts process-wide services when Android creates the application, before any activity: icon
 * fonts, user dialogs, the Mobile Ads SDK and two ad managers. The ad managers sit in static
 * properties so other code reaches the same instances. The language code is fixed once from the
 * device locale.
 */
using Android.Runtime;
using System;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.Initialization;
using AndroidX.Fragment.App;
using CatNameGenerator.Core;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Service;
using JoanZapata.XamarinIconify;
using JoanZapata.XamarinIconify.Fonts;
using LinearLayoutManager = AndroidX.RecyclerView.Widget.LinearLayoutManager;

namespace CatNameGenerator.Droid
{
    [Application]
    public class MainApplication : MvvmCross.Platforms.Android.Views.MvxAndroidApplication<Setup, App>, IOnInitializationCompleteListener
    {
        public static AppOpenAdManager AppOpenAdManager { get; set; }
        public static InterstitialAdManager InterstitialAdManager { get; set; }
        public MainApplication()
        {
        }

        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            Iconify
                .With(new FontAwesomeModule())
                .With(new MaterialModule());

            UserDialogs.Init(this);

            // Passing this registers the application as the listener. OnInitializationComplete is
            // called back when the SDK finishes, and it does nothing with the status.
            MobileAds.Initialize(this, this);

            AppOpenAdManager = new AppOpenAdManager(this);
            InterstitialAdManager = new InterstitialAdManager(this);

            // Any language starting with pl, such as on a Polish device, gives pl. Every other
            // locale, for example de, falls back to en.
            SettingsService.CountryCode = Java.Util.Locale.Default.Language.StartsWith("pl") ? "pl" : "en";
        }

        public void OnInitializationComplete(IInitializationStatus p0)
        {
            
        }
    }
}
