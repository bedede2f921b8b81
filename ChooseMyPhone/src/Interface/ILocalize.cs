/*
 * Declares three one-method interfaces for platform code to implement; CommonHelper resolves
 * ILocalize through DependencyService to change the locale.
 */
using System.Globalization;

namespace ChooseMyPhone.Interface
{
    public interface ILocalize
    {
        void SetLocale(CultureInfo ci);
    }
    public interface IAndroidMethods
    {
        void CloseApp();
    }
    public interface INetworkOperation
    {
        bool IsInternetConnectionAvailable();
    }
}
