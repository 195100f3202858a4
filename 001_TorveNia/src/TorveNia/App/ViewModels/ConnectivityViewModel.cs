/*
 * View model for the connectivity page, which only sets a fixed title.
 */
namespace TorveNia.App.ViewModels
{
    public class ConnectivityViewModel : BaseViewModel
    {
        public ConnectivityViewModel()
        {
            Title = "torveNia";
        }
    }
}
