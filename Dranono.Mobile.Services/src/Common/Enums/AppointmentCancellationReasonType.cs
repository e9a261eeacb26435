/*
 * Cancellation reasons are numbered 1 to 6, so 0 names no reason.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum AppointmentCancellationReasonType
	{
		ListingWithAnotherAgent = 1,
		BookedInError = 2,
		NoLongerInterested = 3,
		Other = 4,
		DifferentTypeOfValuation = 5,
		Reschedule = 6,
	}
}
