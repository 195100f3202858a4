/*
 * Launcher activity that shows the splash theme and then opens MainActivity. NoHistory drops it
 * from the back stack once it is left, so pressing back in MainActivity does not return here.
 */
using Android.App;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using Android.Content;
using Android.Content.PM;
using System.Threading.Tasks;
using Android.OS;

namespace TorveNia.App.Droid
{
    [Activity(Theme = "@style/MainTheme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnResume()
        {
            base.OnResume();

            Task startupWork = new Task(() => { SimulateStartup(); });
            // Starts MainActivity from a background task each time this activity resumes.
            startupWork.Start();
        }

        private void SimulateStartup()
        {
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
