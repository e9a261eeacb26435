/*
 * Offer actions take implicit values 0 to 9 in declaration order, with CanReOpen at 0.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum AvailableActions
	{
		CanReOpen,
		CanNegotiate,
		CanStartReferencingProcess,
		CanSubmitReference,
		CanSetExpertNegotiate,
		CanWithdrawAcceptance,
		CanAccept,
		CanDecline,
		CanWithdraw,
		CanUpdateDetails
	}
}
