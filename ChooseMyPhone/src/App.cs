using Xamarin.Forms;
using ChooseMyPhone.Pages;

namespace ChooseMyPhone
{
    public partial class App : Application
    {
        public App()
        {
            // Loads the markup half of this partial class, so its resources exist before the first
            // page is built.
            InitializeComponent();

            // The app opens on DeviceUse; the other pages come from the static factories below.
            MainPage = new DeviceUse();
        }

        /// <summary>
        /// Each factory builds a new page on every call, so pages are never shared between callers.
        /// </summary>
        public static Page DeviceUsePage()
        {
            return new DeviceUse();
        }

        public static Page RangeSelectionPage()
        {
            return new RangeSelection();
        }
        public static Page EndRangeSelectionPage()
        {
            return new EndRangeSelection();
        }
        
        public static Page FeaturesPage()
        {

            return new Features();
        }

        public static Page MobileDetailTabList()
        {
            return new MobileDetailsTabList();
        }

       


        protected override void OnStart()
        {
            // Handle when your app starts
        }

        /// <summary>
        /// Only the sleep and resume hooks pass through to the base class.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
            base.OnSleep();
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            base.OnResume();
        }
    }
}
