/*
 * Declares read-write shared state: an active address string, two AppNavigationPage slots and one
 * BrowserView.
 */
using TorveNia.App.Components;

namespace TorveNia.App.Core.Interfaces
{
    public interface IAppDataService
    {
        string ActiveUrl { get; set; }

        AppNavigationPage CurrentPage { get; set; }

        AppNavigationPage BrowserPage { get; set; }

        BrowserView BrowserView { get; set; }
    }
}
