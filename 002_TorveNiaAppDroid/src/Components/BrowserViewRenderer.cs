/*
 * Hosts a BrowserView in an Android WebView with zoom, wide-viewport and fixed user-agent
 * settings, and screens each navigation through the element's ValidateUrl. OnElementChanged
 * configures the native control and attaches a chrome client that drives the element's progress
 * bar. It also attaches a web view client that checks URLs and reports titles, and stores the
 * native control on the element as PlatformControl for code such as printing.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Webkit;
using System;
using TorveNia.App.Components;
using TorveNia.App.Core.Models;
using System.Threading.Tasks;
using Android.Graphics;

[assembly: ExportRenderer(typeof(BrowserView), typeof(TorveNia.App.Droid.Components.BrowserViewRenderer))]
namespace TorveNia.App.Droid.Components
{

    public class BrowserViewRenderer : WebViewRenderer
    {

        public BrowserViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // A detached renderer gets no new element, and nothing below applies to it.
            if (Control != null && e.NewElement != null)
            {
                Control.SetBackgroundColor(AppSettings.SearchBarBackground.ToAndroid());
                Control.Settings.SetSupportZoom(true);
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = false;
                Control.Settings.SetSupportMultipleWindows(false);
                Control.Settings.LoadWithOverviewMode = true;
                Control.Settings.UseWideViewPort = true;
                // With LoadWithOverviewMode and UseWideViewPort, this initial scale starts each
                // page zoomed out to its overview width.
                Control.SetInitialScale(1);
                Control.Settings.CacheMode = CacheModes.Default;
                Control.Settings.UserAgentString = "Mozilla/5.0 (Linux; Android 6.0; Nexus 5 Build/MRA58N) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/77.0.3865.93 Mobile Safari/537.36";


                BrowserView view = e.NewElement as BrowserView;
                // The chrome client gets only the progress bar, while the web view client gets
                // this renderer so it can reach the current element.
                Control.SetWebChromeClient(new CustomChromeClient(view.LoadProgressBar));
                Control.SetWebViewClient(new CustomWebViewClient(this));

            }
            // Runs even when the setup above is skipped; if Control is null, PlatformControl
            // becomes null.
            if (Element != null)
                ((BrowserView)Element).PlatformControl = Control;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control != null)
            {
                // Reapplied after each element property change, keeping zoom enabled and the
                // on-screen zoom buttons hidden.
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = false;
            }

        }

    }

    public class CustomWebViewClient : WebViewClient
    {
        private readonly BrowserViewRenderer _renderer;
        private readonly BrowserView _browserView;

        public CustomWebViewClient(BrowserViewRenderer renderer)
        {
            _renderer = renderer;
            // The element is read once here, so this client stays bound to the BrowserView
            // attached when it was created.
            _browserView = _renderer.Element as BrowserView;
        }

        // Allow this webview to redirect pages
        [Obsolete("Deprecated since API Level 24. Used on devices with API Level < 24.")]
        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            WhitelistURLResponse whitelistResponse = new WhitelistURLResponse();
            // Blocks until ValidateUrl completes, because the override must return its decision
            // synchronously.
            Task.Run(async () => whitelistResponse = await _browserView.ValidateUrl(url)).Wait();
            bool urlHasSupportedFileExtension = CheckForFileExtension(whitelistResponse.URL);

            // For an invalid URL, the URL returned in the response is loaded instead, and
            // returning true cancels the original navigation.
            if (!whitelistResponse.Valid)
            {
                view.LoadUrl(whitelistResponse.URL);
                return true;
            }
            else if (urlHasSupportedFileExtension)
            {
                // Documents are swapped for the denied page in the same way.
                view.LoadUrl(AppSettings.DeniedPageURL);
                return true;
            }

            return base.ShouldOverrideUrlLoading(view, url);
        }

        // Allow this webview to redirect pages
        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
        {
            WhitelistURLResponse whitelistResponse = new WhitelistURLResponse();
            // Same screening as the string overload, applied to the request's URL.
            Task.Run(async() => whitelistResponse = await _browserView.ValidateUrl(request.Url.ToString())).Wait();
            bool urlHasSupportedFileExtension = CheckForFileExtension(whitelistResponse.URL);

            if (!whitelistResponse.Valid)
            {
                view.LoadUrl(whitelistResponse.URL);
                return true;
            } else if (urlHasSupportedFileExtension)
            {
                view.LoadUrl(AppSettings.DeniedPageURL);
                return true;
            }

            // Valid URLs that are not documents fall through to the default handling.
            return base.ShouldOverrideUrlLoading(view, request);
        }

        public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            // Resets the bound progress bar so each page starts from empty.
            _browserView.LoadProgressBar.Progress = 0;
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);

            if (_renderer.Element != null)
            {
                // The title is pushed to the element even when blank, but RaisePageLoaded is
                // called only for a non-blank title.
                _renderer.Element.SetValueFromRenderer(BrowserView.PageTitleProperty, view.Title);

                if (!string.IsNullOrWhiteSpace(view.Title))
                {
                    _browserView.RaisePageLoaded(view.Title, url);
                }
            }
        }

        /// <summary>
        /// True when the URL ends with any entry in AppSettings.SupportedDocs. EndsWith is
        /// case-sensitive, and a query string after the extension prevents a match.
        /// </summary>
        private bool CheckForFileExtension(string url)
        {
            bool isDocument = false;

            foreach (string docExtension in AppSettings.SupportedDocs)
            {
                if (url.EndsWith(docExtension))
                {
                    isDocument = true;
                }
            }
            return isDocument;
        }
    }

    public class CustomChromeClient : WebChromeClient
    {

        private ProgressBar _progressBar;

        public CustomChromeClient(ProgressBar progressBar)
        {
            _progressBar = progressBar;
        }

        public override void OnProgressChanged(Android.Webkit.WebView view, int newProgress)
        {
            if (_progressBar != null)
            {
                _progressBar.ProgressColor = AppSettings.Orange;
                // WebView reports 0 to 100 and ProgressTo takes 0 to 1, so 45 becomes 0.45,
                // animated over 250 ms.
                _progressBar.ProgressTo((double)newProgress / 100, 250, Easing.CubicIn);
            }
        }
    }
}
