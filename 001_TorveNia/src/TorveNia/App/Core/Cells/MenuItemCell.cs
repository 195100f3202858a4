/*
 * Menu row cell that shows an icon, a title and an optional description, tinted in its group's
 * colour. Each time the binding context changes, the bound values are copied into reused child
 * views and CreateItem wraps them in a fresh grid. SetSelected switches the row between a selected
 * look (coloured background, white text and icon) and the normal look on the menu background. The
 * icon colour comes only from the shared tint effect, so the effect's Color must be set before the
 * effect is reattached.
 */
using System;
using Xamarin.Forms;
using TorveNia.App.Effects;
using TorveNia.App;

namespace TorveNia.App.Core.Cells
{
    public partial class MenuItemCell : ViewCell
    {
        /// <summary>
        /// This file is used when no image is bound or the bound name is empty. It is also the
        /// property's default value.
        /// </summary>
        private static string defaultImage = "clear.png";

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create("Image", typeof(string), typeof(MenuItemCell), defaultImage, BindingMode.OneWay);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(MenuItemCell), default(string), BindingMode.OneWay);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create("Description", typeof(string), typeof(MenuItemCell), default(string), BindingMode.OneWay);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create("Color", typeof(Color), typeof(MenuItemCell), Color.Purple, BindingMode.OneWay);

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        private readonly Image _image = new Image();
        private readonly Label _title = new Label();
        private readonly Label _description = new Label();
        
        /// <summary>
        /// The cell has one effect instance, reused on every rebuild. Each colour change happens
        /// before a Remove/Add pair, so the icon is tinted again with the new colour.
        /// </summary>
        private readonly TintImageEffect _tintEffect = new TintImageEffect();

        /// <summary>
        /// Group colour from the last bound context; SetSelected(false) restores the title and the
        /// tint to it.
        /// </summary>
        private Color _color;

        public MenuItemCell()
        {

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A null or empty Image falls back to the default file instead of leaving the icon
                // blank.
                if (String.IsNullOrEmpty(Image))
                {
                    _image.Source = defaultImage;
                }
                else
                {
                    _image.Source = Image;
                }
                
                _title.Text = Title;
                _description.Text = Description;

                _color = Color;
                // The tint is set before CreateItem reattaches the effect, so a reused cell starts
                // in the unselected colour.
                _tintEffect.Color = _color;

                CreateItem();
            }
        }

        /// <summary>
        /// Each call removes the effect before adding it again, so a reused cell keeps one copy.
        /// Children are re-parented into a new grid.
        /// </summary>
        private void CreateItem()
        {
            _image.HeightRequest = 35;
            _image.WidthRequest = 35;
            _image.Margin = new Thickness(10, 0, 0, 0);
            _image.HorizontalOptions = LayoutOptions.Start;
            _image.Effects.Remove(_tintEffect);
            _image.Effects.Add(_tintEffect);
            _image.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            _title.FontSize = 14;
            _title.HorizontalOptions = LayoutOptions.FillAndExpand;
            _title.VerticalOptions = LayoutOptions.Center;
            _title.TextColor = _color;
            _title.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            _description.FontSize = 11;
            _description.HorizontalOptions = LayoutOptions.FillAndExpand;
            _description.VerticalOptions = LayoutOptions.Center;
            _description.TextColor = AppSettings.TextColor;
            _description.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            // Column 0 is a fixed 40 units wide for the icon; column 1 sizes to its content.
            var grid = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) },
                }
            };

            grid.Padding = 4;


            // With no description, the title sits alone in column 1. Otherwise the title and
            // description are stacked 1 unit apart and centred vertically.
            if (String.IsNullOrEmpty(_description.Text))
            {
                grid.Children.Add(_image, 0, 0);
                grid.Children.Add(_title, 1, 0);
            }
            else
            {
                var labelLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 1,
                    Children =
                    {
                        _title,
                        _description
                    }

                };

                grid.Children.Add(_image, 0, 0);
                grid.Children.Add(labelLayout, 1, 0);
            }

            // Only the grid is exposed to accessibility services, named by the title with the
            // description as help text, so the row is read as one item.
            grid.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            grid.SetValue(AutomationProperties.NameProperty, _title.Text);
            grid.SetValue(AutomationProperties.HelpTextProperty, _description.Text);
            View = grid;

            // Every rebuild starts unselected, so a selected state must be applied again with
            // SetSelected after the context changes.
            View.BackgroundColor = AppSettings.MenuBackgroundColor;
        }

        /// <summary>
        /// This uses View, so it can only be called after a binding context has built the row. true
        /// gives the group colour as background with white text and icon; false restores the menu
        /// background, the group-coloured title and tint, and an AppSettings.TextColor description.
        /// </summary>
        public void SetSelected(bool state)
        {
            if (state)
            {
                View.BackgroundColor = _color;
                _title.TextColor = Color.White;
                _description.TextColor = Color.White;
                _image.Effects.Remove(_tintEffect);
                _tintEffect.Color = Color.White;
                _image.Effects.Add(_tintEffect);
            }
            else
            {
                View.BackgroundColor = AppSettings.MenuBackgroundColor;
                _title.TextColor = _color;
                _description.TextColor = AppSettings.TextColor;
                _image.Effects.Remove(_tintEffect);
                _tintEffect.Color = _color;
                _image.Effects.Add(_tintEffect);
            }
        }
    }
}
