/*
 * Sets up the app: it registers two services with the dependency service, shows the main page,
 * starts an empty browsing history in OnStart and opens the bookmark database only on demand.
 */
using TorveNia.App.Core.Models;
using TorveNia.App.Services;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace TorveNia.App
{
    public partial class App : Application
    {
        private static Data.BookmarkDatabase _bookmarkDatabase;

        public static List<HistoryItem> BrowsingHistory;

        public static Data.BookmarkDatabase BookmarkDatabase
        {
            get
            {
                // The database is created on the first read of this property; every later read
                // returns the same instance.
                if (_bookmarkDatabase == null)
                {
                    _bookmarkDatabase = new Data.BookmarkDatabase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bookmarks.db3"));
                }

                return _bookmarkDatabase;
            }
        }

        public App()
        {
            InitializeComponent();

            DependencyService.Register<ApiService>();
            DependencyService.Register<AppDataService>();

            MainPage = new Views.MainPage();
        }

        protected override void OnStart()
        {
            // BrowsingHistory stays null until OnStart runs, and it is held only in memory.
            BrowsingHistory = new List<HistoryItem>();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
