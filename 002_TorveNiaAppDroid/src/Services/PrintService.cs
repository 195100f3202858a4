/*
 * Prints the page shown in a BrowserView through the Android print framework. It uses the native
 * WebView stored in PlatformControl and turns any exception into PrintResult.Fail.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Print;
using TorveNia.App.Components;
using TorveNia.App.Core.Interfaces;
using TorveNia.App.Core.Models;
using Xamarin.Forms;

[assembly: Dependency(typeof(TorveNia.App.Droid.Services.PrintService))]
namespace TorveNia.App.Droid.Services
{
    public class PrintService: IPrintService
    {
        internal static Func<Context> GetContext { get; set; }
        private readonly Context _context;

        public PrintService()
        {
            // GetContext must be assigned before the first instance is built; each instance
            // captures the context once.
            _context = GetContext();
        }

        public async Task<PrintResult> Print(BrowserView webView)
        {
            try
            {
                PrintManager printManager = (PrintManager)_context.GetSystemService(Context.PrintService);
                Android.Webkit.WebView view = (Android.Webkit.WebView)webView.PlatformControl;
                // Success means the job was handed to PrintManager, not that printing finished,
                // and the method completes without awaiting anything.
                printManager.Print("torveNia Drucker", view.CreatePrintDocumentAdapter("torveNia"), null);
                return PrintResult.Success;
            }
            catch (Exception)
            {
                return PrintResult.Fail;
            }
        }



    }
}
