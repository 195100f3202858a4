/*
 * Builds the page from its compiled XAML and binds it to a new ConnectivityViewModel.
 */
using TorveNia.App.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorveNia.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectivityPage : ContentPage
    {
        public ConnectivityViewModel _viewModel;

        public ConnectivityPage()
        {
            InitializeComponent();

            // The public field and the XAML bindings share this one view model instance.
            BindingContext = _viewModel = new ConnectivityViewModel();
        }
    }
}
