/*
 * Event contract that carries only the integer id of a notification.
 */
namespace ELDALIA.Mobile.PushNotifications.Contract
{
	public  class NotificationAddedV1
	{
    public int NotificationId { get; set; }
  }
}
