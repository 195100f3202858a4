/*
 * Root master-detail page that switches the detail area between navigation pages kept per menu
 * item type in _menuPages, each created on first use. The browser page is never rebuilt for a new
 * address: navigation sends an "OpenUrl" message carrying the address to the page being shown.
 * AppDataService records the browser page and the last non-connectivity page, so a restored
 * connection can return there. Connectivity changes show the connectivity page while offline and
 * the recorded page again once online.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TorveNia.App.Components;
using TorveNia.App.Core.Enums;
using TorveNia.App.Core.Interfaces;
using TorveNia.App.Core.Models;
using TorveNia.App.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using MenuItem = TorveNia.App.Core.Models.MenuItem;

namespace TorveNia.App.Views
{
    [DesignTimeVisible(true)]
    public partial class MainPage : MasterDetailPage
    {
        readonly IAppDataService _appDataService;

        readonly Dictionary<MenuItemType, AppNavigationPage> _menuPages = new Dictionary<MenuItemType, AppNavigationPage>();

        public MainPage()
        {
            InitializeComponent();

            Connectivity.ConnectivityChanged += async (s, e) => await OnConnectivityChanged(s, e);

            // DependencyService.Get returns a global instance by default, so this is the same
            // object that NavigateFromMenu and other pages read.
            _appDataService = DependencyService.Get<AppDataService>();
            // The detail page declared in XAML is recorded before the offline check, so Browse can
            // still resolve to it when the app starts offline and the cache is empty.
            _appDataService.BrowserPage = (AppNavigationPage)Detail;

            MasterBehavior = MasterBehavior.SplitOnPortrait;

            // Directly navigate to Connectivity page if there is no valid connection
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // A constructor cannot await, so this call runs synchronously only until its first
                // await.
                NavigateFromMenu(MenuService.ConnectivityPage());
                return;
            }

            _menuPages.Add(MenuItemType.Browse, (AppNavigationPage)Detail);
            _menuPages.Add(MenuItemType.ConnectivityStatus, new AppNavigationPage(new ConnectivityPage()));
            _appDataService.CurrentPage = _menuPages[MenuItemType.Browse];
        }

        public async Task NavigateFromMenu(MenuItem menuItem)
        {
            var type = menuItem.Id;

            if (!_menuPages.ContainsKey(type))
            {
                // Read before the switch. Only the PrintPage case uses it, to reopen the active
                // address after printing.
                var url = DependencyService.Get<AppDataService>().ActiveUrl;

                switch (type)
                {
                    case MenuItemType.Browse:
                        {
                            _menuPages.Add(type, new AppNavigationPage(new BrowserPage(menuItem.Url)));
                            break;
                        }

                    case MenuItemType.Favorites:
                        {
                            _menuPages.Add(type, new AppNavigationPage(new FavoritesPage()));
                            break;
                        }

                    // PrintPage is never cached. It prints the current browser view and then goes
                    // on as a Browse request for the active address. Because menuItem.Id stays
                    // PrintPage, OpenUrl is sent only if the browser page is already showing.
                    case MenuItemType.PrintPage:
                        {
                            await DependencyService.Get<IPrintService>().Print(_appDataService.BrowserView);
                            type = MenuItemType.Browse;

                            menuItem.Url = url;
                            break;
                        }

                    case MenuItemType.ConnectivityStatus:
                        {
                            _menuPages.Add(type, new AppNavigationPage(new ConnectivityPage()));
                            break;
                        }
                }
            }

            // Browse prefers the shared BrowserPage over the cached entry. Every other type must
            // be cached by now, or the indexer throws KeyNotFoundException.
            var newPage = type == MenuItemType.Browse
                            ? _appDataService.BrowserPage ?? _menuPages[type]
                            : _menuPages[type];

            if (newPage is not null && Detail != newPage)
            {
                Detail = newPage;

                if (Device.RuntimePlatform == Device.Android)
                    await Task.Delay(100);

                // After a page switch, only Browse items send OpenUrl. When the page is already
                // shown, any item sends it.
                if (menuItem.Id == MenuItemType.Browse)
                    MessagingCenter.Send(this, "OpenUrl", menuItem.Url);

                IsPresented = false;
            }
            else if (newPage is not null && Detail == newPage)
            {
                MessagingCenter.Send(this, "OpenUrl", menuItem.Url);
                IsPresented = false;
            }

            // The connectivity page is never recorded as current, so OnConnectivityChanged can
            // return to the last real page.
            if (menuItem.Id != MenuItemType.ConnectivityStatus)
                _appDataService.CurrentPage = newPage;

            // Checked last, so while offline every menu navigation ends on the connectivity page.
            // The indexer throws if no ConnectivityStatus page has been cached yet.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                Detail = _menuPages[MenuItemType.ConnectivityStatus];
        }

        /// <summary>
        /// If Browse is not cached, a browser page for url is created and recorded as current, but
        /// not shown. Otherwise the cached page is shown and told to open url.
        /// </summary>
        public async Task NavigateFromUrl(string url)
        {
            if (!_menuPages.ContainsKey(MenuItemType.Browse))
            {
                _menuPages.Add(MenuItemType.Browse, new AppNavigationPage(new BrowserPage(url)));
            }
            else
            {
                var newPage = _menuPages[MenuItemType.Browse];

                if (newPage is not null && Detail != newPage)
                {
                    Detail = newPage;

                    if (Device.RuntimePlatform == Device.Android)
                        await Task.Delay(100);

                    MessagingCenter.Send(this, "OpenUrl", url);
                    IsPresented = false;
                }
                else if (newPage is not null && Detail == newPage)
                {
                    MessagingCenter.Send(this, "OpenUrl", url);
                    IsPresented = false;
                }
            }

            _appDataService.CurrentPage = _menuPages[MenuItemType.Browse];
        }

        public async Task NavigateToLastUrl()
        {
            // A null or empty history falls through to the shared browser page, which exists even
            // when Browse was never cached because the app started offline.
            var historyItem = App.BrowsingHistory?.LastOrDefault();
            if (historyItem is not null)
                await NavigateFromUrl(historyItem.Url);
            else
                Detail = _appDataService.BrowserPage ?? _menuPages[MenuItemType.Browse];

            IsPresented = false;
        }

        /// <summary>
        /// Online: the recorded current page is restored, or the start page is opened if none was
        /// recorded. Offline: the connectivity page is shown through NavigateFromMenu.
        /// </summary>
        async Task OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                if (_appDataService.CurrentPage is not null)
                    Detail = _appDataService.CurrentPage;
                else
                    await NavigateFromMenu(MenuService.StartPage());
            }
            else
            {
                await NavigateFromMenu(MenuService.ConnectivityPage());
            }
        }
    }
}
