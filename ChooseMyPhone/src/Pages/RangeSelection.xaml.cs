using System;
using Syncfusion.SfPicker.XForms;
using ChooseMyPhone.AppResources;
using Xamarin.Forms;
using ChooseMyPhone.Common;
using Xamarin.Forms.Xaml;
using ChooseMyPhone.Models;
using static ChooseMyPhone.Common.Constant;
using ChooseMyPhone.Interface;
using AppContext = ChooseMyPhone.Common.AppContext;

namespace ChooseMyPhone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RangeSelection : ContentPage
    {
        #region Constructor
        public RangeSelection()
        {
            if (AppContext.Language != null && AppContext.Language.Equals(AppResources.AppResources.Eng))
            {
                AppContext.Language = AppResources.AppResources.Eng;
                CommonHelper.SetLocale("hi-IN");
            }
            else
            {
                CommonHelper.SetLocale("en-US");
            }
            // Locale is set before this call so resource strings load in the chosen culture, and
            // named controls like pkrStartRange exist only after it runs.
            InitializeComponent();
            
            //Auto-size the Picker based on the height of the device
            if (AppContext.DeviceHeight < 640)
            {
                // Screens under 640 high get 400 instead of the 450 set in the XAML, leaving room
                // for the button and banner.
                pkrStartRange.PickerHeight = 400;
            }
            else
            {
                pkrStartRange.PickerHeight = 450;
            }

            //Setting Index of the Starting Picker
            pkrStartRange.SelectedIndex = 3;

            //Provide text to the Starting Picker
            pkrStartRange.HeaderText = AppResources.AppResources.StartRange;
            pkrStartRange.ColumnHeaderText = AppResources.AppResources.SelectRange;

            //Provide text to the Next Button
            btnStartingRangeOk.Text = AppResources.AppResources.endrangeselection;

            //Clicked
            btnStartingRangeOk.Clicked += (sender, e) =>
            {
                // To preserve the value of the selected staring range
                AppContext.StartRange = "8000";
                // With no selection the "8000" default set just above stays in
                // AppContext.StartRange.
                if (pkrStartRange.SelectedItem != null)
                {
                    AppContext.StartRange = pkrStartRange.SelectedItem.ToString();
                }
                // The upper-range screen opens modally and reads the stored start range.
                Navigation.PushModalAsync(App.EndRangeSelectionPage());
            };

            // Setting Ad Id
            ads.AdUnitId = Misc.AdMobBanerKey;
        }
        #endregion
    }
}
