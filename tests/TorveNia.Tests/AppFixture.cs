using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TorveNia.App.Core.Models;
using TorveNia.App.Views;
using TorveNia.Host;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorveNia.Tests
{
    /// <summary>
    /// Starts the app once for the run on the stand-in host, with its own empty data folder, and
    /// keeps what the screen showed right after the start.
    /// </summary>
    public class AppFixture
    {
        public AppFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("torvenia-").FullName);
            AppHost.StartAsync().GetAwaiter().GetResult();
            Assert.True(AppHost.WaitUntil(() => App.App.BrowsingHistory.Count > 0).GetAwaiter().GetResult());
            AppHost.MainThread.Invoke(() =>
            {
                StartDetail = AppHost.MainPage.Detail;
                StartHistory = App.App.BrowsingHistory.ToList();
            }).Wait();
        }

        public Page StartDetail { get; private set; }

        public List<HistoryItem> StartHistory { get; private set; }

        public BrowserPage Browser => (BrowserPage)((NavigationPage)StartDetail).CurrentPage;
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
