// Stand-in for Syncfusion's SfPicker for Xamarin.Forms, which no registry here serves.
// A single-column picker over a bound ItemsSource whose SelectedIndex and SelectedItem stay in step.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SfPicker)bindable).Select(((SfPicker)bindable).selectedIndex));

        private int selectedIndex = -1;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// SelectedIndex and SelectedItem are plain properties here with no change notification, so
        /// a binding can't target them; in Syncfusion's SfPicker they are bindable properties.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { Select(value); }
        }

        public object SelectedItem
        {
            get { return selectedIndex >= 0 ? Items[selectedIndex] : null; }
            set { Select(Items.FindIndex(item => Equals(item?.ToString(), value?.ToString()))); }
        }

        public string HeaderText { get; set; }
        public string ColumnHeaderText { get; set; }
        public double HeaderHeight { get; set; }
        public Color HeaderTextColor { get; set; }
        public bool ShowHeader { get; set; }
        public Color HeaderBackgroundColor { get; set; }
        public bool ShowColumnHeader { get; set; }
        public double ColumnHeaderHeight { get; set; }
        public double ItemHeight { get; set; }
        public double PickerHeight { get; set; }
        public double PickerWidth { get; set; }
        public bool ShowFooter { get; set; }

        public System.Collections.Generic.List<object> Items => (ItemsSource ?? new object[0]).Cast<object>().ToList();

        private void Select(int index)
        {
            selectedIndex = index;
            if (ItemsSource != null && (index < 0 || index >= Items.Count))
            {
                selectedIndex = -1;
            }
        }
    }
}
