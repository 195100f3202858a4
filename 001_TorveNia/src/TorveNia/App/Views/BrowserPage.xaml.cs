/*
 * Hosts an in-app web browser: a WebView with a search bar, back and favourite buttons and a load
 * progress bar. Navigations started from this page go through OpenURL, which sets _currentUrl and
 * the WebView source. When a page finishes loading, OnPageLoaded appends it to the app-wide
 * App.BrowsingHistory list, which drives both back navigation and whether the back button is
 * visible. Searches turn the typed term into a URL through the API service, using the text or
 * image mode held in _activeSearchType. Favourites are saved to App.BookmarkDatabase, and
 * UpdateToolbarButtons reruns after loads and saves to show whether the current URL is already
 * bookmarked.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using TorveNia.App.Components;
using TorveNia.App.Core.Entities;
using TorveNia.App.Core.Enums;
using TorveNia.App.Core.Events;
using TorveNia.App.Core.Interfaces;
using TorveNia.App.Core.Models;
using TorveNia.App.Effects;
using TorveNia.App.Services;
using TorveNia.App.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorveNia.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowserPage : ContentPage
    {
        /// <summary>
        /// Returning true consumes the hardware back press when there is an earlier page in the
        /// history; with one entry or none it returns false, so the platform handles back as usual.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (App.BrowsingHistory.Count > 1)
            {
                NavigateBack();
            }
            else
            {
                base.OnBackButtonPressed();
                return false;
            }
            return true;
        }

        private IApiService _apiService;
        private IAppDataService _appDataService;
        /// <summary>
        /// Chosen search mode: OnSearch reads it, OnSearchText and OnSearchImages set it, and
        /// Initialise starts it at Text.
        /// </summary>
        private SearchType _activeSearchType;
        /// <summary>
        /// URL of the page being opened or shown; OpenURL sets it before loading and OnPageLoaded
        /// sets it again from the loaded page, and bookmarks and toolbar state use it.
        /// </summary>
        private string _currentUrl;

        public BrowserPage()
        {
            // Lets MainPage ask this page to load a URL by sending the "OpenUrl" message; only
            // this constructor subscribes.
            MessagingCenter.Subscribe<MainPage, string>(this, "OpenUrl", (sender, arg) =>
            {
                this.OpenURL(arg);
            });

            Initialise();

            // Reopens the most recent history entry so browsing resumes where it left off, falling
            // back to the base URL when the history is empty.
            var historyItem = App.BrowsingHistory?.LastOrDefault();

            if (historyItem != null)
            {
                OpenURL(historyItem.Url);
            }
            else
            {
                OpenURL(AppSettings.BaseURL);
            }
        }

        public BrowserPage(string url)
        {
            Initialise();

            this.OpenURL(url);
        }

        private void Initialise()
        {
            // Must run first, because the named controls used below are created by the XAML.
            this.InitializeComponent();

            this._apiService = DependencyService.Get<ApiService>();
            this._appDataService = DependencyService.Get<AppDataService>();

            BindingContext = new BrowserViewModel();
            WebView.LoadProgressBar = LoadProgress;
            WebView.Opacity = 50;

            WebView.Navigating += (s, e) =>
            {
                this.OnNavigating(e);
            };

            WebView.Navigated += (s, e) =>
            {
                this.OnNavigated(s, e);
            };


            // History grows in OnPageLoaded, so it records the URL and title the page reports once
            // loaded.
            WebView.PageLoaded += OnPageLoaded;

            ClearSearchInput.IsVisible = false;
            ClearSearchInput.Effects.Add(new TintImageEffect() { Color = AppSettings.Blue});


            // Starts in text search mode with the web button styled as selected.
            this._activeSearchType = SearchType.Text;

            this.SetButtonActive(this.WebSearchButton);
            this.SetButtonInactive(this.ImageSearchButton);

            this.BackButton.ImageSource = ImageSource.FromFile("nav_back.png");
            this.BackButton.IsVisible = false;
            this.BackButton.Clicked += (s, e) =>
            {
                OnNavigateBack(s, e);
            };

            this.FavoriteButton.ImageSource = ImageSource.FromFile("fav_blue.png");
            this.FavoriteButton.IsVisible = false;
            this.FavoriteButton.Clicked += async (s, e) =>
            {
                await OnSaveFavorite(s, e);
            };

            UpdateToolbarButtons();
        }

        private void OnPageLoaded(object s, PageLoadedEventArgs e)
        {
            _currentUrl = e.Url;
            _appDataService.BrowserView = WebView;

            HistoryItem historyItem = new HistoryItem(e.Title, e.Url);

            // Skips adding an entry whose URL equals the last one, such as a reload or the page
            // NavigateBack reopens: with history [A, B], loading B again leaves it [A, B], while
            // loading C gives [A, B, C].
            if (App.BrowsingHistory.Count > 0 && historyItem.Url == App.BrowsingHistory.Last().Url)
            {
                CompleteProgress();
                UpdateToolbarButtons();
                return;
            }

            if (historyItem != null)
            {
                App.BrowsingHistory.Add(historyItem);
            }

            CompleteProgress();
            UpdateToolbarButtons();
        }

        protected void OnNavigating(WebNavigatingEventArgs e)
        {
            // Resets the progress bar at the start of every WebView navigation, including ones
            // started inside the page rather than through OpenURL.
            ClearProgress();
        }

        protected void OnNavigateHome(object sender, EventArgs args)
        {
            this.OpenURL(AppSettings.BaseURL);
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Publishes the active URL and the WebView itself on the shared app data service.
            _appDataService.ActiveUrl = e.Url;
            _appDataService.BrowserView = WebView;
            UpdateToolbarButtons();
        }

        protected void OnNavigateBack(object sender, EventArgs args)
        {
            this.NavigateBack();
        }

        protected async Task OnSaveFavorite(object sender, EventArgs args)
        {
            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                InputType = InputType.Name,
                Title = "Lieblingsseite speichern",
                Message = "Hier kannst du der Lieblingsseite einen Namen geben.",
                Text = WebView.PageTitle,
                OkText = "Hinzufügen",
                CancelText = "Abbrechen",
                IsCancellable = true
            });

            // On confirmation a blank name falls back to the page title; the bookmark takes
            // _currentUrl rather than reading the WebView's source.
            if (result.Ok)
            {
                var name = String.IsNullOrWhiteSpace(result.Text) ? this.WebView.PageTitle : result.Text;
                var bookmark = new Bookmark()
                {
                    Title = name,
                    Url = _currentUrl,
                };
                int saveResult = await App.BookmarkDatabase.SaveAsync(bookmark);

                // A SaveAsync result of 0 is taken as failure and reported in a toast; the toolbar
                // is refreshed either way, so a saved page shows the green, disabled icon.
                if (saveResult == default(int))
                {
                    DialogService.ShowToast("Die Seite konnte leider nicht gespeichert werden.");
                }

                await UpdateToolbarButtons();
            }
        }

        /// <summary>
        /// Same prompt-and-save steps as OnSaveFavorite, but as async void it returns nothing a
        /// caller can await.
        /// </summary>
        private async void SaveFavorite()
        {
            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                InputType = InputType.Name,
                Title = "Lieblingsseite speichern",
                Message = "Hier kannst du der Lieblingsseite einen Namen geben.",
                Text = WebView.PageTitle,
                OkText = "Hinzufügen",
                CancelText = "Abbrechen",
                IsCancellable = true
            });

            if (result.Ok)
            {
                var name = String.IsNullOrWhiteSpace(result.Text) ? this.WebView.PageTitle : result.Text;
                var bookmark = new Bookmark()
                {
                    Title = name,
                    Url = _currentUrl,
                };
                int saveResult = await App.BookmarkDatabase.SaveAsync(bookmark);

                if (saveResult == default(int))
                {
                    DialogService.ShowToast("Die Seite konnte leider nicht gespeichert werden.");
                }

                await UpdateToolbarButtons();
            }
        }

        protected void OnSearch(object sender, EventArgs args)
        {
            // An empty term stops here with a toast, so no search URL is built.
            if (String.IsNullOrEmpty(this.SearchInput.Text))
            {
                DialogService.ShowToast("Für eine Suche benötigen wir einen Suchbegriff.");
                return;
            }


            // Each branch restyles the mode buttons to match the mode, then loads the URL the API
            // service builds from the term; any other mode value is treated as text search.
            switch (this._activeSearchType)
            {
                case SearchType.Text:
                    this.SetButtonActive(this.WebSearchButton);
                    this.SetButtonInactive(this.ImageSearchButton);

                    this.OpenURL(_apiService.TextSearch(this.SearchInput.Text));
                    break;
                case SearchType.Images:
                    this.SetButtonActive(this.ImageSearchButton);
                    this.SetButtonInactive(this.WebSearchButton);

                    this.OpenURL(_apiService.ImageSearch(this.SearchInput.Text));
                    break;

                default:
                    this.SetButtonActive(this.WebSearchButton);
                    this.SetButtonInactive(this.ImageSearchButton);

                    this.OpenURL(_apiService.TextSearch(this.SearchInput.Text));
                    break;
            }
        }

        protected void OnSearchText(object sender, EventArgs args)
        {
            this._activeSearchType = SearchType.Text;
            this.SetButtonActive(this.WebSearchButton);
            this.SetButtonInactive(this.ImageSearchButton);

            // Reruns the search in the new mode only when there is a term, so switching modes with
            // an empty box changes the buttons without showing the empty-search toast.
            if (!String.IsNullOrEmpty(this.SearchInput.Text))
            {
                OnSearch(sender, args);
            }
        }

        protected void OnSearchImages(object sender, EventArgs args)
        {
            this._activeSearchType = SearchType.Images;
            this.SetButtonActive(this.ImageSearchButton);
            this.SetButtonInactive(this.WebSearchButton);

            if (!String.IsNullOrEmpty(this.SearchInput.Text))
            {
                OnSearch(sender, args);
            }
        }

        protected void OnSearchTermEdited(object sender, EventArgs args)
        {
            // The clear button is shown only while the box holds text.
            if (this.SearchInput.Text.Length > 0)
            {
                this.ClearSearchInput.IsVisible = true;
            }
            else
            {
                this.ClearSearchInput.IsVisible = false;
            }
        }

        protected void OnClearSearchInput(object sender, EventArgs args)
        {
            this.SearchInput.Text = "";
        }

        public void OpenURL(string url)
        {
            // Without internet access the call does nothing: the source, _currentUrl and progress
            // bar stay as they were, and no message is shown.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                ClearProgress();
                // _currentUrl is set before the load so the toolbar refresh below already reflects
                // the target; the history entry is added later, in OnPageLoaded.
                _currentUrl = url;
                this.WebView.Source = url;
                UpdateToolbarButtons();
            }
        }

        /**
        * Navigates the WebView browser back if there are history items to go back to.
        */

        private void NavigateBack()
        {
            // With an empty history there is nothing to remove, and offline OpenURL loads nothing,
            // so the call does nothing and the history keeps matching the shown page.
            if (App.BrowsingHistory.Count > 0 && Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Drops the current page's entry, then opens the new last one: history [A, B, C]
                // becomes [A, B] and B is loaded, which OnPageLoaded does not add again; from [A]
                // the list empties, and the base URL is opened and recorded once loaded.
                App.BrowsingHistory.RemoveAt(App.BrowsingHistory.Count - 1);
                var url = App.BrowsingHistory.Count > 0
                    ? App.BrowsingHistory.Last().Url
                    : AppSettings.BaseURL;

                OpenURL(url);
            }
        }

        public void OnScrollToTop(object sender, EventArgs args)
        {
            // Runs script in the loaded page to scroll it back to the top; the returned task is
            // not awaited.
            WebView.EvaluateJavaScriptAsync("window.scrollTo( 0, 0)");
        }

        private void SetButtonActive(Button button)
        {
            // Active style: filled blue background with white text.
            button.BackgroundColor = AppSettings.Blue;
            button.TextColor = Color.White;
            button.BorderWidth = AppSettings.BorderWidth;
            button.BorderColor = AppSettings.Blue;
            button.CornerRadius = AppSettings.ComponentRadius;
            button.Padding = new Thickness(1, 1, 1, 3);
        }

        private void SetButtonInactive(Button button)
        {
            // Inactive style: light background with blue text; border, corner radius and padding
            // match the active style, so switching modes changes only the colours.
            button.BackgroundColor = AppSettings.Light;
            button.TextColor = AppSettings.Blue;
            button.BorderWidth = AppSettings.BorderWidth;
            button.BorderColor = AppSettings.Blue;
            button.CornerRadius = AppSettings.ComponentRadius;
            button.Padding = new Thickness(1, 1, 1, 3);
        }

        private async Task UpdateToolbarButtons()
        {
            // The short delay lets the caller carry on before the checks below run.
            await Task.Delay(10);

            // Same threshold as OnBackButtonPressed: the back button appears only when there is an
            // earlier page to return to.
            if (App.BrowsingHistory.Count > 1)
            {
                this.BackButton.IsVisible = true;
            }
            else
            {
                this.BackButton.IsVisible = false;
            }

            // The favourite button is hidden for URLs the API service reports as internal sites.
            if (_apiService.IsInternalSite(_currentUrl))
            {
                FavoriteButton.IsVisible = false;
            }
            else
            {
                FavoriteButton.IsVisible = true;
            }

            // An already bookmarked URL shows the green icon with the button disabled, so the same
            // page cannot be saved again through it.
            if (await App.BookmarkDatabase.IsBookmark(_currentUrl))
            {
                FavoriteButton.ImageSource = ImageSource.FromFile("fav_green.png");
                FavoriteButton.IsEnabled = false;
            }
            else
            {
                FavoriteButton.ImageSource = ImageSource.FromFile("fav_blue.png");
                FavoriteButton.IsEnabled = true;
            }
        }

        private void ClearProgress()
        {
            this.LoadProgress.ProgressColor = AppSettings.SearchBarBackground;
            // Progress goes back to 0 at the start of each load.
            this.LoadProgress.Progress = 0;
        }

        private async Task CompleteProgress()
        {
            // Animates the bar to full over 250 ms with cubic-in easing once the page has loaded.
            await this.LoadProgress.ProgressTo(1, 250, Easing.CubicIn);
            this.LoadProgress.ProgressColor = AppSettings.SearchBarBackground;
        }
    }
}
