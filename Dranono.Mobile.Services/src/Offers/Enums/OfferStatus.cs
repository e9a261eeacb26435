/*
 * Offer lifecycle statuses with explicit values from 1 to 28, followed by alternative names that
 * reuse those values.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum OfferStatus
    {
        OfferMade = 1,
        Acceptable = 2,
        Declined = 3,
        CounterOfferMade = 4,
        WithdrawOffer = 5,
        /// <summary>
        /// No member has 6 or 10. Every value is fixed, so reordering members changes nothing, and
        /// a new member needs a number not yet used.
        /// </summary>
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
        RenegotiationCounterOfferWithdrawn = 18,
        Draft = 19,
        Withdrawn = 20,
        InstructedByBuyer = 21,
        Active = 22,
        Lapsed = 23,
        ListingSuspended = 24,
        ListingWithdrawn = 25,
        BackToMarket = 26,
        Denied = 27,
        Blacklisted = 28,

        /// <summary>
        /// The buyer's (made offers) and the seller's (my property) names for the statuses above.
        /// </summary>
        AwaitingProvisionalAcceptance = OfferMade,
        /// <summary>
        /// An alias equals its target, so New == OfferMade is true. ToString on a shared value may
        /// return any of its names, while Enum.Parse accepts each name.
        /// </summary>
        New = OfferMade,
        MyPropertyOpen = OfferMade,
        ProvisionalAccept = Acceptable,
        ProvisionallyAccepted = Acceptable,
        SellerDeclined = Declined,
        Rejected = Declined,
        SellerUpdated = CounterOfferMade,
        CounterOffer = CounterOfferMade,
        BuyerWithdrawn = WithdrawOffer,
        SellerModified = OfferUpdated,
        Amended = OfferUpdated,
        SellerWithdrawnProvisionalAcceptance = WithdrawAcceptance,
        Retracted = WithdrawAcceptance,
        AgreedWithVendor = Accepted
    }
}
