/*
 * Configures MvvmCross for the Android app: which assemblies hold custom views, which services are
 * singletons, custom binding targets, converters, plugins, logging and the view presenter. Logging
 * is built with Serilog writing both to the Android log and to Crashlytics, and Microsoft logging
 * calls are routed through that same logger. The nested presenter lets a navigation request clear
 * the activity back stack by passing a presentation value.
 */
using MvvmCross.Platforms.Android.Core;
using MvvmCross;
using System.Collections.Generic;
using System.Reflection;
using CatNameGenerator.Core;
using CatNameGenerator.Service;
using CatNameGenerator.Droid.Bindings;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Droid.Services;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin;
using MvvmCross.Plugin.Color.Platforms.Android;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.Visibility.Platforms.Android;
using Android.Content;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.ViewModels;
using MvvmCross.Presenters;
using Serilog;
using Serilog.Events;
using Microsoft.Extensions.Logging;
using Serilog.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace CatNameGenerator.Droid
{
    public class Setup : MvxAndroidSetup<App>
    {
        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            get
            {
                // Adding the RecyclerView and AppCompat widget assemblies lets layout inflation
                // find MvxRecyclerView, MvxAppCompatRadioGroup and their siblings by name.
                List<Assembly> assemblies = new List<Assembly>(base.AndroidViewAssemblies);
                assemblies.Add(typeof(MvxRecyclerView).Assembly);
                assemblies.Add(typeof(MvxAppCompatRadioGroup).Assembly);

                return assemblies;
            }
        }

        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider) {
            base.InitializeFirstChance(iocProvider);

			// Each service is created at once and registered as the single instance.
			// HelperService's constructor resolves ILoggerFactory, so it relies on logging being
			// registered before this point.
			Mvx.IoCProvider!.RegisterSingleton<IPopupService>(new PopupService());

			Mvx.IoCProvider!.RegisterSingleton<IHelperService>(new HelperService());

			Mvx.IoCProvider!.RegisterSingleton<IDatabaseService>(new DatabaseService());

            // Every resolution of IMvxSingleViewModelCache now yields the GUID-checked cache, so a
            // view model is handed back only for the bundle it was saved with.
            Mvx.IoCProvider!.RegisterSingleton<IMvxSingleViewModelCache>(new OverrideSingleViewModelCache());
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            // Layouts can bind TintColor on an ImageView and BackgroundId on a CoordinatorLayout,
            // and each factory creates one target binding per view.
            registry.RegisterCustomBindingFactory<ImageView>(
                "TintColor",
                view => new TintColorMvxTargetBinding(view));

            registry.RegisterCustomBindingFactory<CoordinatorLayout>(
                "BackgroundId",
                view => new BackgroundMvxTargetBinding(view));
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            base.FillValueConverters(registry);
            // AddOrOverwrite replaces any converter already registered under the name Language.
            registry.AddOrOverwrite("Language", new MvvmCross.Localization.MvxLanguageConverter());
        }

        public override void LoadPlugins(IMvxPluginManager pluginManager) {
            base.LoadPlugins(pluginManager);

            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Messenger.Plugin>(true);
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Visibility.Platforms.Android.Plugin>(true);
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Color.Platforms.Android.Plugin>(true);
        }

        protected override ILoggerProvider CreateLogProvider()
        {
            return new Serilog.Extensions.Logging.SerilogLoggerProvider();
        }

        protected override ILoggerFactory CreateLogFactory()
        {
            var crashlyticsLogger = new CrashlyticsLogger(null);

            // The static Log.Logger must be set here because the parameterless
            // SerilogLoggerFactory below writes through it. The Debug minimum drops Verbose
            // events, which is the level that Microsoft Trace calls map to.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.AndroidLog()
                .WriteTo.Sink(crashlyticsLogger)
                .CreateLogger();

            return new Serilog.Extensions.Logging.SerilogLoggerFactory();
        }
        
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
	        return new CustomViewPresenter(AndroidViewAssemblies);
        }

        private class CustomViewPresenter : MvxAndroidViewPresenter
        {
	        public CustomViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
	        {
	        }

			protected override Intent CreateIntentForRequest(MvxViewModelRequest request)
	        {
		        var intent = base.CreateIntentForRequest(request);
		        if (request.PresentationValues != null)
		        {
			        // Only the exact string True triggers this. ClearTask works only together with
			        // NewTask, so the three flags start the target activity as the root of a new
			        // task with the earlier activities removed.
			        if (request.PresentationValues.ContainsKey("ClearBackStack") &&
			            request.PresentationValues["ClearBackStack"] == "True")
			        {
				        intent.AddFlags(ActivityFlags.ClearTask);
				        intent.AddFlags(ActivityFlags.ClearTop);
				        intent.AddFlags(ActivityFlags.NewTask);
			        }
		        }

				return intent;
	        }
        }
    }
}
