/*
 * Configures MvvmCross for the Android app: which assemblies hold custom views, the platform
 * services registered as singletons, the custom binding targets and value converter, the plugins
 * to load, and logging. Logging sends every message through one global Serilog logger to both
 * LogCat and Crashlytics. The framework base class calls these overrides during startup, and each
 * calls base first so the defaults are in place before the additions.
 */
using Android.Content;
using MvvmCross;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Plugin;
using MvvmCross.ViewModels;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using DogNameGenerator.Service;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using Serilog;
using Serilog.Configuration;
using Serilog.Extensions.Logging;
using System.Collections.Generic;
using System.Reflection;
using DogNameGenerator.Core;
using DogNameGenerator.Droid.Bindings;
using DogNameGenerator.Droid.Services;
using Microsoft.Extensions.Logging;
using MvvmCross.DroidX.RecyclerView;
using Serilog.Sinks.Xamarin;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace DogNameGenerator.Droid;

public class Setup : MvxAndroidSetup<Core.App>
{
    /// <summary>
    /// The extra assemblies are searched when view names in layouts are resolved, so
    /// MvxRecyclerView and MvxAppCompatRadioGroup can be used there.
    /// </summary>
    protected override IEnumerable<Assembly> AndroidViewAssemblies
    {
        get
        {
            return new List<Assembly>(base.AndroidViewAssemblies)
            {
                typeof(MvxRecyclerView).Assembly,
                typeof(MvxAppCompatRadioGroup).Assembly,
            };
        }
    }

    protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
    {
        base.InitializeFirstChance(iocProvider);

        // Each service is one shared instance created right away. HelperService's constructor
        // resolves ILoggerFactory from the container, so the factory must already be registered
        // when this line runs.
        Mvx.IoCProvider.RegisterSingleton<IPopupService>(new PopupService());
        Mvx.IoCProvider.RegisterSingleton<IHelperService>(new HelperService());
        Mvx.IoCProvider.RegisterSingleton<IDatabaseService>(new DatabaseService());

        // Replaces the framework's view-model cache with OverrideSingleViewModelCache.
        Mvx.IoCProvider.RegisterSingleton<IMvxSingleViewModelCache>(new OverrideSingleViewModelCache());
    }

    protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
    {
        base.FillTargetFactories(registry);

        // The string is the binding target name used in layouts, so TintColor applies only to
        // ImageView and BackgroundId only to CoordinatorLayout.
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
        // AddOrOverwrite replaces any converter already registered under Language.
        registry.AddOrOverwrite("Language", new MvxLanguageConverter());
    }

    public override void LoadPlugins(IMvxPluginManager pluginManager)
    {
        base.LoadPlugins(pluginManager);
        // Passing true forces the messenger, visibility and colour plugins to load.
        pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Messenger.Plugin>(true);
        pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Visibility.Platforms.Android.Plugin>(true);
        pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Color.Platforms.Android.Plugin>(true);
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
            // Only the exact string "True" clears the back stack, while "true" or a missing key
            // leaves the intent as the base built it. ClearTask takes effect only together with
            // NewTask.
            if (request.PresentationValues != null
                && request.PresentationValues.ContainsKey("ClearBackStack")
                && request.PresentationValues["ClearBackStack"] == "True")
            {
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.ClearTask);
                intent.AddFlags(ActivityFlags.NewTask);
            }

            return intent;
        }
    }
    
    protected override ILoggerProvider CreateLogProvider()
    {
        return new SerilogLoggerProvider();
    }

    /// <summary>
    /// The Debug minimum drops Verbose events before either sink sees them.
    /// </summary>
    protected override ILoggerFactory CreateLogFactory()
    {
        // Create the CrashlyticsLogger with null format provider - we'll use the interface method directly
        var crashlyticsLogger = new CrashlyticsLogger(null);

        // Configure Serilog to output to both LogCat and Crashlytics
        Serilog.Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Debug()
            .WriteTo.AndroidLog()
            .WriteTo.Sink(crashlyticsLogger)  // Use Sink() to wrap our custom ILogEventSink
            .CreateLogger();

        // Built without a logger, the factory writes through the global Serilog.Log.Logger
        // assigned above.
        return new SerilogLoggerFactory();
    }
}
