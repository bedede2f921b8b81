/*
 * Builds a tabbed page that shows up to three recommended phones. It starts with a single loading
 * tab and replaces it once the catalogue arrives. The constructor queues main-thread work that
 * signs in anonymously to Firebase for a token and downloads the phone list with that token. When
 * AppContext holds a price range, the work filters and ranks phones by price, by the personal or
 * business score picked in AppContext.Use, and by the features ticked in AppContext.ListViewData.
 * Repeated variants are then thinned, the list is cut to three, and each remaining phone becomes
 * its own tab, while a one-shot timer separately handles the rating prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChooseMyPhone.AppResources;
using ChooseMyPhone.Common;
using static ChooseMyPhone.Common.Constant;
using ChooseMyPhone.Helpers;
using ChooseMyPhone.Models;
using ChooseMyPhone.SfListView;
using Firebase.Auth;
using RestSharp.Portable;
using RestSharp.Portable.HttpClient;
using Newtonsoft.Json;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ChooseMyPhone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class MobileDetailsTabList : TabbedPage
    {
        /// <summary>
        /// All layout and loading happen here. The loading tab is added synchronously so the page
        /// has content before the fetch completes, and it is the tab later removed at index 0.
        /// </summary>
        public MobileDetailsTabList()
        {
            this.BarBackgroundColor = Color.FromHex(Misc.BackgroundColor);

            // The switch overwrites this starting value: iOS gets a 300-unit view box and every
            // other platform gets 150.
            int busyIndicatorSize = 150;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    busyIndicatorSize = 300;
                    break;
                default:
                    busyIndicatorSize = 150;
                    break;
            }

            var busyIndicator = new SfBusyIndicator
            {
                ViewBoxWidth = busyIndicatorSize,
                ViewBoxHeight = busyIndicatorSize,
                BackgroundColor = Color.FromHex(Misc.BackgroundColor),
                VerticalOptions = LayoutOptions.FillAndExpand,
                AnimationType = Syncfusion.SfBusyIndicator.XForms.AnimationTypes.Battery,
                TextColor = Color.White,
                Duration = 1.0f
            };

            // Shown together with the busy indicator while loading, and hidden with it when no
            // phone is left.
            Label lblAppUseInfo = new Label
            {
                Text = AppResources.AppResources.AppUseInfo,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(20, 0, 20, 50),
                TextColor = Color.White,
            };

            // This label and the retry button start hidden and become visible only when the final
            // list is empty.
            Label lblNoMobileFound = new Label()
            {
                IsVisible = false,
                Text = AppResources.AppResources.nomobilefound,
                FontSize = 22,
                Margin = new Thickness(25, 0, 25, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
            };
            Button btnTryAgain = new Button
            {
                IsVisible = false,
                Text = AppResources.AppResources.retry,
                HeightRequest = 55,
                WidthRequest = 280,
                BackgroundColor = Color.White,
                TextColor = Color.FromHex(Misc.BackgroundColor),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 30, 0, 30),
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            ContentPage content = new ContentPage
            {
                Content = new StackLayout
                {
                    Children = {
                        busyIndicator,
                        lblAppUseInfo,
                        lblNoMobileFound,
                        btnTryAgain
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex(Misc.BackgroundColor)
                }
            };

            // Retry opens the device-use page modally instead of re-running the fetch inside this
            // page.
            btnTryAgain.Clicked += (sender, e) =>
            {
                Navigation.PushModalAsync(ChooseMyPhone.App.DeviceUsePage());
            };

            this.BarBackgroundColor = Color.FromHex(Misc.BackgroundColor);
            Children.Add(content);
            this.BackgroundColor = Color.FromHex(Misc.BackgroundColor);
            // Starts empty so that a failed download leaves zero phones and the not-found branch
            // runs.
            List<MobileModel> mobiles = new List<MobileModel>();
            // The load runs on the main thread because it ends by changing Children and control
            // visibility. The awaits inside yield instead of blocking.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    var authProvider = new FirebaseAuthProvider(new FirebaseConfig("YOUR_FIREBASE_API_KEY"));
                    // The token goes into shared AppContext so the request in the finally block
                    // can append it as the auth query parameter.
                    var auth = await authProvider.SignInAnonymouslyAsync();
                    ChooseMyPhone.Common.AppContext.IdToken = auth.FirebaseToken;
                }
                catch (Exception ex)
                {
                    // On failure the exception text is split on colons. When there are more than
                    // eight parts, the ninth part is cut at its first comma, its surrounding
                    // quotes are trimmed and its first two characters are dropped, and the result
                    // is stored as the token. Otherwise IdToken keeps whatever value it already
                    // held.
                    if (ex.ToString().Split(':').Length > 8)
                    {
                        ChooseMyPhone.Common.AppContext.IdToken = ex.ToString().Split(':')[8].Split(',')[0].TrimStart('"').TrimEnd('"');
                        ChooseMyPhone.Common.AppContext.IdToken = ChooseMyPhone.Common.AppContext.IdToken.Substring(2, ChooseMyPhone.Common.AppContext.IdToken.Length - 2);
                    }
                }
                finally
                {
                    // This sits in finally, so the catalogue request is made whether sign-in
                    // succeeded or not.
                    var client = new RestClient(Misc.CatalogURL + "Mobile.json?auth=" + ChooseMyPhone.Common.AppContext.IdToken);
                    var request = new RestRequest(Method.GET);
                    request.AddHeader("content-type", "application/json");
                    IRestResponse response = await client.Execute(request);
                    if (response.IsSuccess)
                    {
                        // Only a successful response replaces the empty list; any other status
                        // leaves zero phones.
                        mobiles = JsonConvert.DeserializeObject<List<MobileModel>>(response.Content);
                    }

                    // Filtering and ranking happen only when both range bounds are set. Otherwise
                    // the downloaded list goes straight to variant thinning and the three-item
                    // cut.
                    if (ChooseMyPhone.Common.AppContext.StartRange != null && ChooseMyPhone.Common.AppContext.EndRange != null)
                    {
                        if (mobiles.Count > 0)
                        {
                            // Whenever the list is non-empty, its first downloaded entry is
                            // discarded before filtering.
                            mobiles.RemoveAt(0);
                        }

                        // Keeps prices from one below StartRange up to EndRange inclusive, sorted
                        // high to low. For example, StartRange "10000" and EndRange "20000" keep
                        // prices 9999 through 20000.
                        mobiles = mobiles.Where(x => Convert.ToInt32(x.price) >= Convert.ToInt32(ChooseMyPhone.Common.AppContext.StartRange) - 1 && Convert.ToInt32(x.price) <= Convert.ToInt32(ChooseMyPhone.Common.AppContext.EndRange)).OrderByDescending(x => Convert.ToInt32(x.price)).ToList();
                        // LINQ's OrderByDescending is stable, so phones with equal scores stay in
                        // descending price order. A Use of "1" ranks by personal; any other value,
                        // null included, ranks by business.
                        if (ChooseMyPhone.Common.AppContext.Use == "1")
                        {
                            mobiles = mobiles.OrderByDescending(x => x.personal).ToList();
                        }
                        else
                        {
                            mobiles = mobiles.OrderByDescending(x => x.business).ToList();
                        }

                        if (ChooseMyPhone.Common.AppContext.ListViewData != null)
                        {
                            // Collects the names of ticked checklist items. They are matched below
                            // against localized resource strings, so a name that equals none of
                            // them adds nothing.
                            List<string> ticked = new List<string>();
                            foreach (ToDoItem Item in ChooseMyPhone.Common.AppContext.ListViewData)
                            {
                                if (Item.IsDone)
                                {
                                    ticked.Add(Item.Name);
                                }
                            }
                            foreach (var item in mobiles)
                            {
                                // Totals are reset first so a score left on a model from earlier
                                // does not carry over.
                                item.total = 0;
                            }

                            foreach (var item in mobiles)
                            {
                                // Each ticked feature adds the phone's matching spec value, and an
                                // empty spec adds 0. For example, with the picture and
                                // large-screen features ticked, camera "12" and screen size "6.1"
                                // give a total of 18.1.
                                foreach (var feature in ticked)
                                {
                                    if (feature == AppResources.AppResources.ShootPics)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.camera) ? Convert.ToInt32(item.camera) : 0;
                                    }
                                    else if (feature == AppResources.AppResources.TakeSelfie)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.selfiecamera) ? Convert.ToDecimal(item.selfiecamera) : 0;
                                    }
                                    else if (feature == AppResources.AppResources.LargeScreen)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.screensize) ? Convert.ToDecimal(item.screensize) : 0;
                                    }
                                    else if (feature == AppResources.AppResources.Charge)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.batterylife) ? Convert.ToInt32(item.batterylife) : 0;
                                    }
                                    else if (feature == AppResources.AppResources.InstallApps)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.ram) ? Convert.ToDecimal(item.ram) : 0;
                                    }
                                    else if (feature == AppResources.AppResources.Game)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.gaming) ? Convert.ToInt32(item.gaming) : 0;
                                    }
                                    else if (feature == AppResources.AppResources.FastProcessor)
                                    {
                                        item.total += !string.IsNullOrEmpty(item.performance) ? Convert.ToInt32(item.performance) : 0;
                                    }
                                }
                            }
                            // This sort is stable too, so phones with equal totals keep their
                            // usage-score-then-price order.
                            mobiles = mobiles.OrderByDescending(x => x.total).ToList();
                        }
                    }

                    // When an item's variant equals the previous item's, the last occurrence of
                    // every variant that appears more than once is removed, and null variants are
                    // never removed. For example, variants A, A, B, B, C end as A, B, C.
                    string previous = string.Empty;
                    List<MobileModel> mobile = new List<MobileModel>();
                    // The foreach keeps walking the list it started with, even after mobiles is
                    // reassigned inside the loop.
                    foreach (var item in mobiles)
                    {
                        if (!string.IsNullOrEmpty(item.variant))
                        {
                            if (previous == item.variant)
                            {
                                mobile = mobiles.GroupBy(x => x.variant).Where(y => y.Count() > 1).Select(y => y.Last()).ToList();
                                mobile.RemoveAll(x => x.variant == null);
                                mobiles = mobiles.Except(mobile).ToList();
                            }
                            previous = item.variant;
                        }
                    }

                    // Only the top three remain, one per tab.
                    if (mobiles.Count > 3)
                    {
                        mobiles = mobiles.Take(3).ToList();
                    }

                    int i = 1;
                    if (mobiles.Count != 0)
                    {
                        // Removing index 0 drops the loading tab before the phone tabs are added.
                        Children.RemoveAt(0);
                    }
                    else
                    {
                        // With no phones the loading tab stays, switched over to the not-found
                        // message and the retry button.
                        lblNoMobileFound.IsVisible = true;
                        btnTryAgain.IsVisible = true;
                        busyIndicator.IsVisible = false;
                        lblAppUseInfo.IsVisible = false;
                    }
                    this.BarBackgroundColor = Color.FromHex(Misc.BackgroundColor);
                    this.BarTextColor = Color.White;
                    ChooseMyPhone.Common.AppContext.mobilesCount = mobiles.Count();
                    foreach (MobileModel mob in mobiles)
                    {

                        // Position picks the tab type, with i counting from 1: first
                        // MostRecommended, second MeetSpecification, third BetterOption.
                        if (i == 1)
                        {
                            Children.Add(new MostRecommended(mob) { Title = AppResources.AppResources.Tab1 });
                        }
                        else if (i == 2)
                        {
                            Children.Add(new MeetSpecification(mob) { Title = AppResources.AppResources.Tab2 });
                        }
                        else if (i == 3)
                        {
                            Children.Add(new BetterOption(mob) { Title = AppResources.AppResources.Tab3 });
                        }
                        i = i + 1;
                    }
                }
            });

            // show rating alert once after 40 sec while this page is on top
            Device.StartTimer(TimeSpan.FromSeconds(40), () =>
            {
                // No alert appears when another page sits on top of the modal stack. Both branches
                // return false, so the timer fires only once per page instance.
                if (Navigation.ModalStack.LastOrDefault() == this)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Settings.Rating holds either nothing or a date string written in
                        // invariant culture. When it is empty, the prompt always shows.
                        if (string.IsNullOrEmpty(Settings.Rating))
                        {
                            bool answer = await DisplayAlert("", AppResources.AppResources.rating, AppResources.AppResources.ratingok, AppResources.AppResources.remindlater);
                            if (answer)
                            {
                                Device.OpenUri(new Uri("market://details?id=com.lorridor.ChooseMyPhone"));
                                // Accepting stores a date 30 days ahead. Choosing remind-later
                                // stores nothing, so the prompt can return the next time this
                                // page's timer fires.
                                Settings.Rating = DateTime.Today.AddDays(30).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            // The stored date is parsed with the same invariant culture it was
                            // written with. The prompt shows only once that date is before today,
                            // so a date stored 30 days ahead keeps it silent for those 30 days.
                            var checkDate = Convert.ToDateTime(Settings.Rating, System.Globalization.CultureInfo.InvariantCulture);
                            if (checkDate.Date < DateTime.Now.Date)
                            {
                                bool answer = await DisplayAlert("", AppResources.AppResources.rating, AppResources.AppResources.ratingok, AppResources.AppResources.remindlater);
                                if (answer)
                                {
                                    Device.OpenUri(new Uri("market://details?id=com.lorridor.ChooseMyPhone"));
                                    Settings.Rating = DateTime.Today.AddDays(30).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    });
                    return false;
                }
                else
                {
                    return false;
                }
            });
        }
    }
}
