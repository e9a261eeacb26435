/*
 * Feedback payload: the provider reads ReviewerFullName and ShortReview only for V2 payloads, and
 * uses fixed text otherwise.
 */
namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class FeedbackNotificationData: BaseNotificationData
  {
    public string PropertyId { get; set; }
    public string ListingId { get; set; }
    public int FeedbackId { get; set; }
    public string ReviewerFullName { get; set; }
    public string ShortReview { get; set; }
  }
}
