/*
 * SellerValuationSent shares the value of ValuationReportCreated, which is zero and is the only
 * subtype.
 */
namespace ELDALIA.Mobile.PushNotifications.Contract.Data.Enums
{
  public enum ValuationSubtype
  {
    ValuationReportCreated,
    SellerValuationSent = ValuationReportCreated
  }
}
