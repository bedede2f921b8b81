/*
 * Shows one phone's details inside a tabbed page. The constructor fills the labels and image from
 * a MobileModel, uses smaller fonts for long titles, and shows a store button only when that
 * store's link is present. The tap handlers open the stored links in the system browser, switch
 * tabs by index, or reopen the device-use page and empty the shared list data.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ChooseMyPhone.Models;
using ChooseMyPhone.Common;
using ChooseMyPhone.AppResources;
using ChooseMyPhone.Interface;
using AppContext = ChooseMyPhone.Common.AppContext;

namespace ChooseMyPhone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetSpecification : ContentPage
    {
        /// <summary>
        /// Stays empty unless the model carries a non-empty link; Flipkart_Tapped and Amazon_Tapped
        /// read these fields.
        /// </summary>
        private string flipkartLink = string.Empty;
        private string amazonLink = string.Empty;
        public MeetSpecification(MobileModel model)
        {
            this.InitializeComponent();

            // When mobilesCount is 2, the next arrow is hidden; Next_Tapped would move to the tab
            // at index 2.
            if (AppContext.mobilesCount.Equals(2))
            {
                imgNext.IsVisible = false;
            }

            // A title longer than 15 characters (for example, 16) sets both name and price to font
            // size 20.
            if (model.title.Length > 15)
            {
                lblName.FontSize = 20;
                lblPrice.FontSize = 20;
            }
            lblName.Text = model.title;
            // Appends to the label's existing text instead of replacing it.
            lblPrice.Text += model.price;
            lblDescription.Text += model.desc;
            Uri uri = new Uri(model.image);
            imgMobile.Source = ImageSource.FromUri(uri);

            var tapGestureRecognizer = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                await Navigation.PushModalAsync(App.DeviceUsePage());
                AppContext.ListViewData.Clear();
            };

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

        public void Flipkart_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(flipkartLink));
        }

        public void Amazon_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(amazonLink));
        }

        public void Previous_Tapped(object sender, EventArgs e)
        {
            var tabbedPage = this.Parent as TabbedPage;
            // Switches to the first tab of the parent tabbed page.
            tabbedPage.CurrentPage = tabbedPage.Children[0];
        }

        public void TryAgain_Tapped(object sender, EventArgs e)
        {
            // Opens the device-use page modally and clears the shared list data.
            Navigation.PushModalAsync(App.DeviceUsePage());
            AppContext.ListViewData.Clear();
        }

        public void Next_Tapped(object sender, EventArgs e)
        {
            var tabbedPage = this.Parent as TabbedPage;
            // Switches to the third tab, at index 2.
            tabbedPage.CurrentPage = tabbedPage.Children[2];
        }
    }
}
