/*
 * Navigation page whose bar uses AppSettings.Blue with white text; both constructors run the same
 * styling step, with or without a root page.
 */
using Xamarin.Forms;
using TorveNia.App;

namespace TorveNia.App.Components
{
    public partial class AppNavigationPage : NavigationPage
    {
        public AppNavigationPage()
        {
            InitialiseComponent();
        }

        public AppNavigationPage(Page page) : base(page)
        {
            InitialiseComponent();
        }

        private void InitialiseComponent()
        {
            BarBackgroundColor = AppSettings.Blue;
            BarTextColor = Color.White;
        }
    }
}
