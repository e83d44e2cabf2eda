/*
 * Declares the platform helpers: version name, connectivity, store page, mail composing and text
 * copying.
 */
namespace DogNameGenerator.Service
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
