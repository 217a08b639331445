// Stand-in for MvvmCross's view model base classes, collections, bundles, requests and application.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public interface IMvxViewModel : INotifyPropertyChanged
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

    public abstract class MvxNavigationViewModel : MvxViewModel
    {
        private ILogger _log;

        protected MvxNavigationViewModel(ILoggerFactory logFactory, IMvxNavigationService navigationService)
        {
            LoggerFactory = logFactory;
            NavigationService = navigationService;
        }

        protected virtual ILoggerFactory LoggerFactory { get; }

        protected virtual IMvxNavigationService NavigationService { get; }

        protected virtual ILogger Log => _log ??= LoggerFactory.CreateLogger(GetType().Name);
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection() { }

        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle presentationBundle = null)
        {
            ViewModelType = viewModelType;
            PresentationValues = presentationBundle?.Data;
        }

        public Type ViewModelType { get; set; }

        public IDictionary<string, string> PresentationValues { get; set; }
    }

    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModel, IMvxBundle presentationBundle = null)
            : base(viewModel.GetType(), presentationBundle)
        {
            ViewModelInstance = viewModel;
        }

        public IMvxViewModel ViewModelInstance { get; }
    }

    public interface IMvxViewModelLoader
    {
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        Task Start();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public Task Start() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
    }
}
