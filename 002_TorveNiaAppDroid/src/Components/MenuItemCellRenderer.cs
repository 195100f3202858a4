/*
 * Renders menu cells through the base view-cell renderer and passes selection changes on to the
 * cell. Each IsSelected change flips the renderer's own _isSelected flag rather than reading the
 * property, then hands that flag to SetSelected.
 */
using TorveNia.App.Core.Cells;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Views;
using System.ComponentModel;

[assembly: ExportRenderer(typeof(MenuItemCell), typeof(TorveNia.App.Droid.Components.MenuItemCellRenderer))]
namespace TorveNia.App.Droid.Components
{
    public class MenuItemCellRenderer : ViewCellRenderer
    {

        private Android.Views.View _cell;
        private bool _isSelected;

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // Keeps the most recently created native view.
            _cell = base.GetCellCore(item, convertView, parent, context);
            return _cell;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);

            if(e.PropertyName == "IsSelected")
            {
                _isSelected = !_isSelected;
                (sender as MenuItemCell).SetSelected(_isSelected);
            }
        }
    }
}
