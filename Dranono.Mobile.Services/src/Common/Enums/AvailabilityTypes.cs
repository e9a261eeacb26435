namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// None is the default value 0.
    /// </summary>
    public enum AvailabilityTypes
    {
        None,
        RepeatedDay,
        OneOff,
        OpenDay,

        /// <summary>
        /// Item types of a diary rule's list item; their names are the item template names.
        /// </summary>
        SinlgeDayOnly,
        SingleDayPeriod,
        Period,

        Repeated = RepeatedDay,
        WeeklyRepeat = RepeatedDay,
        RecurringSchedule = RepeatedDay,
        One_Off = OneOff,
        OneOffPeriod = OneOff,
        TimeBlock = OneOff,
        Open_Days = OpenDay,
        OneOffDate = OpenDay,
    }
}
