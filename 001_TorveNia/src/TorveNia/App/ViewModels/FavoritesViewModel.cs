/*
 * View model for the favorites page, which only sets a fixed title.
 */
namespace TorveNia.App.ViewModels
{
    internal class FavoritesViewModel : BaseViewModel
    {
        public FavoritesViewModel()
        {
            Title = "Meine Lieblingsseiten";
        }
    }
}
