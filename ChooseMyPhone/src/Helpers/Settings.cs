using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace ChooseMyPhone.Helpers
{
    /// <summary>
    /// This is the Settings class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Every read and write goes through the current platform settings store, so values persist
        /// between app launches.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        #region Setting Constants

        public static readonly string SettingsDefault = string.Empty;

        private const string RatingKey = "rating_key";

        #endregion

        /// <summary>
        /// Reads give an empty string until a rating has been stored under RatingKey.
        /// </summary>
        public static string Rating
        {
            get
            {
                return AppSettings.GetValueOrDefault(RatingKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(RatingKey, value);
            }
        }
    }
}
