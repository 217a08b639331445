/*
 * Supplies the settings menu and acts on a chosen entry. Settings builds its list once with
 * translated titles, and SelectSettingCommand switches on the entry's Setting value to call
 * helperService.ShowMarket, open BrowserViewModel, show a version popup or send mail; any other
 * value does nothing.
 */
using CatNameGenerator.Model;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace CatNameGenerator.Core.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private IMvxAsyncCommand<SettingsModel> _selectSettingCommand;
        private List<SettingsModel> _settings;

        public SettingsViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        #region Public

        public IMvxAsyncCommand<SettingsModel> SelectSettingCommand => _selectSettingCommand ?? (_selectSettingCommand = new MvxAsyncCommand<SettingsModel>(async (SettingsModel menuItem) =>
        {
            logger.LogTrace(TAG + ".SelectSettingCommand", menuItem.Setting.ToString());

            switch (menuItem.Setting)
            {
                case Setting.RateApp:
                    helperService.ShowMarket();
                    break;

                case Setting.PrivacyPolicy:
                    await NavigationService.Navigate<BrowserViewModel>();
                    break;

                case Setting.About:
                    // The message is a line break, the translated Version label and
                    // helperService.VersionName; the OK callback does nothing.
                    ShowPopup(LanguageKey.AppName, "\r\n" + GetTranslation(LanguageKey.Version) + ": " + helperService.VersionName, "OK", () => { });
                    break;

                case Setting.Contact:
                    helperService.SendMail("support@mail.example", "CAT NAME GENERATOR");
                    break;
            }
        }));

        #endregion

        #region Properties

        public List<SettingsModel> Settings
        {
            get
            {
                // Built on first read and reused, so the titles come from GetTranslation at that
                // moment and are not recomputed later.
                if (_settings == null)
                {
                    _settings = new List<SettingsModel>()
                {
                    new SettingsModel(GetTranslation(LanguageKey.PrivacyPolicy), "ic_lock", Setting.PrivacyPolicy),
                    new SettingsModel(GetTranslation(LanguageKey.About), "ic_info", Setting.About),
                    new SettingsModel(GetTranslation(LanguageKey.Contact), "ic_envelope", Setting.Contact)
                };
                }
                return _settings;
            }
        }

        #endregion
    }
}
