// Stand-in for MvvmCross's navigation service: the view model is built by IoC, handed to the
// view dispatcher with the presentation values, and its Initialize is awaited.
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxViewDispatcher
    {
        Task<bool> ShowViewModel(MvxViewModelRequest request);
    }
}

namespace MvvmCross.Navigation
{
    using MvvmCross.Views;

    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel;
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewDispatcher _viewDispatcher;
        private readonly IMvxIoCProvider _iocProvider;

        public MvxNavigationService(IMvxViewModelLoader viewModelLoader, IMvxViewDispatcher viewDispatcher, IMvxIoCProvider iocProvider)
        {
            _viewDispatcher = viewDispatcher;
            _iocProvider = iocProvider;
        }

        public async Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {
            var viewModel = (IMvxViewModel)_iocProvider.IoCConstruct(typeof(TViewModel));
            var initialize = viewModel.Initialize();
            var shown = await _viewDispatcher.ShowViewModel(new MvxViewModelInstanceRequest(viewModel, presentationBundle));
            await initialize;
            return shown;
        }
    }
}
