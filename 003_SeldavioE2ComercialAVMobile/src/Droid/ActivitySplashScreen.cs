/*
 * Launcher entry shown under the splash theme; it hands control to MainActivity and closes itself,
 * so the splash never stays on the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid
{
    [Activity(Label = "MILATOR MOBI", MainLauncher = true, NoHistory = true, Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ActivitySplashScreen : Activity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            var intent = new Intent(this, typeof(MainActivity));
            if (Intent.Extras != null)
            {
                // Copies every extra across so MainActivity can read Origem, CodigoOrigem and
                // CodigoUc.
                intent.PutExtras(Intent.Extras);
            }
            StartActivity(intent);
            Finish();
        }
    }
}
