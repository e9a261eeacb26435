namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Represents the type of Event
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Numbered from 1; 0 is not a type.
        /// </summary>
        Valuation = 1,
        Viewing = 2,
        OpenDay = 3,
        Busy = 4,

        /// <summary>
        /// Diary rules: a viewing availability, single or repeated, is a Viewing event.
        /// </summary>
        Availability = Viewing,
        SingleAvailability = Viewing,
        SingleOpenDay = OpenDay,
        SinlgeDayOnly = OpenDay
    }
}
