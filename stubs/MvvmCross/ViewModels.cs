// Stand-in for MvvmCross's view models, commands, collections, navigation and application start.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.ViewModels
{
    public class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection() { }
        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }
    }

    public interface IMvxViewModel
    {
        Task Initialize();
        void ViewCreated();
        void ViewDestroy(bool viewFinishing = true);
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual Task Initialize() => Task.CompletedTask;
        public virtual void ViewCreated() { }
        public virtual void ViewDestroy(bool viewFinishing = true) { }
    }

    public abstract class MvxNavigationViewModel(ILoggerFactory logFactory, IMvxNavigationService navigationService) : MvxViewModel
    {
        protected IMvxNavigationService NavigationService { get; } = navigationService;
        protected ILogger Log { get; } = logFactory.CreateLogger("MvxNavigationViewModel");
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle(IDictionary<string, string> data) : IMvxBundle
    {
        public IDictionary<string, string> Data { get; } = data;
    }

    public class MvxViewModelRequest(Type viewModelType, IDictionary<string, string> presentationValues, IMvxViewModel viewModelInstance)
    {
        public Type ViewModelType { get; } = viewModelType;
        public IDictionary<string, string> PresentationValues { get; } = presentationValues;
        public IMvxViewModel ViewModelInstance { get; } = viewModelInstance;
    }

    public interface IMvxViewModelLoader
    {
    }

    public abstract class MvxApplication
    {
        public Type AppStart { get; private set; }

        public virtual void Initialize() { }

        /// <summary>
        /// Only records the type in AppStart, where MvvmCross registers an IMvxAppStart that
        /// navigates to it.
        /// </summary>
        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel => AppStart = typeof(TViewModel);
    }
}

namespace MvvmCross.Views
{
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
    }

    public interface IMvxViewDispatcher
    {
        void ShowViewModel(MvxViewModelRequest request);
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel;
    }

    public class MvxNavigationService(IMvxViewModelLoader viewModelLoader, IMvxViewDispatcher viewDispatcher, IMvxIoCProvider iocProvider) : IMvxNavigationService
    {
        // As in MvvmCross, Initialize starts before the view is shown and is awaited after it.
        public async Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {
            // The view model comes straight from IoCConstruct and viewModelLoader is never used,
            // while MvvmCross builds it through its view model loader.
            var viewModel = (IMvxViewModel)iocProvider.IoCConstruct(typeof(TViewModel));
            var initialize = viewModel.Initialize();
            viewDispatcher.ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), presentationBundle?.Data, viewModel));
            await initialize;
            // Always reports success, where MvvmCross can return false when a navigation is
            // cancelled.
            return true;
        }
    }
}

namespace MvvmCross.Presenters.Hints
{
    public abstract class MvxPresentationHint
    {
    }
}
