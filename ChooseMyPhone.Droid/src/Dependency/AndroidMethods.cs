/*
 * Ends the app by killing its own process; registered as the Xamarin.Forms dependency for
 * IAndroidMethods.
 */
using Android.OS;
using ChooseMyPhone.Interface;

[assembly: Xamarin.Forms.Dependency(typeof(ChooseMyPhone.Droid.Dependency.AndroidMethods))]
namespace ChooseMyPhone.Droid.Dependency
{
    public class AndroidMethods : IAndroidMethods
    {
        public void CloseApp() => Process.KillProcess(Process.MyPid());
    }
}
