/*
 * Has a single zero-valued subtype; the provider builds its energy text without reading it.
 */
namespace ELDALIA.Mobile.PushNotifications.Contract.Data.Enums
{
  public enum PBPlusEnergySubType
  {
    QuotePrompt
  }
}
