/*
 * Sets up the end-of-range picker page: it sizes the picker by device height, sets the locale from
 * the shared language setting, and fills in localized texts; tapping the button stores the picked
 * item in AppContext.EndRange and opens the features page modally.
 */
namespace ChooseMyPhone.Pages
{
    using System;
    using Interface;
    using AppResources;
    using ChooseMyPhone.Common;
    using ChooseMyPhone.Models;
    using AppContext = ChooseMyPhone.Common.AppContext;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Syncfusion.SfPicker.XForms;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EndRangeSelection : ContentPage
    {
        public EndRangeSelection()
        {
            this.InitializeComponent();

            // Devices shorter than 640 get a 400-high picker and all others 450, so a height of
            // 600 gives 400.
            if (AppContext.DeviceHeight < 640)
            {
                pkrEndRange.PickerHeight = 400;
            }
            else
            {
                pkrEndRange.PickerHeight = 450;
            }

            if (AppContext.Language != null && AppContext.Language.Equals(AppResources.Eng))
            {
                AppContext.Language = AppResources.Eng;
                CommonHelper.SetLocale("hi-IN");
            }
            else
            {
                CommonHelper.SetLocale("en-US");
            }

            // Starts the picker on the item at index 3.
            pkrEndRange.SelectedIndex = 3;
            pkrEndRange.ColumnHeaderText = AppResources.SelectRange;
            pkrEndRange.HeaderText = AppResources.EndRange;
            btnEndingRangeOk.Text = AppResources.selectfeatures;

            btnEndingRangeOk.Clicked += (sender, e) =>
            {
                // With nothing selected, EndRange keeps its earlier value and navigation still
                // happens.
                if (pkrEndRange.SelectedItem != null)
                {
                    AppContext.EndRange = pkrEndRange.SelectedItem.ToString();
                }

                this.Navigation.PushModalAsync(App.FeaturesPage());
            };

            ads.AdUnitId = Common.Constant.Misc.AdMobBanerKey;
        }
    }
}
