/*
 * Applies a chosen culture; registered as the Xamarin.Forms ILocalize dependency.
 */
using System.Globalization;
using System.Threading;
using ChooseMyPhone.Interface;

[assembly: Xamarin.Forms.Dependency(typeof(ChooseMyPhone.Droid.Dependency.Localize))]
namespace ChooseMyPhone.Droid.Dependency
{
    public class Localize : ILocalize
    {
        /// <summary>
        /// Both cultures are set, so number and date formatting and resource lookup follow ci; only
        /// the calling thread changes.
        /// </summary>
        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
