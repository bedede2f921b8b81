/*
 * Supplies the Android native view for the shared AdMobView element. When an element is first
 * attached, a banner-sized AdView is built with that element's ad unit ID, an ad request is loaded
 * into it, and it becomes the native control. The assembly attribute registers this renderer with
 * Xamarin.Forms.
 */
using Android.Content;
using Android.Gms.Ads;
using ChooseMyPhone.Interface;
using ChooseMyPhone.Droid.CustomRenderrer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobViewRenderer))]
namespace ChooseMyPhone.Droid.CustomRenderrer
{
    public class AdMobViewRenderer : ViewRenderer<AdMobView, AdView>
    {
        public static void Init()
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
        {
            base.OnElementChanged(e);
            var admob = Element;
            // Build the ad only when a new element arrives with no previous one, so a re-attach
            // does not create and load a second AdView.
            if (admob != null && e.OldElement == null)
            {
                var AdView = new AdView(Context);
                AdView.AdSize = AdSize.Banner;
                AdView.AdUnitId = admob.AdUnitId;
                var adRequest = new AdRequest.Builder();
                // Requests from the named device are served test ads instead of live ones.
                adRequest.AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER");
                var ad = adRequest.Build();
                AdView.LoadAd(ad);
                SetNativeControl(AdView);
            }
        }
    }
}
