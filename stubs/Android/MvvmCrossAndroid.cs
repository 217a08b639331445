// Stand-in for MvvmCross's Android platform: the application runs the Setup (logging, first
// chance, plugins, binding and converter registries, presenter, App.Initialize); activities and
// fragments get their view models and call ViewCreated and ViewDestroy; the presenter starts
// activities through CreateIntentForRequest and adds tab fragments to the host's ViewPager.
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Plugin;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using StandIn;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup<TApplication> where TApplication : class, IMvxApplication, new()
    {
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { typeof(View).Assembly, GetType().Assembly };

        public void Initialize()
        {
            var iocProvider = new MvxIoCProvider();
            Mvx.IoCProvider = iocProvider;
            iocProvider.RegisterSingleton(CreateLogFactory());
            iocProvider.RegisterSingleton(CreateLogProvider());
            InitializeFirstChance(iocProvider);
            LoadPlugins(new MvxPluginManager());
            var targetFactories = new MvxTargetBindingFactoryRegistry();
            FillTargetFactories(targetFactories);
            iocProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(targetFactories);
            var converters = new MvxValueConverterRegistry();
            FillValueConverters(converters);
            iocProvider.RegisterSingleton<IMvxValueConverterLookup>(converters);
            var presenter = CreateViewPresenter();
            iocProvider.RegisterSingleton(presenter);
            iocProvider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(null, presenter, iocProvider));
            var application = new TApplication();
            iocProvider.RegisterSingleton<IMvxApplication>(application);
            application.Initialize();
        }

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider) { }

        public virtual void LoadPlugins(IMvxPluginManager pluginManager) { }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }

        /// <summary>Registers the app's value converters under their names less ValueConverter or Converter.</summary>
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            foreach (var type in new[] { GetType().Assembly, typeof(TApplication).Assembly }.SelectMany(a => a.GetTypes())
                         .Where(t => !t.IsAbstract && typeof(IMvxValueConverter).IsAssignableFrom(t)))
                registry.AddOrOverwrite(type.Name.Replace("ValueConverter", "").Replace("Converter", ""), (IMvxValueConverter)Activator.CreateInstance(type));
        }

        protected virtual ILoggerProvider CreateLogProvider() => null;

        protected virtual ILoggerFactory CreateLogFactory() => null;

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    using MvvmCross.Platforms.Android.Core;

    public abstract class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : global::Android.App.Application
        where TMvxAndroidSetup : MvxAndroidSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAndroidApplication() { }

        protected MvxAndroidApplication(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            new TMvxAndroidSetup().Initialize();
        }
    }

    public interface IMvxSingleViewModelCache
    {
        void Cache(IMvxViewModel toCache, Bundle bundle);
        IMvxViewModel GetAndClear(Bundle bundle);
    }

    public abstract class MvxActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public IMvxViewModel ViewModel { get; set; }

        /// <summary>A re-created activity takes its view model from the cache, a started one from its
        /// request, and the launcher builds its own.</summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var cache = Mvx.IoCProvider.CanResolve(typeof(IMvxSingleViewModelCache)) ? Mvx.IoCProvider.Resolve<IMvxSingleViewModelCache>() : null;
            ViewModel ??= (bundle == null ? null : cache?.GetAndClear(bundle)) ?? MvxAndroidViewPresenter.TakeViewModel(Intent);
            if (ViewModel == null)
            {
                ViewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(MvxAndroidViewPresenter.ViewModelTypeOf(GetType()));
                _ = ViewModel.Initialize();
            }
        }

        protected override void OnPostCreate(Bundle savedInstanceState) => ViewModel.ViewCreated();

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (Mvx.IoCProvider.CanResolve(typeof(IMvxSingleViewModelCache)))
                Mvx.IoCProvider.Resolve<IMvxSingleViewModelCache>().Cache(ViewModel, outState);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel.ViewDestroy(IsFinishing);
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public abstract class MvxFragment : Fragment
    {
        public IMvxViewModel ViewModel { get; set; }

        internal override void Create(FragmentActivity activity, ViewGroup container)
        {
            base.Create(activity, container);
            ViewModel.ViewCreated();
        }

        internal override void Destroy()
        {
            base.Destroy();
            ViewModel.ViewDestroy(Activity.IsFinishing);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static class MvxBindingInflateExtensions
    {
        /// <summary>Inflates the layout; its MvxBind attributes are not processed.</summary>
        public static View BindingInflate(this MvxFragment fragment, int resourceId, ViewGroup viewGroup)
            => fragment.Activity.LayoutInflater.Inflate(resourceId, viewGroup);
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxAppCompatRadioGroup : global::Android.Widget.RadioGroup
    {
        public MvxAppCompatRadioGroup(Context context) : base(context) { }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context) : base(context) { }
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android
{
    public class Plugin : IMvxPlugin
    {
        public void Load() { }
    }
}

namespace MvvmCross.Plugin.Visibility.Platforms.Android
{
    public class Plugin : IMvxPlugin
    {
        public void Load() { }
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MvxTabLayoutPresentationAttribute : Attribute
    {
        public int TabLayoutResourceId { get; set; }
        public int ViewPagerResourceId { get; set; }
        public Type ActivityHostViewModelType { get; set; }
        public Type FragmentHostViewType { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewDispatcher
    {
    }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        private const string LaunchDataKey = "MvxLaunchData";
        private static readonly Dictionary<string, IMvxViewModel> Launching = new();
        private readonly List<Type> _viewTypes;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            _viewTypes = androidViewAssemblies.SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && ViewModelTypeOf(t) != null).ToList();
        }

        /// <summary>The view model type a view names in its most derived ViewModel property.</summary>
        public static Type ViewModelTypeOf(Type viewType)
        {
            for (var type = viewType; type != null; type = type.BaseType)
            {
                var property = type.GetProperty("ViewModel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property.PropertyType.IsInterface ? null : property.PropertyType;
            }
            return null;
        }

        public static IMvxViewModel TakeViewModel(Intent intent)
        {
            var key = intent?.GetStringExtra(LaunchDataKey);
            lock (Launching)
                return key != null && Launching.Remove(key, out var viewModel) ? viewModel : null;
        }

        public Task<bool> ShowViewModel(MvxViewModelRequest request)
        {
            var shown = new TaskCompletionSource<bool>();
            Device.RunOnMain(() =>
            {
                try
                {
                    Show(request);
                    shown.SetResult(true);
                }
                catch (Exception e)
                {
                    shown.SetException(e);
                }
            });
            return shown.Task;
        }

        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = new Intent(global::Android.App.Application.Context, ViewTypeFor(request));
            var key = Guid.NewGuid().ToString();
            lock (Launching)
                Launching[key] = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
            return intent.PutExtra(LaunchDataKey, key);
        }

        private Type ViewTypeFor(MvxViewModelRequest request) => _viewTypes.Single(t => ViewModelTypeOf(t) == request.ViewModelType);

        private void Show(MvxViewModelRequest request)
        {
            var viewType = ViewTypeFor(request);
            if (typeof(global::Android.App.Activity).IsAssignableFrom(viewType))
            {
                global::Android.App.Application.Context.StartActivity(CreateIntentForRequest(request));
                return;
            }
            var host = (MvxActivity)Device.Top;
            var attribute = viewType.GetCustomAttributes<MvxTabLayoutPresentationAttribute>()
                .First(a => a.FragmentHostViewType == host.GetType() || a.ActivityHostViewModelType == host.ViewModel?.GetType());
            var viewPager = host.FindViewById<ViewPager>(attribute.ViewPagerResourceId)
                            ?? throw new InvalidOperationException($"{host.GetType().Name} has no ViewPager {StandIn.Resources.NameOf(attribute.ViewPagerResourceId)}");
            var fragment = (MvxFragment)Activator.CreateInstance(viewType);
            fragment.ViewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
            viewPager.AddPage(fragment, host);
        }
    }
}
