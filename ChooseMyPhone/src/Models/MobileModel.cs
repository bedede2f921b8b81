/*
 * A plain data class for one phone, made only of auto-properties with no logic. Every value except
 * total is a string, so prices, ratings and sizes must be parsed before any arithmetic or numeric
 * sorting.
 */
using ChooseMyPhone.Common;

namespace ChooseMyPhone.Models
{
    public class MobileModel
    {
        public string Id { get; set; }
        public string title { get; set; }
        public string desc { get; set; }
        public string price { get; set; }
        public string image { get; set; }   
        public string ram { get; set; }
        public string rom { get; set; }
        public string display { get; set; }
        public string design { get; set; }
        public string performance { get; set; }
        public string software { get; set; }
        public string camera { get; set; }
        public string batterylife { get; set; }
        public string selfiecamera { get; set; }
        public string ratings { get; set; }
        public string reviews { get; set; }
        public string averageratings { get; set; }
        public string business { get; set; }
        public string personal { get; set; }
        public string gaming { get; set; }
        public string screensize { get; set; }
        public string Expandablestorange { get; set; }
        /// <summary>
        /// The only member typed as a number, so it can be summed or compared without parsing.
        /// </summary>
        public decimal total { get; set; }
        public string flipkartlink { get; set; }
        public string amazonlink { get; set; }
        public string variant { get; set; }
    }
}
