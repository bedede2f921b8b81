/*
 * Builds a CultureInfo from a culture name and passes it to the platform's ILocalize service,
 * obtained through DependencyService.
 */
using Xamarin.Forms;
using ChooseMyPhone.Interface;
using System.Globalization;

namespace ChooseMyPhone.Common
{
    public static class CommonHelper
    {
        public static void SetLocale(string language)
        {
            var ci = new CultureInfo(language);
            DependencyService.Get<ILocalize>().SetLocale(ci);
        }
    }
}
