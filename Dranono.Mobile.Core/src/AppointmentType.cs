namespace Dranono.Mobile.Core
{
    /// <summary>
    /// Values are implicit from 0, so the order of members fixes their numbers.
    /// </summary>
    public enum AppointmentType
    {
        Valuation,
        OpenDay,
        Viewing,
        /// <summary>
        /// A valuation is held in person and is booked only at instant times.
        /// </summary>
        InPerson = Valuation
    }
}
