/*
 * Drives the browser page of the shared, started app end to end through the AppTests helpers. Most
 * tests first call ShowBrowserAt to put the browser online at a known address, then act on the
 * main thread through Ui, and wait with Loaded or AppHost.WaitUntil because navigation finishes
 * asynchronously. Dialog answers are queued on standard input with Answer, and printed messages
 * are read back from the writer that CaptureOutput returns. The app, its browsing history and its
 * bookmark database are shared with the other test classes, so each test sets up the state it
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TorveNia.App;
using TorveNia.App.Components;
using TorveNia.App.Core.Cells;
using TorveNia.App.Core.Models;
using TorveNia.App.Views;
using TorveNia.Host;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace TorveNia.Tests
{
    public class BrowserTests : AppTests
    {
        public BrowserTests(AppFixture app) : base(app)
        {
        }

        /// <summary>
        /// Looked up by name on the browser page at every access, so its IsVisible and IsEnabled
        /// reflect the current state.
        /// </summary>
        private Button Favorite => Find<Button>("FavoriteButton");

        private SearchEntry SearchInput => Find<SearchEntry>("SearchInput");

        /// <summary>
        /// The cast assumes the WebView holds a UrlWebViewSource; any other source type throws
        /// InvalidCastException. It is read inside Ui because it touches a view.
        /// </summary>
        private string Source => ((UrlWebViewSource)Find<BrowserView>("WebView").Source).Url;

        [Fact]
        public async Task StartShowsTheStartPageTheMenuAndTheStyles()
        {
            // Checks the start state the fixture recorded rather than the live page: one history
            // entry, at the base URL, titled "/".
            var detail = Assert.IsType<AppNavigationPage>(_app.StartDetail);
            Assert.IsType<BrowserPage>(detail.CurrentPage);
            var start = Assert.Single(_app.StartHistory);
            Assert.Equal(AppSettings.BaseURL, start.Url);
            Assert.Equal("/", start.Title);

            // Group order matters, because later tests tap rows as NotifyRowTapped(group, row):
            // group 0 is "FÜR KINDER" and group 2 is "ALLGEMEIN".
            var sections = await Ui(() => ((IEnumerable<MenuGroup>)Menu.ItemsSource).Select(group => group.Title).ToList());
            Assert.Equal(new[] { "FÜR KINDER", "FÜR ELTERN", "ALLGEMEIN" }, sections);
            // The key is passed as the message, so a failure names the missing style.
            foreach (var style in new[] { "AppTitle", "SearchBar", "SearchInput", "SearchButton", "ClearSearchInput", "LoadProgressBar", "InfoLabel" })
                Assert.True(Application.Current.Resources.TryGetValue(style, out _), style);
        }

        [Fact]
        public async Task MenuOpensAnEntryAndTheFavoritesInItsGroupsColour()
        {
            await ShowBrowserAt(AppSettings.BaseURL);
            // Takes the first cell of group 1 ("FÜR ELTERN") from the templated items; its colour
            // must follow its group.
            var parentCell = await Ui(() => (MenuItemCell)((ITemplatedItemsList<Cell>)Menu.TemplatedItems).GetGroup(1)[0]);
            Assert.Equal(AppSettings.LightBlue, parentCell.Color);
            Assert.Equal(1, await Ui(() =>
            {
                // The list hands a reused cell another item and then its own again.
                var item = parentCell.BindingContext;
                parentCell.BindingContext = null;
                parentCell.BindingContext = item;
                // Exactly one effect after rebinding: binding the same item again must not stack a
                // second effect on the image.
                return ((Grid)parentCell.View).Children.OfType<Image>().Single().Effects.Count;
            }));

            // Row 1 of group 0 opens the search hints address, and row 2 (below) replaces the
            // detail with the favourites page.
            await Ui(() => Menu.NotifyRowTapped(0, 1));
            Assert.True(await Loaded(AppSettings.SearchHintsUrl));

            await Ui(() => Menu.NotifyRowTapped(0, 2));
            Assert.True(await AppHost.WaitUntil(() => Shown is FavoritesPage));
        }

        [Fact]
        public async Task WebSearchOpensTheEncodedTermAndRefusesAnEmptyOne()
        {
            await ShowBrowserAt(AppSettings.BaseURL);
            // Output is captured before the clicks, so the refusal message lands in this writer.
            var output = CaptureOutput();
            await Ui(() =>
            {
                // With empty text, both the web search tab and the search button must refuse; the
                // unchanged source proves that nothing was loaded.
                SearchInput.Text = "";
                Click(Find<Button>("WebSearchButton"));
                Click(Find<Button>("SearchButton"));
            });
            Assert.Contains("Für eine Suche benötigen wir einen Suchbegriff.", output.ToString());
            Assert.Equal(AppSettings.BaseURL, await Ui(() => Source));

            await Ui(() =>
            {
                SearchInput.Text = "cats & dogs";
                // SendCompleted acts as the Enter key. The term is form-encoded: each space
                // becomes "+" and "&" becomes %26, which gives "?s=cats+%26+dogs".
                SearchInput.SendCompleted();
            });
            Assert.True(await Loaded(AppSettings.TextSearchURL + "?s=cats+%26+dogs"));
        }

        [Fact]
        public async Task ImageTabSearchesTheTermForImages()
        {
            await ShowBrowserAt(AppSettings.BaseURL);
            await Ui(() =>
            {
                SearchInput.Text = "Bären";
                Click(Find<Button>("ImageSearchButton"));
            });
            // "ä" is sent as its UTF-8 bytes, %C3%A4, and the image tab adds stype=image before
            // the term.
            Assert.True(await Loaded(AppSettings.ImageSearchURL + "?stype=image&s=B%C3%A4ren"));
        }

        [Fact]
        public async Task ClearIconShowsWithTextAndEmptiesTheField()
        {
            // No navigation happens first; the clear icon follows only the text of the search
            // field.
            var clear = Find<Image>("ClearSearchInput");
            Assert.True(await Ui(() =>
            {
                SearchInput.Text = "Wale";
                return clear.IsVisible;
            }));

            await Ui(() => ((TapGestureRecognizer)clear.GestureRecognizers[0]).SendTapped(clear));
            Assert.Equal("", await Ui(() => SearchInput.Text));
            Assert.False(await Ui(() => clear.IsVisible));
        }

        [Fact]
        public async Task TitleTapOpensTheStartPage()
        {
            await ShowBrowserAt(Site("/tiere"));
            await Ui(() =>
            {
                // The title view is a StackLayout whose first child is the title label; tapping it
                // loads the base URL.
                var title = (Label)((StackLayout)NavigationPage.GetTitleView(_app.Browser)).Children[0];
                ((TapGestureRecognizer)title.GestureRecognizers[0]).SendTapped(title);
            });
            Assert.True(await Loaded(AppSettings.BaseURL));
        }

        [Fact]
        public async Task BackReturnsToTheEarlierPageAndLeavesTheLastOneToThePlatform()
        {
            await ShowBrowserAt(Site("/erste"));
            await ShowBrowserAt(Site("/zweite"));
            var back = Find<Button>("BackButton");
            // Two loaded pages give the history an earlier entry, so the in-page back button
            // appears.
            Assert.True(await AppHost.WaitUntil(() => back.IsVisible));
            await Ui(() => Click(back));
            Assert.True(await Loaded(Site("/erste")));

            await ShowBrowserAt(Site("/zweite"));
            // True means the app handled the hardware back press itself by going one page back.
            Assert.True(await Ui(() => Main.SendBackButtonPressed()));
            Assert.True(await Loaded(Site("/erste")));

            Assert.False(await Ui(() =>
            {
                // Leaves only the last history entry. With no earlier page, back returns false and
                // is left to the platform, and the in-page back button hides.
                App.App.BrowsingHistory.RemoveRange(0, App.App.BrowsingHistory.Count - 1);
                return Main.SendBackButtonPressed();
            }));
            Assert.True(await AppHost.WaitUntil(() => !back.IsVisible));
        }

        [Fact]
        public async Task FavoriteIsSavedUnderTheGivenNameOrThePageTitle()
        {
            var output = CaptureOutput();
            // Each tuple holds the path, the typed answer and the expected stored title. A given
            // name is stored as typed, and a blank answer " " falls back to the page title, here
            // "/pflanzen".
            foreach (var (path, answer, title) in new[] { ("/tiere", "Meine Tiere", "Meine Tiere"), ("/pflanzen", " ", "/pflanzen") })
            {
                await ShowBrowserAt(Site(path));
                Assert.True(await AppHost.WaitUntil(() => Favorite.IsVisible && Favorite.IsEnabled));
                Answer(answer);
                await Ui(() => Click(Favorite));
                // Once the page is stored, the favourite button stays visible but disabled, and
                // the dialog has printed the path in brackets.
                Assert.True(await AppHost.WaitUntil(() => !Favorite.IsEnabled));
                Assert.Contains($"[{path}]", output.ToString());
                Assert.Contains(await App.App.BookmarkDatabase.GetAllAsync(), bookmark => bookmark.Url == Site(path) && bookmark.Title == title);
            }

            await Ui(() => _app.Browser.OpenURL("https://www.torvenia.de/"));
            Assert.True(await AppHost.WaitUntil(() => !Favorite.IsVisible));
        }

        [Fact]
        public async Task PrintHandsTheCurrentPageToThePrinter()
        {
            await ShowBrowserAt(Site("/drucken"));
            var output = CaptureOutput();
            // Group 2 row 0 prints. The printer line has the form "[Drucker] title – url", and the
            // browser stays on screen.
            await Ui(() => Menu.NotifyRowTapped(2, 0));
            Assert.True(await AppHost.WaitUntil(() => output.ToString().Contains($"[Drucker] /drucken – {Site("/drucken")}")));
            Assert.IsType<BrowserPage>(await Ui(() => Shown));
        }

        [Fact]
        public async Task OfflineShowsTheConnectivityPageAndOnlineThePageBefore()
        {
            await ShowBrowserAt(AppSettings.BaseURL);
            // Holds the detail page instance: going offline swaps in the connectivity page, and
            // going online must restore this same instance, compared by reference.
            var before = await Ui(() => Main.Detail);
            await Ui(() => Connectivity.SetNetworkAccess(NetworkAccess.None));
            Assert.True(await AppHost.WaitUntil(() => Shown is ConnectivityPage));

            await Ui(() => Connectivity.SetNetworkAccess(NetworkAccess.Internet));
            Assert.True(await AppHost.WaitUntil(() => Main.Detail == before));
        }

        [Fact]
        public async Task AllowListPassesAllowedAndOwnPagesAndStopsTheRest()
        {
            var view = Find<BrowserView>("WebView");
            var allowed = await view.ValidateUrl("http://kinder.example/tiere?art=wal&ort=meer#bild");
            Assert.True(allowed.Valid);
            // An allowed host passes with its query and fragment unchanged.
            Assert.Equal("http://kinder.example/tiere?art=wal&ort=meer#bild", allowed.URL);

            var refused = await view.ValidateUrl("http://boese.example/");
            Assert.False(refused.Valid);
            // A refused address is redirected to the site's /stop/ page, with the original URL
            // escaped by Uri.EscapeDataString as its url parameter.
            Assert.Equal(Site("/stop/?url=") + Uri.EscapeDataString("http://boese.example/"), refused.URL);

            // The own domain and about:blank pass as well.
            Assert.True((await view.ValidateUrl("https://www.torvenia.de/seite")).Valid);
            Assert.True((await view.ValidateUrl("about:blank")).Valid);
        }
    }
}
