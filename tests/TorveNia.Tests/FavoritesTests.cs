/*
 * Tests the favourites page of the shared app. ShowFavoritesWith replaces the stored bookmarks,
 * visits /vorher and opens the page from the menu so that it loads them anew; TapFirstRow queues
 * dialog answers, taps a button in the first row and waits for the list to reload. Results are
 * then checked in the bookmark database itself, through GetAsync or GetAllAsync.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using TorveNia.App.Components;
using TorveNia.App.Core.Entities;
using TorveNia.App.Views;
using TorveNia.Host;
using Xamarin.Forms;
using Xunit;

namespace TorveNia.Tests
{
    public class FavoritesTests : AppTests
    {
        public FavoritesTests(AppFixture app) : base(app)
        {
        }

        /// <summary>
        /// The cast throws if another page is shown, so callers use it only after waiting for the
        /// favourites page.
        /// </summary>
        private static FavoritesPage Favorites => (FavoritesPage)Shown;

        private static SortableListView List => Favorites.FindByName<SortableListView>("BookmarkList");

        /// <summary>
        /// Keeps only the given bookmarks, then opens the favourites page from the browser, so
        /// that it appears anew and loads them.
        /// </summary>
        private static async Task<Bookmark[]> ShowFavoritesWith(params string[] paths)
        {
            var database = App.App.BookmarkDatabase;
            foreach (var bookmark in await database.GetAllAsync())
                await database.DeleteAsync(bookmark);
            // The title is the path without slashes, so "/zoo" is stored as "zoo" at Site("/zoo").
            var bookmarks = paths.Select(path => new Bookmark { Title = path.Trim('/'), Url = Site(path) }).ToArray();
            foreach (var bookmark in bookmarks)
                await database.SaveAsync(bookmark);

            // Visiting /vorher gives a known last history entry, which the back test expects to
            // return to.
            await ShowBrowserAt(Site("/vorher"));
            await Ui(() => Menu.NotifyRowTapped(0, 2));
            // With no bookmarks the page shows the info label; otherwise it shows the list, so the
            // wait checks whichever one applies.
            Assert.True(await AppHost.WaitUntil(() => Shown is FavoritesPage
                && (paths.Length == 0 ? Favorites.FindByName<Label>("InfoLabel").IsVisible : List.IsVisible)));
            return bookmarks;
        }

        /// <summary>
        /// Taps the edit (column 2) or delete (column 1) button of the first row and waits until
        /// the page has reloaded its list.
        /// </summary>
        private static async Task TapFirstRow(int column, params string[] answers)
        {
            Answer(answers);
            // The wait relies on the page assigning a new ItemsSource object when it reloads; a
            // change made inside the old collection would leave the wait to fail.
            var before = await Ui(() => List.ItemsSource);
            await Ui(() =>
            {
                // The first templated row is a Grid; Single throws unless exactly one child sits
                // in the requested column.
                var row = (Grid)((ViewCell)List.TemplatedItems[0]).View;
                var button = row.Children.Single(child => Grid.GetColumn(child) == column);
                ((IButtonController)button).SendClicked();
            });
            Assert.True(await AppHost.WaitUntil(() => List.ItemsSource != before));
        }

        [Fact]
        public async Task HintWithoutBookmarksListWithThem()
        {
            await ShowFavoritesWith();
            Assert.Equal("Du hast noch keine Favoriten gespeichert.", await Ui(() => Favorites.FindByName<Label>("InfoLabel").Text));
            Assert.False(await Ui(() => List.IsVisible));

            await ShowFavoritesWith("/zoo", "/meer");
            Assert.Equal(2, await Ui(() => ((IList)List.ItemsSource).Count));
            Assert.False(await Ui(() => Favorites.FindByName<Label>("InfoLabel").IsVisible));
        }

        [Fact]
        public async Task RenameKeepsTheStoredTitleForAnEmptyName()
        {
            var bookmark = (await ShowFavoritesWith("/zoo"))[0];
            // Column 2 edits the title: "Tierpark" is stored under the same Id.
            await TapFirstRow(2, "Tierpark");
            Assert.Equal("Tierpark", (await App.App.BookmarkDatabase.GetAsync(bookmark.Id)).Title);

            var output = CaptureOutput();
            // A blank name prints a refusal and keeps the stored title, yet the list still
            // reloads, since TapFirstRow waits for that.
            await TapFirstRow(2, " ");
            Assert.Contains("Der Favorit braucht eine Bezeichnung.", output.ToString());
            Assert.Equal("Tierpark", (await App.App.BookmarkDatabase.GetAsync(bookmark.Id)).Title);
        }

        [Fact]
        public async Task DeleteOnlyAfterYes()
        {
            await ShowFavoritesWith("/zoo");
            // Only "Ja" confirms the deletion; "Nein" leaves the bookmark stored.
            await TapFirstRow(1, "Nein");
            Assert.Single(await App.App.BookmarkDatabase.GetAllAsync());

            await TapFirstRow(1, "Ja");
            Assert.Empty(await App.App.BookmarkDatabase.GetAllAsync());
        }

        [Fact]
        public async Task SelectedBookmarkOpensAndBackReturnsToTheLastPage()
        {
            await ShowFavoritesWith("/zoo");
            // Back from the favourites page returns to the browser at the last visited address,
            // /vorher.
            await Ui(() => Click(Favorites.FindByName<Button>("BackButton")));
            Assert.True(await AppHost.WaitUntil(() => Shown is BrowserPage));
            Assert.True(await Loaded(Site("/vorher")));

            await ShowFavoritesWith("/zoo");
            // Selecting a row opens its URL and puts the browser back on screen.
            await Ui(() => List.SelectedItem = ((IList)List.ItemsSource)[0]);
            Assert.True(await Loaded(Site("/zoo")));
            Assert.IsType<BrowserPage>(await Ui(() => Shown));

            await ShowFavoritesWith("/zoo");
            await Ui(() =>
            {
                // With the history emptied there is no last page, yet back still shows the browser
                // page.
                App.App.BrowsingHistory.Clear();
                Click(Favorites.FindByName<Button>("BackButton"));
            });
            Assert.True(await AppHost.WaitUntil(() => Shown is BrowserPage));
        }
    }
}
