using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TorveNia.App.Views;
using TorveNia.Host;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TorveNia.Tests
{
    /// <summary>
    /// Drives the started app as a user and the platform do: on its main thread, through taps,
    /// typed text, answers on standard input and the network switch.
    /// </summary>
    [Collection("App")]
    public abstract class AppTests
    {
        protected AppTests(AppFixture app)
        {
            _app = app;
        }

        protected readonly AppFixture _app;

        protected static MainPage Main => AppHost.MainPage;

        protected static Page Shown => ((NavigationPage)Main.Detail).CurrentPage;

        protected static ListView Menu => Main.Master.FindByName<ListView>("ListViewMenu");

        protected static string Site(string path) => AppHost.Service.BaseUrl + path;

        protected T Find<T>(string name) => _app.Browser.FindByName<T>(name);

        protected static Task Ui(Action action) => AppHost.MainThread.Invoke(action);

        protected static Task<T> Ui<T>(Func<T> function) => AppHost.MainThread.Invoke(function);

        protected static void Click(Button button) => ((IButtonController)button).SendClicked();

        protected static Task<bool> Loaded(string url) => AppHost.WaitUntil(() => App.App.BrowsingHistory.LastOrDefault()?.Url == url);

        /// <summary>
        /// Brings the browser on screen, online, with the address loaded.
        /// </summary>
        protected static async Task ShowBrowserAt(string url)
        {
            await Ui(() => Connectivity.SetNetworkAccess(NetworkAccess.Internet));
            await await Ui(() => Main.NavigateFromUrl(url));
            Assert.True(await Loaded(url));
        }

        /// <summary>
        /// The answer lines that the next dialogs read.
        /// </summary>
        protected static void Answer(params string[] lines)
        {
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        }

        protected static StringWriter CaptureOutput()
        {
            var output = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(output));
            return output;
        }
    }
}
