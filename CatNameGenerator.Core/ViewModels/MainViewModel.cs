/*
 * Opens the app's main screen: on creation a connection error popup appears when helperService
 * reports no connection, and ShowInitialViewModelsCommand opens the generator, list, favorite and
 * settings view models.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace CatNameGenerator.Core.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        #region Public

        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; }

        public MainViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
            ShowInitialViewModelsCommand = new MvxAsyncCommand(ShowInitialViewModels);
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            if (!helperService.IsConnected)
            {
                ShowConnectionErrorPopup();
            }
        }

        #endregion

        #region Private

        private Task ShowInitialViewModels()
        {
            logger.LogTrace(TAG + ".ShowInitialViewModels");
            // All four navigations start together; the returned task completes only after every
            // one has finished.
            return Task.WhenAll(NavigationService.Navigate<GeneratorViewModel>(),
            NavigationService.Navigate<ListViewModel>(),
            NavigationService.Navigate<FavoriteViewModel>(),
            NavigationService.Navigate<SettingsViewModel>());
        }

        #endregion
    }
}
