/*
 * Abstracts platform helpers: app version, connectivity, store page, email, and clipboard copy.
 */
namespace CatNameGenerator.Service
{
    public interface IHelperService
    {
        string VersionName { get; }
        bool IsConnected { get; }
        void ShowMarket();
        void SendMail(string email, string subject);
        bool CopyText(string text);
    }
}
