/*
 * Notification kinds; ValuationReportReady is another name for Valuation, and both have the value
 * 4.
 */
namespace Dranono.Mobile.Services.Notifications.Enums
{
    public enum NotificationType
    {
        Viewing,
        Offer,
        Message,
        Feedback,
        Valuation,
        Mortgage,
        ValuationReportReady = Valuation
    }
}
