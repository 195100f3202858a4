// Stand-in for Acr.UserDialogs (not served here): where a toast shows.
namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Top,
        Bottom
    }
}
