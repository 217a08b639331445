using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace CatNameGenerator.Core.ViewModels
{
    public class BrowserViewModel : BaseViewModel
    {
        public BrowserViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }
    }
}
