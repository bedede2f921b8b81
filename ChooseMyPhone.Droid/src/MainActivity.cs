/*
 * Starts the app on Android: it sets up the base activity and Forms, stores the screen size in
 * density-independent units in the shared app context, then hands control to the Forms App.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace ChooseMyPhone.Droid
{
    [Activity(Label = "Choose My Phone", Icon = "@drawable/icon", Theme = "@style/MainTheme",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            var metrics = Resources.DisplayMetrics;
            // Pixels over density give density-independent units; for example, 1080 pixels at
            // density 2.625 gives about 411.4.
            Common.AppContext.DeviceWidth = metrics.WidthPixels / metrics.Density;
            Common.AppContext.DeviceHeight = metrics.HeightPixels / metrics.Density;
            // The sizes are stored before this call, so they are already set when the App is
            // created.
            LoadApplication(new App());
        }
    }
}
