// Stand-in for Acr.UserDialogs: the loading indicator is printed to the console.
namespace Acr.UserDialogs;

public interface IUserDialogs
{
    void ShowLoading(string title = null);
    void HideLoading();
}

public static class UserDialogs
{
    public static IUserDialogs Instance { get; private set; }

    /// <summary>
    /// Application is ignored; real Init needs it for dialogs.
    /// </summary>
    public static void Init(object application) => Instance = new ConsoleDialogs();

    private class ConsoleDialogs : IUserDialogs
    {
        public void ShowLoading(string title = null) => Console.WriteLine("loading: shown");
        public void HideLoading() => Console.WriteLine("loading: hidden");
    }
}
