/*
 * Energy payload: only Message is read by the provider, and a null or empty value gets replaced by
 * default wording.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;

namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class PBPlusEnergyNotificationData: BaseNotificationData
  {
    public string Message { get; set; }
    public string PropertyId { get; set; }
    public string ListingId { get; set; }
    public PBPlusEnergySubType Subtype { get; set; }
  }
}
