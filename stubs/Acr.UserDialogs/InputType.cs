// Stand-in for Acr.UserDialogs (not served here): the keyboard a prompt asks for.
namespace Acr.UserDialogs
{
    public enum InputType
    {
        Default,
        Name
    }
}
