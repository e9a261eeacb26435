/*
 * Holds the shared Version field; left unset, it stays Unknown and selects the fallback texts.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;

namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class BaseNotificationData {
    public NotificationDataVersion Version { get; set; }
  }
}
