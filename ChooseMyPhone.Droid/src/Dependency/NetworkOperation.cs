/*
 * Reports whether the device has a connected active network; registered as the Xamarin.Forms
 * INetworkOperation dependency.
 */
using ChooseMyPhone.Interface;
using Android.App;
using Android.Content;
using Android.Net;
using Java.Lang;

[assembly: Xamarin.Forms.Dependency(typeof(ChooseMyPhone.Droid.Dependency.NetworkOperation))]
namespace ChooseMyPhone.Droid.Dependency
{
    public class NetworkOperation : INetworkOperation
    {
        public bool IsInternetConnectionAvailable()
        {
            ConnectivityManager cm = (ConnectivityManager)Application.Context.GetSystemService(Application.ConnectivityService);
            // ActiveNetworkInfo is null when there is no default network, so the null check must
            // come before IsConnected is read.
            NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
            if (activeNetwork != null && activeNetwork.IsConnected) return true;
            else return false;
        }
    }
}
