/*
 * Tracks page loading and prepares a print adapter. OnPageStarted clears PageLoaded, and
 * OnPageFinished sets it and replaces DocumentAdapter with one for the loaded page.
 * DocumentAdapter therefore matches the current page only once PageLoaded is true.
 */
using Android.Graphics;
using Android.Print;
using Android.Webkit;

namespace TorveNia.App.Droid.Helper
{
    class PDFWebViewClient: WebViewClient
    {
        public PrintDocumentAdapter DocumentAdapter { get; set; }
        public bool PageLoaded { get; set; }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            PageLoaded = false;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            PageLoaded = true;
            DocumentAdapter = view.CreatePrintDocumentAdapter("torveNia");
            
        }


    }
}
