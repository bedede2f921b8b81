/*
 * Shows a screen where the user picks personal or business use, stores the choice in the shared
 * AppContext and opens the range selection page modally. A tappable label switches between two
 * languages by writing AppContext.Language, setting the locale and pushing a fresh copy of this
 * page, whose constructor reads AppContext.Language back into the label. The back button asks
 * whether to close the app.
 */
using System;
using ChooseMyPhone.AppResources;
using ChooseMyPhone.Common;
using static ChooseMyPhone.Common.Constant;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ChooseMyPhone.Interface;
using AppContext = ChooseMyPhone.Common.AppContext;

namespace ChooseMyPhone.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceUse : ContentPage
	{
		public DeviceUse()
		{
			InitializeComponent();

			// Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so
			// Android gets 20.
			lblLanguage.FontSize = Device.OnPlatform<int>(16, 20, 22);
			lblLanguage.Margin = new Thickness(Device.OnPlatform<int>(0, 10, 0));
			lblLanguage.Text = AppResources.AppResources.Hindi;
			// Screens shorter than 640 units get 150-unit images; taller ones get 170.
			if (AppContext.DeviceHeight < 640)
			{
				imgPersonal.WidthRequest = 150;
				imgPersonal.HeightRequest = 150;
				imgBusiness.WidthRequest = 150;
				imgBusiness.HeightRequest = 150;
			}
			else
			{
				imgPersonal.WidthRequest = 170;
				imgPersonal.HeightRequest = 170;
				imgBusiness.WidthRequest = 170;
				imgBusiness.HeightRequest = 170;
			}
			ads.AdUnitId = Misc.AdMobBanerKey;
			// A null Language means the label keeps the Hindi default set above.
			if (AppContext.Language != null)
			{
				lblLanguage.Text = AppContext.Language;
			}

			if (lblLanguage.Text == AppResources.AppResources.Eng)
			{
				lbl_title.FontSize = 20;
			}

			lbl_title.Text = AppResources.AppResources.SelectDevice;
			lbl_personal.Text = AppResources.AppResources.Personal;
			lbl_business.Text = AppResources.AppResources.Business;
			var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			lblLanguage.GestureRecognizers.Add(tapGesture);
			// When the label reads Hindi, the stored value becomes Eng with locale hi-IN, so the
			// rebuilt page's label reads Eng; the new page reloads every resource string.
			tapGesture.Tapped += async (s,e) => {
				if (lblLanguage.Text == AppResources.AppResources.Hindi)
				{
					AppContext.Language = AppResources.AppResources.Eng;
					CommonHelper.SetLocale("hi-IN");
				}
				else
				{
					AppContext.Language = AppResources.AppResources.Hindi;
					CommonHelper.SetLocale("en-US");
				}
				await Navigation.PushModalAsync(App.DeviceUsePage());
			};
		}

		void Personal_Tapped(object s, EventArgs e)
		{
			// "1" marks personal use and "2" business use, kept in AppContext for later pages.
			AppContext.Use = "1";
			Navigation.PushModalAsync(App.RangeSelectionPage());
		}

		void Business_Tapped(object s, EventArgs e)
		{
			AppContext.Use = "2";
			Navigation.PushModalAsync(App.RangeSelectionPage());
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override bool OnBackButtonPressed()
		{
			if ((AppContext.Language != null) &&
				(AppContext.Language.Equals(AppResources.AppResources.Eng)))
			{
				AppContext.Language = AppResources.AppResources.Eng;
				CommonHelper.SetLocale("hi-IN");
			}
			else
			{
				CommonHelper.SetLocale("en-US");
			}
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (await DisplayAlert("", AppResources.AppResources.CloseApp, AppResources.AppResources.Yes, AppResources.AppResources.No))
				{
					DependencyService.Get<IAndroidMethods>().CloseApp();
				}
			});
			// Returning true stops the default back navigation; the app closes only if the user
			// answers Yes.
			return true;
		}
	}
}
