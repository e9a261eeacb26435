/*
 * Unknown is zero, so it is the default; the provider writes detailed text only for V2.
 */
namespace ELDALIA.Mobile.PushNotifications.Contract.Data.Enums
{
  public enum NotificationDataVersion
  {
    Unknown = 0,
    V1,
    V2,
    V3
  }
}
