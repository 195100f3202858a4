// Stand-in for the Android web view renderer: loads each address a BrowserView is given over HTTP
// and reports back as the renderer does (Navigating, Navigated, PageTitle, PageLoaded).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using TorveNia.App.Components;
using Xamarin.Forms;

namespace TorveNia.Host
{
    class WebViewStandIn
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// The views being watched, each with the number of its latest load.
        /// </summary>
        private readonly Dictionary<BrowserView, int> _loads = new Dictionary<BrowserView, int>();

        /// <summary>
        /// Watches every BrowserView in the element and below it, and loads what each already shows.
        /// </summary>
        public void Watch(Element element)
        {
            if (element is BrowserView view && !_loads.ContainsKey(view))
            {
                _loads[view] = 0;
                view.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == WebView.SourceProperty.PropertyName)
                        Load(view);
                };
                Load(view);
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
                Watch(child);
        }

        private async void Load(BrowserView view)
        {
            if (!(view.Source is UrlWebViewSource source) || string.IsNullOrEmpty(source.Url))
                return;

            var url = source.Url;
            var load = ++_loads[view];
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            ((IWebViewController)view).SendNavigating(navigating);
            if (navigating.Cancel)
                return;

            string html = null;
            try
            {
                html = await _httpClient.GetStringAsync(url);
            }
            catch (Exception e)
            {
                Console.WriteLine($"[WebView] {url}: {e.Message}");
            }

            // A newer address replaced this one while it loaded.
            if (_loads[view] != load)
                return;

            var result = html == null ? WebNavigationResult.Failure : WebNavigationResult.Success;
            ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
            if (html == null)
                return;

            var title = WebUtility.HtmlDecode(Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value).Trim();
            ((IElementController)view).SetValueFromRenderer(BrowserView.PageTitleProperty, title);
            if (!string.IsNullOrWhiteSpace(title))
                view.RaisePageLoaded(title, url);
        }
    }
}
