/*
 * Offer payload: Subtype picks the event and falls back to OfferMade (zero) when unset; Amount and
 * OtherPartyFullName appear only in V2 texts.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;

namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class OfferNotificationData: BaseNotificationData
  {
    public int OfferId { get; set; }
    public string PropertyId { get; set; }
    public string ListingId { get; set; }
    public decimal Amount { get; set; }
    public string OtherPartyFullName { get; set; }
    public OfferSubtype Subtype { get; set; }
  }
}
