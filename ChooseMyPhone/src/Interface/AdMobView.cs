/*
 * A Xamarin.Forms view with one bindable string, the ad unit id, which defaults to empty and binds
 * two-way.
 */
using Xamarin.Forms;
using ChooseMyPhone.SfListView;

namespace ChooseMyPhone.Interface
{
	public class AdMobView : View
	{
		public static readonly BindableProperty AdUnitIdProperty =
			BindableProperty.Create<AdMobView, string>(p => p.AdUnitId, "",BindingMode.TwoWay);
		
		public string AdUnitId
		{
			set { SetValue(AdUnitIdProperty,value); }
			get{ return (string)GetValue (AdUnitIdProperty); }
		}
	}
}
