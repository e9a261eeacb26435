/*
 * Holds one upcoming open day as text: its date, start and end times, and a time zone
 * abbreviation.
 */
namespace Dranono.Mobile.Services.PropertySearch.Models.Domain
{
    public class NextOpenDay
    {
        public string StartDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string TimeZoneAbbreviation { get; set; }
    }
}
