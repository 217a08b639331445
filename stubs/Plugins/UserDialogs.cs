// Stand-in for Acr.UserDialogs: the loading indicator is printed.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; private set; }

        public static void Init(object application) => Instance = new UserDialogs();

        public void ShowLoading(string title = null) => Console.WriteLine($"loading: {title}");

        public void HideLoading() => Console.WriteLine("loading: hidden");
    }
}
