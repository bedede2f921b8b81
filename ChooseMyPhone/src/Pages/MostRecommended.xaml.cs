/*
 * Shows the top-ranked phone from a MobileModel. It fills the name, price, description and image,
 * and shows a store button for each non-empty link. The tap handlers do one of three things:
 * switch to the parent TabbedPage's second tab, reopen the device-use page while clearing the
 * shared AppContext.ListViewData, or open the stored store link.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ChooseMyPhone;
using ChooseMyPhone.Models;
using ChooseMyPhone.Common;
using AppContext = ChooseMyPhone.Common.AppContext;

namespace ChooseMyPhone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MostRecommended : ContentPage
    {
        string flipkartLink=string.Empty;
        string amazonLink = string.Empty;
        public MostRecommended(MobileModel model)
        {
            InitializeComponent();
            // With a shared count of exactly 1, the next arrow is hidden.
            if(AppContext.mobilesCount == 1)
            {
                imgMostRecommendedNext.IsVisible = false;
            }
            var tapGestureName = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGestureName.Tapped += async (s, e) => {
                // handle the tap
                await Navigation.PushModalAsync(App.DeviceUsePage());
                AppContext.ListViewData.Clear();
            };
            // Titles longer than 15 characters, such as a 16-character one, shrink both name and
            // price to size 20.
            if (model.title.Length>15)
            {
                lblName.FontSize = 20;
                lblPrice.FontSize = 20;
            }
            lblName.Text = model.title;
            // Appends to whatever text the label already holds.
            lblPrice.Text += model.price;
            lblDescription.Text += model.desc;
            // Throws if the image string is not an absolute URI.
            Uri uri = new Uri(model.image);

            imgMobile.Source = ImageSource.FromUri(uri);
            if (!string.IsNullOrEmpty(model.amazonlink))
            {
                amazonLink = model.amazonlink;
                btnAmazon.Text = AppResources.AppResources.amazonbutton;
                btnAmazon.IsVisible = true;
            }
            if (!string.IsNullOrEmpty(model.flipkartlink))
            {
                flipkartLink = model.flipkartlink;
                btnFlipkart.Text = AppResources.AppResources.flipkartbutton;
                btnFlipkart.IsVisible = true;
            }
        }

        public void Next_Tapped(object sender, EventArgs e)
        {
            // Requires a TabbedPage parent with at least two children.
            var parentPage = Parent as TabbedPage;
            parentPage.CurrentPage = parentPage.Children[1];
        }

        public void TryAgain_Tapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(App.DeviceUsePage());
            AppContext.ListViewData.Clear();
        }


        public void Flipkart_Tapped(object sender, EventArgs e)
        {
            // The link stays empty unless the model supplied one, which is also the only case
            // where this button is shown.
            Device.OpenUri(new Uri(flipkartLink));
        }

        public void Amazon_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(amazonLink));
        }
    }
}
