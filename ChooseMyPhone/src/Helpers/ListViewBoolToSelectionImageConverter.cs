using System;
using System.Globalization;
using Xamarin.Forms;

namespace ChooseMyPhone.Helpers
{
    /// <summary>
    /// Gives the embedded image named by the converter parameter, the tick or the empty box of a
    /// feature row.
    /// </summary>
    public class ListViewBoolToSelectionImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromResource((string)parameter, typeof(ListViewBoolToSelectionImageConverter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
