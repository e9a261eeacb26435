/*
 * Valuation payload: the provider reads Subtype, Version and RecommendedPrice, formatting the
 * price with N0 so it shows as whole pounds; the id fields are carried but not read.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;

namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class ValuationNotificationData: BaseNotificationData
  {
    public int? ValuationId { get; set; }
    public string PropertyId { get; set; }
    public string ListingId { get; set; }
    public int? UserId { get; set; }
    public decimal RecommendedPrice { get; set; }
    public ValuationSubtype Subtype { get; set; }
  }
}
