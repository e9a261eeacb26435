/*
 * Bundles a calendar date with a calendar time as one mutable selection; the parameterless
 * constructor leaves both properties at their defaults for later assignment.
 */
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.Common.Models.DateTimePickerV2
{
    public class ChosenTime
    {
        public ChosenTime()
        {
        }

        public ChosenTime(CalendarDate date, CalendarTime time)
        {
            CalendarDate = date;
            CalendarTime = time;
        }

        public CalendarDate CalendarDate { get; set; }
        public CalendarTime CalendarTime { get; set; }
    }
}
