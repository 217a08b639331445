using System.Globalization;
using Acr.UserDialogs;
using CatNameGenerator.Core.Localization;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace CatNameGenerator.Core.ViewModels
{
    public abstract class BaseViewModel : MvxNavigationViewModel
    {
        public readonly ILogger logger;
        protected readonly IMvxMessenger messenger;
        protected readonly IHelperService helperService;
        protected readonly IPopupService popupService;
        protected readonly IUserDialogs loaderService;

        public EventHandler ShowAdEvent { get; set; }

        public string TAG => GetType().Name;

        protected BaseViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
            logger = logProvider.CreateLogger(TAG);
            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            helperService = Mvx.IoCProvider.Resolve<IHelperService>();
            popupService = Mvx.IoCProvider.Resolve<IPopupService>();
            loaderService = UserDialogs.Instance;
        }

        private bool _isNoResults;
        public bool IsNoResults
        {
            get => _isNoResults;
            set => SetProperty(ref _isNoResults, value);
        }

        public string GetTranslation(LanguageKey key)
        {
            return AppResources.ResourceManager.GetString(key.ToString(), new CultureInfo(SettingsService.CountryCode));
        }

        public void ShowToast(LanguageKey key)
        {
            ShowToast(GetTranslation(key));
        }

        public void ShowToast(string text)
        {
            popupService.ShowToast(text);
        }

        public void ShowPopup(LanguageKey title, string content, string buttonText, Action buttonAction)
        {
            popupService.ShowPopup(GetTranslation(title), content, buttonText, buttonAction);
        }

        public void ShowSnackbar(object view, string message, int duration, string actionText, Action action)
        {
            popupService.ShowSnackBar(view, message, duration, actionText, action);
        }

        public void ShowConnectionErrorPopup()
        {
            popupService.ShowPopup(GetTranslation(LanguageKey.NetworkConnectionError),
                                   GetTranslation(LanguageKey.NetworkConnectionErrorMessage),
                                   GetTranslation(LanguageKey.TryAgain),
                                   () =>
                                   {
                                       if (!helperService.IsConnected)
                                           ShowConnectionErrorPopup();
                                   },
                                   isCancelable: false);
        }

        /// <summary>
        /// Once the last full-screen ad is two minutes old, shows Loading and raises ShowAdEvent; the
        /// view then shows the interstitial or runs the action, and the action hides Loading.
        /// </summary>
        public bool TryShowAd()
        {
            if (SettingsService.LastInterstitialDisplayDate.AddMinutes(2) > DateTime.UtcNow)
                return false;

            logger.LogTrace(TAG + ".TryShowAd");
            loaderService.ShowLoading(GetTranslation(LanguageKey.Loading));
            ShowAdEvent?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
