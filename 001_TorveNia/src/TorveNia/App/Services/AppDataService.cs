/*
 * Holds navigation state that pages share: the active address, the current and browser pages, and
 * the browser view.
 */
using TorveNia.App.Components;
using TorveNia.App.Core.Interfaces;

namespace TorveNia.App.Services
{
    public class AppDataService : IAppDataService
    {
        public string ActiveUrl { get; set; }

        public AppNavigationPage CurrentPage { get; set; }

        public AppNavigationPage BrowserPage { get; set; }

        public BrowserView BrowserView { get; set; }
    }
}
