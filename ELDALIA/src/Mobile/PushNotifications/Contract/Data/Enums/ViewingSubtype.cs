/*
 * Lists viewing notification subtypes; the provider writes text only for the first six and for the
 * alias names that share their values, so SellerRequestToCancel through Declined produce empty
 * strings.
 */
namespace ELDALIA.Mobile.PushNotifications.Contract.Data.Enums
{
  public enum ViewingSubtype
  {
    ViewingToBeConfirmed,
    ViewingArranged,
    ViewingConfirmed,
    ViewingCancelled,
    ViewingOutcomeRequired,
    ViewingRearranged,
    SellerRequestToCancel,
    BuyerRequestToCancel,
    SellerConfirmCancel,
    BuyerConfirmCancel,
    SellerUpdatedViewingDateTime,
    NewFeedback,
    Declined,

    /// <summary>
    /// Names the app's notification inbox uses for the subtypes above.
    /// </summary>
    Request = ViewingToBeConfirmed,
    Cancelled = ViewingCancelled,
    FollowUpEvaluateBuyerForSeller = ViewingOutcomeRequired,
    BuyerUpdatedViewingDateTime = ViewingRearranged
  }
}
