// The device behind the Android stand-ins: the main thread and its queue, the back stack of
// activities, what is on the screen (dialog, snackbar, full-screen ad), the network state, the
// app's resources (read from the designer class and the XML files) and the printed output.
using System.Collections.Concurrent;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.OS;

namespace StandIn
{
    public static class Device
    {
        private static readonly ConcurrentQueue<Action> Queue = new();
        private static readonly object PrintLock = new();

        public static Thread MainThread { get; private set; }
        public static Application App { get; private set; }
        public static List<Activity> Activities { get; } = new();
        public static Activity Top => Activities.LastOrDefault();
        public static bool Online { get; set; } = true;
        public static HashSet<string> HandledSchemes { get; } = new();
        public static List<Application.IActivityLifecycleCallbacks> LifecycleCallbacks { get; } = new();
        public static List<object> LifecycleObservers { get; } = new();
        public static AndroidX.AppCompat.App.AlertDialog Dialog { get; set; }
        public static Google.Android.Material.Snackbar.Snackbar Snackbar { get; set; }
        public static FullScreenAd ShownAd { get; set; }

        public static void Print(string text)
        {
            lock (PrintLock) Console.WriteLine(text);
        }

        /// <summary>Creates the [Application] class, calls OnCreate, then starts the MainLauncher activity.</summary>
        public static Application Start(Assembly appAssembly)
        {
            MainThread = Thread.CurrentThread;
            _otherBusyThreads = BusyThreads();
            Queue.Clear();
            Activities.Clear();
            LifecycleCallbacks.Clear();
            LifecycleObservers.Clear();
            HandledSchemes.Clear();
            HandledSchemes.UnionWith(new[] { "mailto", "market", "http", "https" });
            Dialog = null;
            Snackbar = null;
            ShownAd = null;
            Online = true;
            Activity.ResetProcess();
            Microsoft.Maui.ApplicationModel.Platform.Reset();
            Resources.Load(appAssembly);

            var types = appAssembly.GetTypes();
            App = (Application)Activator.CreateInstance(types.Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null));
            App.OnCreate();
            var launcher = types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            App.StartActivity(new Android.Content.Intent(App, launcher));
            return App;
        }

        public static void Post(Action action) => Queue.Enqueue(action);

        /// <summary>Thread-pool threads busy with work that is not the app's (a test runner's, say).</summary>
        private static int _otherBusyThreads;

        private static int BusyThreads()
        {
            ThreadPool.GetAvailableThreads(out var available, out _);
            ThreadPool.GetMaxThreads(out var max, out _);
            return max - available;
        }

        public static void RunOnMain(Action action)
        {
            if (Thread.CurrentThread == MainThread)
                action();
            else
                Post(action);
        }

        /// <summary>Runs what the main thread has queued until the app is idle: nothing queued and no
        /// more thread-pool threads busy than before the app started.</summary>
        public static void WaitIdle(int timeoutMilliseconds = 5000)
        {
            var deadline = Environment.TickCount64 + timeoutMilliseconds;
            var quiet = 0;
            while (quiet < 3 && Environment.TickCount64 < deadline)
            {
                if (Queue.TryDequeue(out var action))
                {
                    action();
                    quiet = 0;
                    continue;
                }
                Thread.Sleep(15);
                quiet = BusyThreads() > _otherBusyThreads || ThreadPool.PendingWorkItemCount > 0 || !Queue.IsEmpty ? 0 : quiet + 1;
            }
        }

        public static void Launch(Activity activity, Bundle savedState)
        {
            Top?.Pause();
            Activities.Add(activity);
            Print("screen: " + activity.GetType().Name);
            activity.Create(savedState);
        }

        public static void Remove(Activity activity)
        {
            var wasTop = activity == Top;
            Activities.Remove(activity);
            activity.Destroy();
            if (Activities.Count == 0)
                Print("app closed");
            else if (wasTop)
            {
                Print("screen: " + Top.GetType().Name);
                Top.Resume();
            }
        }

        public static void Recreate()
        {
            var old = Top;
            var state = new Bundle();
            old.SaveState(state);
            Activities.Remove(old);
            old.Destroy();
            var activity = (Activity)Activator.CreateInstance(old.GetType());
            activity.Intent = old.Intent;
            Launch(activity, state);
        }

        /// <summary>The app goes to the background and comes back.</summary>
        public static void Foreground()
        {
            Top.Pause();
            Top.Resume(true);
        }

        public static void DispatchOnStart()
        {
            foreach (var observer in LifecycleObservers.ToList())
                foreach (var method in observer.GetType().GetMethods()
                             .Where(m => m.GetCustomAttribute<AndroidX.Lifecycle.Lifecycle.Event.OnStartAttribute>() != null))
                    method.Invoke(observer, null);
        }

        public static void ForEachCallback(Action<Application.IActivityLifecycleCallbacks> call)
            => LifecycleCallbacks.ToList().ForEach(call);
    }

    /// <summary>A full-screen ad (interstitial or app-open): Show keeps it on the screen until the host closes it.</summary>
    public abstract class FullScreenAd : Java.Lang.Object
    {
        public Android.Gms.Ads.FullScreenContentCallback FullScreenContentCallback { get; set; }

        public void Show(Activity activity)
        {
            Device.ShownAd = this;
            Device.Print($"ad: {GetType().Name} shown (ad close)");
            FullScreenContentCallback?.OnAdShowedFullScreenContent();
        }

        public void Close()
        {
            Device.ShownAd = null;
            Device.Print($"ad: {GetType().Name} closed");
            FullScreenContentCallback?.OnAdDismissedFullScreenContent();
        }

        /// <summary>Loads succeed with a blank ad while online and fail with a network error while offline.</summary>
        protected static void Load(Android.Gms.Ads.AdLoadCallback callback, Func<FullScreenAd> create)
        {
            var online = Device.Online;
            Device.Post(() =>
            {
                if (online)
                    Android.Runtime.RegisterAttribute.Invoke(callback, "onAdLoaded", create());
                else
                    callback.OnAdFailedToLoad(new Android.Gms.Ads.LoadAdError("Network error"));
            });
        }
    }

    /// <summary>The app's resources: ids from the designer class, XML files copied beside the app.</summary>
    public static class Resources
    {
        private static readonly Dictionary<int, (string Type, string Name)> Names = new();
        private static readonly Dictionary<(string Type, string Name), int> Ids = new();
        private static readonly Dictionary<string, Type> ViewTypes = new();

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Load(Assembly appAssembly)
        {
            Names.Clear();
            Ids.Clear();
            var designer = appAssembly.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant");
            foreach (var nested in designer.GetNestedTypes())
            {
                var type = nested.Name == "Animation" ? "anim" : nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields().Where(f => f.IsLiteral))
                {
                    var id = (int)field.GetRawConstantValue();
                    Names[id] = (type, field.Name);
                    Ids[(type, field.Name)] = id;
                }
            }
            foreach (var type in new[] { typeof(Android.Views.View).Assembly, appAssembly }.SelectMany(a => a.GetTypes())
                         .Where(t => typeof(Android.Views.View).IsAssignableFrom(t)))
                ViewTypes.TryAdd(type.Name, type);
        }

        public static int GetId(string type, string name) => Ids.GetValueOrDefault((type, name));

        /// <summary>"@+id/name", "@string/name"... to an id; 0 when it is none.</summary>
        public static int Reference(string value)
        {
            if (value == null || !value.StartsWith('@'))
                return 0;
            var parts = value.TrimStart('@', '+').Split('/');
            return GetId(parts[0], parts[1]);
        }

        public static string NameOf(int id) => Names.TryGetValue(id, out var entry) ? entry.Name : id.ToString();

        public static XElement Xml(int id)
        {
            var (type, name) = Names[id];
            return XElement.Load(Path.Combine(Folder, type, name + ".xml"));
        }

        /// <summary>A value from values/*.xml, the device language's values-xx folder first.</summary>
        public static string Value(int id)
        {
            var (type, name) = Names[id];
            var language = Java.Util.Locale.Default.Language;
            foreach (var folder in new[] { "values-" + language, "values" }.Select(f => Path.Combine(Folder, f)).Where(Directory.Exists))
                foreach (var file in Directory.GetFiles(folder, "*.xml"))
                {
                    var element = XElement.Load(file).Elements(type).FirstOrDefault(e => (string)e.Attribute("name") == name);
                    if (element != null)
                        return element.Value;
                }
            throw new KeyNotFoundException($"{type}/{name}");
        }

        public static Type ViewType(string elementName) => ViewTypes[elementName.Split('.').Last()];

        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        public static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";

        public static XElement Manifest => XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
    }
}
