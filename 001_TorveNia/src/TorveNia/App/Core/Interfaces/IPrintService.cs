using System.Threading.Tasks;
using TorveNia.App.Components;
using TorveNia.App.Core.Models;

namespace TorveNia.App.Core.Interfaces
{
    /// <summary>
    /// Prints the page shown in a browser view; each platform registers its own.
    /// </summary>
    public interface IPrintService
    {
        Task<PrintResult> Print(BrowserView webView);
    }
}
