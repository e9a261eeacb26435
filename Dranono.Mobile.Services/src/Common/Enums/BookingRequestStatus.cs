/*
 * Booking outcomes start at 0, so SlotNotAvailable is the default value.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum BookingRequestStatus
    {
        SlotNotAvailable,
        Confirmed,
        AwaitingConfirmation,
        PropertySold,
        PropertyWithdrawn
    }
}
