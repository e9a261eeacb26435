namespace Dranono.Mobile.Services.Offers.Enums
{
    /// <summary>
    /// Explicit values with gaps; 6 and 10 are not used. Do not renumber, because each integer has
    /// to keep the same meaning when sent or stored.
    /// </summary>
    public enum OfferStatus
    {
        OfferMade = 1,
        Acceptable = 2,
        Declined = 3,
        CounterOfferMade = 4,
        WithdrawOffer = 5,
        Aborted = 7,
        OfferUpdated = 8,
        WithdrawAcceptance = 9,
        WithdrawCounterOffer = 11,
        Accepted = 12,
        ExpertNegotiating = 13,
        ExpertNotNegotiating = 14,
        RenegotiationOfferMade = 15,
        RenegotiationCounterOfferMade = 16,
        RenegotiationOfferWithdrawn = 17,
        RenegotiationCounterOfferWithdrawn = 18
    }
}
