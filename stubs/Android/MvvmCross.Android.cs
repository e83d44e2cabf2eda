// Stand-in for MvvmCross's Android platform: application, setup, activities, fragments, the presenter and
// its attributes, bindings' registries, converters and plugins. The binding engine is not rebuilt.
using System.Globalization;
using System.Reflection;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.ViewPager.Widget;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Plugin;
using MvvmCross.UI;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup
    {
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => [typeof(View).Assembly, GetType().Assembly];

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider) { }
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry) { }
        public virtual void LoadPlugins(IMvxPluginManager pluginManager) { }
        protected abstract ILoggerProvider CreateLogProvider();
        protected abstract ILoggerFactory CreateLogFactory();
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);
        protected abstract MvxApplication CreateApp();

        internal void Initialize()
        {
            var ioc = new MvxIoCContainer();
            Mvx.IoCProvider = ioc;
            ioc.RegisterSingleton(CreateLogFactory());
            InitializeFirstChance(ioc);
            LoadPlugins(new MvxPluginManager(ioc));
            // This registry and the one below are dropped once the call ends, so converters and
            // binding factories registered by the app never take effect, unlike MvvmCross, which
            // keeps them for its binding engine.
            FillValueConverters(new MvxValueConverterRegistry());
            FillTargetFactories(new MvxTargetBindingFactoryRegistry());
            var presenter = CreateViewPresenter();
            ioc.RegisterSingleton<IMvxViewPresenter>(presenter);
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(null, new Dispatcher(presenter), ioc));
            CreateApp().Initialize();
        }

        private class Dispatcher(IMvxViewPresenter presenter) : IMvxViewDispatcher
        {
            public void ShowViewModel(MvxViewModelRequest request) => presenter.Show(request);
        }
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : MvxApplication, new()
    {
        protected override MvxApplication CreateApp() => new TApplication();
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public abstract class MvxAndroidApplication : Application
    {
        protected MvxAndroidApplication() { }
        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class MvxAndroidApplication<TSetup, TApplication> : MvxAndroidApplication
        where TSetup : Core.MvxAndroidSetup, new() where TApplication : MvxApplication
    {
        protected MvxAndroidApplication() { }
        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            new TSetup().Initialize();
        }
    }

    public interface IMvxSingleViewModelCache
    {
        void Cache(IMvxViewModel toCache, Bundle bundle);
        IMvxViewModel GetAndClear(Bundle bundle);
    }

    public abstract class MvxActivity : AppCompatActivity
    {
        public IMvxViewModel ViewModel { get; set; }

        internal override void Created() => ViewModel?.ViewCreated();

        protected override void OnDestroy()
        {
            ViewModel?.ViewDestroy();
            base.OnDestroy();
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        // The view model shown by navigation comes from the cache; an activity started otherwise builds its own.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.ViewModel ??= Mvx.IoCProvider.Resolve<IMvxSingleViewModelCache>().GetAndClear(Intent?.Extras) ?? Load();
            base.OnCreate(savedInstanceState);
        }

        private static IMvxViewModel Load()
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Initialize().GetAwaiter().GetResult();
            return viewModel;
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public class MvxFragment : AndroidX.Fragment.App.Fragment
    {
        public IMvxViewModel ViewModel { get; set; }

        internal void Show(Activity host)
        {
            Activity = host;
            ((AppCompatActivity)host).SupportFragmentManager.Fragments.Add(this);
            // Create, create-view and view-created run at once on the calling thread with no
            // fragment transaction, and none of the later steps that AndroidX's fragment manager
            // would drive, such as start or resume.
            OnCreate(null);
            OnViewCreated(View = OnCreateView(host.LayoutInflater, null, null), null);
            ViewModel?.ViewCreated();
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static class MvxBindingFragmentExtensions
    {
        /// <summary>
        /// The layout is only inflated; no bindings declared in it are applied, unlike MvvmCross,
        /// which binds the inflated views to the view model.
        /// </summary>
        public static View BindingInflate(this MvxFragment fragment, int resourceId, ViewGroup viewGroup) =>
            fragment.LayoutInflater.Inflate(resourceId, viewGroup);
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxAppCompatRadioGroup : RadioGroup;
}

namespace MvvmCross.DroidX.RecyclerView
{
    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView;
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter;

    public class MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : IMvxAndroidViewPresenter
    {
        // As MvvmCross does, a view belongs to the view model type of its ViewModel property.
        private Type ViewType(Type viewModelType) => androidViewAssemblies.SelectMany(a => a.GetTypes())
            .First(t => !t.IsAbstract && t.GetProperties().Any(p => p.Name == "ViewModel" && p.PropertyType == viewModelType));

        public void Show(MvxViewModelRequest request)
        {
            lock (Device.Ui)
            {
                var viewType = ViewType(request.ViewModelType);
                if (typeof(Activity).IsAssignableFrom(viewType))
                {
                    Application.Context.StartActivity(CreateIntentForRequest(request));
                    return;
                }
                var host = Device.Current;
                var attribute = viewType.GetCustomAttributes<MvxTabLayoutPresentationAttribute>()
                    .First(a => a.FragmentHostViewType == host.GetType() || a.ActivityHostViewModelType == (host as MvxActivity)?.ViewModel?.GetType());
                var fragment = (MvxFragment)Activator.CreateInstance(viewType);
                fragment.ViewModel = request.ViewModelInstance;
                fragment.Show(host);
                host.FindViewById<ViewPager>(attribute.ViewPagerResourceId).AddPage(fragment);
            }
        }

        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var bundle = new Bundle();
            Mvx.IoCProvider.Resolve<IMvxSingleViewModelCache>().Cache(request.ViewModelInstance, bundle);
            return new Intent(Application.Context, ViewType(request.ViewModelType)).PutExtras(bundle);
        }
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxTabLayoutPresentationAttribute : Attribute
    {
        public int TabLayoutResourceId { get; set; }
        public int ViewPagerResourceId { get; set; }
        public Type ActivityHostViewModelType { get; set; }
        public Type FragmentHostViewType { get; set; }
    }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay, OneTime, OneWayToSource }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding;

    public abstract class MvxTargetBinding<TTarget, TValue>(TTarget target) : IMvxTargetBinding
    {
        protected TTarget Target { get; } = target;
        public virtual Binding.MvxBindingMode DefaultMode => Binding.MvxBindingMode.Default;
        protected abstract void SetValue(TValue value);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), Delegate> _factories = [];

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) =>
            _factories[(typeof(TView), customName)] = creator;
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public class MvxTaskBasedBindingContext : IDisposable
    {
        /// <summary>
        /// Nothing is released, as this stub makes no bindings to dispose.
        /// </summary>
        public void Dispose() { }
    }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = [];

        public void AddOrOverwrite(string name, IMvxValueConverter converter) => _converters[name] = converter;
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Convert((TFrom)value, targetType, parameter, culture);
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => default;
    }
}

namespace MvvmCross.Localization
{
    /// <summary>
    /// Converting gives null here, since the base Convert returns the default, while MvvmCross's
    /// language converter returns the looked-up text.
    /// </summary>
    public class MvxLanguageConverter : MvxValueConverter<object, object>;
}

namespace MvvmCross.UI
{
    public enum MvxVisibility { Visible, Collapsed, Hidden }
}

namespace MvvmCross.Plugin.Visibility
{
    public abstract class MvxBaseVisibilityValueConverter<T> : MvxValueConverter<T, MvxVisibility>
    {
        protected override MvxVisibility Convert(T value, Type targetType, object parameter, CultureInfo culture) => Convert(value, parameter, culture);
        protected abstract MvxVisibility Convert(T value, object parameter, CultureInfo culture);
    }

    namespace Platforms.Android
    {
        public class Plugin : IMvxPlugin
        {
            /// <summary>
            /// Loading registers nothing in the container, unlike the MvvmCross plugin, which
            /// registers its services when loaded.
            /// </summary>
            public void Load(IMvxIoCProvider provider) { }
        }
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android
{
    public class Plugin : IMvxPlugin
    {
        public void Load(IMvxIoCProvider provider) { }
    }
}
