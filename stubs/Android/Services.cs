// Stand-ins for Google Mobile Ads (with the AppLovin, Vungle and AdMob mediation names), the User
// Messaging Platform, Play Core app update, Firebase Crashlytics, Iconify, CheeseBind, the Android
// parts of MAUI Essentials and Serilog's AndroidLog sink. Ads load while online and fail offline;
// consent is required once and obtained when its form is dismissed; no app update is available.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.Gms.Ads
{
    public class AdError : Java.Lang.Object
    {
        public AdError(string message) => Message = message;

        public string Message { get; }
    }

    public class LoadAdError : AdError
    {
        public LoadAdError(string message) : base(message) { }
    }

    public abstract class AdLoadCallback : Java.Lang.Object
    {
        public virtual void OnAdFailedToLoad(LoadAdError loadAdError) { }
    }

    public abstract class AdListener : Java.Lang.Object
    {
        public virtual void OnAdClicked() { }
        public virtual void OnAdLoaded() { }
        public virtual void OnAdFailedToLoad(LoadAdError loadAdError) { }
    }

    public abstract class FullScreenContentCallback : Java.Lang.Object
    {
        public virtual void OnAdDismissedFullScreenContent() { }
        public virtual void OnAdFailedToShowFullScreenContent(AdError adError) { }
        public virtual void OnAdShowedFullScreenContent() { }
    }

    public class AdRequest : Java.Lang.Object
    {
        private readonly Dictionary<Java.Lang.Class, Bundle> _extras = new();

        public Bundle GetNetworkExtrasBundle(Java.Lang.Class adapterClass) => _extras.GetValueOrDefault(adapterClass);

        public class Builder
        {
            private readonly AdRequest _request = new();

            public Builder AddNetworkExtrasBundle(Java.Lang.Class adapterClass, Bundle extras)
            {
                _request._extras[adapterClass] = extras;
                return this;
            }

            public AdRequest Build() => _request;
        }
    }

    public class AdSize : Java.Lang.Object
    {
        public int Width { get; private init; }

        public static AdSize GetCurrentOrientationAnchoredAdaptiveBannerAdSize(Context context, int width) => new() { Width = width };
    }

    public class AdView : Android.Views.ViewGroup
    {
        public AdView(Context context) : base(context) { }

        public string AdUnitId { get; set; }
        public AdSize AdSize { get; set; }
        public AdListener AdListener { get; set; }

        public void LoadAd(AdRequest request)
        {
            var online = Device.Online;
            Device.Post(() =>
            {
                Device.Print(online ? "ad: banner loaded" : "ad: banner failed to load");
                if (online)
                    AdListener?.OnAdLoaded();
                else
                    AdListener?.OnAdFailedToLoad(new LoadAdError("Network error"));
            });
        }
    }

    public static class MobileAds
    {
        public static void Initialize(Context context, Initialization.IOnInitializationCompleteListener listener)
            => Device.Post(() => listener.OnInitializationComplete(null));
    }
}

namespace Android.Gms.Ads.Initialization
{
    public interface IInitializationStatus
    {
    }

    public interface IOnInitializationCompleteListener
    {
        void OnInitializationComplete(IInitializationStatus status);
    }
}

namespace Android.Gms.Ads.Interstitial
{
    public abstract class InterstitialAdLoadCallback : AdLoadCallback
    {
    }

    public class InterstitialAd : FullScreenAd
    {
        public static void Load(Context context, string adUnitId, AdRequest request, InterstitialAdLoadCallback callback)
            => Load(callback, () => new InterstitialAd());
    }
}

namespace Android.Gms.Ads.AppOpen
{
    public class AppOpenAd : FullScreenAd
    {
        public static void Load(Context context, string adUnitId, AdRequest request, AppOpenAdLoadCallback callback)
            => Load(callback, () => new AppOpenAd());

        public abstract class AppOpenAdLoadCallback : AdLoadCallback
        {
        }
    }
}

namespace Google.Ads.Mediation.Admob
{
    public class AdMobAdapter : Java.Lang.Object
    {
    }
}

namespace Com.Google.Ads.Mediation.Vungle
{
    public class VungleMediationAdapter : Java.Lang.Object
    {
    }
}

namespace Com.Applovin.Mediation.Adapters
{
    public class AppLovinMediationAdapter : Java.Lang.Object
    {
    }
}

namespace Com.Applovin.Sdk
{
    public static class AppLovinPrivacySettings
    {
        public static bool HasUserConsent { get; private set; }

        public static void SetHasUserConsent(bool hasUserConsent, Context context) => HasUserConsent = hasUserConsent;
    }
}

namespace Com.Vungle.Warren
{
    public static class Vungle
    {
        public enum Consent
        {
            OptedIn,
            OptedOut
        }

        public static void UpdateConsentStatus(Consent status, string consentMessageVersion) { }
    }
}

namespace Google.Android.UserMessagingPlatform { internal static class NamespaceMarker { } }

namespace Xamarin.Google.UserMesssagingPlatform.Shared { internal static class NamespaceMarker { } }

namespace Xamarin.Google.UserMesssagingPlatform
{
    public class FormError : Java.Lang.Object
    {
        public string Message { get; init; }
    }

    public class ConsentRequestParameters : Java.Lang.Object
    {
        public class Builder
        {
            public Builder SetTagForUnderAgeOfConsent(bool underAge) => this;

            public ConsentRequestParameters Build() => new();
        }
    }

    public interface IConsentInformationOnConsentInfoUpdateSuccessListener
    {
        void OnConsentInfoUpdateSuccess();
    }

    public interface IConsentInformationOnConsentInfoUpdateFailureListener
    {
        void OnConsentInfoUpdateFailure(FormError error);
    }

    public interface IConsentFormOnConsentFormDismissedListener
    {
        void OnConsentFormDismissed(FormError error);
    }

    public static class ConsentInformation
    {
        public const int ConsentStatusUnknown = 0;
        public const int ConsentStatusNotRequired = 1;
        public const int ConsentStatusRequired = 2;
        public const int ConsentStatusObtained = 3;
    }

    public interface IConsentInformation
    {
        int ConsentStatus { get; }

        void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters,
            IConsentInformationOnConsentInfoUpdateSuccessListener successListener,
            IConsentInformationOnConsentInfoUpdateFailureListener failureListener);
    }

    public interface IConsentForm
    {
        void Show(Activity activity, IConsentFormOnConsentFormDismissedListener listener);
    }

    public static class UserMessagingPlatform
    {
        private static readonly Consent Information = new();

        public static IConsentInformation GetConsentInformation(Context context) => Information;

        public static void LoadConsentForm(Context context, IOnConsentFormLoadSuccessListener successListener, IOnConsentFormLoadFailureListener failureListener)
            => Device.Post(() => successListener.OnConsentFormLoadSuccess(Information));

        public interface IOnConsentFormLoadSuccessListener
        {
            void OnConsentFormLoadSuccess(IConsentForm form);
        }

        public interface IOnConsentFormLoadFailureListener
        {
            void OnConsentFormLoadFailure(FormError error);
        }

        private sealed class Consent : IConsentInformation, IConsentForm
        {
            public int ConsentStatus { get; private set; } = ConsentInformation.ConsentStatusRequired;

            public void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters,
                IConsentInformationOnConsentInfoUpdateSuccessListener successListener,
                IConsentInformationOnConsentInfoUpdateFailureListener failureListener)
                => Device.Post(successListener.OnConsentInfoUpdateSuccess);

            public void Show(Activity activity, IConsentFormOnConsentFormDismissedListener listener)
            {
                Device.Print("consent: form shown and dismissed, consent obtained");
                ConsentStatus = ConsentInformation.ConsentStatusObtained;
                Device.Post(() => listener.OnConsentFormDismissed(null));
            }
        }
    }
}

namespace Xamarin.Google.Android.Play.Core.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception exception);
    }

    public class Task : Java.Lang.Object
    {
        private readonly Java.Lang.Object _result;

        public Task(Java.Lang.Object result) => _result = result;

        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            Device.Post(() => listener.OnSuccess(_result));
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener) => this;
    }
}

namespace Xamarin.Google.Android.Play.Core.AppUpdate
{
    public static class UpdateAvailability
    {
        public const int UpdateNotAvailable = 1;
        public const int UpdateAvailable = 2;
    }

    public static class AppUpdateType
    {
        public const int Flexible = 0;
        public const int Immediate = 1;
    }

    public class AppUpdateInfo : Java.Lang.Object
    {
        public int UpdateAvailability() => AppUpdate.UpdateAvailability.UpdateNotAvailable;

        public bool IsUpdateTypeAllowed(int appUpdateType) => false;
    }

    public interface IAppUpdateManager
    {
        Play.Core.Tasks.Task AppUpdateInfo { get; }

        bool StartUpdateFlowForResult(AppUpdateInfo info, int appUpdateType, Activity activity, int requestCode);
    }

    public static class AppUpdateManagerFactory
    {
        public static IAppUpdateManager Create(Context context) => new Manager();

        private sealed class Manager : IAppUpdateManager
        {
            public Play.Core.Tasks.Task AppUpdateInfo => new(new AppUpdateInfo());

            public bool StartUpdateFlowForResult(AppUpdateInfo info, int appUpdateType, Activity activity, int requestCode) => false;
        }
    }
}

namespace Firebase.Crashlytics
{
    /// <summary>Keeps the log lines and exceptions it is given; exceptions are printed to stderr.</summary>
    public class FirebaseCrashlytics
    {
        public static FirebaseCrashlytics Instance { get; } = new();

        public List<string> Logs { get; } = new();
        public List<Java.Lang.Throwable> Exceptions { get; } = new();

        public void Log(string message)
        {
            lock (Logs) Logs.Add(message);
        }

        public void RecordException(Java.Lang.Throwable throwable)
        {
            lock (Exceptions) Exceptions.Add(throwable);
            Console.Error.WriteLine("crashlytics: recorded " + throwable.Message);
        }
    }
}

namespace JoanZapata.XamarinIconify
{
    public interface IIconFontDescriptor
    {
    }

    public static class Iconify
    {
        public static List<IIconFontDescriptor> Modules { get; } = new();

        public static IconifyInitializer With(IIconFontDescriptor module) => new IconifyInitializer().With(module);
    }

    public class IconifyInitializer
    {
        public IconifyInitializer With(IIconFontDescriptor module)
        {
            Iconify.Modules.Add(module);
            return this;
        }
    }
}

namespace JoanZapata.XamarinIconify.Fonts
{
    public class FontAwesomeModule : IIconFontDescriptor
    {
    }

    public class MaterialModule : IIconFontDescriptor
    {
    }
}

namespace CheeseBind
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BindViewAttribute : Attribute
    {
        public BindViewAttribute(int id) => Id = id;

        public int Id { get; }
    }

    /// <summary>Sets the [BindView] fields to FindViewById of the activity or view.</summary>
    public static class Cheeseknife
    {
        public static void Bind(Activity activity) => Bind(activity, activity.ContentView);

        public static void Bind(object target, View view)
            => Fields(target).ForEach(f => f.SetValue(target, view.FindViewById(f.GetCustomAttribute<BindViewAttribute>().Id)));

        public static void Reset(object target) => Fields(target).ForEach(f => f.SetValue(target, null));

        private static List<FieldInfo> Fields(object target)
            => target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.GetCustomAttribute<BindViewAttribute>() != null).ToList();
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        private static Tracker _tracker;

        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
            if (_tracker == null)
                activity.Application.RegisterActivityLifecycleCallbacks(_tracker = new Tracker());
        }

        internal static void Reset() => (CurrentActivity, _tracker) = (null, null);

        private sealed class Tracker : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => CurrentActivity = activity;
            public void OnActivityResumed(Activity activity) => CurrentActivity = activity;
            public void OnActivityStarted(Activity activity) { }
            public void OnActivityPaused(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
            public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
            public void OnActivityDestroyed(Activity activity) { }
        }
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Device.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }
}

namespace Serilog
{
    using Serilog.Configuration;
    using Serilog.Core;
    using Serilog.Events;

    public static class AndroidLogSinkExtensions
    {
        public static LoggerConfiguration AndroidLog(this LoggerSinkConfiguration sinkConfiguration)
            => sinkConfiguration.Sink(new AndroidLogSink());

        private sealed class AndroidLogSink : ILogEventSink
        {
            public void Emit(LogEvent logEvent)
                => Android.Util.Log.Write(logEvent.Level.ToString()[..1], "CatNameGenerator",
                    logEvent.RenderMessage() + (logEvent.Exception == null ? "" : " " + logEvent.Exception.Message));
        }
    }
}
