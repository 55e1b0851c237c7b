// Stand-in for the Acr.UserDialogs package, which NuGet does not serve here: the loading dialog
// the app shows and hides; it keeps whether a loading text shows, and which, for the screen.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        string LoadingText { get; }
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public string LoadingText { get; private set; }

        public void ShowLoading(string title = null) => LoadingText = title ?? "Loading";

        public void HideLoading() => LoadingText = null;
    }
}
