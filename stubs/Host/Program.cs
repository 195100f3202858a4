// Stand-in host: the README's start. Starts the app, waits for the start page and prints what the
// screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TorveNia.App.Core.Models;
using Xamarin.Forms;

namespace TorveNia.Host
{
    static class Program
    {
        static async Task<int> Main()
        {
            await AppHost.StartAsync();
            if (!await AppHost.WaitUntil(() => App.App.BrowsingHistory.Count > 0))
            {
                Console.WriteLine("Die Startseite wurde nicht geladen.");
                return 1;
            }

            Console.WriteLine(await AppHost.MainThread.Invoke(Screen));
            return 0;
        }

        private static string Screen()
        {
            var main = AppHost.MainPage;
            var page = ((NavigationPage)main.Detail).CurrentPage;
            var loaded = App.App.BrowsingHistory.Last();
            var favorite = page.FindByName<Button>("FavoriteButton");
            var menu = (IEnumerable<MenuGroup>)main.Master.FindByName<ListView>("ListViewMenu").ItemsSource;

            var lines = new List<string>
            {
                $"Seite: {page.GetType().Name} ({page.Title})",
                $"Geladen: {loaded.Title} – {loaded.Url}",
                $"Zurück: {(page.FindByName<Button>("BackButton").IsVisible ? "sichtbar" : "verborgen")}, " +
                $"Lieblingsseite: {(favorite.IsVisible ? (favorite.IsEnabled ? "sichtbar" : "gespeichert") : "verborgen")}",
                "Menü:"
            };
            foreach (var group in menu)
            {
                lines.Add($"  {group.Title}");
                lines.AddRange(group.Select(item => $"    {item.Title}"));
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
