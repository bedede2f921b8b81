/*
 * Groups fixed app settings as static strings under Constant.Misc, so any code can read them
 * without creating an instance.
 */
namespace ChooseMyPhone.Common
{
    public class Constant
    {
        public class Misc
        {
            public static string DatabaseURL = "https://database.example/";
            public static string DatabaseURL1 = "https://database-test.example/";
            /// <summary>
            /// Uses the catalog URL from the environment variable when it is set, and the fallback
            /// written here otherwise.
            /// </summary>
            public static string CatalogURL = System.Environment.GetEnvironmentVariable("CHOOSEMYPHONE_CATALOG_URL") ?? "https://catalog-db.example/";
            public static string Android = "Android";
            public static string BackgroundColor = "753740";
            public static string AdMobBanerKey = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
            public static string InterstitialAdId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        }
    }
}
