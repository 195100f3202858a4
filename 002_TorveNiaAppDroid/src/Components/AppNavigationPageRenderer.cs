/*
 * Styles the Android navigation toolbar and repositions its contents. OnViewAdded catches the
 * toolbar when the base renderer adds it, colours it, and keeps it in _toolbar. OnLayout then
 * walks that toolbar's children after every layout pass, swapping the drawer-arrow icon for the
 * menu icon and centring text views horizontally. OnLayout relies on OnViewAdded having already
 * stored the toolbar.
 */
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TorveNia.App.Components.AppNavigationPage), typeof(TorveNia.App.Droid.Components.AppNavigationPageRenderer))]

namespace TorveNia.App.Droid.Components
{
    // This class allows to use the native android toolbar aka action bar
    public partial class AppNavigationPageRenderer : NavigationPageRenderer
    {
        
        private Toolbar _toolbar;
        private readonly Context _context;

        public AppNavigationPageRenderer(Context context) : base(context)
        {
            _context = context;
        }


        public override void OnViewAdded(Android.Views.View child)
        {
            base.OnViewAdded(child);

            // This is an exact type comparison, so a subclass of Toolbar is not captured.
            if (child.GetType() == typeof(Toolbar))
            {
                _toolbar = (Toolbar)child;
                _toolbar.SetBackgroundColor(AppSettings.Blue.ToAndroid());
                _toolbar.ChildViewAdded += OnChildViewAdded;
            }

          
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // Runs on every layout pass, so the icon and the title position are reapplied each
            // time.
            for (int i = 0; i < _toolbar.ChildCount; i++)
            {
                View view = _toolbar.GetChildAt(i);

                if (view is ImageButton imageButton)
                {
                    if (imageButton.Drawable is AndroidX.AppCompat.Graphics.Drawable.DrawerArrowDrawable)
                    {
                        var drawable = Context.GetDrawable(Resource.Drawable.icn_menu);
                        imageButton.SetImageDrawable(drawable);
                    }
                }

                if (view is TextView child)
                {
                    var halfToolbarWidth = _toolbar.MeasuredWidth / 2;
                    var halfChildWidth = child.MeasuredWidth / 2;
                    // Centres the title: a 1080 px toolbar and a 300 px title give 540 - 150 = 390
                    // as the title's left edge.
                    child.SetX(halfToolbarWidth - halfChildWidth);
                }
            }
        }
    }

}
