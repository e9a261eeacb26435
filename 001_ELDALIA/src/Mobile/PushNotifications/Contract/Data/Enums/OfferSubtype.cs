namespace ELDALIA.Mobile.PushNotifications.Contract.Data.Enums
{
  /// <summary>
  /// OfferMade is 0, so it is the value used when Subtype is absent from the payload.
  /// </summary>
  public enum OfferSubtype
  {
    OfferMade,
    OfferWithdrawn,
    OfferAccepted,
    OfferDeclined,
    OfferUpdated,
    OfferAcceptanceWithdrawn
  }
}
