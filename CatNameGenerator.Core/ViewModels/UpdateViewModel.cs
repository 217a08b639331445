/*
 * Chooses the next screen: Continue starts a background task, not awaited, that opens
 * PrivacyViewModel while SettingsService has no privacy confirmation, and otherwise MainViewModel
 * with Constants.ClearBackStackBundle.
 */
using CatNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace CatNameGenerator.Core.ViewModels
{
    public class UpdateViewModel : BaseViewModel
    {
        public UpdateViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        public void Continue()
        {
            logger.LogTrace(TAG + ".Continue");
            _ = Task.Run(async () =>
              {
                  if (!SettingsService.IsPrivacyConfirmed)
                  {
                      await NavigationService.Navigate<PrivacyViewModel>();
                  }
                  else
                  {
                      await NavigationService.Navigate<MainViewModel>(Constants.ClearBackStackBundle);
                  }
              });
        }
    }
}
