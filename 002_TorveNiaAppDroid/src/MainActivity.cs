/*
 * Android activity that sets up Xamarin.Essentials, Xamarin.Forms and Acr.UserDialogs against
 * itself, gives the print service a way to reach it, then loads the shared App. It also passes
 * permission results on to Xamarin.Essentials.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Acr.UserDialogs;
using TorveNia.App.Droid.Services;
using Xamarin.Forms.Platform.Android;

namespace TorveNia.App.Droid
{
    /// <summary>
    /// Started by SplashActivity; hosts the shared app.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            // This is set before LoadApplication, so the delegate is in place by the time the App
            // starts.
            PrintService.GetContext = () => this;

            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials needs these results to complete its permission requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
