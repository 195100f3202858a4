/*
 * View model for the browser page, which only sets a fixed title.
 */
namespace TorveNia.App.ViewModels
{
    internal class BrowserViewModel : BaseViewModel
    {
        public BrowserViewModel()
        {
            Title = "torveNia";
        }
    }
}
