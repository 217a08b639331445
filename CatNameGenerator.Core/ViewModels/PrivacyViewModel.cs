/*
 * Gates entry to the main screen on accepting the privacy policy: ShowPrivacyPolicyCommand opens
 * BrowserViewModel, and ContinueCommand proceeds only when IsPrivacyPolicyConfirmed is true,
 * otherwise it shows a toast and stays.
 */
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace CatNameGenerator.Core.ViewModels
{
    public class PrivacyViewModel : BaseViewModel
    {
        #region Private

        private IMvxAsyncCommand _showPrivacyPolicyCommand;
        private IMvxAsyncCommand _continueCommand;
        private bool _isPrivacyPolicyConfirmed;

        #endregion

        #region Public

        public PrivacyViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        /// <summary>
        /// Each command is created on first access and cached, so every read returns the same
        /// instance.
        /// </summary>
        public IMvxAsyncCommand ShowPrivacyPolicyCommand => _showPrivacyPolicyCommand ?? (_showPrivacyPolicyCommand = new MvxAsyncCommand(async () =>
        {
            logger.LogTrace(TAG + ".ShowPrivacyPolicyCommand");
            await NavigationService.Navigate<BrowserViewModel>();
        }));

        public IMvxAsyncCommand ContinueCommand => _continueCommand ?? (_continueCommand = new MvxAsyncCommand(async () =>
        {
            logger.LogTrace(TAG + ".ContinueCommand");

            if (!IsPrivacyPolicyConfirmed)
            {
                ShowToast(LanguageKey.ApproveThePrivacyPolicyToContinue);
                return;
            }

            // The confirmation is saved before navigating, so UpdateViewModel.Continue goes
            // straight to MainViewModel on later runs, with the same
            // Constants.ClearBackStackBundle.
            SettingsService.IsPrivacyConfirmed = true;
            await NavigationService.Navigate<MainViewModel>(Constants.ClearBackStackBundle);
        }));

        public bool IsPrivacyPolicyConfirmed
        {
            get { return _isPrivacyPolicyConfirmed; }
            set { SetProperty(ref _isPrivacyPolicyConfirmed, value); }
        }

        #endregion
    }
}
