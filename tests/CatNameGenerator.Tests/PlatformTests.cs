using Android.Gms.Ads;
using CatNameGenerator.Droid;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Droid.Views;
using CatNameGenerator.Service;
using Firebase.Crashlytics;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.UI;
using StandIn;
using Xunit;

namespace CatNameGenerator.Tests;

public class PlatformTests
{
    [Fact]
    public void InterstitialComesBeforeAnActionOnceTheLastFullScreenAdIsTwoMinutesOld()
    {
        using var app = AppRun.Main();
        SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow.AddMinutes(-3);
        var atOnce = app.Run("touch favorite_button");
        Assert.Contains("loading: Loading...", atOnce);
        Assert.Contains("toast: Added to favorites", atOnce);

        SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow.AddMinutes(-3);
        Assert.Contains("loading: Loading...\nad: InterstitialAd shown", app.Run("touch favorite_button"));
        Assert.Equal("ic_heart_2", app.Show("FavoriteIcon"));
        var closed = app.Run("ad close");
        Assert.Contains("loading: hidden", closed);
        Assert.Contains("toast: Deleted from favorites", closed);
        Assert.Equal("ic_heart_1", app.Show("FavoriteIcon"));
        Assert.True(SettingsService.LastInterstitialDisplayDate > DateTime.UtcNow.AddMinutes(-1));
        Assert.DoesNotContain("loading", app.Run("touch draw_button"));

        app.Run("nav fragment_favorites", "do AddCommand", "set Name Tom");
        SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow.AddMinutes(-3);
        Assert.Contains("ad: InterstitialAd shown", app.Run("do SaveCommand"));
        Assert.Contains("toast: Name has been added", app.Run("ad close"));
    }

    [Fact]
    public void AppOpenAdShowsInTheForegroundOnlyTwoMinutesAfterTheLastAd()
    {
        using var app = AppRun.Main();
        Assert.DoesNotContain("ad:", app.Run("foreground"));

        SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow.AddMinutes(-3);
        Assert.Contains("ad: AppOpenAd shown", app.Run("foreground"));
    }

    [Fact]
    public void ConsentIsAskedOnceAndSetsTheNpaOfAdRequests()
    {
        string folder;
        using (var app = new AppRun(privacyConfirmed: true))
        {
            folder = app.DataFolder;
            Assert.Contains("consent: form shown and dismissed, consent obtained", app.Run("ad close"));
            Assert.Equal("0", SettingsService.Npa);
            Assert.True(SettingsService.IsConsentGranted);
            var request = BaseAdManager.GetAdRequest();
            Assert.Equal("0", request.GetNetworkExtrasBundle(Java.Lang.Class.FromType(typeof(Google.Ads.Mediation.Admob.AdMobAdapter))).GetString("npa"));
            Assert.True(Com.Applovin.Sdk.AppLovinPrivacySettings.HasUserConsent);
            Assert.Equal(392, AndroidHelper.GetAdSize(Device.App).Width);
        }

        using var later = new AppRun(folder);
        Assert.DoesNotContain("consent", later.Run("ad close"));
    }

    [Fact]
    public void ErrorsGoToTheAndroidLogAndCrashlyticsRecordsTheirException()
    {
        var recorded = FirebaseCrashlytics.Instance.Exceptions.Count;
        using var app = new AppRun(privacyConfirmed: true);

        Assert.Contains("ad: banner failed to load", app.Run("offline", "ad close"));
        Assert.Contains("E/CatNameGenerator:  BannerAdListener.OnAdFailedToLoad: Network error", app.Errors.ToString());
        Assert.Contains(FirebaseCrashlytics.Instance.Exceptions.Skip(recorded), e => e.Message == "BannerAdListener.OnAdFailedToLoad: Network error");
        Assert.Contains("INFO: ConsentManager.OnConsentInfoUpdateSuccess", FirebaseCrashlytics.Instance.Logs);
    }

    [Fact]
    public void RecreatedActivityKeepsItsViewModel()
    {
        using var app = new AppRun();
        app.Run("ad close", "set IsPrivacyPolicyConfirmed true");
        var viewModel = ((MvxActivity)Device.Top).ViewModel;

        Assert.Contains("screen: PrivacyActivity", app.Run("recreate"));
        Assert.Same(viewModel, ((MvxActivity)Device.Top).ViewModel);
        Assert.Equal("True", app.Show("IsPrivacyPolicyConfirmed"));
    }

    [Fact]
    public void SetupRegistersTheTargetBindingsAndConverters()
    {
        using var app = AppRun.Main();
        var bindings = Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>();
        var converters = Mvx.IoCProvider.Resolve<IMvxValueConverterLookup>();
        var image = new Android.Widget.ImageView(Device.App);
        var layout = MainActivity.Instance.coordinatorLayout;

        bindings.CreateBinding(image, "TintColor").SetValue(Android.Graphics.Color.Red);
        bindings.CreateBinding(layout, "BackgroundId").SetValue(Resource.Drawable.ic_info);

        Assert.Equal(Android.Graphics.Color.Red, image.ColorFilter);
        Assert.Equal(Resource.Drawable.ic_info, layout.Background.ResourceId);
        Assert.NotNull(converters.Find("Language"));
        Assert.Equal(MvxVisibility.Collapsed, converters.Find("Visibility").Convert(false, null, null, null));
        Assert.Equal(MvxVisibility.Hidden, converters.Find("Visibility").Convert(false, null, "hidden", null));
        Assert.Equal(MvxVisibility.Visible, converters.Find("Visibility").Convert(true, null, "hidden", null));
        Assert.Equal(MvxVisibility.Visible, converters.Find("Visibility").Convert(true, null, "gone", null));
        Assert.Equal(Resource.Drawable.ic_heart_1.ToString(), app.Show("StringToInt(FavoriteIcon)"));
        Assert.Equal(0, converters.Find("StringToInt").Convert("ic_unknown", null, null, null));
    }

    [Fact]
    public void PolishDeviceGetsPolishNamesAndTexts()
    {
        using var app = AppRun.Main("pl-PL");

        Assert.Equal("pl", SettingsService.CountryCode);
        Assert.Contains("title: Losuj", app.StartOutput + app.Run("screen"));
        app.Run("nav fragment_list");
        Assert.StartsWith("[Aleks, Antek, Ares", app.Show("Results"));
        Assert.Contains("toast: Dodano do ulubionych", app.Run("do Results[0].FavoriteCommand"));
        Assert.Contains("toast: Naciśnij wstecz ponownie, aby wyjść", app.Run("back"));
    }
}
