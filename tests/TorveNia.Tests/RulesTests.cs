/*
 * Unit tests of the app's rules without the running app: URL building and host checks in
 * ApiService, argument checks of HistoryItem, Truncate, and BookmarkDatabase on a new file in a
 * temporary directory.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TorveNia.App;
using TorveNia.App.Core.Entities;
using TorveNia.App.Core.Extensions;
using TorveNia.App.Core.Models;
using TorveNia.App.Data;
using TorveNia.App.Services;
using Xunit;

namespace TorveNia.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own ApiService.
        /// </summary>
        private readonly ApiService _api = new ApiService();

        [Fact]
        public void SearchesEncodeTheTerm()
        {
            Assert.Equal(AppSettings.TextSearchURL + "?s=cats+%26+dogs", _api.TextSearch("cats & dogs"));
            Assert.Equal(AppSettings.ImageSearchURL + "?stype=image&s=B%C3%A4ren", _api.ImageSearch("Bären"));
        }

        [Fact]
        public void ReportUrlAddsTheReferrerOnlyWhenGiven()
        {
            // A blank referrer " " is left out; a given one is appended as &referrerurl=.
            Assert.Equal(AppSettings.DeniedPageURL + "a", _api.ReportURL("a", " "));
            Assert.Equal(AppSettings.DeniedPageURL + "a&referrerurl=b", _api.ReportURL("a", "b"));
        }

        [Fact]
        public void CheckGatewayUrlRefusesEmptyInputAndWrapsOnce()
        {
            Assert.Throws<ArgumentException>(() => _api.ParseCheckGatewayUrl(" "));
            var wrapped = _api.ParseCheckGatewayUrl("https://kinder.example/?a=1&b=2");
            // The whole target is escaped, so ":", "/", "?", "=" and "&" become %3A, %2F, %3F, %3D
            // and %26. An address that is already wrapped comes back unchanged instead of being
            // wrapped a second time.
            Assert.Equal(AppSettings.CheckGatewayURL + "https%3A%2F%2Fkinder.example%2F%3Fa%3D1%26b%3D2", wrapped);
            Assert.Equal(wrapped, _api.ParseCheckGatewayUrl(wrapped));
        }

        [Theory]
        [InlineData("https://torvenia.de/", true)]
        [InlineData("https://www.TorveNia.de/seite", true)]
        [InlineData("https://a.torvenia.de./", true)]
        [InlineData("https://eviltorvenia.de/", false)]
        [InlineData("https://torvenia.de.evil.example/", false)]
        [InlineData("/torvenia.de/seite", false)]
        public void InternalSiteIsTheDomainOrATrueSubdomain(string url, bool expected)
        {
            Assert.Equal(expected, _api.IsInternalSite(url));
        }

        [Fact]
        public void HistoryItemNeedsTitleAndUrl()
        {
            Assert.Throws<ArgumentException>(() => new HistoryItem("", "https://kinder.example/"));
            Assert.Throws<ArgumentException>(() => new HistoryItem("Titel", null));
        }

        [Fact]
        public void TruncateCutsLongTextOnly()
        {
            Assert.Equal("abc", "abc".Truncate(3));
            // Text no longer than the limit is kept; "abc" with limit 2 keeps two characters and
            // appends "...".
            Assert.Equal("ab...", "abc".Truncate(2));
        }

        [Fact]
        public async Task BookmarkDatabaseInsertsUpdatesByIdAndMatchesExactUrls()
        {
            // A new temporary directory each run means the database file starts empty.
            var database = new BookmarkDatabase(Path.Combine(Directory.CreateTempSubdirectory().FullName, "b.db3"));
            var bookmark = new Bookmark { Title = "Tiere", Url = "https://kinder.example/tiere" };

            await database.SaveAsync(bookmark);
            // The first save inserts and sets the Id; the second save with that Id updates the
            // row, so only one remains.
            Assert.NotEqual(0, bookmark.Id);
            bookmark.Title = "Meine Tiere";
            await database.SaveAsync(bookmark);

            var stored = Assert.Single(await database.GetAllAsync());
            Assert.Equal("Meine Tiere", stored.Title);
            Assert.True(await database.IsBookmark("https://kinder.example/tiere"));
            // The match is exact: a trailing slash or another scheme counts as a different
            // address.
            Assert.False(await database.IsBookmark("https://kinder.example/tiere/"));
            Assert.False(await database.IsBookmark("http://kinder.example/tiere"));
        }
    }
}
