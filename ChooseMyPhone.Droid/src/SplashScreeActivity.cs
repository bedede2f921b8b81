/*
 * Launcher activity shown with the splash theme. On creation it starts MainActivity, and NoHistory
 * keeps it off the back stack, so Back from the main screen does not return to the splash.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;

namespace ChooseMyPhone.Droid
{
    [Activity(Label = "Choose My Phone", MainLauncher = true,
        Theme = "@style/Theme.Splash", NoHistory = true)]
    public class SplashScreeActivity : Activity
    {
        /// <summary>
        /// The splash theme stays visible only while MainActivity starts, because this activity
        /// sets no content view of its own.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(MainActivity));
        }

        private void AddShortcut()
        {
            var shortcutIntent = new Intent(this, typeof(SplashScreeActivity));
            shortcutIntent.SetAction("android.intent.action.MAIN");
            var iconResource = Intent.ShortcutIconResource.FromContext(this, Resource.Drawable.Icon);

            var intent = new Intent();
            intent.PutExtra("android.intent.extra.shortcut.INTENT", shortcutIntent);
            intent.PutExtra("android.intent.extra.shortcut.NAME", "Choose My Phone");
            intent.PutExtra("android.intent.extra.shortcut.ICON_RESOURCE", iconResource);
            intent.SetAction("com.android.launcher.action.INSTALL_SHORTCUT");

            SendBroadcast(intent);
        }
    }
}
