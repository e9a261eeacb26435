namespace ELDALIA.Mobile.PushNotifications.Contract.Data.Enums
{
  /// <summary>
  /// ViewingToBeConfirmed is 0 and is used when Subtype is missing from the payload.
  /// </summary>
  public enum ViewingSubtype
  {
    ViewingToBeConfirmed,
    ViewingArranged,
    ViewingConfirmed,
    ViewingCancelled,
    ViewingOutcomeRequired,
    ViewingRearranged
  }
}
