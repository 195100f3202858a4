// Stand-in host: starts the app as Android and Xamarin.Forms' Android platform do, on this machine.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TorveNia.App;
using TorveNia.App.Core.Interfaces;
using TorveNia.App.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TorveNia.Host
{
    public static class AppHost
    {
        public static MainThread MainThread { get; } = new MainThread();

        public static KidsearchService Service { get; private set; }

        public static App.App App { get; private set; }

        public static MainPage MainPage => (MainPage)App.MainPage;

        /// <summary>
        /// Starts the stand-in kidsearch service, points the app's addresses at it, then creates
        /// and starts the app on the main thread.
        /// </summary>
        public static Task StartAsync()
        {
            Service = new KidsearchService(Path.Combine(AppContext.BaseDirectory, "allowlist.txt"));
            PointSettingsAt(Service.BaseUrl);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));

            return MainThread.Invoke(() =>
            {
                Device.PlatformServices = new HostPlatformServices(MainThread);
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
                DependencyService.Register<IPrintService, HostPrinter>();

                App = new App.App();
                var webView = new WebViewStandIn();
                webView.Watch(App);
                App.DescendantAdded += (s, e) => webView.Watch(e.Element);
                App.SendStart();

                // Appearing goes to the page shown: the main page, its detail, and each new detail.
                var shownDetail = MainPage.Detail;
                MainPage.SendAppearing();
                shownDetail.SendAppearing();
                MainPage.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName != nameof(MainPage.Detail) || MainPage.Detail == shownDetail)
                        return;

                    shownDetail.SendDisappearing();
                    shownDetail = MainPage.Detail;
                    shownDetail.SendAppearing();
                };
            });
        }

        /// <summary>
        /// Waits until the condition, read on the main thread, holds; false when time runs out.
        /// </summary>
        public static async Task<bool> WaitUntil(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!await MainThread.Invoke(condition))
            {
                if (DateTime.UtcNow > end)
                    return false;
                await Task.Delay(20);
            }
            return true;
        }

        /// <summary>
        /// The kidsearch addresses are settings: each host of the service becomes a path of the
        /// stand-in (app. at its root).
        /// </summary>
        private static void PointSettingsAt(string baseUrl)
        {
            foreach (var field in typeof(AppSettings).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(string)))
            {
                var value = Regex.Replace((string)field.GetValue(null), @"^https://(\w+)\.kidsearch\.example",
                    m => m.Groups[1].Value == "app" ? baseUrl : $"{baseUrl}/{m.Groups[1].Value}");
                field.SetValue(null, value);
            }
        }
    }
}
