/*
 * List cell that shows a section heading as an upper-cased white label on a coloured strip. Title
 * and Color are bindable, and each time a binding context arrives the cell reads them, copies them
 * into private fields and rebuilds its whole view in CreateCell. Accessibility services see the
 * strip, not the label: it is announced as the section name, with a hint that the section's
 * options follow below it.
 */
using System;
using Xamarin.Forms;
using TorveNia.App;

namespace TorveNia.App.Core.Cells
{
    public partial class MenuHeaderCell : ViewCell
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(MenuItemCell), default(string), BindingMode.OneWay);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create("Color", typeof(Color), typeof(MenuItemCell), Color.Purple, BindingMode.OneWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        private readonly Label _title = new Label();

        /// <summary>
        /// Colour read at the last binding-context change; CreateCell paints the strip with it.
        /// </summary>
        private Color _color;

        public MenuHeaderCell()
        {

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Without a context the previous view is left as it is. Title must be non-null by this
            // point, since it is upper-cased before use.
            if (BindingContext != null)
            {
                _title.Text = Title.ToUpper();
                _color = Color;
                CreateCell();
            }
        }

        private void CreateCell()
        {
            var cellLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                BackgroundColor = _color,
                Children =
                {
                    _title
                }

            };
            _title.TextColor = Color.White;
            _title.HorizontalOptions = LayoutOptions.Start;
            _title.FontSize = 16;
            _title.VerticalOptions = LayoutOptions.CenterAndExpand;
            _title.Margin = new Thickness(14, 0, 0, 0);
            // The label is hidden from the accessibility tree so that the strip below is announced
            // once, as a single element, rather than twice.
            _title.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            cellLayout.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            cellLayout.SetValue(AutomationProperties.NameProperty, $"Abschnitt {_title.Text}");
            cellLayout.SetValue(AutomationProperties.HelpTextProperty, "Die Optionen des Abschnitts sind unterhalb aufgelistet.");
            View = cellLayout;
        }
    }
}
