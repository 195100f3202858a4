/*
 * Shows the saved bookmarks in a list built in code and lets the user open, rename or delete each
 * one. OnAppearing loads every bookmark from App.BookmarkDatabase. If there are none, it shows an
 * info label instead of the list. Each row's edit and delete buttons carry the bookmark's Id, so
 * their handlers re-read the record, ask the user through Acr.UserDialogs, write any change and
 * reload the list. Selecting a row returns to the root page and has the MainPage open the
 * bookmark's URL, while the back button has it return to its last URL.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Acr.UserDialogs;

using TorveNia.App.Core.Entities;

namespace TorveNia.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPage : ContentPage
    {
        /// <summary>
        /// Evaluated on every access, so it follows whatever Application.Current.MainPage is at
        /// that moment; the as-cast gives null when that page is not a MainPage.
        /// </summary>
        private MainPage RootPage { get { return Application.Current.MainPage as MainPage; } }
        /// <summary>
        /// Only OnAppearing assigns this; the edit and delete handlers replace ItemsSource with
        /// fresh query results, so afterwards the list no longer shows this collection.
        /// </summary>
        private ObservableCollection<Bookmark> _bookmarks;

        public FavoritesPage ()
		{
			InitializeComponent();
            this.BindingContext = new ViewModels.FavoritesViewModel();
            
            this.BackButton.ImageSource = ImageSource.FromFile("nav_back.png");
            this.BackButton.IsVisible = true;
            this.BackButton.Clicked += (s, e) => OnNavigateBack(s, e);

            this.BookmarkList.SeparatorColor = Color.LightGray;
            this.BookmarkList.SelectionMode = ListViewSelectionMode.Single;
            // The factory runs once per created cell, so each row gets its own buttons with their
            // own Clicked handlers.
            this.BookmarkList.ItemTemplate = new DataTemplate(() => CreateViewCellTemplate());
            this.BookmarkList.ItemSelected += async (sender, e) =>
            {
                // ItemSelected also fires with a null item when the selection is cleared; those
                // events are ignored.
                if (e.SelectedItem == null) return;

                var bookmark = e.SelectedItem as Bookmark;
                // Pops to the root first so the URL is opened on the main page rather than on top
                // of this one.
                await this.Navigation.PopToRootAsync();
                await RootPage.NavigateFromUrl(bookmark.Url);
            };

        }

    #region LifeCycle Methods
        /// <summary>
        /// Runs every time the page appears, so returning to it reloads the list from the database.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var bookmarks = await App.BookmarkDatabase.GetAllAsync();
            _bookmarks = new ObservableCollection<Bookmark>(bookmarks);

            // With zero bookmarks the list is hidden and the hint text shown; otherwise the
            // reverse, so exactly one of the two is visible.
            if (_bookmarks.Count != 0) {
                this.BookmarkList.ItemsSource = _bookmarks;
                this.InfoLabel.IsVisible = false;
                this.BookmarkList.IsVisible = true;
            } else {
                this.InfoLabel.Text = "Du hast noch keine Favoriten gespeichert.";
                this.InfoLabel.IsVisible = true;
                this.BookmarkList.IsVisible = false;
            }
        }
    #endregion

    #region Methods
        private async void OnEdit(object sender, EventArgs args)
        {
            // The parameter is the row's bound Id turned to text and back; Convert.ToInt16 throws
            // OverflowException for an Id outside -32768 to 32767.
            int parameter = Convert.ToInt16(((ImageButton)sender).CommandParameter.ToString());

            // A null result means the record no longer exists, so no dialog is shown, but the list
            // is still reloaded below.
            var bookmark = await App.BookmarkDatabase.GetAsync(parameter);
            if (bookmark != null)
            {
                var config = new PromptConfig
                {
                    InputType = InputType.Name,
                    Title = "Lieblingsseite umbenennen",
                    Message = "Hier kannst du deine Lieblingsseite umbenennen.",
                    Text = bookmark.Title,
                    OkText = "Speichern", 
                    CancelText = "Abbrechen"
                };

                var result = await UserDialogs.Instance.PromptAsync(config);
                if (result.Ok)
                {
                    // A blank or whitespace-only name is rejected with an alert and the stored
                    // title stays as it was.
                    if (!string.IsNullOrWhiteSpace(result.Text))
                    {
                        bookmark.Title = result.Text;
                        await App.BookmarkDatabase.SaveAsync(bookmark);
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(new AlertConfig
                        {
                            Message = "Der Favorit braucht eine Bezeichnung.",
                            Title = "Fehler beim Bearbeiten"
                        });
                    }
                }
            }

            // Refresh the list
            this.BookmarkList.ItemsSource = await App.BookmarkDatabase.GetAllAsync();
        }

        private async void OnDelete(object sender, EventArgs args)
        {
            // Same Id lookup as OnEdit, with the same Int16 range.
            int parameter = Convert.ToInt16(((ImageButton)sender).CommandParameter.ToString());

            var bookmark = await App.BookmarkDatabase.GetAsync(parameter);
            if (bookmark != null)
            {
                var config = new ConfirmConfig
                {
                    Title = "Lieblingsseite löschen",
                    Message = "Möchtest du deine Lieblingsseite löschen?",
                    OkText = "Ja",
                    CancelText = "Nein"
                };

                // Deletion happens only when the user answers "Ja"; "Nein" leaves the record and
                // still reloads the list.
                var result = await UserDialogs.Instance.ConfirmAsync(config);
                if (result) {
                    await App.BookmarkDatabase.DeleteAsync(bookmark);
                }
            }

            // Refresh the list; once the last bookmark is gone, the hint takes its place.
            var bookmarks = await App.BookmarkDatabase.GetAllAsync();
            this.BookmarkList.ItemsSource = bookmarks;
            // Only the empty case changes visibility, because a delete can shrink the list but
            // never make it reappear.
            if (bookmarks.Count == 0)
            {
                this.InfoLabel.Text = "Du hast noch keine Favoriten gespeichert.";
                this.InfoLabel.IsVisible = true;
                this.BookmarkList.IsVisible = false;
            }
        }

        /// <summary>
        /// The back button does not pop this page; it asks the MainPage to go to its last URL.
        /// </summary>
        private async void OnNavigateBack(object sender, EventArgs args)
        {
            await RootPage.NavigateToLastUrl();
        }

        #region UiElements
        private ViewCell CreateViewCellTemplate()
        {
            var grid = new Grid();
            // One fixed 80-unit row; the text column takes what the 30+30+10 fixed columns leave,
            // for example 290 of a 360-wide cell.
            grid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(80)});
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) }); // Buffer to right edge

            var vertStack = new StackLayout {
                Spacing = 2,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10,3,3,3)
            };
            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = AppSettings.TextColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14
            };
            // Both labels bind by property name to the row's Bookmark, which the ListView sets as
            // each cell's binding context.
            nameLabel.SetBinding(Label.TextProperty, "TitleShort");

            var baseUrlLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = AppSettings.Medium,
                FontSize = 12
            };
            baseUrlLabel.SetBinding(Label.TextProperty, "BaseUrl");

            var deleteButton = new ImageButton { Source = ImageSource.FromFile("trash_white.png"), BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 33, WidthRequest = 33 };
            // The button carries the Id rather than the Bookmark object, so the handlers always
            // act on the record as currently stored.
            deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("Id"));
            deleteButton.Clicked += OnDelete;

            var editButton = new ImageButton { Source = ImageSource.FromFile("pen_white.png"), BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 33, WidthRequest = 33 };
            editButton.SetBinding(Button.CommandParameterProperty, new Binding("Id"));
            editButton.Clicked += OnEdit;

            vertStack.Children.Add(nameLabel);
            vertStack.Children.Add(baseUrlLabel);

            // Text goes in column 0, delete in column 1 and edit in column 2; column 3 stays empty
            // as the right-hand margin.
            grid.Children.Add(vertStack, 0, 0);
            grid.Children.Add(deleteButton, 1, 0);
            grid.Children.Add(editButton, 2, 0);

            return new ViewCell { View = grid };
        }
        #endregion
    #endregion
    }
}
