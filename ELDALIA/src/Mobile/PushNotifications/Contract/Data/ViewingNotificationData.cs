/*
 * Viewing payload: for V2 texts the provider treats ViewingDate as UTC when its kind is
 * unspecified and shows it in UK local time alongside OtherPartyFullName; the id fields are not
 * read.
 */
using System;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;

namespace ELDALIA.Mobile.PushNotifications.Contract.Data
{
  public class ViewingNotificationData: BaseNotificationData
  {
    public int? BookingId { get; set; }
    public Guid? ViewingId { get; set; }
    public string PropertyId { get; set; }
    public string ListingId { get; set; }
    public Guid? AppointmentId { get; set; }
    public string OtherPartyFullName { get; set; }
    public DateTime ViewingDate { get; set; }
    public ViewingSubtype Subtype { get; set; }
  }
}
