/*
 * Builds seller-facing HTML snippets about viewing changes: one method for a single property, and
 * one that also names the property address. Both return an empty string when the notification data
 * is null, for SellerUpdatedViewingDateTime, and for any subtype not listed. Otherwise the text
 * joins the other party's name with the viewing date, formatted through the IDateFormatter the
 * caller supplies. The single-property method writes the date as weekday plus the AM_PM format.
 * The multiple-property method uses Long_Date and Short_Time for the seller-side cancel cases
 * instead.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications.Extensions.Templates
{
    public static class ViewingNotificationTemplateExtension
    {
        public static string GetSellerMessage(this ViewingSubtype subtype, ViewingNotificationData notificationData, IDateFormatter dateFormatter)
        {
            var message = string.Empty;
            
            // Checked before the switch because every case reads the data. dateFormatter is not
            // checked, so it must be non-null for any subtype whose case formats a date.
            if (notificationData == null)
            {
                return message;
            }

            switch (subtype)
            {
                case ViewingSubtype.SellerRequestToCancel:
                    // The weekday comes from DateTime.DayOfWeek, so it is the enum name (for
                    // example Tuesday) whatever the culture, followed by the formatter's AM_PM
                    // text.
                    message = $"For <b>{notificationData.ViewingDate.DayOfWeek} {dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b> with <b>{notificationData.OtherPartyFullName}</b>";
                    break;
                case ViewingSubtype.BuyerRequestToCancel:
                    message = $"Viewing requested by <b>{notificationData.OtherPartyFullName}</b> on <b>{notificationData.ViewingDate.DayOfWeek} {dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b>";
                    break;
                case ViewingSubtype.SellerConfirmCancel:
                    message = $"For <b>{notificationData.ViewingDate.DayOfWeek} {dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b> with <b>{notificationData.OtherPartyFullName}</b>";
                    break;
                case ViewingSubtype.BuyerConfirmCancel:
                    message = $"For <b>{notificationData.ViewingDate.DayOfWeek} {dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b> with <b>{notificationData.OtherPartyFullName}</b>";
                    break;
                case ViewingSubtype.BuyerUpdatedViewingDateTime:
                    // Puts the new date on its own line after <br> and, unlike the cancel cases,
                    // leaves out the weekday.
                    message = "By <b>" + notificationData.OtherPartyFullName + "</b> <br>New date and time: " + dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM) + "</b>";
                    break;
                // Leaves message at its initial empty string, which is the same result as the
                // default branch.
                case ViewingSubtype.SellerUpdatedViewingDateTime:
                    break;
                default:
                    message = string.Empty;
                    break;
            }

            return message;
        }
        /// <summary>
        /// When propertyAddress is omitted it is null, and both concatenation and interpolation
        /// insert nothing in its place.
        /// </summary>
        public static string GetMultiplePropertySellerMessage(this ViewingSubtype subtype, ViewingNotificationData notificationData, IDateFormatter dateFormatter,
                                                              string propertyAddress = null)
        {
            string message = string.Empty;
            
            if (notificationData == null)
            {
                return message;
            }

            switch (subtype)
            {
                case ViewingSubtype.SellerRequestToCancel:
                    // The seller-side cancel cases split the date into Long_Date and Short_Time
                    // parts joined by "at", instead of weekday plus AM_PM.
                    message = "For " + propertyAddress +" on <b>" + dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.Long_Date) + 
                                "</b> at <b>" + dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.Short_Time) + "</b> with <b>" + 
                                notificationData.OtherPartyFullName +"</b>";
                    break;
                case ViewingSubtype.BuyerRequestToCancel:
                    // The buyer-side cases keep the single-property style of weekday plus AM_PM
                    // and add "for" with the address.
                    message = $"Viewing requested by <b>{notificationData.OtherPartyFullName}</b> for {propertyAddress} on <b>{notificationData.ViewingDate.DayOfWeek} " + 
                                $"{dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b>";
                    break;
                case ViewingSubtype.SellerConfirmCancel:
                    message = "For "+ propertyAddress +" on <b>" + dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.Long_Date) + 
                              "</b> at <b>" + dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.Short_Time) + "</b> with <b>"+ 
                              notificationData.OtherPartyFullName +"</b>";
                    break;
                case ViewingSubtype.BuyerConfirmCancel:
                    message = $"For {propertyAddress} on <b>{notificationData.ViewingDate.DayOfWeek} {dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b> " +
                              $"with <b>{notificationData.OtherPartyFullName}</b>";
                    break;
                case ViewingSubtype.BuyerUpdatedViewingDateTime:
                    // Here the date sits inside <b> and includes the weekday, unlike the
                    // single-property version of this case.
                    message = $"By <b>{notificationData.OtherPartyFullName}</b> for {propertyAddress} <br>New date and time: <b>{notificationData.ViewingDate.DayOfWeek} " +
                              $"{dateFormatter.ToString(notificationData.ViewingDate, DateTimeFormat.AM_PM)}</b>";
                    break;
                // Returns empty, as in the single-property method.
                case ViewingSubtype.SellerUpdatedViewingDateTime:
                    break;
                default:
                    message = string.Empty;
                    break;
            }

            return message;
        }
    }
}
