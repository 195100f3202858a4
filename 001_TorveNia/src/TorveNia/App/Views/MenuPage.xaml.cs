/*
 * Side menu that lists the grouped items from MenuService and hands each tapped item to the root
 * MainPage for navigation. It also gives the menu icon an accessibility name, help text and an
 * automation id.
 */
using System;
using System.ComponentModel;
using TorveNia.App.Core.Models;
using TorveNia.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = TorveNia.App.Core.Models.MenuItem;

namespace TorveNia.App.Views
{
    [DesignTimeVisible(true)]
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Resolved on every access, so it follows whichever MainPage is the application's current
        /// main page.
        /// </summary>
        MainPage RootPage => Application.Current.MainPage as MainPage;

        public MenuPage()
        {
            InitializeComponent();

            this.IconImageSource.SetValue(AutomationProperties.NameProperty, "Seitenmenü");
            this.IconImageSource.SetValue(AutomationProperties.HelpTextProperty, "Öffnet das Seitenmenü");
            this.IconImageSource.AutomationId = "btnMDPAutomationID";

            ListViewMenu.ItemsSource = MenuService.GetItemCollection();

            // With grouping enabled, the items source is read as groups and GroupHeaderTemplate
            // renders a header for each group.
            ListViewMenu.IsGroupingEnabled = true;

            ListViewMenu.ItemTemplate = MenuService.GetItemTemplate();

            ListViewMenu.GroupHeaderTemplate = MenuService.GetHeaderTemplate();

            ListViewMenu.SeparatorColor = Color.LightGray;

            ListViewMenu.ItemTapped += async (sender, e) =>
            {
                if (e.Item is null)
                    return;

                await RootPage.NavigateFromMenu((MenuItem)e.Item);
            };
        }
    }
}
