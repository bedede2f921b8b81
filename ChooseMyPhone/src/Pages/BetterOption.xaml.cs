/*
 * Shows one phone's title, price, description and image from a MobileModel, and reveals each store
 * button only when its link is non-empty. Tap handlers open the stored links, switch the parent
 * TabbedPage to its second tab, or push a modal page and clear shared list data.
 */
using ChooseMyPhone.AppResources;
using ChooseMyPhone.Common;
using ChooseMyPhone.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ChooseMyPhone.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BetterOption : ContentPage
	{
		private string flipkartLink = string.Empty;
		private string amazonLink = string.Empty;
		public BetterOption (MobileModel model)
		{
			InitializeComponent ();

			// Titles longer than 15 characters drop both name and price to font size 20.
			if (model.title.Length > 15) 
			{
				lblName.FontSize = 20;
				lblPrice.FontSize = 20;
			}
			lblName.Text = model.title;
			// Uses += so any text already set on the label stays as a prefix.
			lblPrice.Text += model.price;
			lblDescription.Text += model.desc;
			var url = new Uri(model.image);
			imgMobile.Source = ImageSource.FromUri(url);

			// A null or empty link leaves the button hidden and the stored link empty.
			if (!string.IsNullOrEmpty (model.amazonlink)) 
			{
				amazonLink = model.amazonlink;
				btnAmazon.Text = AppResources.AppResources.amazonbutton;
				btnAmazon.IsVisible = true;
			}
			if (!string.IsNullOrEmpty (model.flipkartlink)) 
			{
				flipkartLink = model.flipkartlink;
				btnFlipkart.Text = AppResources.AppResources.flipkartbutton;
				btnFlipkart.IsVisible = true;
			}
		}

		#region Events

		public void Flipkart_Tapped(object sender, EventArgs e)
		{
			Device.OpenUri (new Uri (flipkartLink));
		}

		public void Amazon_Tapped(object sender, EventArgs e)
		{
			Device.OpenUri (new Uri (amazonLink));
		}

		public void Previous_Tapped(object sender, EventArgs e)
		{
			// Index 1 is the parent TabbedPage's second child.
			var parent = Parent as TabbedPage;
			parent.CurrentPage = parent.Children[1];
		}

		public void TryAgain_Tapped(object sender, EventArgs e)
		{
			Navigation.PushModalAsync (App.DeviceUsePage ());
			// Runs right after the modal push starts, because the push is not awaited.
			Common.AppContext.ListViewData.Clear ();
		}

		#endregion
	}
}
