/*
 * Booking outcomes, with failures named by their cause.
 */
namespace ELDALIA.Viewing.Contract.Enums
{
    public enum BookingStatusV1
    {
        /// <summary>
        /// Numbered from 0, so an unset value reads as Confirmed.
        /// </summary>
        Confirmed,
        AwaitingConfirmation,
        ProvisionallyBooked,
        FailedSlotTaken,
        FailedPropertyOffMarket,
        FailedLandlordRestrictions
    }
}
