using System;
using System.Threading.Tasks;
using TorveNia.App.Core.Events;
using TorveNia.App.Core.Models;
using TorveNia.App.Services;
using Xamarin.Forms;

namespace TorveNia.App.Components
{
    /// <summary>
    /// The app's web view. The platform renderer sets PageTitle and PlatformControl, raises
    /// PageLoaded once a page has finished, and asks ValidateUrl before each navigation.
    /// </summary>
    public class BrowserView : WebView
    {
        public static readonly BindableProperty PageTitleProperty =
            BindableProperty.Create("PageTitle", typeof(string), typeof(BrowserView), default(string), BindingMode.OneWay);

        public string PageTitle
        {
            get => (string)GetValue(PageTitleProperty);
            set => SetValue(PageTitleProperty, value);
        }

        /// <summary>
        /// The bar that shows how far the current page has loaded.
        /// </summary>
        public ProgressBar LoadProgressBar { get; set; }

        /// <summary>
        /// The native web view behind this element, used for printing.
        /// </summary>
        public object PlatformControl { get; set; }

        public event EventHandler<PageLoadedEventArgs> PageLoaded;

        public void RaisePageLoaded(string title, string url)
        {
            PageLoaded?.Invoke(this, new PageLoadedEventArgs { Title = title, Url = url });
        }

        /// <summary>
        /// Asks the allow-list whether the address may be shown.
        /// </summary>
        public Task<WhitelistURLResponse> ValidateUrl(string url)
        {
            return DependencyService.Get<ApiService>().CheckURL(url);
        }
    }
}
