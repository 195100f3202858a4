// Stand-in for the Android print service: writes the page that would be printed to standard output.
using System;
using System.Threading.Tasks;
using TorveNia.App.Components;
using TorveNia.App.Core.Interfaces;
using TorveNia.App.Core.Models;
using Xamarin.Forms;

namespace TorveNia.Host
{
    class HostPrinter : IPrintService
    {
        public Task<PrintResult> Print(BrowserView webView)
        {
            var url = (webView?.Source as UrlWebViewSource)?.Url;
            if (url == null)
                return Task.FromResult(PrintResult.Fail);

            Console.WriteLine($"[Drucker] {webView.PageTitle} – {url}");
            return Task.FromResult(PrintResult.Success);
        }
    }
}
