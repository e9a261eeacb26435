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
    OfferAcceptanceWithdrawn,

    /// <summary>
    /// Names the app's notification inbox uses for the subtypes above.
    /// </summary>
    Placed = OfferMade,
    Withdrawn = OfferWithdrawn,
    Accepted = OfferAccepted,
    Declined = OfferDeclined,
    Updated = OfferUpdated,
    OfferAcceptanceWithdrawnForBuyer = OfferAcceptanceWithdrawn
  }
}
