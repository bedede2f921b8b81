using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ChooseMyPhone.Interface;
using ChooseMyPhone.SfListView;
using System.Linq;
using ChooseMyPhone.Common;
using ChooseMyPhone.AppResources;
using AppContext = ChooseMyPhone.Common.AppContext;

namespace ChooseMyPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Features : ContentPage
    {
        public Features()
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
            // The names are read after the locale call above, so they come out in the locale just
            // chosen. The order of these adds sets the row order of the list.
            List<string> FeatureName = new List<string>();
            FeatureName.Add(AppResources.AppResources.ShootPics);
            FeatureName.Add(AppResources.AppResources.TakeSelfie);
            FeatureName.Add(AppResources.AppResources.InstallApps);
            FeatureName.Add(AppResources.AppResources.Game);
            FeatureName.Add(AppResources.AppResources.Charge);
            FeatureName.Add(AppResources.AppResources.InbuildStorage);
            FeatureName.Add(AppResources.AppResources.FastProcessor);
            FeatureName.Add(AppResources.AppResources.LargeScreen);
            FeatureName.Add(AppResources.AppResources.ExternalStorage);

            // Replacing the shared list drops any choices made on an earlier visit to this page,
            // and every item starts with IsDone false.
            AppContext.ListViewData = new List<ToDoItem>();
            foreach (string i in FeatureName)
            {
                var item = new ToDoItem();
                item.Name = i;
                item.IsDone = false;
                AppContext.ListViewData.Add(item);
            }

            // Named controls such as featuresList exist only after InitializeComponent, so the
            // sizing and text assignments below must follow it.
            InitializeComponent();
            // Rows are 50 when the device height is below 640 and 60 otherwise; for example, a
            // height of 568 gives 50.
            if (AppContext.DeviceHeight < 640)
            {
                featuresList.ItemSize = 50;
            }
            else
            {
                featuresList.ItemSize = 60;
            }

            // This check runs last, so when it matches, its size of 55 overrides both height-based
            // sizes.
            if (AppContext.Language != null && AppContext.Language.Equals(AppResources.AppResources.Eng))
                featuresList.ItemSize = 55;
            btnDone.Text = AppResources.AppResources.Done;
            lbl_title.Text = AppResources.AppResources.TitleFeaturePage;
            lbl_note.Text = AppResources.AppResources.NoteFeaturePage;

            btnDone.Clicked += async (sender, e) =>
           {
               var isNetWorkAvailable = DependencyService.Get<INetworkOperation>().IsInternetConnectionAvailable();
               // With nothing checked, AlertMessage is shown; with a checked item, the network
               // result decides between InterNetAlert and opening the detail tabs.
               if (AppContext.ListViewData.Any(x => x.IsDone))
               { 
                if (!isNetWorkAvailable)
                {
                    await DisplayAlert(string.Empty, AppResources.AppResources.InterNetAlert, AppResources.AppResources.Ok);
                }
                else if (isNetWorkAvailable)
                {
                        await Navigation.PushModalAsync(App.MobileDetailTabList());
                }
               }
               else
                {
                  await  DisplayAlert("", AppResources.AppResources.AlertMessage, AppResources.AppResources.Ok);
                }
           };
        }
    }
}
