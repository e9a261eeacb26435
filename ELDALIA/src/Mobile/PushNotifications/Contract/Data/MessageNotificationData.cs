/*
 * Message payload: SenderFullName appears in the text for every version, while ShortMessage
 * becomes the body only for V2; the id fields are carried but not read by the provider.
 */
using System;

namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class MessageNotificationData: BaseNotificationData
  {
    public int MessageId { get; set; }
    public string PropertyId { get; set; }
    public string ListingId { get; set; }
    public string SenderId { get; set; }
    public Guid? PublicSenderId { get; set; }	
    public string SenderFullName { get; set; }
    public string ShortMessage { get; set; }

  }
}
