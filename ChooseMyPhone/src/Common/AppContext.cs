/*
 * Holds app-wide state in static properties that any page or view model can read or set; nothing
 * here checks or resets the values.
 */
using ChooseMyPhone.SfListView;
using System;
using System.Collections.Generic;

namespace ChooseMyPhone.Common
{
    public class AppContext
    { 
        public static string StartRange { get; set; }
        /// <summary>
        /// Set by the EndRange constructor to the chosen start range plus 1000.
        /// </summary>
        public static string EndRange { get; set; }
        public static string Language { get; set; }
        public static string Use { get; set; }
        public static string IdToken { get; set; }
        public static List<ToDoItem> ListViewData { get; set; }
        public static int mobilesCount { get; set; }
        private static double deviceWidth;
        public static double DeviceWidth
        {
            set { deviceWidth = value; }
        }
        public static double DeviceHeight { get; set; }
    }
}
