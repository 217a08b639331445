// Stand-in for Acr.UserDialogs: the loading indicator is printed when it shows and hides.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        private bool _showing;

        public static IUserDialogs Instance { get; private set; }

        public static void Init(object application) => Instance = new UserDialogs();

        public void ShowLoading(string title = null)
        {
            _showing = true;
            Console.WriteLine($"loading: {title}");
        }

        public void HideLoading()
        {
            if (_showing)
                Console.WriteLine("loading: hidden");
            _showing = false;
        }
    }
}
