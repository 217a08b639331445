// Stand-in for Android.App, Android.Content, Android.OS, Android.Net and Android.Util: the
// application, activities with their life cycle and back stack, intents, clipboard, resources,
// package info (from the manifest) and the log (printed to stderr).
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        public Application() { }

        public Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer) { }

        public static Context Context => Device.App;

        public virtual void OnCreate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Device.LifecycleCallbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : Context
    {
        private static bool _processStarted;
        private View _content;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public string Title { get; set; }
        public Application Application => Device.App;
        public LayoutInflater LayoutInflater => new(this);
        public MenuInflater MenuInflater => new(this);

        public View ContentView => _content;

        public void SetContentView(int layoutResId) => _content = LayoutInflater.Inflate(layoutResId, null);

        public T FindViewById<T>(int id) where T : View => _content?.FindViewById<T>(id);

        public void RunOnUiThread(Action action) => Device.RunOnMain(action);

        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            IsFinishing = true;
            Device.RunOnMain(() => Device.Remove(this));
        }

        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        public void InvalidateOptionsMenu() { }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        internal void Create(Bundle state)
        {
            OnCreate(state);
            Device.ForEachCallback(c => c.OnActivityCreated(this, state));
            OnStart();
            Device.ForEachCallback(c => c.OnActivityStarted(this));
            if (!_processStarted)
            {
                _processStarted = true;
                Device.DispatchOnStart();
            }
            OnPostCreate(state);
            OnResume();
            Device.ForEachCallback(c => c.OnActivityResumed(this));
        }

        internal void Resume(bool foreground = false)
        {
            OnStart();
            Device.ForEachCallback(c => c.OnActivityStarted(this));
            if (foreground)
                Device.DispatchOnStart();
            OnResume();
            Device.ForEachCallback(c => c.OnActivityResumed(this));
        }

        internal void Pause()
        {
            OnPause();
            Device.ForEachCallback(c => c.OnActivityPaused(this));
            OnStop();
            Device.ForEachCallback(c => c.OnActivityStopped(this));
        }

        internal void SaveState(Bundle state)
        {
            OnSaveInstanceState(state);
            Device.ForEachCallback(c => c.OnActivitySaveInstanceState(this, state));
        }

        internal void Destroy()
        {
            Pause();
            OnDestroy();
            Device.ForEachCallback(c => c.OnActivityDestroyed(this));
        }

        internal static void ResetProcess() => _processStarted = false;
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";
        private static readonly ClipboardManager Clipboard = new();

        public Context ApplicationContext => Device.App;
        public Res.Resources Resources { get; } = new();
        public string PackageName => (string)StandIn.Resources.Manifest.Attribute("package");
        public PackageManager PackageManager { get; } = new();
        public Java.IO.File FilesDir => new(Plugin.Settings.CrossSettings.AppDataFolder);

        public string GetString(int resId) => StandIn.Resources.Value(resId);

        public Java.Lang.Object GetSystemService(string name)
            => name == ClipboardService ? Clipboard : new Android.Views.InputMethods.InputMethodManager();

        /// <summary>An intent for an activity class starts it; any other is printed, or refused when no
        /// app on the device handles its scheme.</summary>
        public void StartActivity(Intent intent)
        {
            if (intent.ActivityType == null)
            {
                if (!Device.HandledSchemes.Contains(intent.Data?.Scheme ?? ""))
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                Device.Print("intent: " + intent);
                return;
            }
            Device.RunOnMain(() =>
            {
                if (intent.Flags.HasFlag(ActivityFlags.ClearTask))
                    Device.Activities.ToList().ForEach(a => { Device.Activities.Remove(a); a.Destroy(); });
                var activity = (Android.App.Activity)Activator.CreateInstance(intent.ActivityType);
                activity.Intent = intent;
                Device.Launch(activity, null);
            });
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        ClearTask = 0x8000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        private readonly Dictionary<string, object> _extras = new();

        public Intent(string action, Android.Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context context, Type type) => ActivityType = type;

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public Type ActivityType { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public string GetStringExtra(string name) => _extras.GetValueOrDefault(name) as string;

        private Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        public override string ToString()
            => string.Join(" ", new[] { Action, Data?.ToString() }.Concat(_extras.Select(e =>
                $"{e.Key.Split('.').Last()}={(e.Value is string[] values ? string.Join(",", values) : e.Value)}")));
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        private ClipData _clip;

        public ClipData PrimaryClip
        {
            get => _clip;
            set
            {
                _clip = value;
                Device.Print("clipboard: " + value.Text);
            }
        }
    }

    public class ClipData : Java.Lang.Object
    {
        private ClipData(string text) => Text = text;

        public string Text { get; }

        public static ClipData NewPlainText(string label, string text) => new(text);
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }

    public interface IDialogInterface
    {
    }

    public interface IDialogInterfaceOnShowListener
    {
        void OnShow(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }

    public class DialogMultiChoiceClickEventArgs : DialogClickEventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked) : base(which) => IsChecked = isChecked;

        public bool IsChecked { get; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new();

        public int GetIdentifier(string name, string defType, string defPackage) => StandIn.Resources.GetId(defType, name);
    }

    public class ColorStateList
    {
        public Android.Graphics.Color DefaultColor { get; private init; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new() { DefaultColor = color };
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple,
        SingleTop,
        SingleTask
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; init; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
            => new() { VersionName = (string)StandIn.Resources.Manifest.Attribute(StandIn.Resources.AndroidNs + "versionName") };
    }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _values = new();

        public void PutString(string key, string value) => _values[key] = value;

        public string GetString(string key, string defaultValue = null) => _values.GetValueOrDefault(key, defaultValue);
    }

    public enum BuildVersionCodes
    {
        N = 24,
        Q = 29,
        UpsideDownCake = 34
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
        }
    }

    public static class Process
    {
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text) => _text = text;

        public string Scheme => _text.Split(':')[0];

        public static Uri Parse(string text) => new(text);

        public override string ToString() => _text;
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; } = 1080;
        public float Density { get; } = 2.75f;
    }

    /// <summary>Prints to stderr, as logcat would show it.</summary>
    public static class Log
    {
        public static int Error(string tag, string message) => Write("E", tag, message);

        public static int Write(string level, string tag, string message)
        {
            Console.Error.WriteLine($"{level}/{tag}: {message}");
            return 0;
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}
