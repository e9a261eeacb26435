/*
 * Turns an offer status into a one-line summary worded for either the seller or the buyer, chosen
 * by isSeller. buyerName appears only in the seller's texts and sellerName only in the buyer's.
 * Statuses without a case, such as ExpertNotNegotiating, give an empty string.
 */
namespace Dranono.Mobile.Services.Offers.Extensions
{
    using Dranono.Mobile.Services.Offers.Enums;

    public static class OffersStatusExtensions
    {
        public static string ToOfferSummary(
            this OfferStatus offerStatus,
            string sellerName,
            string buyerName,
            bool isSeller,
            string lpeName = null)
        {
            switch (offerStatus)
            {
                // Acceptable and Accepted produce identical text for both sides.
                case OfferStatus.Acceptable:
                    return isSeller
                            ? $"Accepted offer from {buyerName}"
                            : $"Offer accepted by {sellerName}";
                case OfferStatus.Accepted:
                    return isSeller
                            ? $"Accepted offer from {buyerName}"
                            : $"Offer accepted by {sellerName}";
                case OfferStatus.CounterOfferMade:
                    return isSeller
                            ? "You've made a counter-offer:"
                            : "You've received a counter-offer:";
                case OfferStatus.OfferMade:
                    return isSeller
                            ? $"Received offer from {buyerName}"
                            : "You've made an offer";
                case OfferStatus.OfferUpdated:
                    return isSeller
                            ? $"Offer updated by {buyerName}"
                            : "You've updated your offer";
                case OfferStatus.Aborted:
                    return isSeller
                            ? "Offer aborted"
                            : "Your offer was aborted";
                case OfferStatus.Declined:
                    return isSeller
                            ? $"Declined offer from {buyerName}"
                            : $"Offer declined by {sellerName}";
                case OfferStatus.WithdrawAcceptance:
                    return isSeller
                            ? $"Withdrawn acceptance of offer from {buyerName}"
                            : $"Offer acceptance withdrawn by {sellerName}";
                case OfferStatus.WithdrawCounterOffer:
                    return isSeller
                            ? "You've withdrawn your counter-offer"
                            : $"Counter-offer withdrawn by {sellerName}";
                case OfferStatus.WithdrawOffer:
                    return isSeller
                            ? $"Offer withdrawn by {buyerName}"
                            : "You've withdrawn your offer";
                // RenegotiationOfferMade reads like CounterOfferMade, with the seller making it
                // and the buyer receiving it; RenegotiationCounterOfferMade below swaps the two
                // sides.
                case OfferStatus.RenegotiationOfferMade:
                    return isSeller
                            ? "You've made a counter-offer:"
                            : "You've received a counter-offer:";
                case OfferStatus.RenegotiationCounterOfferMade:
                    return isSeller
                            ? "You've received a counter-offer:"
                            : "You've made a counter-offer";
                // The renegotiation withdrawals follow the same swap: the seller withdrew the
                // renegotiation offer, and the buyer withdrew the renegotiation counter-offer.
                case OfferStatus.RenegotiationOfferWithdrawn:
                    return isSeller
                            ? "You've withdrawn your offer"
                            : $"Offer withdrawn by {sellerName}";
                case OfferStatus.RenegotiationCounterOfferWithdrawn:
                    return isSeller
                            ? $"Counter-offer withdrawn by {buyerName}"
                            : "You've withdrawn your counter-offer";
                // lpeName is read only here and defaults to null. A null value interpolates as an
                // empty string, so the seller would see " made a counter-offer:" with no name.
                case OfferStatus.ExpertNegotiating:
                    return isSeller
                            ? $"{lpeName} made a counter-offer:"
                            : "You've received a counter-offer:";
                // Any unlisted status returns an empty string rather than throwing, so callers get
                // no summary for it.
                default:
                    return string.Empty;
            }
        }
    }
}
