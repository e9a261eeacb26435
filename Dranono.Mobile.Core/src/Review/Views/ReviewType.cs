
/*
 * Lists review triggers; Unspecified has the value 0 and is the default of an unset ReviewType.
 */
namespace Dranono.Mobile.Core.Review.Views
{
    public enum ReviewType
    {
        Unspecified,
        AfterMakingOffer,
        AfterCompletedSearches,
        AfterAcceptingViewing,
        AfterAcceptingOffer,
        AfterSuccessfullyBookingViewing
    }
}
